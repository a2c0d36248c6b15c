/*
 * Floating text prefab that removes itself after LifeSpan seconds, drifting toward the main camera
 * at FloatRate units per second while matching the camera's rotation.
 */
using UnityEngine;

public class TextFloaty : MonoBehaviour 
{
    public Color TextColor = Color.red;
    public float FloatRate = 10f; 
    public float LifeSpan = 1f;
    
    public void Awake() 
    {
        Destroy(gameObject, LifeSpan);
    }

    public void Update() 
    {
        transform.localPosition += (Camera.main.transform.position - transform.position).normalized * Time.deltaTime * FloatRate;
        transform.rotation = Camera.main.transform.rotation;
    }
}
