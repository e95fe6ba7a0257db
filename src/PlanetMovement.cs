/*
 * Moves an object in a circle in the XY plane around OrbitPlanet while spinning it about its own Z
 * axis. Radius and starting angle are measured in Awake, so OrbitPlanet must be set by then.
 */
using UnityEngine;

public class PlanetMovement : MonoBehaviour
{
    public Transform OrbitPlanet;
    public float Orbit = 10;
    public float Axis = 50;

    float angle;
    float distance;

    protected void Awake()
    {
        distance = Vector3.Distance(transform.position, OrbitPlanet.position);

        // Signed angle from straight down, as Quaternion.Euler(0, 0, angle) * Vector3.down turns it.
        Vector3 offset = transform.position - OrbitPlanet.position;
        angle = Mathf.Atan2(offset.x, -offset.y) * Mathf.Rad2Deg;
    }

    protected void Update()
    {
        // Orbit is in degrees per second; 10 gives a full circle in 36 seconds.
        angle += Orbit * Time.deltaTime;

        transform.position = Quaternion.Euler(0f, 0f, angle) * Vector3.down * distance;
        transform.position += OrbitPlanet.position;

        transform.localRotation *= Quaternion.Euler(0f, 0f, Axis * Time.deltaTime);
    }
}
