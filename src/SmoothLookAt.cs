using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour 
{	
	/****************************************************************************
		Camer Controls.
	****************************************************************************/
	
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;
	
	public virtual void LateUpdate () 
	{
		if (target) 
		{
			if (smooth)
			{
				// Look at and dampen the rotation
				Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
				// Slerps a fraction damping × deltaTime toward the look rotation. Example: 6 ×
				// 0.016 ≈ 0.1 per frame.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Just lookat
				transform.LookAt(target);
			}
		}
	}
	
	public virtual void Start () 
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
