// Stand-in of Standard Assets' WaypointCircuit: a closed route through waypoint transforms, walked by distance (straight lines between points).
using UnityEngine;

public class WaypointCircuit : MonoBehaviour
{
    public struct RoutePoint
    {
        public Vector3 position;
        public Vector3 direction;
        public RoutePoint(Vector3 position, Vector3 direction) { this.position = position; this.direction = direction; }
    }

    public Transform[] waypoints = new Transform[0];

    /// <summary>
    /// Recomputed from the waypoints' current positions on each call, whereas Standard Assets
    /// caches the distances in Awake.
    /// </summary>
    public float Length
    {
        get
        {
            float len = 0;
            for (int i = 0; i < waypoints.Length; i++) len += (waypoints[(i + 1) % waypoints.Length].position - waypoints[i].position).magnitude;
            return len;
        }
    }

    public RoutePoint GetRoutePoint(float dist)
    {
        int n = waypoints.Length;
        if (n == 0) return new RoutePoint(transform.position, Vector3.forward);
        float length = Length;
        if (length <= 0f) return new RoutePoint(waypoints[0].position, Vector3.forward);
        dist = ((dist % length) + length) % length;
        for (int i = 0; ; i = (i + 1) % n)
        {
            Vector3 a = waypoints[i].position, b = waypoints[(i + 1) % n].position;
            float seg = (b - a).magnitude;
            if (dist <= seg && seg > 0f) return new RoutePoint(Vector3.Lerp(a, b, dist / seg), (b - a) / seg);
            dist -= seg;
        }
    }
}
