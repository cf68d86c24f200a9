/*
 * Builds a circle of NumEdges segments with the given Radius into the EdgeCollider2D at Start; the
 * extra last point repeats the first angle to close the loop, so NumEdges 4 gives points at 0, 90,
 * 180, 270 and 360 degrees.
 */
using UnityEngine;

public class InvertedAnnulus : MonoBehaviour
{
    public int NumEdges;
    public float Radius;
    void Start()
    {
        EdgeCollider2D edge_collider = GetComponent<EdgeCollider2D>();
        Vector2[] collider_points = new Vector2[NumEdges + 1];
        for (int i = 0; i < NumEdges + 1; i++)
        {
            float angle = 2 * Mathf.PI * i / NumEdges;
            float xCoord = Radius * Mathf.Cos(angle);
            float yCoord = Radius * Mathf.Sin(angle);
            collider_points[i] = new Vector2(xCoord, yCoord);
        }

        edge_collider.points = collider_points;
    }
}
