/*
 * Drives a launched 2D body along its up axis, gaining speed while burning fuel, and bends its
 * path clockwise once high enough; anything past x 520 wraps to x -100.
 */
using UnityEngine;

public class SpaceLauncher : MonoBehaviour
{
    public string SpaceObjectName;
    public GameObject SpaceObject;
    public bool Launched;
    //Not noticeable private variables
    private float Altitude;
    public float Fuel;
    public float Speed;
    public float Angle;

    Rigidbody2D thisRigid;

    // Use this for initialization
    void Start()
    {
        Fuel = 100;
        Speed = 0;
        Angle = transform.rotation.z;
        thisRigid = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        Vector2 posRef = transform.position;
        //Making it so it always comes from the left
        if (posRef.x > 520)
        {
            transform.position = new Vector2(-100, posRef.y);
        }
        if (Launched)
        {
            // Changes are per frame, not per second: fuel reaches 0 after 1000 frames and speed
            // caps at 70 after 350.
            Fuel -= 0.1f;
            Speed += 0.2f;
            Speed = Mathf.Clamp(Speed, 0, 70);
            Altitude = transform.position.y;
            Angle = transform.rotation.z;
            if (Fuel > 0)
            {
                thisRigid.velocity = transform.up * Speed;
            }
            // Angle is the quaternion z component, not degrees; -0.7 is reached near an 89-degree
            // clockwise turn.
            if (Altitude >= 45 && Angle > -0.7f)
            {
                transform.Rotate(-Vector3.forward * (Time.deltaTime * 7.5f));
            }
        }
    }
}
