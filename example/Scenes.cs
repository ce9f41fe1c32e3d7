/*
 * Does the engine's part that Unity's scenes and Resources hold: builds the start scene, "rm_name",
 * "rm_map1" and the prefabs in code, with blank named placeholders for art and sound. Each object
 * made for a script's field is named after the field.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Resets the engine, registers the scenes and Resources and opens the start scene.</summary>
    public static void Open()
    {
        // The builders are stored under their scene names, not run here; Resources are registered
        // before the first load, so the map's Resources.Load("Player") later finds the prefab.
        Engine.Reset();
        Engine.scenes["rm_start"] = BuildStart;
        Engine.scenes["rm_name"] = BuildLobby;
        Engine.scenes["rm_map1"] = BuildMap;
        RegisterResources();
        Engine.LoadScene("rm_start");
    }

    static void BuildStart()
    {
        new GameObject("scr_Start").AddComponent<scr_Start>().paLoading = new GameObject("paLoading");
    }

    static void BuildLobby()
    {
        Transform canvas = new GameObject("Canvas").transform;
        // Each lobby field gets an object named after it under one Canvas; the logos get blank
        // sprites named logo_vam and logo_wolf.
        var lobby = Add<Connect_Lobby>("Connect_Lobby", canvas);
        lobby.panel_connecting = Obj("panel_connecting", canvas);
        lobby.txt_connecying = Add<Text>("txt_connecying", canvas);
        lobby.inputName = Add<InputField>("inputName", canvas);
        lobby.img_vam = Add<Image>("img_vam", canvas);
        lobby.img_vam.sprite = Art("logo_vam");
        lobby.img_wolf = Add<Image>("img_wolf", canvas);
        lobby.img_wolf.sprite = Art("logo_wolf");
    }

    static void BuildMap()
    {
        // One walkable rectangle, x from -40 to 40 and y from -25 to 25; NavMeshAgent2D moves only
        // while NavMesh.Contains its position.
        NavMesh.areas.Add(new Rect(-40, -25, 80, 50));
        for (int i = 0; i < 9; i++)
        {
            var node = new GameObject("Point") { tag = "Point" };
            // A 3×3 grid: i % 3 picks the column and i / 3 the row, so x takes -30, 0, 30 and y
            // -18, 0, 18; i = 5 gives (30, 0). All nine lie inside the walkable rectangle.
            node.transform.position = new Vector3(-30 + 30 * (i % 3), -18 + 18 * (i / 3), 0);
            node.AddComponent<CircleCollider2D>().radius = 2;
        }
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<FollowTarget>();

        Transform canvas = new GameObject("Canvas").transform;
        var ui = canvas.gameObject.AddComponent<UI_Player>();
        var atk = Add<UltimateButton>("Atk", canvas);
        // These are the names Program's button and stick commands search for: Atk, Eat and Move.
        atk.buttonName = "Atk";
        var eat = Add<UltimateButton>("Eat", canvas);
        eat.buttonName = "Eat";
        Add<UltimateJoystick>("Move", canvas).joystickName = "Move";
        ui.panel_end = Obj("panel_end", canvas);
        // The end panel starts hidden, so Dump skips it and the score_end text placed under it.
        ui.panel_end.SetActive(false);
        ui.panel_log = Obj("panel_log", canvas).transform;
        ui.txt_sound = Obj("txt_sound", canvas);
        ui.slider_eat = Add<Slider>("slider_eat", canvas);
        // The touch buttons' own images sit on them; the score at the end on the end panel.
        foreach (FieldInfo f in typeof(UI_Player).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            string n = f.Name;
            Transform parent = n == "score_end" ? ui.panel_end.transform : n.StartsWith("m_atk") || n == "M_Ban_Atk" ? atk.transform
                : n.StartsWith("m_eat") || n == "M_Ban_Eat" ? eat.transform : canvas;
            // Only public instance fields typed Image or Text get an object here; fields of other
            // types keep what the lines above set. AddComponent(f.FieldType) makes each component
            // match its field's type.
            if (f.FieldType == typeof(Image) || f.FieldType == typeof(Text))
            {
                f.SetValue(ui, Obj(n, parent).AddComponent(f.FieldType));
            }
        }

        var table = Add<Table>("Table", canvas);
        // top is 5, the same as the number of rows built below.
        table.top = 5;
        table.spr_null = Art("spr_null");
        table.info_player_text = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // Each row holds logo, name and score children in that order.
            Transform row = Obj("info_player_text" + i, table.transform).transform;
            Add<Image>("logo", row);
            Add<Text>("name", row);
            Add<Text>("score", row);
            table.info_player_text[i] = row;
        }

        new GameObject("NetworkMoveBots").AddComponent<NetworkMoveBots>().maxzom = 15;
        // The private _playerPrefab gets the Player prefab registered in RegisterResources.
        Serialized(new GameObject("Connect_Game").AddComponent<Connect_Game>(), "_playerPrefab", Resources.Load("Player"));
    }

    static void RegisterResources()
    {
        // Registered under GameSetting: three human looks (human0 to human2) and one each for vam
        // and wolf, each look four blank sprites named by prefix and part.
        var data = new D3Scr_GameData { name = "GameSetting", spr_logo_vam = Art("logo_vam"), spr_logo_wolf = Art("logo_wolf") };
        for (int i = 0; i < 3; i++)
        {
            data.spr_human.Add(Look("human" + i));
        }
        data.spr_vam.Add(Look("vam0"));
        data.spr_wolf.Add(Look("wolf0"));
        Engine.Register("GameSetting", data);

        Engine.Prefab("Player", () =>
        {
            GameObject go = Character("Player");
            var player = go.AddComponent<Player_Move>();
            Serialized(player, "mspeed", 5f);
            // The player starts full, _eat equal to _eatmax at 100; the bot below gets only its
            // maximum.
            player._eat = player._eatmax = 100;
            Dress(player, go);
            return go;
        });
        Engine.Prefab("AI01", () =>
        {
            GameObject go = Character("AI");
            go.AddComponent<NavMeshAgent2D>();
            var bot = go.AddComponent<AI_Move>();
            bot._eatmax = 100;
            Dress(bot, go);
            return go;
        });
        foreach (string path in new[] { "Eff_Atk", "Eff_Eat", "Eff_Smok", "Eff_Stun", "Sound/S_Haha", "Sound/S_SCREAM", "Sound/S_Stun", "Sound/S_killSwod" })
        {
            // Each foreach pass has its own path variable, so every builder makes an empty object
            // named after its own path.
            Engine.Prefab(path, () => new GameObject(path));
        }
        Engine.Prefab("Log_kill", () =>
        {
            var log = new GameObject("Log_kill");
            Add<Text>("killer", log.transform);
            Add<Image>("icon", log.transform);
            Add<Text>("victim", log.transform);
            return log;
        });
    }

    /// <summary>A character: view, animator, sorting, collider, four sprite parts and a hidden lock marker.</summary>
    static GameObject Character(string tag)
    {
        // The object is both named and tagged after the argument, Player or AI.
        var go = new GameObject(tag) { tag = tag };
        go.AddComponent<Photon.Pun.PhotonView>();
        go.AddComponent<Animator>();
        go.AddComponent<SortingGroup>();
        go.AddComponent<CircleCollider2D>();
        // Child order is fixed, sprite parts as children 0 to 3 and obj_lock as 4, and Dress
        // depends on it.
        foreach (string part in new[] { "s_hat", "s_head", "s_body", "s_hand" })
        {
            Add<SpriteRenderer>(part, go.transform);
        }
        Obj("obj_lock", go.transform).SetActive(false);
        return go;
    }

    /// <summary>Hands a character's parts and lock marker to the script's fields of those names.</summary>
    static void Dress(MonoBehaviour script, GameObject go)
    {
        // Takes children 0 to 4 by index, so it needs Character's order, and the script must have
        // a public instance field named after each child, or GetField gives null and SetValue
        // throws. The cast to object lets both branches share a type: parts pass their
        // SpriteRenderer, the lock its GameObject.
        for (int i = 0; i < 5; i++)
        {
            Transform part = go.transform.GetChild(i);
            FieldInfo f = script.GetType().GetField(part.gameObject.name);
            f.SetValue(script, i < 4 ? part.GetComponent<SpriteRenderer>() : (object)part.gameObject);
        }
    }

    static D3Scr_GameData.Spr_Human Look(string prefix)
    {
        return new D3Scr_GameData.Spr_Human { spr_hat = Art(prefix + "_hat"), spr_head = Art(prefix + "_head"), spr_body = Art(prefix + "_body"), spr_hand = Art(prefix + "_hand") };
    }

    /// <summary>
    /// A blank sprite with only a name, which is what Dump prints for it.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    static GameObject Obj(string name, Transform parent)
    {
        var go = new GameObject(name);
        // false keeps the new object's local position rather than its world position.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>Fills a private [SerializeField], as Unity does from the scene.</summary>
    static void Serialized(object script, string field, object value)
    {
        // Only non-public instance fields are searched; a wrong name gives null from GetField and
        // a NullReferenceException here.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
