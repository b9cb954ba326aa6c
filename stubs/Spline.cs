// Stand-in for the spline package the levels were made with, which can't be had here: the nodes are
// the child transforms in order, joined by straight segments.
using UnityEngine;

public class Spline : MonoBehaviour
{
    /// <summary>
    /// The point on the line through the nodes closest to position.
    /// </summary>
    public Vector3 GetClosestPoint(Vector3 position)
    {
        Vector3 best = transform.position;
        float bestDistance = float.MaxValue;
        for (int i = 0; i + 1 < transform.childCount; i++)
        {
            Vector3 a = transform.GetChild(i).position;
            Vector3 ab = transform.GetChild(i + 1).position - a;
            Vector3 point = a + ab * Mathf.Clamp01(Vector3.Dot(position - a, ab) / Vector3.Dot(ab, ab));
            float distance = (point - position).sqrMagnitude;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = point;
            }
        }
        return best;
    }
}
