/*
 * Keeps this object 2.2 units above the assigned planet's position every frame, ignoring the
 * planet's rotation.
 */
using UnityEngine;

public class Flagpole : MonoBehaviour
{
    public Transform planet;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position = planet.position + new Vector3(0, 2.2f, 0);    
    }
}
