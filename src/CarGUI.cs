using UnityEngine;


[RequireComponent(typeof (GUIText))]
public class CarGUI : MonoBehaviour {

    /// <summary>
    /// Scales car.velo into the displayed km/h, so velo 0.2 shows as 42. Distance is divided by
    /// 100, so 250 shows as 2.5 km.
    /// </summary>
    private const float Multiplier = 209f;
    public TransformCarController car;                      // Reference to the car controller.
    private string display = "Speed: {0:0} kmh \nDistance: {1:0.0} km \nHealth: {2:0} / 100"; // The text to display

    private void Update()
    {
        // generate the speed, distance and health indicator text

        object[] args = {
                            car.velo*Multiplier,
                            car.distanceCovered/100f,
                            car.health
                        };

        guiText.text = string.Format(display, args);
    }
}
