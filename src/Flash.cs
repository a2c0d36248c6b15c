/*
 * Scales its object up from zero to maxSize at speed units per second, then back down to zero, and
 * destroys the object on the next frame.
 */
using UnityEngine;

[System.Serializable]
public class FLASH : MonoBehaviour 
{
	public float maxSize;
	public float speed;
	private float scale;
	
	private int dir = 1; // 1-up, 0-idle, -1-down
	private bool flash;
	
	public virtual void Start()
	{
		Flash();
	}
	
	public virtual void Update()
	{
		if (flash)
		{
			// The scale is applied before it is stepped, so the displayed size is one frame
			// behind.
			transform.localScale = Vector3.one * scale;
			if(dir > 0)
			{
				scale = Mathf.MoveTowards (scale, maxSize, (Time.deltaTime * speed));
				if (scale >= maxSize)
					dir = -1;
			}
			else
			{
				scale = Mathf.MoveTowards(scale, 0, (Time.deltaTime * speed));
				if (scale <= 0)
					flash = false;
			}
		}
		else
			Destroy(gameObject);
	}
	
	public virtual void Flash()
	{
		dir = 1; // 1-up, 0-idle, -1-down
		scale = 0;
		flash = true;
	}
}
