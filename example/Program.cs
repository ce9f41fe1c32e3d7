/*
 * Starts the game as the Unity player would: opens the start scene, then reads commands, one a
 * line, until input ends (README lists them). Scenes builds what the scenes hold.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Open();
        string line;
        // Console.ReadLine gives null once input ends, which ends the loop and Main; a blank line
        // is an empty string and keeps the loop going.
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries drops runs of spaces, so "frames   3" still gives the two words
        // frames and 3.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Any failure below, such as a missing word, text that does not parse or no live object
        // for First, is caught and printed on one line, so one bad command never stops the loop.
        try
        {
            // A blank line has no words; mapping it to "" avoids reading w[0] and makes it do
            // nothing.
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": break;
                case "frames": Engine.Frames(int.Parse(w[1])); break;
                case "key": Input.nextKeys.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "axis":
                    Input.axes["Horizontal"] = Number(w[1]);
                    Input.axes["Vertical"] = Number(w[2]);
                    break;
                case "touch": Input.nextTouches.Add(new Vector2(Number(w[1]), Number(w[2]))); break;
                case "mouse":
                    // Any second word but "up" presses the mouse and is read as x with y after it,
                    // so "mouse 10 20" holds at (10, 20, 0); "mouse up" releases and keeps the
                    // last position.
                    Input.mouseHeld = w[1] != "up";
                    Input.mousePosition = Input.mouseHeld ? new Vector3(Number(w[1]), Number(w[2]), 0) : Input.mousePosition;
                    break;
                // Presses the first live UltimateButton with that buttonName, such as Atk or Eat
                // as the map scene names them.
                case "button": Live<UltimateButton>(b => b.buttonName == w[1]).Press(); break;
                case "stick":
                    var stick = Live<UltimateJoystick>(s => s.joystickName == "Move");
                    if (w[1] == "up") stick.Release(); else stick.Hold(Number(w[1]), Number(w[2]));
                    break;
                case "type":
                    // The name field's end-of-edit event.
                    var lobby = Live<Connect_Lobby>(l => true);
                    // Works on the raw line so the name keeps its inner spaces: trim, drop the
                    // four letters of "type", trim again, so "type  Red Wolf " gives "Red Wolf".
                    lobby.inputName.text = line.Trim().Substring(4).Trim();
                    lobby.setName(lobby.inputName);
                    break;
                case "click":
                    // Form "click Class.Method [arg]": the class is found by short name, the
                    // public method by name, and one optional argument is converted to the first
                    // parameter's type with invariant culture; with none the method gets no
                    // arguments.
                    string[] call = w[1].Split('.');
                    Type type = Find(call[0]);
                    MethodInfo m = type.GetMethod(call[1]);
                    object[] args = w.Length > 2 ? new[] { Convert.ChangeType(w[2], m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
                    // Reflection wraps an exception the method throws, which is why the catch
                    // prints InnerException's message first.
                    m.Invoke(Live<Component>(c => type.IsInstanceOfType(c)), args);
                    break;
                case "add":
                    // Skip(1) drops only "add", so the object's name is also the first type added:
                    // "add Table" makes an object Table with a Table component, and each later
                    // word adds one more.
                    var go = new GameObject(w[1]);
                    foreach (string name in w.Skip(1))
                    {
                        go.AddComponent(Find(name));
                    }
                    break;
                case "platform": Application.platform = Enum.Parse<RuntimePlatform>(w[1]); break;
                case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
                case "disconnect": PhotonCloud.Drop(); break;
                case "dump":
                    foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    {
                        Dump(root, "");
                    }
                    break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// First throws when nothing matches; with several matches, FindObjectsOfType's order decides
    /// which one is used.
    /// </summary>
    static T Live<T>(Func<T, bool> which) where T : Object { return Object.FindObjectsOfType<T>().First(which); }

    static Type Find(string name)
    {
        // Searches the game's assembly, the one holding Player_Move, then the engine's; namespaces
        // are ignored and the first type with that simple name wins.
        return new[] { typeof(Player_Move).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    /// <summary>One line an active object, children indented, with what a player would see of it.</summary>
    static void Dump(Transform t, string indent)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.active)
        {
            return;
        }
        var s = new StringBuilder(indent + t.gameObject.name);
        if (t.tag != "Untagged")
        {
            s.Append(" [" + t.tag + "]");
        }
        s.Append(Format(" ({0:F1}, {1:F1})", t.position.x, t.position.y));
        Text text = t.GetComponent<Text>();
        InputField field = t.GetComponent<InputField>();
        Image image = t.GetComponent<Image>();
        Sprite sprite = image != null ? image.sprite : t.GetComponent<SpriteRenderer>()?.sprite;
        if (text != null)
        {
            s.Append(" text=\"" + text.text + "\"" + Tint(text.color));
        }
        if (field != null)
        {
            s.Append(" text=\"" + field.text + "\"");
        }
        if (sprite != null)
        {
            s.Append(" sprite=" + sprite.name);
        }
        if (image != null)
        {
            // Fill is shown only below 1, so 0.25 prints " fill=0.25" and a full image prints
            // nothing.
            s.Append(Tint(image.color) + (image.fillAmount < 1 ? Format(" fill={0:0.##}", image.fillAmount) : ""));
        }
        if (t.GetComponent<Slider>() != null)
        {
            s.Append(Format(" value={0:0.##}", t.GetComponent<Slider>().value));
        }
        if (t.GetComponent<Animator>() != null && t.GetComponent<Animator>().GetBool("_dead"))
        {
            s.Append(" _dead");
        }
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++)
        {
            Dump(t.GetChild(i), indent + "  ");
        }
    }

    static string Tint(Color c)
    {
        // Opaque white prints nothing; any other tint prints all four channels, so red gives "
        // color=(1, 0, 0, 1)".
        return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : Format(" color=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
    }

    static string Format(string format, params object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }
}
