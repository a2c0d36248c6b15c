using UnityEngine;

[System.Serializable]
public class CameraFlashes : MonoBehaviour 
{
	/****************************************************************************
		Creates Flashes on screens.
	****************************************************************************/
	
	//User Vars
	public FLASH flashPrefab;
	public float minTimeBetweenFlashes = 0.1f;
	public float maxTimeBetweenFlashes = 0.2f;
	
	// Private Vars
	private Mesh planeMesh;
	private float nextFlash;
	
	public virtual void Start () 
	{
		MeshFilter meshFilter = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
		planeMesh = meshFilter.mesh;
		if (planeMesh == null)
			Debug.LogError("Could not find plane mesh!");
	}

	public virtual void Update () 
	{
		// nextFlash starts at 0, so the first flash fires on the first Update.
		nextFlash -= Time.deltaTime;
		
		// Time to make a flash!
		if (nextFlash <= 0)
			FireFlash();
	}
	
	public virtual void FireFlash ()
	{
		// Reset counter
		nextFlash = Random.Range(minTimeBetweenFlashes, maxTimeBetweenFlashes);
		
		// Make sure we have our mesh and prefab to make the flash
		if (planeMesh != null && flashPrefab != null)
		{
			// find an offset within the bounds of the mesh's plane
			float positionX = Random.Range(-planeMesh.bounds.extents.x, planeMesh.bounds.extents.x);
			float positionY = Random.Range(-planeMesh.bounds.extents.z, planeMesh.bounds.extents.z);
			// TransformPoint applies this object's position, rotation and scale.
			Vector3 flashPos = transform.TransformPoint(positionX,0,positionY);

			// Instantiate the flash, aligned with the camera's rotation.
			Instantiate(flashPrefab, flashPos, Camera.mainCamera.transform.rotation);
			
		} // Succesfull mesh search!
	}
}
