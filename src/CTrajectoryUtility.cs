using UnityEngine;
using System.Collections.Generic;

// The flight of a hit ball under gravity, and what it crosses on the way.
public static class CTrajectoryUtility
{
    /// Where a ball hit from the ground at this velocity lands again.
    public static Vector3 calculate_position_to_arrive(Vector3 velocity)
    {
        float flight_time = Mathf.Max(0f, 2f * velocity.y / -Physics.gravity.y);
        return new Vector3(velocity.x * flight_time, 0f, velocity.z * flight_time);
    }

    /// Points along the flight from begin until the ball comes down to the ground.
    public static List<Vector3> calculate_segments_positions(Vector3 begin, Vector3 velocity, int count)
    {
        float g = -Physics.gravity.y;
        float flight_time = (velocity.y + Mathf.Sqrt(Mathf.Max(0f, velocity.y * velocity.y + 2f * g * begin.y))) / g;
        var points = new List<Vector3>();
        for (int i = 0; i < count; i++)
        {
            float t = flight_time * i / (count - 1);
            points.Add(begin + velocity * t + 0.5f * Physics.gravity * t * t);
        }
        return points;
    }

    /// The first object of the layer that the path between the points runs into.
    public static GameObject get_collision_object(List<Vector3> segments, string layer_name, out RaycastHit hit)
    {
        int mask = LayerMask.GetMask(layer_name);
        for (int i = 1; i < segments.Count; i++)
        {
            if (Physics.Linecast(segments[i - 1], segments[i], out hit, mask)) return hit.collider.gameObject;
        }
        hit = new RaycastHit();
        return null;
    }
}
