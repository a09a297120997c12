using UnityEngine;

/// <summary>
/// Flies the aeroplane by its transform. Its attitude is kept as yaw, pitch and roll angles (pitch about its
/// own wings, roll about its own nose), and it advances along its nose at ForwardSpeed.
/// </summary>
public class AeroplaneController : MonoBehaviour
{
    [SerializeField] private float maxSpeed = 100f;             // m/s at full throttle
    [SerializeField] private float throttleChangeSpeed = 1f;    // throttle change per second at full input
    [SerializeField] private float acceleration = 0.5f;         // share of the gap to the target speed closed per second
    [SerializeField] private float airBrakesEffect = 0.5f;      // share of the target speed kept with the air brakes out
    [SerializeField] private float rollRate = 2f;               // radians per second at full input
    [SerializeField] private float pitchRate = 1f;              // radians per second at full input
    [SerializeField] private float yawRate = 0.5f;              // radians per second at full input

    private float yawAngle;

    public float Throttle { get; private set; }
    public float ForwardSpeed { get; private set; }
    public float RollAngle { get; private set; }                // radians, positive banking right
    public float PitchAngle { get; private set; }               // radians, positive nose up

    public float Altitude
    {
        get { return transform.position.y; }
    }

    public void Move(float roll, float pitch, float yaw, float throttle, bool airBrakes)
    {
        Throttle = Mathf.Clamp(Throttle + throttle * throttleChangeSpeed * Time.deltaTime, 0f, 1f);
        float targetSpeed = Throttle * maxSpeed * (airBrakes ? airBrakesEffect : 1f);
        ForwardSpeed += (targetSpeed - ForwardSpeed) * acceleration * Time.deltaTime;

        RollAngle += roll * rollRate * Time.deltaTime;
        PitchAngle += pitch * pitchRate * Time.deltaTime;
        yawAngle += yaw * yawRate * Time.deltaTime;
        transform.rotation = Quaternion.Euler(-PitchAngle * Mathf.Rad2Deg, yawAngle * Mathf.Rad2Deg, -RollAngle * Mathf.Rad2Deg);
        transform.position += transform.forward * (ForwardSpeed * Time.deltaTime);
    }
}
