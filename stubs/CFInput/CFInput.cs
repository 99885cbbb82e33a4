// Stand-in for the CFInput virtual joystick plug-in (touch controls): CFInput.GetAxis gives the
// stick's position on the "Horizontal" and "Vertical" axes, -1 to 1, 0 when untouched.
// There is no touch screen here, so the host (a test or the example) moves the stick with the
// stand-in's host handle SetAxis / ResetAxes, which are not part of the plug-in's API.

using System.Collections.Generic;

public static class CFInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    /// The stick's position on the named axis; 0 for an axis the host has not set.
    public static float GetAxis(string axisName)
    {
        float value;
        if (axisName != null && axes.TryGetValue(axisName, out value))
        {
            return value;
        }
        return 0f;
    }

    /// Host handle (stand-in only): moves the stick on one axis ("Horizontal" or "Vertical").
    /// The value is clamped to -1..1, as a stick cannot go further; it stays until set again.
    public static void SetAxis(string axisName, float value)
    {
        if (axisName == null)
        {
            return;
        }
        if (value > 1f)
        {
            value = 1f;
        }
        if (value < -1f)
        {
            value = -1f;
        }
        axes[axisName] = value;
    }

    /// Host handle (stand-in only): lets go of the stick, every axis back to 0.
    public static void ResetAxes()
    {
        axes.Clear();
    }
}
