/*
 * Each frame, formats the plane's throttle, speed and altitude into the three-line readout of the
 * attached GUIText.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


    [RequireComponent (typeof (GUIText))]
    public class AeroplaneGUI : MonoBehaviour
    {
        /// <summary>
        /// ForwardSpeed is multiplied by this, so 50 becomes 180 and shows padded as 0180.
        /// </summary>
        const float MpsToKph = 3.6f;

        public AeroplaneController plane;     					// Reference to the aeroplane controller to get information from
        string displayText = "Throttle: {0:0%}\nSpeed: {1:0000}KM/H\nAltitude: {2:0000}M";

        private void Update()
        {
            object[] textArgs = { plane.Throttle, plane.ForwardSpeed*MpsToKph, plane.Altitude };

            guiText.text = string.Format(displayText, textArgs);
        }
    }
