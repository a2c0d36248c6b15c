using UnityEngine;

// this actually uses to much variables... you usually don't need to configure more than 6...
[System.Serializable]
public class ChaseCamera : MonoBehaviour
{
	/****************************************************************************
		Camera control for Chase Cam.
	****************************************************************************/

    // The target we are following
    private Transform cameraTransform;
    public Transform cameraTarget;
	private PlayerMoto playerBike;
	private Rigidbody targetRb;
    
    // The distance in the x-z plane to the target
    public float distance = 80.0f;
    // the height we want the camera to be above the target
    public float height = 50.0f;

	public float angularSmoothLag = 0.3f;
	public float angularMaxSpeed = 50.000f;
    
	public float heightSmoothLag = 0.3f;
    
    public float snapSmoothLag = 0.2f;
    public float snapMaxSpeed = 9999.0f;
    
    // clamp the maximum position of the head onscreen (in percent from screen center)
    public float clampHeadPositionScreenSpace = 0.75f;
    
    // seconds until camera is being auto-controlled again
    public float lockCameraTimeout = 0.2f;
    
    private float heightVelocity = 0.0f;
    // the damped height, kept from frame to frame
    private float currentHeight = 0.0f;
    private float angleVelocity = 0.0f;
    private bool snap = false;
    
    private float targetHeight = 100000;
	public float minTargetVelocity = 50.0f;
    
	public virtual void Awake ()
	{
        // Set main camera	
		if (!cameraTransform)
		{
			if (Camera.main)
				cameraTransform = Camera.main.transform;
			if (!cameraTransform)
			{
				Debug.Log("Please assign a camera to the ThirdPersonCamera script.");
				enabled = false;
			}
		}
		
		// Set bike as target
        if (cameraTarget)
        {
			playerBike = cameraTarget.gameObject.GetComponentInChildren(typeof(PlayerMoto)) as PlayerMoto;
			if (!playerBike)
				Debug.LogError("Unable to find PlayerMoto script!");
				
			// The follow target becomes the PlayerMoto's transform rather than the assigned
			// object.
			cameraTarget = playerBike.transform;
			targetRb = cameraTarget.gameObject.GetComponentInChildren(typeof(Rigidbody)) as Rigidbody;
			if (!targetRb)
				Debug.LogError("Unable to find Player Truck rigidbody!");
		}
		
		// Snaps the camera into place at startup instead of easing in.
		Cut(cameraTarget, cameraTarget.position);
	}
	
	public virtual float AngleDistance(float a, float b)
	{
		// Both angles are wrapped into [0, 360) before subtracting, and the shorter way round is
		// taken, so 359 and 1 give 2.
		a = Mathf.Repeat(a, 360);
		b = Mathf.Repeat(b, 360);
		
		return Mathf.Min(Mathf.Abs(b - a), 360 - Mathf.Abs(b - a));
	}
	
	public virtual void Apply (Transform dummyTarget, Vector3 dummyCenter)
	{
        // Early out if we don't have a target
        if (!cameraTarget)
            return;
        
		float targetVelocity = new Vector2(targetRb.velocity.x, targetRb.velocity.z).magnitude;
		float targetVelocityY = targetRb.velocity.y;
		float targetAngle;
     	// Above minTargetVelocity, heading follows the direction of travel. Otherwise, and while
     	// snapping, it follows the target's facing.
     	if (!snap && targetVelocity >= minTargetVelocity)
		{   
            targetAngle = Mathf.Atan2(targetRb.velocity.x, targetRb.velocity.z) * Mathf.Rad2Deg;
        }
        else
        {
            targetAngle = cameraTarget.eulerAngles.y;
        }
        
    	float currentAngle = cameraTransform.eulerAngles.y;
		
        if (snap)
        {
        	// Snap ends once within 3 degrees, but this frame still uses the snap smoothing.
        	if (AngleDistance(currentAngle, targetAngle) < 3.0f)
        		snap = false;
        	
			currentAngle = Mathf.SmoothDampAngle (currentAngle, targetAngle, ref angleVelocity, snapSmoothLag, snapMaxSpeed);
        }
        else	
			currentAngle = Mathf.SmoothDampAngle (currentAngle, targetAngle, ref angleVelocity, angularSmoothLag, angularMaxSpeed);
		
		Quaternion yawRotation = Quaternion.Euler (0, currentAngle, 0);
        
        // Position
        cameraTransform.position = cameraTarget.position;

		// Places the camera distance units behind the target along the damped yaw.
		cameraTransform.position += yawRotation * Vector3.back * distance;
		
		targetHeight = cameraTarget.position.y + height;
		
		
		// this logic generates the desired camera height, based on the positions of our target
		// and the next point above us, using a very simple shape cast we extend the length of our
		// trace based on the height we are off target
		bool stopRaising = false;
		// -261 equals ~260, and 260 is 4 + 256, which are the bits for layers 2 and 8.
		int layerCheck = -261; // every layer but 2 (Ignore Raycast) and 8
		// Under a roof within distance straight above the target every raised ray still hits it,
		// so no clear height is searched for there.
		stopRaising = Physics.Raycast(cameraTarget.position, Vector3.up, distance, layerCheck);

		Vector3 desiredTarget = new Vector3(cameraTransform.position.x, targetHeight, cameraTransform.position.z);
		Vector3 dir;
		
		// Raises the aim point 1 unit at a time and repeats until a ray of length distance from
		// the target toward it hits nothing.
		while (!stopRaising)
		{
			dir = (desiredTarget - cameraTarget.position).normalized;
			
			if (!Physics.Raycast(cameraTarget.position, dir, distance, layerCheck))
			{
				stopRaising = true;
				Vector3 hitFreePos = cameraTransform.position;
				hitFreePos.y = desiredTarget.y;
				cameraTransform.position = hitFreePos;
			}
			else
				desiredTarget.y += 1.0f;
		}
		
        // Damp camera height
		targetHeight = desiredTarget.y;
		// Eases from last frame's damped height toward the clear height found above.
		currentHeight = Mathf.SmoothDamp (currentHeight, targetHeight, ref heightVelocity, heightSmoothLag);
		

        Vector3 dampedPos = cameraTransform.position;
        dampedPos.y = currentHeight;
        cameraTransform.position = dampedPos;

        // Aims at the target, then moves the camera to exactly distance along its view line. This
        // overrides the planar placement above.
        SetUpRotation(cameraTarget.position, cameraTarget.position);
	}
    
	public virtual void LateUpdate ()
	{
		// Runs in LateUpdate so the bike has already moved this frame.
		Apply (transform, Vector3.zero);
	}
	
	/// <summary>
	/// Makes one Apply with near-zero lag and a very high max speed, then restores the settings.
	/// Snap stays on until within 3 degrees.
	/// </summary>
	public virtual void Cut (Transform dummyTarget, Vector3 dummyCenter)
	{
		float oldHeightSmooth = heightSmoothLag;
		float oldSnapMaxSpeed = snapMaxSpeed;
		float oldSnapSmooth = snapSmoothLag;
		
		snapMaxSpeed = 10000;
		snapSmoothLag = 0.001f;
		heightSmoothLag = 0.001f;
		
		snap = true;
		Apply (transform, Vector3.zero);
		
		heightSmoothLag = oldHeightSmooth;
		snapMaxSpeed = oldSnapMaxSpeed;
		snapSmoothLag = oldSnapSmooth;
	}
    
    public virtual void SetUpRotation (Vector3 centerPos, Vector3 headPos)
    {      
        cameraTransform.rotation = Quaternion.LookRotation(centerPos - (cameraTransform.position), Vector3.up);         

        cameraTransform.position = centerPos - cameraTransform.forward * distance;
    }
}
