using UnityEngine;

[System.Serializable]
public class AIcar_Script : MonoBehaviour
{
	//reference to the wheels
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	
	//physics variables for wheel revving
	public float[] GearRatio;					// value to simulate the transition between gears
	public int CurrentGear;						// simulate current gear
	public float EngineTorque = 600.0f;			// the torque of the wheels/how hard they spin
	public float MaxEngineRPM = 3000.0f;		// a max RPM of the wheels
	public float MinEngineRPM = 1000.0f;		// a min RPM of the wheels
	private float EngineRPM;					// how fast our wheels are revving
	
	public Waypoint next;
	public Vector3 destination;
	maxspeed speedScript;
	public float speedPercent = 1;
	float inputSteer;
	float inputTorque;
	
	Animation aiAnimation;
	
	public float timeToSnap = 0.1f;
	float airborneTime;
	bool airborne;
	Quaternion holdRotation;
	
	virtual public float ThrottleValue() { return inputTorque; }
	virtual public bool RearTireGrounded() { return FrontRightWheel.isGrounded; }
	
	public virtual bool Crashed() { return false; }
	
	//controls what happens at game start
	virtual public void Start (){
		//lower the bikes center of mass so it doesn't roll over
		int centerOfMassHeight = -1;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = centerOfMassHeight;
		rigidbody.centerOfMass = centerOfMass;
		
		//caching speedscript for easy access
		speedScript = (maxspeed)gameObject.GetComponentInChildren(typeof(maxspeed));
		
		if(next)
			GetDestinationFromWaypoint();
		
		aiAnimation = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
	
		if(!aiAnimation)
			Debug.LogError("AI script unable to find Animation component");
	}
	//controls what happens implicitly all the time
	virtual public void FixedUpdate()
	{
		NavigateTowardsWaypoint();
		
		//apply physics to the wheel revving
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2f * GearRatio[CurrentGear];
			
		ShiftGears();
	
		FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * inputTorque;
		
		//if we're airborne, then count up our airborne timer
		if(airborne)
		{
			if(FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded)
				airborne = false;
			airborneTime += Time.fixedDeltaTime;
		}
		
		//if we're not flagged airborne but off the ground, then we've become airborne, so reset clock and airborne flag and store rotation
		if(!airborne && !FrontLeftWheel.isGrounded && !FrontRightWheel.isGrounded)
		{
			airborneTime = 0;
			airborne = true;
			holdRotation = rigidbody.rotation;
		}
		
		float airRotationFlip = 0;
		
		//if we're not on the ground and it's time to flip, then...
		if(airborne)
		{
			Quaternion flipRotation;
			
			//we need to determine which way we want to flip and by how much. let's copy
			flipRotation = new Quaternion();
			
			//check if we're still on the "start ramp" get back to upright
			if(airborneTime >= timeToSnap)
				flipRotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.identity, Time.deltaTime * 8);
			//otherwise, we want to snap to our inital angle of approach
			else
				flipRotation = Quaternion.Slerp(rigidbody.rotation, holdRotation, 1.00f);
			
			//check for gimbel lock/over flip/rotating past 90degrees in either direction
			airRotationFlip = Mathf.Sign(rigidbody.rotation.eulerAngles.x - 180);
			
			//apply our air rotation to the bike to manual put it in flip/wheelie mode
			rigidbody.MoveRotation(flipRotation);
		}
		
		//airRotationFlip is 0 when on ground
		if(airRotationFlip == 0)
		{
			//if we think we're on the ground, we're idle
			aiAnimation.CrossFade("idle");
		}
		//forward enough over gimble lock?
		else if(airRotationFlip < 0) 
		{
			//forward
			aiAnimation.CrossFade("FORWARD");
		}
		//backwards enough over gimble lock?
		else
		{
			//back
			aiAnimation.CrossFade("BACK");
		}
	}
	
	virtual public void ShiftGears()
	{
		// this funciton shifts the gears of the vehcile, it loops through all the gears, checking which will make
		// the engine RPM fall within the desired range. The gear is then set to this "appropriate" value.
		if(EngineRPM >= MaxEngineRPM){
			int AppropriateGear = CurrentGear;
			
			for(int i = 0; i < GearRatio.Length; i ++ ){
				if(FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM){
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if(EngineRPM <= MinEngineRPM){
			int AppropriateGear = CurrentGear;
			
			for(int i = GearRatio.Length-1; i >= 0; i -- ){
				if(FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM){
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}
	
	virtual public void NavigateTowardsWaypoint()
	{
		if(speedScript.maxVelocity > 0)
			inputTorque = 1.0f;
		else
			inputTorque = 0;
		
		if(next.IsPointInRadius(transform.position))
			ReachedTargetWaypoint();
	}
	
	virtual public void ReachedTargetWaypoint()
	{
		SetMaxSpeed(next.maximumSpeed);
		next = next.GetNext();
		GetDestinationFromWaypoint();
	}
	
	virtual public void OnDrawGizmos()
	{
		Color holdColor = Gizmos.color;
		
		Gizmos.color = Color.yellow;
		
		Gizmos.DrawLine(transform.position, destination);
		
		Gizmos.DrawSphere(destination, 2);
		
		Gizmos.color = holdColor;
	}
	
	virtual public void SetMaxSpeed(float speed)
	{
		speedScript.SetMaxVelocity(speed * speedPercent);
	}
	
	virtual public void SetSpeedPercent(float percent)
	{
		speedPercent = percent;
	}
	
	virtual public void GetDestinationFromWaypoint()
	{	
		destination = next.GetPointInRadius();
	}
}
