using UnityEngine;

/// <summary>
/// One entry point for input on every platform: it reads the engine's Input under the same names.
/// </summary>
public static class CrossPlatformInput
{
    public static float GetAxis(string name)
    {
        return Input.GetAxis(name);
    }

    public static bool GetButton(string name)
    {
        return Input.GetButton(name);
    }

    public static bool GetButtonDown(string name)
    {
        return Input.GetButtonDown(name);
    }
}
