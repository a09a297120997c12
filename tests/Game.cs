using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a level as the example builds it and plays it with the example's own commands.</summary>
static class Game
{
    public static void Load(string level, string controller = "isTilt")
    {
        Input.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Controller", controller);
        Levels.Register();
        Application.LoadLevel(level);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Program.Command(command), command);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static TransformCarController Car => Get<TransformCarController>("Player");

    // What the inspector would set on a serialized private field.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
