using UnityEngine;

public class Boundary
{
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}

public class ObliqueNear : MonoBehaviour
{
    public Transform plane;

    public virtual Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
    {
        // This maps the clip-space corner opposite the plane back into camera space.
        Vector4 q = projection.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1.0F, 1.0F);
        // This scales the plane so the far plane passes through that corner, keeping depth in
        // range.
        Vector4 c = clipPlane * (2.0F / (Vector4.Dot(clipPlane, q)));
        // third row = clip plane - fourth row
        projection[2] = c.x - projection[3];
        projection[6] = c.y - projection[7];
        projection[10] = c.z - projection[11];
        projection[14] = c.w - projection[15];
        return projection;
    }

    // Called before the camera culls the scene
    public virtual void OnPreCull()
    {
        Matrix4x4 projectionMatrix = (camera.projectionMatrix); // Get the current projection matrix
        Matrix4x4 worldToCam = (camera.worldToCameraMatrix); // Get the World To Camera matrix
        Vector3 p = worldToCam.MultiplyPoint(plane.position); // Get the clip point in camera space
        // The normal is always world down. The plane Transform's rotation is ignored and only its
        // position used.
        Vector3 n = worldToCam.MultiplyVector(-Vector3.up); // Get the clip normal in camera space
        n.Normalize();
        Vector4 v = n; // Change to a vec4
        // This makes the dot product of v with any point on the plane zero.
        v.w = -Vector3.Dot(n, p); // Calculate the distance of the plane from the camera
        // Set the projection matrix to the new oblique one
        camera.projectionMatrix = CalculateObliqueMatrix(projectionMatrix, v);
    }
}
