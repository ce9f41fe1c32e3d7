/*
 * Stands in for Ultimate Joystick, an on-screen touch stick (a small working replacement): a
 * component on a scene object, found by its joystickName. A hidden stick reads as not held.
 */
using System.Linq;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public string joystickName;
    bool held;
    float horizontal, vertical;

    /// <summary>For the host: hold the stick at h, v (each -1 to 1), or let it go.</summary>
    public void Hold(float h, float v)
    {
        held = true;
        horizontal = h;
        vertical = v;
    }
    public void Release()
    {
        held = false;
        horizontal = vertical = 0;
    }

    static UltimateJoystick Find(string name) { return FindObjectsOfType<UltimateJoystick>().FirstOrDefault(c => c.joystickName == name); }

    public static void DisableJoystick(string joystickName) { Find(joystickName)?.gameObject.SetActive(false); }
    public static bool GetJoystickState(string joystickName)
    {
        UltimateJoystick stick = Find(joystickName);
        return stick != null && stick.held;
    }
    public static float GetHorizontalAxis(string joystickName)
    {
        UltimateJoystick stick = Find(joystickName);
        return stick != null ? stick.horizontal : 0;
    }
    public static float GetVerticalAxis(string joystickName)
    {
        UltimateJoystick stick = Find(joystickName);
        return stick != null ? stick.vertical : 0;
    }
}
