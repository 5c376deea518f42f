// The start: plays the Unity player's part for the game's scripts on the stand-in engine of stubs/.
// It builds each level's objects in code, runs the frames and passes on the player's taps, gaze and
// back key, one command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    // What a button that isn't a BN_SendMessageWithString sends when tapped: target, message, value.
    static readonly Dictionary<GameObject, (GameObject, string, object)> _buttons = new Dictionary<GameObject, (GameObject, string, object)>();
    // What the scene's gaze trigger on an object with no SetGazedAt of its own sends: target, message.
    static readonly Dictionary<GameObject, (GameObject, string)> _gazeTriggers = new Dictionary<GameObject, (GameObject, string)>();
    static GameObject _gazed;

    static void Main()
    {
        Console.Write(Start());
        string line;
        while (!Ended && (line = Console.ReadLine()) != null) Console.Write(Do(line));
    }

    // A level with no scene of this project, or Application.Quit, ends the run.
    public static bool Ended => Engine.Quit || !Engine.Levels.ContainsKey(Engine.Level);

    public static string Start()
    {
        Engine.Levels["PreLoading_GT"] = TitleScene;
        Engine.Levels["PreLoading_TG"] = GameScene;
        Engine.Quit = false;
        Application.LoadLevel("PreLoading_GT");
        return Step(1);
    }

    // tap NAME, look NAME, back, wait SECONDS.
    public static string Do(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        var target = GameObject.Find(arg);
        switch (words[0])
        {
            case "tap":
                // As NGUI's camera touches it: active, and its collider, if any, enabled.
                if (target == null || target.GetComponent<BoxCollider>() is { enabled: false }) return "error: can't tap " + arg + "\n";
                target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                if (_buttons.TryGetValue(target, out var button)) button.Item1.SendMessage(button.Item2, button.Item3);
                break;
            case "look":
                if (target == null) return "error: can't see " + arg + "\n";
                foreach (var part in new[] { "CardboardMain", "Muzzle" }) GameObject.Find(part)?.transform.LookAt(target.transform);
                // The Cardboard gaze: the object looked away from hears false, the one looked at true.
                if (_gazed != null && _gazed != target && _gazed.activeInHierarchy) _gazed.SendMessage("SetGazedAt", false, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("SetGazedAt", true, SendMessageOptions.DontRequireReceiver);
                if (_gazeTriggers.TryGetValue(target, out var trigger)) trigger.Item1.SendMessage(trigger.Item2);
                _gazed = target;
                break;
            case "back":
                Engine.KeyUp(KeyCode.Escape);
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "error: wait takes seconds\n";
                return Step((int)Math.Round(seconds / Time.deltaTime));
            default:
                return "error: unknown command " + words[0] + "\n";
        }
        return Step(1);
    }

    // Runs the frames, one more after a level is built so that its Start shows, then tells the screen.
    static string Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            if (Engine.Frame() && !Ended) Engine.Frame();
            if (Ended) break;
        }
        var screen = new StringBuilder("[" + Engine.Level + "]\n");
        foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>()) screen.Append(label.gameObject.name + ": " + label.text + "\n");
        foreach (var clip in AudioSource.Played) screen.Append("play: " + clip + "\n");
        AudioSource.Played.Clear();
        if (Engine.Quit) screen.Append("quit\n");
        return screen.ToString();
    }

    static GameObject Make(string name, params Type[] components)
    {
        var made = new GameObject(name);
        foreach (var type in components) made.AddComponent(type);
        return made;
    }

    static GameObject Place(GameObject made, GameObject parent, float x, float y, float z)
    {
        made.transform.position = new Vector3(x, y, z);
        made.transform.parent = parent?.transform;
        return made;
    }

    static UILabel Label(string name, string text)
    {
        var label = Make(name, typeof(UILabel)).GetComponent<UILabel>();
        label.text = text;
        return label;
    }

    // A button whose message takes no value: the project's own BN_SendMessageWithString.
    static GameObject Button(string name, GameObject target, string message)
    {
        var button = Make(name, typeof(BoxCollider), typeof(BN_SendMessageWithString));
        button.GetComponent<BN_SendMessageWithString>()._sendMessageTarget = target;
        button.GetComponent<BN_SendMessageWithString>()._message = message;
        return button;
    }

    // The art is blank placeholders: 20 clips named clip0 to clip19.
    static void Sounds()
    {
        Make("SoundDataAssetLink", typeof(SoundDataAssetLink)).GetComponent<SoundDataAssetLink>()._soundDataAsset =
            Enumerable.Range(0, 20).Select(i => new AudioClip { name = "clip" + i }).ToArray();
    }

    static void TitleScene()
    {
        _buttons.Clear();
        Sounds();
        var cardboard = Make("CardboardMain", typeof(Cardboard));
        Place(Make("Main Camera", typeof(Camera), typeof(Camera_Resolution)), cardboard, 0, 0, 0);
        Make("Tx_GoldCount", typeof(UILabel));
        Make("SimpleZombies_RiotCop_Skin", typeof(Animator));
        var title = Make("TitleMgr", typeof(TitleMgr));
        var upgrade = Make("UpgradeMgr", typeof(UpgradeMgr));
        for (int i = 1; i <= 5; i++)
        {
            var town = Make("Bn_Town_" + i, typeof(BoxCollider));
            town.GetComponent<BoxCollider>().enabled = i == 1; // towns 2 to 5 start locked
            _buttons[town] = (title, "MapSelect", i);
            if (i > 1) Make("LockIcon_" + i);
        }
        foreach (var (stat, message) in new[] { ("Damage", "UpgradeDamage"), ("FireRate", "UpgradeFirerate"), ("Range", "UpgradeRange") })
        {
            Make("Gauge_" + stat, typeof(UISprite));
            Make("Tx_Count" + stat, typeof(UILabel));
            Make("Tx_UpgradeGold" + stat, typeof(UILabel));
            Button("Bn_Upgrade" + stat, upgrade, message).AddComponent<UISprite>();
        }
        foreach (var message in new[] { "GotoVr", "GotoNormal", "PlayerPrefsDeleteAll" }) Button("Bn_" + message, title, message);
    }

    static void GameScene()
    {
        Sounds();
        var head = Place(Make("CardboardMain", typeof(Cardboard)), null, 0, 1.7f, 0);
        var player = Place(Make("PlayerSpine", typeof(AudioSource), typeof(BoxCollider), typeof(Controller)), null, 0, 1, 0);
        var controller = player.GetComponent<Controller>();
        controller._muzzle = Place(Make("Muzzle"), head, 0, 1.7f, 0).transform;
        controller._bulletPrefab = Make("Bullet", typeof(Bullet), typeof(BoxCollider));
        controller._bulletPrefab.SetActive(false);
        Label("Tx_KillCount", "0");
        Make("Tx_GoldCount", typeof(UILabel));
        Make("Tx_BulletCount", typeof(UILabel));

        var system = Make("SystemMgr", typeof(SystemMgr)).GetComponent<SystemMgr>();
        system._scoreLabel = Label("Tx_Score", "SCORE 0");
        system._mapGroup = Make("Map");
        // Per map: a position, then a rotation.
        system._vector3Link = Make("Vector3Link", typeof(Vector3Link)).GetComponent<Vector3Link>();
        system._vector3Link._vecter3 = Enumerable.Range(0, 10).Select(i => i % 2 == 0 ? new Vector3(100 * i, 0, 0) : new Vector3(0, 30 * i, 0)).ToArray();
        Make("ZombiesObjectLink", typeof(ObjectLink)).GetComponent<ObjectLink>()._object =
            Enumerable.Range(1, 3).Select(i => Make("ZombieModel" + i, typeof(Animator))).ToArray();
        Make("SpawnPostionLink", typeof(ObjectLink)).GetComponent<ObjectLink>()._object =
            new[] { Place(Make("Spawn1"), null, -4, 0, 6), Place(Make("Spawn2"), null, 0, 0, 7), Place(Make("Spawn3"), null, 4, 0, 6) };
        Make("Zombies");
        system._zombieBox = Make("ZombieBox", typeof(Zombies), typeof(BoxCollider));
        system._zombieBox.tag = "Zombie";
        system._zombieBox.SetActive(false);
        system._bulletItem = Place(Make("Item", typeof(BoxCollider)), null, 2, 1.5f, 5);
        system._bulletItem.tag = "Item";
        system._bulletItem.SetActive(false);
        // Looking at the ammo item shoots it.
        _gazeTriggers.Clear();
        _gazeTriggers[system._bulletItem] = (player, "Fire");
        system._skyboxMaterial = new Material();
        Make("Directional light", typeof(Light));
        system._gameoverUi = Make("GameOverUI");
        system._gameclearUi = Make("GameClearUI");
        Place(Label("Tx_GameOver", "GAME OVER").gameObject, system._gameoverUi, 0, 0, 0);
        Place(Label("Tx_GameClear", "GAME CLEAR").gameObject, system._gameclearUi, 0, 0, 0);
        system._gameoverUi.SetActive(false);
        system._gameclearUi.SetActive(false);
    }
}
