/*
 * Stands in for Ultimate Button, an on-screen touch button (a small working replacement): a
 * component on a scene object, found by its buttonName. A hidden button reads as not pressed.
 */
using System.Linq;
using UnityEngine;

public class UltimateButton : MonoBehaviour
{
    public string buttonName;
    int downFrame = -1;

    /// <summary>For the host: the button goes down in the next frame.</summary>
    public void Press() { downFrame = Engine.frame + 1; }

    static UltimateButton Find(string name) { return FindObjectsOfType<UltimateButton>().FirstOrDefault(c => c.buttonName == name); }

    public static void DisableButton(string buttonName) { Find(buttonName)?.gameObject.SetActive(false); }
    public static bool GetButtonDown(string buttonName)
    {
        UltimateButton button = Find(buttonName);
        return button != null && button.downFrame == Engine.frame;
    }
}
