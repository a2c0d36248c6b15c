/*
 * Limits the attached rigidbody's horizontal speed on each physics step and keeps its vertical
 * velocity. Above the limit, it either clamps the speed at once or, when decelerate is set, lerps
 * it down toward the limit.
 */
using UnityEngine;

[System.Serializable]
public class maxspeed : MonoBehaviour 
{
	public float maxVelocity;
	public bool decelerate;
	public float decelerationRate = 1f;
	
	private Rigidbody rb;
	private float sqrMaxVelocity;
	
	public virtual void Awake() 
	{
		rb = rigidbody;
		SetMaxVelocity(maxVelocity);
	}
	
	public virtual void SetMaxVelocity(float maxVelocity)
	{
		this.maxVelocity = maxVelocity;
		// The squared limit lets the check skip a square root. A limit of 5 gives 25, so a
		// horizontal velocity of (3,4) is not over it.
		sqrMaxVelocity = maxVelocity * maxVelocity;
	}
	
	public virtual void FixedUpdate() 
	{
		Vector3 vel = rb.velocity;
		vel.y = 0;
	
		if (vel.sqrMagnitude > sqrMaxVelocity) 
		{
			float newVelocity;
		
			if (decelerate) 
			{
				newVelocity = Mathf.Lerp(vel.magnitude, maxVelocity, Time.deltaTime * decelerationRate);
			}
			else 
			{
				newVelocity = maxVelocity;
			}
			
			Vector3 newCarVelocity = vel.normalized * newVelocity;
			rb.velocity = new Vector3(newCarVelocity.x, rb.velocity.y, newCarVelocity.z);
		}
	}
}
