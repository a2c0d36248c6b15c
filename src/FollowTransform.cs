using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public bool faceForward;
    private Transform thisTransform;
    
    // Use this for initialization
    public virtual void Start()
    {
        thisTransform = transform;
    }
    
    // Update is called once per frame
    public virtual void  Update()
    {
        // targetTransform must be assigned.
        thisTransform.position = targetTransform.position;
        // Only the forward axis is matched, so the target's roll is not followed.
        if (faceForward) thisTransform.forward = targetTransform.forward;
    }
}
