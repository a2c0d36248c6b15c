using UnityEngine;

[System.Serializable]
public class Player_TRUCK_Script_01 : MonoBehaviour
{
	//reference to the four wheel collider scripts of the vehcile
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	
	//physics variables for wheel revving
	public float[] GearRatio;					// value to simulate the transition between gears
	public int CurrentGear = 100;						// simulate current gear
	public float EngineTorque = 600.0f;					// the torque of the wheels/how hard they spin
	public float MaxEngineRPM = 3000.0f;				// a max RPM of the wheels
	public float MinEngineRPM = 1000.0f;				// a min RPM of the wheels
	private float EngineRPM = 0.0f;						// how fast our wheels are revving
	
	//our player controlled steering joystick control
	public Joystick throttleJoystick;
	public Joystick turnJoystick;
	
	//touch button control variables
	public GUITexture buttonLeftTexture;
	public GUITexture buttonRightTexture;
	public GUITexture buttonGasTexture;
	public GUITexture buttonBrakeTexture;
	
	//bool is true for joystick, false for buttons
	public bool joystickMode = true;
	float buttonThrottle;
	float buttonTurn;
	
	//how hard the turn is on our front wheels
	public float steeringSensitivity = 20.0f;
	
	virtual public void Awake ()
	{
		//get rid of start sound and set control textures to proper screen size
		audio.pitch = 0;
		ScaleControls();
	}

	virtual public void Start ()
	{
		float centerOfMassHeight = -3.15f;
		
		//lower the bikes center of mass so it doesn't roll over -
		//but only lower it slightly
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = centerOfMassHeight;
		rigidbody.centerOfMass = centerOfMass;
		
		//See if we've stored a sensitivity, if so initalize to this
		steeringSensitivity = PlayerPrefs.GetFloat("SteeringSensitivity", steeringSensitivity);
		
		//take the control mode chosen in the truck menu (1 joysticks, 0 buttons)
		SetJoystickMode(PlayerPrefs.GetInt("JoystickMode", joystickMode ? 1 : 0) == 1);
	}
	
	virtual public void Update ()
	{
		//apply physics to the wheel revving
		EngineRPM = (RearRightWheel.rpm + RearLeftWheel.rpm + FrontLeftWheel.rpm + FrontRightWheel.rpm)/4 * GearRatio[CurrentGear];
			
		ShiftGears();
		
		//set our engine pitch based on our ability to fire the wheels
		audio.pitch = Mathf.Abs(EngineRPM/MaxEngineRPM) + 1e-16f;
		if(audio.pitch > 100)
			audio.pitch = 100;
		
		//input["throttle"] and input["turn"] are used to store raw data so we can unify the touch buttons and joystick input control modes
		float inputThrottle = 0;
		float inputTurn = 0;
		
		//MOBILE ONLY JOYSTICK CODE
		if(joystickMode)
		{
			if(throttleJoystick && turnJoystick)
			{
				inputThrottle = throttleJoystick.position.y;
				inputTurn = turnJoystick.position.x;
			}
		}
		//MOBILE ONLY TOUCH BUTTON CODE (multitouch)
		else
		{
			//clear the values so we start fresh
			buttonThrottle = 0;
			buttonTurn = 0;
			
			//go through each touch and see if it's contacting any of our buttons
			//if so then adjust the values
			foreach(Touch touch in Input.touches)
			{
				//allow multi touch between buttons, but not just to ignore touches resting on the button
				if(touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
				{
					if(buttonLeftTexture.pixelInset.Contains(touch.position))
						buttonTurn -= 1;
					if(buttonRightTexture.pixelInset.Contains(touch.position))
						buttonTurn += 1;
					if(buttonGasTexture.pixelInset.Contains(touch.position))
						buttonThrottle += 1;
					if(buttonBrakeTexture.pixelInset.Contains(touch.position))
						buttonThrottle -= 1;	
				}			
			}
			
			//assign adjusted values
			inputThrottle = buttonThrottle;
			inputTurn = buttonTurn;
		}
		
		//apply the values we set above (assuming contrller or left stick for turn and right stick for)
		FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * inputThrottle;
		FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * inputThrottle;
		RearRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * inputThrottle;
		RearLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * inputThrottle;
		FrontLeftWheel.steerAngle = steeringSensitivity * inputTurn;
		FrontRightWheel.steerAngle = steeringSensitivity * inputTurn;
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
	
	//this switches our control to joystick based control
	virtual public void SetJoystickMode (bool mode)
	{
		//set the mode
		joystickMode = mode;
		
		//if we're on joystick mode, then we don't need any of our touch buttons
		//so destroy'em all
		if(joystickMode)
		{
			Destroy(buttonLeftTexture, 0);
			Destroy(buttonRightTexture, 0);
			Destroy(buttonGasTexture, 0);
			Destroy(buttonBrakeTexture, 0);
		}
		//and visa versa
		else
		{
			Destroy(throttleJoystick.gameObject, 0);
			Destroy(turnJoystick.gameObject, 0);
		}
	}

	//for mobile, this sets the control buttons at the bottom of the screen dynamically based on screensize
	virtual public void ScaleControls()
	{
		float width = Screen.width * 0.125f;
		float height = width;
		
		Rect leftInset = buttonLeftTexture.pixelInset;
		leftInset.height = height;
		leftInset.width = height;
		leftInset.x = 0;
		buttonLeftTexture.pixelInset = leftInset;
		
		Rect rightInset = buttonRightTexture.pixelInset;
		rightInset.height = height;
		rightInset.width = height;
		rightInset.x = width;
		buttonRightTexture.pixelInset = rightInset;
		
		Rect gasInset = buttonGasTexture.pixelInset;
		gasInset.height = width;
		gasInset.width = width;
		gasInset.x = Screen.width - (width*2);
		buttonGasTexture.pixelInset = gasInset;
		
		Rect brakeInset = buttonBrakeTexture.pixelInset;
		brakeInset.height = width;
		brakeInset.width = width;
		brakeInset.x = Screen.width - width;
		buttonBrakeTexture.pixelInset = brakeInset;
	}
}
