/*
 * Free-fly camera: each frame the scroll wheel scales speed, R and T halve or double acceleration,
 * WASD/QE build a local direction that is rotated by yaw and pitch and eased into velocity, B
 * stops it and N eases it to zero. Right-mouse drag updates yaw and pitch after the rotation is
 * applied, so look input shows on the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScroll : MonoBehaviour
{
    public static CameraScroll main;

    public Vector3 velocity { get; private set; }

    public float speed = 55;
    public float acceleration = 2;

    public float lookSensitivity = 5;

    float yaw;
    float pitch;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        // Scrolling scales speed by a factor, so an input of 0.1 turns 55 into 60.5.
        speed *= 1f + Input.GetAxis("Mouse ScrollWheel");
        speed = Mathf.Clamp(speed, 1f, 1000f);


        if (Input.GetKeyDown("r"))
        {
            acceleration /= 2;
        }
        if (Input.GetKeyDown("t"))
        {
            acceleration *= 2;
        }
        acceleration = Mathf.Clamp(acceleration, 1f / 8, 8f);


        var move = new Vector3();
        if (Input.GetKey("a"))
        {
            move.x = -1;
        }
        if (Input.GetKey("d"))
        {
            move.x = +1;
        }
        if (Input.GetKey("q"))
        {
            move.y = -1;
        }
        if (Input.GetKey("e"))
        {
            move.y = +1;
        }
        if (Input.GetKey("s"))
        {
            move.z = -1;
        }
        if (Input.GetKey("w"))
        {
            move.z = +1;
        }

        transform.rotation = Quaternion.Euler(pitch, yaw, 0);

        if (move.magnitude > 0)
        {
            // The blend factor is deltaTime times acceleration, e.g. 0.016 * 2 = 0.032 per frame;
            // with no keys held, velocity keeps its value and the camera coasts.
            velocity = Vector3.Lerp(velocity, transform.rotation * move, Time.deltaTime * acceleration);
        }

        if (Input.GetKey("b"))
        {
            velocity = Vector3.zero;
        }
        if (Input.GetKey("n"))
        {
            velocity = Vector3.Lerp(velocity, Vector3.zero, Time.deltaTime * acceleration);
        }

        transform.position += velocity * Time.deltaTime * speed;

        if (Input.GetMouseButton(1))
        {
            yaw += Input.GetAxis("Mouse X") * lookSensitivity;
            pitch -= Input.GetAxis("Mouse Y") * lookSensitivity;

            if (yaw > 360)
            {
                yaw -= 360;
            }
            if (yaw < 0)
            {
                yaw += 360;
            }

            // The clamp keeps the camera from reaching straight up or down.
            pitch = Mathf.Clamp(pitch, -89, 89);
        }
    }
}
