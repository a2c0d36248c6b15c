using UnityEngine;

[System.Serializable]
public class Bounce_plinko : MonoBehaviour 
{
	/****************************************************************************
		Bounces anything that hits it in Plinko Environment.
	****************************************************************************/
	
	// User Inspector Vars
	public float bounceForce = 10.0f;
	
	public virtual void OnCollisionEnter(Collision other)
	{
		foreach (ContactPoint contact in other.contacts)
		{
			// Force is applied once per contact point, so collisions with more contacts push
			// harder.
			other.rigidbody.AddForceAtPosition(contact.normal * bounceForce, contact.point);
		}
	}
}
