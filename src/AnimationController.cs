/*
 * Each frame, plays a crossfaded animation chosen by the sign of the PlayerMoto turn value, using
 * the PlayerMoto found under this object's parent. OnCrash freezes the animation, and OnUncrash
 * turns it back on.
 */
using UnityEngine;

[System.Serializable]
public class AnimationController : MonoBehaviour 
{
	// Private Vars
	private PlayerMoto playerMotoScript;
	private bool crashed;
	
	public virtual void Start()
	{
		playerMotoScript = (PlayerMoto) transform.parent.GetComponentInChildren(typeof(PlayerMoto));
		if (playerMotoScript == null)
			Debug.LogError("AnimationController cannot find Player script on " + gameObject.name);
		crashed = false;
	}
	
	public virtual void Update() 
	{
		if (!crashed)
		{
			float turn = playerMotoScript.TurnValue();
			if (turn > 0)
			{
				animation.CrossFade ("FORWARD");
			}
			else if (turn < 0)
			{
				animation.CrossFade ("BACK");
			}
			else
				animation.CrossFade ("idle");
		}
	}
	
	public virtual void OnCrash()
	{
		crashed = true;
		// Unparenting keeps the world position, so the rider stays put instead of following the
		// bike.
		transform.parent = null;
		animation.enabled = false;
	}
	
	public virtual void OnUncrash()
	{
		crashed = false;
		animation.enabled = true;
	}
}
