/*
 * Tests for the plane level load it through Game, drive the aeroplane with the example's input
 * commands, then read its controller state and HUD text; each test calls Load first so input and
 * player prefs start reset.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

public class PlaneTests
{
    static AeroplaneController Plane => Get<AeroplaneController>("Aeroplane");

    [Fact]
    public void Flying_ThrottleFollowsVertical_MouseXBanks_AndFire1Slows()
    {
        Load("plane");
        Do("axis Vertical 1", "axis Mouse X 0.1", "axis Mouse Y 0.2", "run 50");
        Do("axis Vertical 0", "axis Mouse X 0", "axis Mouse Y 0", "run 250");   // at rest the input keeps throttle and attitude
        Assert.InRange(Plane.Throttle, 0.995f, 1f);
        Assert.Equal(0.2f, Plane.RollAngle, 3);
        Assert.True(Plane.ForwardSpeed > 50f && Plane.Altitude > 150f);

        // Speed is captured before Fire1 so the drop it causes can be compared.
        float speed = Plane.ForwardSpeed;
        Do("press Fire1", "run 50");
        Assert.True(Plane.ForwardSpeed < speed);
        Do("release Fire1", "axis Vertical -1", "run 400");
        Assert.Equal(0f, Plane.Throttle, 2);
    }

    [Fact]
    public void Hud_ShowsThrottleSpeedInKmhAndAltitude()
    {
        Load("plane");
        Do("axis Vertical 1", "run 1500");
        // The whole HUD string is compared, so any change in padding or units fails it.
        Assert.Equal("Throttle: 100%\nSpeed: 0360KM/H\nAltitude: 0100M", Get<GUIText>("HUD").text);
    }

    [Fact]
    public void MobileAdjustment_AimsAtTheStickAttitude_ClampedToOne()
    {
        Load("plane");
        Do("axis Mouse X 0.25", "run 20");
        object[] input = { 0.5f, 1f, -1f };   // roll, pitch, throttle
        // Invoke writes the adjusted ref values back into the array, which the assertions then
        // read.
        typeof(AeroplaneUserControl4Axis).GetMethod("AdjustInputForMobileControls", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Get<AeroplaneUserControl4Axis>("Aeroplane"), input);
        Assert.Equal(40f * Mathf.Deg2Rad - Plane.RollAngle, (float)input[0], 4);
        // Pitch stays at one, the clamp's upper bound.
        Assert.Equal(1f, (float)input[1]);
        Assert.Equal(-Plane.Throttle, (float)input[2], 4);
    }
}
