using UnityEngine;

/// <summary>
/// Drives a traffic car by its transform. Its speed stays below the player car's top speed, so that the
/// player can catch up with traffic.
/// </summary>
public class TransformCarControllerAI : MonoBehaviour
{
    [SerializeField] private float speed = 0.25f;          // distance per step at full throttle
    [SerializeField] private float steerSpeed = 0.1f;      // sideways distance per step at full steering

    public void Move(float h, float v)
    {
        transform.position += transform.forward * (speed * v) + new Vector3(h * steerSpeed, 0f, 0f);
    }
}
