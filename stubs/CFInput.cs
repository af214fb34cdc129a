// Stand-in for the touch-input package's CFInput: no touch controls here, so it hands on to the engine's Input.
using UnityEngine;

public static class CFInput
{
    public static float GetAxis(string axisName) => Input.GetAxis(axisName);

    public static bool GetKey(KeyCode key) => Input.GetKey(key);

    public static bool GetButton(string buttonName) => Input.GetButton(buttonName);
}
