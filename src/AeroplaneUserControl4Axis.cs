using UnityEngine;


    [RequireComponent(typeof (AeroplaneController))]
    public class AeroplaneUserControl4Axis : MonoBehaviour
    {
        private AeroplaneController aeroplane; // The aeroplane controller that is used to move the aeroplane.

        public float maxRollAngle = 80;   	// The maximum angle that the aeroplane will aim for when rolling.
        public float maxPitchAngle = 80;      // The maximum angle that the aeroplane will aim for when pitching.

        private void Awake()
        {
            // Set up the reference to the aeroplane controller.
            aeroplane = GetComponent<AeroplaneController>();
        }

        /// <summary>
        /// Axes are read every physics step. On mobile builds (MOBILE_INPUT) the adjustment rewrites roll, pitch and
        /// throttle before Move, while yaw and air brakes pass through unchanged.
        /// </summary>
        private void FixedUpdate()
        {
            // Read input for the pitch, yaw, roll and throttle of the aeroplane.
            float roll = CrossPlatformInput.GetAxis("Mouse X");
            float pitch = CrossPlatformInput.GetAxis("Mouse Y");
            float yaw = CrossPlatformInput.GetAxis("Horizontal");
            float throttle = CrossPlatformInput.GetAxis("Vertical");
            bool airBrakes = CrossPlatformInput.GetButton("Fire1");

            // Adjust the input for mobile control if in use.
#if MOBILE_INPUT
            AdjustInputForMobileControls(ref roll, ref pitch, ref throttle);
#endif

            // Pass the input to the aeroplane
            aeroplane.Move(roll, pitch, yaw, throttle, airBrakes);
        }


        /// <summary>
        /// Turns absolute stick positions into corrections toward a target attitude, each clamped
        /// to -1..1. For example, roll 0.5 with maxRollAngle 80 targets 40 degrees (about 0.70
        /// rad), and with RollAngle 0.2 the output is about 0.50.
        /// </summary>
        private void AdjustInputForMobileControls(ref float roll, ref float pitch, ref float throttle)
        {
            // This calculates the difference between the amount of rotation 
            // desired (input) and amount the aeroplane is currently rotated by.
            // The result of this is treated as a velocity, and the fact that it's
            // velocity is important in the next step.
            float desiredRollVelocity = roll * maxRollAngle*Mathf.Deg2Rad;

            // The desired roll velocity just calculated is given to the aeroplane
            // and combined with information about the speed of the aeroplane also
            // factored in.  Velocity is then used to calculate the amount of 
            // relative torque required to achieve that velocity.  This makes the
            // control feel responsive and connected, whilst also being controlled by
            // realistic physical forces.
            roll = Mathf.Clamp(desiredRollVelocity - aeroplane.RollAngle, -1, 1);

            // The same process as above is repeated for pitch.
            float desiredPitchVelocity = pitch * maxPitchAngle * Mathf.Deg2Rad;
            pitch = Mathf.Clamp(desiredPitchVelocity - aeroplane.PitchAngle, -1f, 1f);

            // Throttle is slightly different in that it does not need to check velocity.
            // It just needs to set the throttle of the aeroplane to the amount of throttle
            // input just calculated.
            float desiredThrottle = throttle * 0.5f + 0.5f;
            throttle = Mathf.Clamp(desiredThrottle - aeroplane.Throttle, -1f, 1f);
        }

    }
