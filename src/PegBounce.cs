/*
 * Pushes any body that hits this object with bounceForce along each contact's normal, applied at
 * that contact point.
 */
using UnityEngine;

public class PegBounce : MonoBehaviour {
	public float bounceForce;
	
	public PegBounce() {
		bounceForce = 10;
	}
	
   void OnCollisionEnter(Collision other) {
	   
       foreach (ContactPoint contact in other.contacts) {
          other.rigidbody.AddForceAtPosition(contact.normal * bounceForce, contact.point);
       }
	   
   }
}
