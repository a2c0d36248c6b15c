using UnityEngine;

[System.Serializable]
public class OneTimeCrashScript : MonoBehaviour
{
	public Transform bikeRoot;
	public Transform riderRoot;
	bool crashed;

	virtual public void Start ()
	{
		
	}
	
	virtual public void Update ()
	{
		
	}
	
	//assumes whatever we're hitting isn't rigidbody and if it is will crash too
	virtual public void OnTriggerEnter(Collider other)
	{
		//if we hit a trigger, then we don't want to do anything (triggers are triggers, lol)
		if(other.isTrigger || crashed)
			return;
		
		//make sure we're not colliding with ourselves...
		if(other.gameObject.layer == 8)
			return;
		
		Crash();
	}
	
	//just crashed things independant from can collider, so we can trigger the bike motor visibility
	//we want to hide so we can have the physical model not overlap with our ragdolling model
	//and no passengers for dem passengers/riders
	public virtual void Crash ()
	{
		Debug.Log("Crash!");
		crashed = true;
		bikeRoot.SendMessage("OnCrash");
		riderRoot.SendMessage("OnCrash");
	}
	
	public virtual void Uncrash ()
	{
		
	}
}
