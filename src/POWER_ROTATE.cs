using UnityEngine;

[System.Serializable]
public class POWER_ROTATE : MonoBehaviour
{
	/****************************************************************************
		Makes Sprite rotate based on bikes 'throttle values'
	****************************************************************************/

	// Inspector Vars
	public float speed = 50.0f;
	public float throttleMult = 0.5f;
	
	// Private Vars
	private PlayerMoto playerMotoScript;
	
	public virtual void Start()
	{
		playerMotoScript = transform.parent.GetComponentInChildren(typeof(PlayerMoto)) as PlayerMoto;
		if (playerMotoScript == null)
			Debug.LogError("POWER_ROTATE cannot find Player script on " + gameObject.name);
	}
	
	public virtual void FixedUpdate()
	{		
		float throttle = 0.0f;
		// PlayerMoto stores turnValue already inverted, so negating here restores the raw input
		// sign.
		float turn = -playerMotoScript.TurnValue();
		float rotatevalue = 0.0f;
		
		// Only apply the throttlevalue when the bike is in the air!
		// Prevents weird stuff when driving around....
		if (!playerMotoScript.RearWheel.isGrounded && !playerMotoScript.FrontWheel.isGrounded)
			throttle = -playerMotoScript.ThrottleValue();
		
		// Example: turn 1, in the air at throttle 1 gives 1 + (-1 * 0.5) = 0.5, and with speed 50
		// that is 25 torque.
		rotatevalue = turn + throttle * throttleMult;
		
		// Torque acts only around X, the one rotation axis OnUncrash leaves free.
		rigidbody.AddTorque(rotatevalue * speed, 0, 0);
	}
}
