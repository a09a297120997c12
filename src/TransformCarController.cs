using UnityEngine;

/// <summary>
/// Drives the player's car by its transform, not by physics. velo is the distance moved along the car's
/// forward each physics step; it never falls below MinSpeed, so the car always rolls until it is destroyed.
/// </summary>
public class TransformCarController : MonoBehaviour
{
    public float velo;
    public float MinSpeed = 0.1f;
    public float distanceCovered;
    public float health = 100f;
    public bool isBraking;
    public bool isDestroyed;

    public GameObject centerFrontSpark;
    public GameObject rightFrontSpark;
    public GameObject leftFrontSpark;

    [SerializeField] private float topSpeed = 0.5f;        // velo at full gas
    [SerializeField] private float acceleration = 0.2f;    // velo gained per second on the gas
    [SerializeField] private float braking = 0.5f;         // velo lost per second on the brake
    [SerializeField] private float coasting = 0.05f;       // velo lost per second with no pedal
    [SerializeField] private float steerSpeed = 0.1f;      // sideways distance per step at full steering

    /// <summary>
    /// h steers (-1 left to 1 right); v is 1 on the gas, -1 on the brake and 0 with no pedal.
    /// </summary>
    public void Move(float h, float v)
    {
        isBraking = !isDestroyed && v < 0;
        if (isDestroyed)
        {
            velo = 0;
            return;
        }

        float change = v > 0 ? v * acceleration : v < 0 ? v * braking : -coasting;
        velo = Mathf.Clamp(velo + change * Time.deltaTime, MinSpeed, topSpeed);
        transform.position += transform.forward * velo + new Vector3(h * steerSpeed, 0f, 0f);
        distanceCovered += velo;
    }
}
