/*
 * Each LateUpdate, turns the object so its forward axis points away from the main camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    public void LateUpdate()
    {
        transform.rotation = Quaternion.LookRotation(
            transform.position - Camera.main.transform.position,
            Vector3.up);
    }
}
