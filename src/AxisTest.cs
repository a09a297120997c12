/*
 * Each frame reads the device accelerometer, scales each axis by frame time, clamps it to [-1, 1]
 * and shows all three on a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AxisTest : MonoBehaviour
{
    private float valueX;
    private float valueY;
    private float valueZ;

    public Text uiText;

    void Start()
    {
        
    }

    void Update()
    {
        // Scaling by deltaTime ties the reading to frame rate, e.g. 1.0 at 60 fps gives about
        // 0.0167, shown as "0.02".
        valueX = Input.acceleration.x * Time.deltaTime;
        valueY = Input.acceleration.y * Time.deltaTime;
        valueZ = Input.acceleration.z * Time.deltaTime;

        valueX = Mathf.Clamp(valueX, -1, 1);
        valueY = Mathf.Clamp(valueY, -1, 1);
        valueZ = Mathf.Clamp(valueZ, -1, 1);

        // uiText must be assigned in the inspector, or this line throws every frame.
        uiText.text = "X: " + valueX.ToString("f2") +
                      " Y: " + valueY.ToString("f2") +
                    " Z: " + valueZ.ToString("f2");
                        
    }
}
