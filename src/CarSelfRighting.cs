using UnityEngine;

public class CarSelfRighting : MonoBehaviour {

	private float lastOkTime;											// Time from the last correct state
	[SerializeField] private float waitTime = 3f;				// Time from the moment the vehicle is upside down and moving slowly
	[SerializeField] private float velocityThreshold = 1.0f;	// The vehicle is meant to be standing still
	
	/// <summary>
	/// Any frame where the car is upright or faster than velocityThreshold resets the timer. The
	/// car is righted only after waitTime seconds of neither.
	/// </summary>
	void Update () {
		// If the vehicle is on track
		if (transform.up.y > 0 || rigidbody.velocity.magnitude > velocityThreshold)
		{
		    lastOkTime = Time.time;										// Refreshing last good time
		}
		// If its normal is not up or its velocity is slow
		if (Time.time > lastOkTime + waitTime)							// Waiting until the given time
		{
		    RightCar();													// Vehicle function for putting it both in an upright position
		}
	}

    /// <summary>
    /// Lifts the car one unit and keeps only its forward direction, dropping roll. It repeats every
    /// frame until the car is upright or moving again.
    /// </summary>
    private void RightCar()
    {
        transform.position += Vector3.up;									//Raise the car first
        transform.rotation = Quaternion.LookRotation(transform.forward);	// Make it rotate to face its forward when sought again
    }
}
