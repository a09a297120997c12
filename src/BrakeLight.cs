using UnityEngine;

/// <summary>
/// Only enable the renderer for the brake lights when the car is braking
/// </summary>
public class BrakeLight : MonoBehaviour {

    /// <summary>
    /// The player's car.
    /// </summary>
    public TransformCarController car;

    /// <summary>
    /// Visibility is overwritten from isBraking every frame, so a change made to it anywhere else
    /// lasts one frame at most.
    /// </summary>
    private void Update()
    {
        renderer.enabled = car.isBraking;
    }
}
