// Plays the engine's part for the game's two levels: builds them in code, reads typed input one command a
// line, runs frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the builders that Application.LoadLevel calls by name, and Show, which turns the loaded
/// scene into the text printed after each run command.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Must run before Main checks args[0] against Application.levels, which starts with no
    /// entries.
    /// </summary>
    public static void Register()
    {
        Application.levels["car"] = Car;
        Application.levels["plane"] = Plane;
    }

    /// <summary>
    /// Links the player car, its HUD, brake light and axis readout, three traffic cars, two side
    /// walls and the spawner to the same three pivot transforms, so controls, traffic and spawner
    /// work from one shared start, spawn point and end.
    /// </summary>
    static void Car()
    {
        var start = new GameObject("EnvStartPivot").transform;
        var spawn = new GameObject("CarsSpawnPoint").transform;
        var end = new GameObject("EnvEndPivot").transform;

        var player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().size = CarSize;
        player.AddComponent<AudioSource>();
        player.AddComponent<AudioSource>();                 // the hit sound
        var control = player.AddComponent<CarUserControl>();
        control.envStartPivot = start;
        control.carsSpawnPoint = spawn;
        control.envEndPivot = end;
        player.AddComponent<CarSelfRighting>();
        // No TransformCarController is added in this method, so car is null unless one of the
        // AddComponent calls above brought one in; the lines that set its fields need it.
        var car = player.GetComponent<TransformCarController>();
        car.centerFrontSpark = Spark("Centre spark");
        car.rightFrontSpark = Spark("Right spark");
        car.leftFrontSpark = Spark("Left spark");

        var brakeLight = new GameObject("Brake light");
        brakeLight.AddComponent<Renderer>();
        brakeLight.AddComponent<BrakeLight>().car = car;
        new GameObject("HUD").AddComponent<CarGUI>().car = car;
        var readout = new GameObject("Axis readout");
        readout.AddComponent<AxisTest>().uiText = readout.AddComponent<Text>();

        // Lanes 0, 1 and 2 give cars at x = -3, 0 and 3 and z = 30, 55 and 80, named Car 1 to Car
        // 3; the tests find them by these names.
        for (int lane = 0; lane < 3; lane++)
        {
            var traffic = new GameObject("Car " + (lane + 1));
            traffic.transform.position = new Vector3(3f * lane - 3f, 0f, 30f + 25f * lane);
            traffic.AddComponent<Collider>().size = CarSize;
            var ai = traffic.AddComponent<CarAIControl>();
            ai.EnvStartPivot = start;
            ai.EnvEndPivot = end;
        }
        // Each wall is 1 wide and a million long in z, so it lines the road however far the player
        // drives.
        foreach (float x in new[] { -6f, 6f })
        {
            var side = new GameObject(x < 0 ? "Side left" : "Side right");
            side.transform.position = new Vector3(x, 0f, 0f);
            side.AddComponent<Collider>().size = new Vector3(1f, 2f, 1e6f);
        }

        var spawner = new GameObject("AICarsSpawner").AddComponent<AICarsSpawner>();
        spawner.CarsSpawnPoint = spawn;
        spawner.startPoint = start;
        spawner.endPoint = end;
    }

    static readonly Vector3 CarSize = new Vector3(2f, 1.5f, 4.5f);

    /// <summary>
    /// Sparks start inactive; Show lists only those that are active.
    /// </summary>
    static GameObject Spark(string name)
    {
        var spark = new GameObject(name);
        spark.SetActive(false);
        return spark;
    }

    static void Plane()
    {
        var plane = new GameObject("Aeroplane");
        // Starts the plane at y = 100, which AeroplaneController reports as Altitude.
        plane.transform.position = new Vector3(0f, 100f, 0f);
        plane.AddComponent<AeroplaneUserControl4Axis>();
        new GameObject("HUD").AddComponent<AeroplaneGUI>().plane = plane.GetComponent<AeroplaneController>();
    }

    /// <summary>The level's name, every GUIText and UI Text, and on the car level its brake light and sparks.</summary>
    public static string Show()
    {
        var lines = new List<string> { "[" + Application.loadedLevelName + "]" };
        lines.AddRange(Engine.objects.SelectMany(o => o.GetComponents<GUIText>()).Select(t => t.text));
        lines.AddRange(Engine.objects.SelectMany(o => o.GetComponents<Text>()).Select(t => t.text));
        // There is no Player on the plane level, so Find gives null there and the brake light and
        // spark lines appear only for the car.
        var car = GameObject.Find("Player")?.GetComponent<TransformCarController>();
        if (car != null)
        {
            lines.Add("Brake light: " + (GameObject.Find("Brake light").GetComponent<Renderer>().enabled ? "on" : "off"));
            // sparks is a lazy query, evaluated once by Any and again by Join, always in the order
            // centre, right, left.
            var sparks = new[] { car.centerFrontSpark, car.rightFrontSpark, car.leftFrontSpark }.Where(s => s.activeSelf).Select(s => s.name);
            lines.Add("Sparks: " + (sparks.Any() ? string.Join(", ", sparks) : "none"));
        }
        return string.Join(Environment.NewLine, lines);
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        Levels.Register();
        // Exactly one argument naming a registered level is accepted; anything else prints usage
        // and exits with 1.
        if (args.Length != 1 || !Application.levels.ContainsKey(args[0]))
        {
            Console.WriteLine("Usage: dotnet run --project example -- car|plane");
            return 1;
        }
        Application.LoadLevel(args[0]);
        string line;
        // Reads until end of input, so a piped script runs to its last line; a rejected line is
        // echoed and reading continues.
        while ((line = Console.ReadLine()) != null)
            if (!Command(line)) Console.WriteLine("Can't read: " + line);
        return 0;
    }

    // Positions are fractions of the screen from the bottom left.
    public static bool Command(string line)
    {
        // Runs of spaces act as one separator; a blank line has no words and is accepted without
        // effect.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        var rest = string.Join(" ", words.Skip(1));
        // Every word after the command becomes a number, NaN where it does not parse, so
        // numbers[i] matches words[i + 1]; the invariant culture makes "." the decimal mark on
        // every locale.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        // True only for exactly count arguments that all parse, so "tilt 1 2" and "tilt 1 x 2"
        // fall through to false.
        bool Numbers(int count) => numbers.Length == count && !numbers.Any(float.IsNaN);
        switch (words[0])
        {
            case "tilt" when Numbers(3):
                Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]);
                return true;
            // The axis name is every word between the command and the last one, so it may contain
            // spaces: "axis Mouse X 0.3" sets axes["Mouse X"] to 0.3.
            case "axis" when words.Length > 2 && !float.IsNaN(numbers[^1]):
                Input.axes[string.Join(" ", words[1..^1])] = numbers[^1];
                return true;
            case "press" when rest != "":
                Input.buttons.Add(rest);
                return true;
            case "release" when rest != "":
                Input.buttons.Remove(rest);
                return true;
            // "mouse up" only releases the button; mousePosition keeps its last value.
            case "mouse" when rest == "up":
                Input.mouseHeld = false;
                return true;
            case "mouse" when Numbers(2):
                // Fractions scale by the 800 × 480 screen: "mouse 0.9 0.1" puts the pointer at
                // (720, 48) and holds the button.
                Input.mousePosition = new Vector3(numbers[0] * Screen.width, numbers[1] * Screen.height, 0f);
                Input.mouseHeld = true;
                return true;
            case "touch" when rest == "none":
                Input.touches = new Touch[0];
                return true;
            // Four words give one touch and seven give two, each written as x, y and a TouchPhase
            // name; words.Length / 3 is then 1 or 2, and word 3i + 3 is the phase of touch i.
            case "touch" when words.Length == 4 || words.Length == 7:
                var touches = new Touch[words.Length / 3];
                for (int i = 0; i < touches.Length; i++)
                {
                    // A bad number or phase name returns false before Input.touches is replaced,
                    // so the previous touches stay in force.
                    if (float.IsNaN(numbers[3 * i]) || float.IsNaN(numbers[3 * i + 1])
                        || !Enum.TryParse(words[3 * i + 3], out touches[i].phase)) return false;
                    touches[i].position = new Vector2(numbers[3 * i] * Screen.width, numbers[3 * i + 1] * Screen.height);
                }
                Input.touches = touches;
                return true;
            // Only a positive whole frame count runs; the screen is printed once, after the last
            // frame.
            case "run" when int.TryParse(rest, out var frames) && frames > 0:
                Engine.Run(frames);
                Console.WriteLine(Levels.Show());
                return true;
        }
        return false;
    }
}
