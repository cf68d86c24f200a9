/*
 * Sums a 2D pull toward every point mass registered through AddPtMass and returns it for the given
 * body; the z component is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtificialGrav : MonoBehaviour
{
    public List<Transform> point_masses = new List<Transform>();

    public float grav_damping = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void AddPtMass(Transform ptm)
    {
        this.point_masses.Add(ptm);
    }

    public Vector2 CalcGravForce(Transform body)
    {
        Vector3 net_grav = Vector3.zero;

        foreach (Transform pt_mass in this.point_masses)
        {
            Vector3 grav_direction = (pt_mass.position - body.position);
            // Dividing the offset by its squared length times damping squared leaves a vector of
            // length 1/(damping² × distance): at distance 2 with damping 1 the pull has length
            // 0.5.
            grav_direction /= Vector3.SqrMagnitude(grav_direction * grav_damping);

            net_grav += grav_direction;
        }

        return new Vector2(net_grav.x, net_grav.y);
    }
}
