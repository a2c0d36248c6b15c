using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public float radius = 20;//the radius of this point
    private float radiusSquared;
    public float destinationRadius = 20;//the radius around the point in which a random destination point can be
    public Waypoint[] next;//possible points to move onto next
    private Waypoint lastNext;
    public float maximumSpeed = 100;//maximum speed allowed to go through waypoint

    public float routeExpireTime = 1;//time that determines how long we will check a route
    private float expireTime;//current time of expire


    //Functions
    public virtual void Awake()
    {
        if (next.Length == 0) Debug.Log("Waypoint " + gameObject.name + " is a dead end waypoint!");//if no points are linked, a dead end exists
        // Random destinations must lie within radius, so any point from GetPointInRadius also
        // passes IsPointInRadius.
        destinationRadius = Mathf.Clamp(destinationRadius, 0, radius);
        // Only computed here, so later changes to radius are not seen by IsPointInRadius.
        radiusSquared = (radius*radius);//square it to speed up calculations
    }

    public virtual void Update()
    {
        if (expireTime > 0)
        {
            expireTime -= Time.deltaTime;
        }
    }

    public virtual void OnDrawGizmos()
    {
        Color tempColor = Gizmos.color;
        //destinations
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, destinationRadius - 0.1f);

        //bounds
        Gizmos.color = Color.cyan;
        Color boundsColor = Gizmos.color;
        boundsColor.a = 0.75f;
        Gizmos.color = boundsColor;
        Gizmos.DrawWireSphere(transform.position, radius);

        //routes
        for (var p = 0; p < next.Length; p++)
        {
            Color routeColor = Gizmos.color;
            routeColor.a = 1.0f;
            // This fades the most recently chosen route. With routeExpireTime 1 and 0.5 left,
            // alpha is 0.35.
            if ((next.Length > 1) && (routeExpireTime > 0) && (expireTime > 0) && (next[p] == lastNext)) routeColor.a = 0.85f - (Mathf.Max(expireTime, 0) / routeExpireTime);
            Gizmos.color = routeColor;
            Gizmos.DrawLine(transform.position + (transform.up * 10), next[p].transform.position);
            Gizmos.DrawLine(transform.position - (transform.up * 10), next[p].transform.position);
        }

        Gizmos.color = tempColor;
    }

    public virtual Vector3 GetPointInRadius()
    {
        float r1 = Random.value;
        float r2 = Random.value;
        float r3 = (r1 + r2);

        float pointRadius;
        // Folding the sum of two uniform values gives a radius density proportional to the radius,
        // which spreads points evenly over the disc's area.
        if (r3 <= 1) pointRadius = r3 * destinationRadius; else pointRadius = (2 - r3) * destinationRadius; //gives a 2d(circular) gaussian radius

        float angle = Random.value * 2 * Mathf.PI;//random angle
        float x = pointRadius * Mathf.Cos(angle);
        float y = pointRadius * Mathf.Sin(angle);
        Vector3 destination = transform.position;
        destination.x += x;
        // The circle lies in the XZ plane, and the height stays the waypoint's own.
        destination.z += y;
        return destination;
    }


    public virtual bool IsPointInRadius(Vector3 point)
    {
        Vector3 displacement = (point - transform.position);
        // Height is ignored, so slopes and jumps don't put a rider outside the radius.
        displacement.y = 0;
        return (displacement.sqrMagnitude <= radiusSquared);
    }

    public virtual Waypoint GetNext()
    {
        // A single route is returned without starting the expiry timer.
        if (next.Length <= 0) return null; else if (next.Length == 1) return next[0];
        int nextIndex = 0;
        // The loop only exits through a return. Entries must not all be the waypoint in lastNext,
        // because expireTime only falls in Update.
        while (nextIndex == 0)
        {
            nextIndex = Random.Range(0, next.Length);
            if ((next[nextIndex] == lastNext) && (expireTime > 0))
            {
                nextIndex = 0;
            }
            else
            {
                // This bars the route just taken for routeExpireTime seconds when there is more
                // than one choice.
                expireTime = routeExpireTime;
                lastNext = next[nextIndex];
                return lastNext;
            }
        }
        return null;
    }
}
