using UnityEngine;

[System.Serializable]
public class PlayerMoto : MonoBehaviour 
{
	/****************************************************************************
		Coordinates everything related to the player ...movement, effects, controls, etc!
	****************************************************************************/

	// Inspector Vars
	public static Vector3 startPos;
	public WheelCollider FrontWheel;
	public WheelCollider RearWheel;
	public WheelCollider Balance1;
	public WheelCollider Balance2;
	public float throttleBonusMultiplier = 2.0f;
	public float[] GearRatio;
	/// <summary>
	/// This indexes GearRatio at the top of FixedUpdate before any shift, so the serialized value
	/// must be a valid index.
	/// </summary>
	public int CurrentGear = 100;
	public float EngineTorque = 600.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	private float EngineRPM = 0.0f;
	
	// GUI buttons
    public GUITexture buttonLeftTexture;
    public GUITexture buttonRightTexture;
    public GUITexture buttonGasTexture;
    public GUITexture buttonBrakeTexture;
  	
    public Texture2D buttonUpLeftTexture;
	public Texture2D buttonUpRightTexture;
	public Texture2D buttonUpGasTexture;
	public Texture2D buttonUpBrakeTexture;
    	
	public Texture2D buttonDownLeftTexture;
	public Texture2D buttonDownRightTexture;
	public Texture2D buttonDownGasTexture;
	public Texture2D buttonDownBrakeTexture;
    
    // Private Vars
    private float throttleValue = 0.0f;
    private float turnValue = 0.0f;
	private bool crashed = false;
	private maxspeed speedScript;

	public virtual float ThrottleValue()
	{
		return throttleValue;
	}
	
	public virtual float TurnValue()
	{
		return turnValue;
	}

	public virtual bool Crashed()
	{
		return crashed;
	}

	public virtual void Awake()
	{
		audio.pitch = 0;
		// Set up the appearance of the GUI touch buttons...
		ScaleControls();
	    buttonGasTexture.texture = buttonUpGasTexture;
        buttonBrakeTexture.texture = buttonUpBrakeTexture;
	    buttonLeftTexture.texture = buttonUpLeftTexture;
	    buttonRightTexture.texture = buttonUpRightTexture;
	    
	    // Need to do this here for right alignment stuff to work!
        Rect gasInset = buttonGasTexture.pixelInset;
        // Gas sits flush with the right edge and brake directly to its left. Example: width 800
        // gives 100px buttons, gas x 700, brake x 600.
        gasInset.x = Screen.width - buttonGasTexture.pixelInset.width;
        buttonGasTexture.pixelInset = gasInset;
        Rect brakeInset = buttonBrakeTexture.pixelInset;
        brakeInset.x = buttonGasTexture.pixelInset.x - buttonGasTexture.pixelInset.width;
        buttonBrakeTexture.pixelInset = brakeInset;
	}
	
	// Use this for initialization
	public virtual void Start () 
	{	
		// Lower the center mass so the truck does not flip around
		Vector3 centerOfMass;
		// Local y of the centre of mass is set to zero, at the object's origin height.
		centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = 0;
		rigidbody.centerOfMass = centerOfMass;
		
		// This is static, so with several bikes the last one to run Start sets it.
		startPos = transform.position;
		
		// For some reason cannot find maxspeed script so we go hunting for it!
		speedScript = gameObject.GetComponentInChildren(typeof(maxspeed)) as maxspeed;
		crashed = false;
	}
	
	// Update is called once per frame
	// This is used for Physics!
	public virtual void FixedUpdate ()
	{	
		// Uses the rear wheel and the gear from last step. ShiftGears reads this value.
		EngineRPM = RearWheel.rpm * GearRatio[CurrentGear];
		
		// Find out what gear we are in
		ShiftGears();
		
		throttleValue = 0;
		turnValue = 0;
		float touchThrottle = 0.0f;
		float touchTurn = 0.0f;
		
		// Reset Button Status'
		buttonGasTexture.texture = buttonUpGasTexture;
        buttonBrakeTexture.texture = buttonUpBrakeTexture;
	    buttonLeftTexture.texture = buttonUpLeftTexture;
	    buttonRightTexture.texture = buttonUpRightTexture;

		// Check for touches in each of the four corners of the screen
		foreach (Touch touch in Input.touches)
		{
			// CHECK TO MAKE SURE THE TOUCH INPUT IS NOT DONE!!!!
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Each finger adds separately, and a touch inside overlapping rects counts for
				// each one. Two fingers on gas give 2.
				if (buttonLeftTexture.pixelInset.Contains(touch.position))
				{
					buttonLeftTexture.texture = buttonDownLeftTexture;
					touchTurn -= 1;
				}
				
				if (buttonRightTexture.pixelInset.Contains(touch.position))
				{
					buttonRightTexture.texture = buttonDownRightTexture;
					touchTurn += 1;
				}
				
				if (buttonGasTexture.pixelInset.Contains(touch.position))
				{
					buttonGasTexture.texture = buttonDownGasTexture;
					touchThrottle += 1;
				}
				
				if (buttonBrakeTexture.pixelInset.Contains(touch.position))
				{
					buttonBrakeTexture.texture = buttonDownBrakeTexture;
					touchThrottle -= 1;
				}
			} // Touch Input Started or Stationary...
		} // for testing each touch...
		
		throttleValue = touchThrottle;
		turnValue = touchTurn;
		
		// Get keyboard input
		// All of this is done so control can be seemless with button tapping or
		// keyboard pressing.
		throttleValue += Input.GetAxis("Vertical");
		turnValue += Input.GetAxis("Horizontal");
		
		if (throttleValue > 0)
			buttonGasTexture.texture = buttonDownGasTexture;
		
		if (throttleValue < 0)
			buttonBrakeTexture.texture = buttonDownBrakeTexture;
			
		if (turnValue > 0)
			buttonRightTexture.texture = buttonDownRightTexture;
		
		if (turnValue < 0)
			buttonLeftTexture.texture = buttonDownLeftTexture;
			
		// if crashed....
		if (crashed || speedScript.maxVelocity <= 0)
		{
			throttleValue = 0;
			turnValue = 0;
		}
			
		// Invert the controls for turning...
		turnValue = -turnValue;
				
		// Give the rear wheel some more throttle depending on how much we are turning...
		if (RearWheel.isGrounded && turnValue > 0)
			throttleValue *= 1 + (throttleBonusMultiplier - 1) * turnValue;

		// Move!
		if(throttleValue >= 0)
		{
			// accelerate forward
		   	RearWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * throttleValue;
		   	RearWheel.brakeTorque = 0;
		}
		else
		{
			// reverse
		   	RearWheel.motorTorque = 0;
		   	RearWheel.brakeTorque = (EngineTorque / GearRatio[CurrentGear]) * -throttleValue;
		}
	}
	
	public virtual bool RearTireGrounded()
	{
		return RearWheel.isGrounded;
	}
	
	/**********************************************************************
	>>>>>>>>>>>>>>>>>>>>>>> Support Functions <<<<<<<<<<<<<<<<<<<<<<<<<<<<
	**********************************************************************/
	public virtual void ShiftGears()
	{
		int newgear = 0;
		// Use the wheel collider RPM to determine which gear we are in...
		// Theres no other way to test for this because we wont know the new
		// velocity until after our acceleration!
		if (EngineRPM >= MaxEngineRPM)
		{
			newgear = CurrentGear;
			for(int i=0; i < GearRatio.Length; i++)
			{
				if (FrontWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					newgear = i;
					break;
				}
			}
			CurrentGear = newgear;
		}
		
		// Shifting down searches from the last index for the first ratio over the min. If none
		// qualifies, the gear is kept.
		if (EngineRPM <= MinEngineRPM)
		{
		
			newgear = CurrentGear;
			for(int j=GearRatio.Length-1; j >= 0; j--)
			{
				if (FrontWheel.rpm * GearRatio[j] > MinEngineRPM)
				{
					newgear = j;
					break;
				}
			}
			CurrentGear = newgear;
		}
	}
	
	public virtual void OnCrash()
	{
		crashed = true;
		// Clearing all constraints lets the bike tumble freely once crashed.
		rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	public virtual void OnUncrash()
	{
		crashed = false;
		// Freezing X position and Y/Z rotation keeps the bike moving in the Y-Z plane and tilting
		// only around X.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}
	
	/*********************************************************************
	>>>>>>>>>>>>>>>>>>>>> GUI Control Sizes <<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	*********************************************************************/
    public virtual void ScaleControls()
    {
    	// Buttons are 1/8 of the screen width, so 800px gives 100px squares. Right and brake keep
    	// their existing y.
    	float buttonSize = Screen.width * 0.125f;
    	float vertSize = buttonSize;
    	
	    // auto setting size of touch controls.
	    // Global Size
	    Rect leftInset = buttonLeftTexture.pixelInset;
	    leftInset.height = vertSize;
        leftInset.width = vertSize;
        leftInset.x = 0;
        leftInset.y = buttonSize * 0.5f;
        buttonLeftTexture.pixelInset = leftInset;
        
        Rect rightInset = buttonRightTexture.pixelInset;
        rightInset.height = buttonSize;
        rightInset.width = buttonSize;
        rightInset.x = buttonSize;
        buttonRightTexture.pixelInset = rightInset;
        
        Rect gasInset = buttonGasTexture.pixelInset;
        gasInset.height = buttonSize;
        gasInset.width = buttonSize;
	    gasInset.x = Screen.width - buttonSize;
        gasInset.y = buttonSize * 0.5f;
        buttonGasTexture.pixelInset = gasInset;
        
        Rect brakeInset = buttonBrakeTexture.pixelInset;
        brakeInset.height = buttonSize;
        brakeInset.width = buttonSize;
	    brakeInset.x = Screen.width - buttonSize * 2;
        buttonBrakeTexture.pixelInset = brakeInset;
    }
}
