/*
 * Checks the car level end to end: each test loads it through Load, sometimes with a control
 * scheme name, drives it with the text commands Program.Command accepts via Do, and then inspects
 * Car, the player's controller, and objects found by name. Frames run at the stub's fixed 0.02
 * seconds, so frame counts convert straight into seconds and into TransformCarController's
 * per-second rates. Mouse and touch positions are fractions of the 800 × 480 screen. Several tests
 * move objects by hand to force or end collisions, which the stub detects as overlapping boxes of
 * each Collider's size.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class CarTests
{
    [Fact]
    public void TiltDriving_SteersByAccelerometerAndKeys_AndPedalsByScreenZones()
    {
        Load("car");
        Do("tilt 0.25 0 0", "axis Horizontal 0.5", "run 11");
        Assert.Equal(0.75f, Car.transform.position.x, 3);   // (0.25 + 0.5) x 0.1 a step, for 10 steps

        Do("tilt 0 0 0", "axis Horizontal 0", "run 1");
        float x = Car.transform.position.x;
        Do("mouse 0.9 0.1", "run 50");
        float fast = Car.velo;
        // At 0.2 per second the gas adds 0.004 a step, so about 50 steps up from the 0.1 floor
        // reach roughly 0.3, which is past 0.25.
        Assert.True(fast > 0.25f && !Car.isBraking);
        Do("mouse 0.1 0.1", "run 5");
        // Braking takes 0.5 per second, 0.01 a step, so five braked steps must leave velo below
        // fast.
        Assert.True(Car.isBraking && Car.velo < fast);
        Do("mouse 0.5 0.5", "run 1");                     // a step still takes the last input
        float braked = Car.velo;
        Do("run 5");                                      // neither: the car only coasts
        Assert.False(Car.isBraking);
        // Coasting loses 0.05 per second, 0.001 a step, so five steps lose at most 0.005, inside
        // the 0.01 window.
        Assert.InRange(Car.velo, braked - 0.01f, braked);
        // No steering input was given since x was read, so the car must not have moved sideways.
        Assert.Equal(x, Car.transform.position.x);
    }

    /// <summary>
    /// pedal is 1 for gas, -1 for brake and 0 where the press should hit neither zone.
    /// </summary>
    [Theory]
    [InlineData("isTilt", "mouse 0.7 0.1", 0)]            // the analog brake zone is not the tilt one
    [InlineData("isTilt", "mouse 0.1 0.23", 0)]           // above the tilt brake zone, though within the gas zone's height
    [InlineData("isAnalog", "touch 0.7 0.1 Began", -1)]
    public void PedalZones(string controller, string press, int pedal)
    {
        Load("car", controller);
        Do("run 1", press, "run 20");
        Assert.Equal(pedal < 0, Car.isBraking);
        // With no gas the speed stays pinned at MinSpeed, so speed above it is the sign of the gas
        // pedal.
        Assert.Equal(pedal > 0, Car.velo > Car.MinSpeed);
    }

    [Fact]
    public void AnalogDriving_ReadsOneOrTwoTouches_AndLiftingZeroesThem()
    {
        Load("car", "isAnalog");
        Do("touch 0.9 0.1 Began", "run 20");
        float fast = Car.velo;
        Assert.True(fast > Car.MinSpeed);
        Do("touch 0.9 0.1 Ended", "run 5");
        Assert.True(Car.velo < fast && !Car.isBraking);

        Do("touch 0.18 0.1 Stationary 0.7 0.1 Moved", "run 11");  // left finger steers 0.5, right one brakes
        Assert.True(Car.isBraking);
        // A steer of 0.5 at steerSpeed 0.1 moves 0.05 a step, so ten steps give 0.5.
        Assert.Equal(0.5f, Car.transform.position.x, 2);
        Do("touch 0.18 0.1 Ended 0.7 0.1 Canceled", "run 1");     // a step still takes the last input
        float x = Car.transform.position.x;
        Do("run 5", "touch none", "run 5");
        Assert.False(Car.isBraking);
        // After "touch none" no finger remains, so neither steering nor braking may carry on.
        Assert.Equal(x, Car.transform.position.x);
    }

    [Fact]
    public void ChangeCtrls_SwapsTheSchemeSavesItAndReloadsTheLevel()
    {
        Load("car");
        var before = GameObject.Find("Player");
        Do("press ChangeCtrls", "run 1");
        Assert.Equal("isAnalog", PlayerPrefs.GetString("Controller"));
        // A different Player object shows that the level was built again, not just changed in
        // place.
        Assert.NotSame(before, GameObject.Find("Player"));
        Assert.Equal("isAnalog", Get<CarUserControl>("Player").selectedCtrl);

        // The button is released and pressed again because GetButtonDown is true only in the frame
        // a press begins, so holding it would not swap a second time.
        Do("run 5", "release ChangeCtrls", "run 1", "press ChangeCtrls", "run 1");
        Assert.Equal("isTilt", Get<CarUserControl>("Player").selectedCtrl);
    }

    [Fact]
    public void TrafficCrash_CostsHealth_PinsSpeed_LightsASparkAndPlaysTheHitSound()
    {
        Load("car");
        Do("mouse 0.9 0.1", "run 50");
        var hitSound = GameObject.Find("Player").GetComponents<AudioSource>()[1];
        Assert.False(hitSound.isPlaying);
        // Cars are 4.5 long, so boxes overlap when twice the z gap is below 9; a gap of 4 gives 8
        // and collides.
        GameObject.Find("Car 2").transform.position = Car.transform.position + new Vector3(0f, 0f, 4f);
        Do("run 2");
        // One traffic hit takes 20 from the starting 100.
        Assert.Equal(80f, Car.health);
        Assert.True(Car.centerFrontSpark.activeSelf && hitSound.isPlaying);
        Assert.Equal(Car.MinSpeed, Car.velo, 2);
        Do("run 30");
        // The centre spark goes out on its own within these 30 frames, 0.6 seconds, while the car
        // is held at MinSpeed.
        Assert.False(Car.centerFrontSpark.activeSelf);
        Assert.Equal(Car.MinSpeed, Car.velo, 2);
        Do("run 30");
        Assert.True(Car.velo > Car.MinSpeed + 0.02f);
    }

    [Theory]
    [InlineData(0f, 4f, "Centre spark")]
    [InlineData(1.5f, 2f, "Right spark")]
    [InlineData(0.5f, 2f, "Left spark")]
    public void Sparks_AreChosenByTheOtherCarsOffset_AndSideOnesGoOutOnExit(float x, float z, string spark)
    {
        Load("car");
        Do("run 1");
        var other = GameObject.Find("Car 2").transform;
        // An x offset of 1.5 still overlaps, as twice it is 3, below the 4 of two car widths; a z
        // offset of 2 gives 4, below 9.
        other.position = Car.transform.position + new Vector3(x, 0f, z);
        Do("run 1");
        var sparks = new[] { Car.centerFrontSpark, Car.rightFrontSpark, Car.leftFrontSpark };
        Assert.Equal(new[] { spark }, sparks.Where(s => s.activeSelf).Select(s => s.name));
        // Moving Car 2 a hundred ahead ends the overlap, so the next frame sends OnCollisionExit.
        other.position = new Vector3(0f, 0f, 100f);
        Do("run 2");
        Assert.Equal(spark == "Centre spark", Car.centerFrontSpark.activeSelf);
        Assert.False(Car.rightFrontSpark.activeSelf || Car.leftFrontSpark.activeSelf);
    }

    [Theory]
    [InlineData("Car 2", 0f, 4f, 100f, 80f)]
    [InlineData("Car 2", 0f, 4f, 15f, 0f)]
    [InlineData("Side right", 1.2f, 0f, 100f, 90f)]
    [InlineData("Side right", 1.2f, 0f, 5f, 0f)]
    public void Hits_CostHealthNeverBelowZero_AndAtZeroTheCarStops(string other, float x, float z, float health, float left)
    {
        Load("car");
        Do("mouse 0.9 0.1", "run 1");
        Car.health = health;
        GameObject.Find(other).transform.position = Car.transform.position + new Vector3(x, 0f, z);
        Do("run 2");
        Assert.Equal(left, Car.health);
        Assert.Equal(left == 0, Car.isDestroyed);
        float where = Car.transform.position.z;
        Do("tilt 1 0 0", "run 5");
        // A destroyed car must stay put even with full tilt steering; a living one keeps rolling.
        Assert.Equal(left == 0, Car.velo == 0 && Car.transform.position.z == where);
    }

    [Fact]
    public void Traffic_DrivesAtFullThrottle_AndThePivotsFollowThePlayer()
    {
        Load("car");
        var traffic = GameObject.Find("Car 1").transform;
        float start = traffic.position.z;
        Do("mouse 0.9 0.1", "run 10");
        // Traffic moves 0.25 a step at full throttle, so ten steps add 2.5.
        Assert.Equal(start + 2.5f, traffic.position.z, 3);
        float player = Car.transform.position.z;
        // The player starts at z 0 facing +z, so distance covered equals its z position.
        Assert.Equal(player, Car.distanceCovered, 3);
        Assert.Equal(player - 5f, GameObject.Find("EnvStartPivot").transform.position.z);
        Assert.Equal(player + 90f, GameObject.Find("CarsSpawnPoint").transform.position.z);
        Assert.Equal(player + 190f, GameObject.Find("EnvEndPivot").transform.position.z);
    }

    [Theory]
    [InlineData(-20f, 100f)]
    [InlineData(200f, -130f)]
    public void Traffic_WrapsAroundThePlayer_WithItsSpawnRotation(float offset, float jump)
    {
        Load("car");
        Do("run 1");
        var traffic = GameObject.Find("Car 1").transform;
        traffic.position = new Vector3(-3f, 0f, Car.transform.position.z + offset);
        traffic.rotation = Quaternion.Euler(0f, 30f, 0f);
        // The expected z includes one step of motion at 0.25 along the car's 30-degree heading,
        // taken before the jump.
        float before = traffic.position.z + traffic.forward.z * 0.25f;
        Do("run 1");
        Assert.Equal(before + jump, traffic.position.z, 3);
        Assert.Equal(Quaternion.identity, traffic.rotation);
    }

    [Fact]
    public void Hud_ShowsSpeedDistanceAndHealth()
    {
        Load("car");
        Do("run 1");
        Car.velo = 0.2f;
        Car.distanceCovered = 250f;
        Car.health = 30f;
        Do("run 1");
        // The exact string is compared, including the space before each newline.
        Assert.Equal("Speed: 42 kmh \nDistance: 2.5 km \nHealth: 30 / 100", Get<GUIText>("HUD").text);
    }

    [Fact]
    public void BrakeLight_ShowsOnlyWhileBraking()
    {
        Load("car");
        var light = Get<Renderer>("Brake light");
        Do("mouse 0.1 0.1", "run 2");
        Assert.True(light.enabled);
        Do("mouse up", "run 2");
        Assert.False(light.enabled);
    }

    [Fact]
    public void SelfRighting_LiftsAndTurnsUpright_AfterWaitTimeUpsideDownAndSlow()
    {
        Load("car");
        Do("run 1");
        var body = GameObject.Find("Player");
        // A 180-degree turn about z leaves the car upside down, its up pointing down.
        body.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        Do("run 100");
        body.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 5f);   // moving fast restarts the wait
        Do("run 1");
        body.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        // 140 frames is 2.8 seconds at the 0.02-second step, and the 20 more frames below make 3.2
        // seconds.
        Do("run 140");
        Assert.True(body.transform.up.y < 0);
        Do("run 20");
        Assert.True(body.transform.up.y > 0.99f && body.transform.position.y >= 1f);
    }

    [Fact]
    public void SkidTrail_OnceOrphaned_WaitsFadesAndIsDestroyed()
    {
        Load("car");
        var mark = new GameObject("Skid mark");
        mark.AddComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.8f);
        mark.transform.parent = new GameObject("Emitter").transform;
        var trail = mark.AddComponent<SkidTrail>();
        // The fields are set by name because the test cannot reach them directly.
        Set(trail, "persistTime", 1f);
        Set(trail, "fadeDuration", 2f);
        // 150 frames is three seconds while still attached to the emitter, and the colour must not
        // change in that time.
        Do("run 150");
        Assert.Equal(0.8f, mark.GetComponent<Renderer>().material.color.a);

        mark.transform.parent = null;                 // seen at the next poll, a frame later
        Do("run 40");
        Assert.Equal(0.8f, mark.GetComponent<Renderer>().material.color.a);
        Do("run 60");                                 // past the second's wait and about half of the fade
        Assert.InRange(mark.GetComponent<Renderer>().material.color.a, 0.3f, 0.5f);
        Do("run 60");
        Assert.Null(GameObject.Find("Skid mark"));
    }

    [Fact]
    public void AxisReadout_ShowsTheAccelerometerPerFrameClamped()
    {
        Load("car");
        Do("tilt 10 -25 100", "run 1");
        // The expected values match each reading times the 0.02-second step, with 100 × 0.02 = 2
        // clamped to 1.
        Assert.Equal("X: 0.20 Y: -0.50 Z: 1.00", Get<Text>("Axis readout").text);
    }
}
