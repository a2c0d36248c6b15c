/*
 * Sets suspension distance, spring and damper on this object's WheelCollider from PlayerPrefs at
 * Start, using keys prefixed by the wheel's name. A TestMode value of 1 selects the separate Test
 * keys, and any missing key keeps the collider's current value.
 */
using UnityEngine;

public class WheelSettings : MonoBehaviour {
	
	WheelCollider wheel;
	
	public void Start () {
		wheel = (WheelCollider)GetComponent(typeof(WheelCollider));
		if(wheel)
		{
			if(PlayerPrefs.GetInt("TestMode", 0) == 1) 
			{ 
				wheel.suspensionDistance = PlayerPrefs.GetFloat(wheel.name+"TestDistance", wheel.suspensionDistance);
				float spring = PlayerPrefs.GetFloat(wheel.name+"TestSpring", wheel.suspensionSpring.spring);
				// JointSpring is a struct returned by copy, so it is changed on a local and
				// assigned back; editing the property directly would not reach the wheel.
				JointSpring js = wheel.suspensionSpring;
 				js.spring = spring;
 				wheel.suspensionSpring = js;
				float damper = PlayerPrefs.GetFloat(wheel.name+"TestDamper", wheel.suspensionSpring.damper);
				JointSpring js2 = wheel.suspensionSpring;
 				js2.damper = damper;
 				wheel.suspensionSpring = js2;
			} 
			else
			{
				wheel.suspensionDistance = PlayerPrefs.GetFloat(wheel.name+"Distance", wheel.suspensionDistance);
				float spring = PlayerPrefs.GetFloat(wheel.name+"Spring", wheel.suspensionSpring.spring);
				JointSpring js = wheel.suspensionSpring;
 				js.spring = spring;
 				wheel.suspensionSpring = js;
				float damper = PlayerPrefs.GetFloat(wheel.name+"Damper", wheel.suspensionSpring.damper);
				JointSpring js2 = wheel.suspensionSpring;
 				js2.damper = damper;
 				wheel.suspensionSpring = js2;
			}
		}

	}
	
}
