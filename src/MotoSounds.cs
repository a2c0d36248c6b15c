using UnityEngine;

enum EngineState
{
	Idle,
	Accelerate,
	TopSpeed,
	Decelerate,
	Revving
}

[System.Serializable]
[RequireComponent (typeof (AudioSource))]
public class MotoSounds : MonoBehaviour
{
	public AudioClip idleSound;
	public AudioClip accelerateSound;
	public AudioClip topSpeedSound;
	public AudioClip decelerateSound;
	public AudioClip revvingSound;
	EngineState engineState;
	
	PlayerMoto playerMoto;
	AIcar_Script aiMoto;
	bool isPlayer;
	maxspeed maxSpeed;
	
	virtual public void Start ()
	{
		playerMoto = (PlayerMoto)gameObject.GetComponent(typeof(PlayerMoto));
		aiMoto = (AIcar_Script)gameObject.GetComponent(typeof(AIcar_Script));
		maxSpeed = (maxspeed)gameObject.GetComponent(typeof(maxspeed));
		
		if(playerMoto == null && aiMoto != null)
			isPlayer = false;
		else if(playerMoto != null && aiMoto == null)
			isPlayer = true;
		else if(playerMoto != null && aiMoto != null)
		{
			Debug.LogError("MotoSounds: " + gameObject.name + " has both Player and AI Moto scripts!");
			isPlayer = false;
		}
		else
		{
			Debug.LogError("MotoSounds: " + gameObject.name + " has neither Player nor AI Moto scripts!");
			isPlayer = true;
		}
		
		//start out not moving and looping
		audio.pitch = 0;
		audio.loop = true;
		audio.Play();
	}
	
	virtual public void Update ()
	{
		EngineState oldEngineState = engineState;
		AudioClip oldAudioClip = audio.clip;
		
		//get the engine state based on throttle
		if(isPlayer)
			DetermineEngineState(playerMoto.RearTireGrounded(), playerMoto.ThrottleValue(), rigidbody.velocity.z);
		else
			DetermineEngineState(aiMoto.RearTireGrounded(), aiMoto.ThrottleValue(), rigidbody.velocity.z);
		
		switch(engineState)
		{
		case EngineState.Idle:
			//if we're just sitting around be idle and loop
			audio.clip = idleSound;
			audio.loop = true;
			break;
		case EngineState.Accelerate:
			//if we're speeding up but not quite there, then we need to stop looping so we don't hear
			//the beginning
			if(!audio.isPlaying)
				engineState = EngineState.TopSpeed;
			else
			{
				audio.clip = accelerateSound;
				audio.loop = false;
			}
			break;
		case EngineState.TopSpeed:
			//if we're at our top speed...
			audio.clip = topSpeedSound;
			audio.loop = true;
			break;
		case EngineState.Decelerate:
			//if we're slowing down, but still not idle
			if(!audio.isPlaying)
				engineState = EngineState.Idle;
			else
			{
				audio.clip = decelerateSound;
				audio.loop = false;
			}
			break;
		case EngineState.Revving:
			//if we're accelerating but not on the ground
			audio.clip = revvingSound;
			audio.loop = true;
			break;
		}
		
		//if our audio clip changed (from our "switch" block) then we need to restart it
		if(audio.clip != oldAudioClip)
			audio.Play();
		
		//keep audio volume full as no reason to lower volume during post-accelerate non-top speed pitch diff
		audio.pitch = 1;
	}
	
	public virtual void DetermineEngineState (bool grounded, float throttle, float velocity)
	{
		//if we're grounded
		if(grounded)
		{
			//if we're not actually speeding up
			if(throttle <= 0)
			{
				//if we were just speeding up, then it means we're slowing down now, so we want to adjust our states
				if(engineState != EngineState.Idle)
					engineState = EngineState.Decelerate;
			}
			//else then we're grounded and moving forward so check if we're at top speed
			else if(throttle > 0)
			{
				//if we are at top speed...we might not actually be though so...
				if(velocity >= maxSpeed.maxVelocity)
					engineState = EngineState.TopSpeed;
				//otherwise we're revving up to top speed
				else if(engineState != EngineState.TopSpeed)
					engineState = EngineState.Accelerate;
			}
		}
		//if we're not grounded then we need to rev up based on our throttle
		else if(throttle != 0)
		{
			//conditionally assign our revving state because of initial air transition from ground where state would
			//be either decelerate, or already revving
			if(engineState != EngineState.Revving && engineState != EngineState.Idle)
				engineState = EngineState.Revving;
		}
		//otherwise we should be either already decelerating, or idling, or need to go into a decelerate state
		else
		{
			//set to decelerate only if not already decelerating or idling
			if(engineState != EngineState.Decelerate && engineState != EngineState.Idle)
				engineState = EngineState.Decelerate;
			//else if we're just decelerating, then we're idle
			else if(engineState == EngineState.Decelerate)
				engineState = EngineState.Idle;
		}
	}
	
	virtual public void OnUncrash()
	{
		audio.Play();
	}
}
