/*
 * Each frame, slides this camera toward the position that would put the target at the center of
 * its view, smoothed by SmoothDamp.
 */
using UnityEngine;

public class twodeecam : MonoBehaviour
{

    public float dampTime = 0.3f;
    private Vector3 velocity = Vector3.zero;
    public Transform target;

    // Update is called once per frame
    public virtual void  Update()
    {
        if (target)
        {
            Vector3 point = camera.WorldToViewportPoint(target.position);
            // The viewport center is taken at the target's own depth, so this difference is
            // exactly how far the camera must shift to center the target.
            Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + delta;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }
}
