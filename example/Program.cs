// The host: what the Unity engine and the editor's two scenes would do. Builds the scenes MainMenu
// and GamePlay in code, with blank placeholders for all art, loads MainMenu and runs the scripts
// on commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Each toggle's object and the handler the scene wires to its change.</summary>
    static readonly Dictionary<string, Action> toggleHandlers = new Dictionary<string, Action>();

    public static void Main()
    {
        // Registered before the first LoadScene so that both scene names have a builder.
        Register();
        SceneManager.LoadScene("MainMenu");
        // Run(0) still runs one frame, since Run always runs at least one, so MainMenu's Start
        // methods run before the first command is read.
        Engine.Run(0);
        string line;
        // Stops at end of input, or once a script calls Application.Quit, which sets quitting.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops extra spaces and turns a blank line into an empty array. A
            // failure is printed and the loop goes on. A method run by Invoke throws
            // TargetInvocationException, so its InnerException carries the script's own message.
            try { Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    public static void Register()
    {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("GamePlay", BuildGamePlay);
    }

    static void Execute(string[] _words)
    {
        // A command with too few words fails on the index into _words, which Main catches and
        // prints.
        switch (_words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                // Uses the first MonoBehaviour on the object that has a public method of that
                // name. Overloads under that name make GetMethod throw AmbiguousMatchException.
                MonoBehaviour target = Find(_words[1]).components.OfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().GetMethod(_words[2]) != null)
                    ?? throw new ArgumentException(_words[1] + " has no method " + _words[2]);
                // A fourth word is parsed as one int argument: "click HUD OnPunchClick 1" calls
                // OnPunchClick(1). Leaving it out passes no arguments, so a method that takes one
                // fails with a parameter count error.
                target.GetType().GetMethod(_words[2]).Invoke(target, _words.Length > 3 ? new object[] { int.Parse(_words[3]) } : null);
                break;
            case "toggle":
                Toggle toggle = Find(_words[1]).GetComponent<Toggle>();
                // The Toggle here has no change event, so after isOn flips, the handler the scene
                // registered is called by hand.
                toggle.isOn = !toggle.isOn;
                toggleHandlers[_words[1]]();
                break;
            case "trigger":
            case "collide":
                Touch(Find(_words[1]), Find(_words[2]), _words[0] == "trigger");
                break;
            case "wait":
                // Seconds are parsed with the invariant culture and turned into frames of 1/30 s.
                // "wait 0.5" runs 15 frames; "wait 0.01" rounds to 0 and still runs one.
                Engine.Run(float.Parse(_words[1], CultureInfo.InvariantCulture));
                break;
            case "load":
                SceneManager.LoadScene(_words[1]);
                // This one frame runs SceneManager.Advance and the Start methods of the active
                // scene's enabled scripts.
                Engine.Run(0);
                break;
            case "show":
                // Lists active objects in the order they were made. The position is printed only
                // for objects carrying components, followed by each component's Value, for
                // example: KillText (0.0, 0.0, 0.0) "".
                foreach (GameObject g in GameObject.scene.Where(g => g.activeInHierarchy))
                    Console.WriteLine("  " + g.name + (g.components.Count > 0 ? " " + g.transform.position : "") + string.Concat(g.components.Select(Value)));
                break;
            default:
                Console.WriteLine("unknown command: " + _words[0] + " (click, toggle, trigger, collide, wait, load, show)");
                break;
        }
    }

    static string Value(Component _component) => _component switch
    {
        Text t => " \"" + t.text + "\"",
        Slider s => " slider " + s.value.ToString("0.00", CultureInfo.InvariantCulture),
        Toggle t => " toggle " + (t.isOn ? "on" : "off"),
        CapsuleCollider c => " collider " + (c.enabled ? "on" : "off"),
        _ => ""
    };

    /// <summary>
    /// Only active objects are found, so a closed panel or a prefab gives this error until
    /// something activates it.
    /// </summary>
    static GameObject Find(string _name) => GameObject.Find(_name) ?? throw new ArgumentException("no active object named " + _name);

    /// <summary>A and B touch: each gets OnTriggerEnter, or OnCollisionEnter, for the other.</summary>
    public static void Touch(GameObject _a, GameObject _b, bool _trigger)
    {
        // Each side is handed the other in turn. The component list is copied first because a
        // handler may add or destroy components. The if (self) check stops delivery once a handler
        // has destroyed that object. A trigger passes the other's Collider, which is null when it
        // has none.
        foreach ((GameObject self, GameObject other) in new[] { (_a, _b), (_b, _a) })
            foreach (MonoBehaviour m in self.components.OfType<MonoBehaviour>().ToList())
                if (self) Engine.Call(m, _trigger ? "OnTriggerEnter" : "OnCollisionEnter", _trigger ? (object)other.GetComponent<Collider>() : new Collision(other));
    }

    #region scenes
    public static void BuildMainMenu()
    {
        GameObject canvas = Make("Canvas");
        // Each panel is made inactive under Canvas. Later lines reach the panels by index: 1 is
        // SettingsPanel, 3 is M1LevelsPanel and 5 is LoadingPanel.
        GameObject[] menus = new[] { "MainPanel", "SettingsPanel", "MissionPanel", "M1LevelsPanel", "M2LevelsPanel", "LoadingPanel", "ExtraPanel", "ExitPanel" }
            .Select(n => Make(n, canvas, false)).ToArray();
        GameObject manager = Make("MenuManager");
        // As Engine.building describes, Awake is held back while a builder runs, so the fields set
        // after AddComponent are in place before Awake.
        MainMenuManager menu = manager.AddComponent<MainMenuManager>();
        manager.AddComponent<ShareManager>();
        // Set finds the field by name through reflection. A name that MainMenuManager does not
        // declare makes GetField return null, and Set then throws NullReferenceException.
        Set(menu, "menuProperties", new MainMenuManager.MenuProperties
        {
            menus = menus,
            backBtnText = Label("BackButtonText", canvas, ""),
            loadingSlider = Make("LoadingSlider", menus[5]).AddComponent<Slider>()
        });
        // The first sound is music and so loops; Click is an effect. In AudioManager.Play, that
        // flag also chooses which PlayerPrefs key gates each sound.
        menu.audioManager = Audio(("MainMenu", true), ("Click", false));
        menu.musicToggle = Make("MusicToggle", menus[1]).AddComponent<Toggle>();
        menu.soundToggle = Make("SoundToggle", menus[1]).AddComponent<Toggle>();
        menu.musicSlider = Make("MusicSlider", menus[1]).AddComponent<Slider>();
        menu.soundSlider = Make("SoundSlider", menus[1]).AddComponent<Slider>();
        toggleHandlers["MusicToggle"] = menu.OnMusicChange;
        toggleHandlers["SoundToggle"] = menu.OnSoundChange;
        // Makes Level2Lock and Level3Lock under M1LevelsPanel, one lock entry each for levels 2
        // and 3.
        Set(Make("LevelLocks").AddComponent<LevelLockUnlockManager>(), "_levelLockInfo", new[] { 2, 3 }
            .Select(n => new LevelLockUnlockManager.LockLevelInfo { Name = "Level " + n, locked = Make("Level" + n + "Lock", menus[3]) }).ToArray());
        Make("AdsManager").AddComponent<AdsManager>();
    }

    public static void BuildGamePlay()
    {
        GameObject hud = Make("HUD");
        UiManager ui = hud.AddComponent<UiManager>();
        Set(ui, "killText", Label("KillText", hud, ""));
        Set(ui, "timeText", Label("TimeText", hud, ""));
        Set(ui, "healthText", Label("HealthText", hud, "100"));
        Set(ui, "levelCompletePanel", Make("LevelCompletePanel", hud, false));
        Set(ui, "levelFailedPanel", Make("LevelFailedPanel", hud, false));
        GameObject popup = Make("BriefingPopup", hud, false);
        AudioManager audio = Audio(("GamePlay", true), ("Punch", false), ("CarCrash", false));
        // One inactive effect object is shared by the player's hands, the monster's hand, the bat
        // and the controller's spawnEffect.
        GameObject effect = Make("HitEffect", null, false);

        GameObject camera = Make("Camera");
        camera.transform.position = new Vector3(0, 3, -6);
        CameraShakeManager shake = camera.AddComponent<CameraShakeManager>();
        // Disabled, so the engine gives it no Start or Update until something enables it.
        shake.enabled = false;

        // Left inactive because it is the playerPrefab handed to the controller below. Its scripts
        // get no Awake or Update while it is inactive.
        GameObject player = Make("Player", null, false, "Player");
        BatmanManager batman = player.AddComponent<BatmanManager>();
        Set(batman, "anim", player.AddComponent<Animator>());
        foreach (string side in new[] { "Left", "Right" })
        {
            CapsuleCollider cloth = Make(side + "Cloth", player).AddComponent<CapsuleCollider>();
            cloth.enabled = false;
            Set(batman, side.ToLower() + "ClothCollider", cloth);
            // The player's hands get no MonsterManager; only MonsterHand below has one.
            Hand(side + "Hand", player, false, shake, null, effect, audio);
        }
        Make("Foot", player).AddComponent<FootManager>();

        GameObject monster = Make("Monster");
        monster.transform.position = new Vector3(10, 0, 0);
        Hand("MonsterHand", monster, true, shake, monster.AddComponent<MonsterManager>(), effect, audio);
        // The car carries a Rigidbody because MonsterManager.PunchAttack reads its target's
        // Rigidbody mass, which throws for a target without one.
        GameObject car = Make("Car", null, true, "Car");
        car.transform.position = new Vector3(10, 0, 3);
        car.AddComponent<Collider>();
        car.AddComponent<CarFSM>();
        car.AddComponent<NavMeshAgent>();
        car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        Make("Building", null, true, "Building").AddComponent<Collider>();
        Set(Make("Bat").AddComponent<BatManager>(), "batEffect", effect);

        // Two inactive EnemyFSM prefabs tagged Enemy. EnemyFSM.OnSetupEnenmyType gives a Strong
        // enemy 150 health and a Normal one 100.
        GameObject thug = Prefab<EnemyFSM>("Thug", "Enemy"), brute = Prefab<EnemyFSM>("Brute", "Enemy");
        GameObject level1 = Make("Level1"), level2 = Make("Level2");
        GameController.ChaseableVehicleInfo[] chaseables = { new GameController.ChaseableVehicleInfo { Name = "Getaway car", chaseable = Make("GetawayCar", null, false) } };
        GameController controller = Make("GameController").AddComponent<GameController>();
        Set(controller, "playerPrefab", player);
        Set(controller, "playerCamera", camera.AddComponent<vThirdPersonCamera>());
        Set(controller, "spawnEffect", effect);
        // totalEnemies and totalKill match each level's enemies array: 2 for level 1 and 3 for
        // level 2.
        Set(controller, "levelsSetting", new[]
        {
            new GameController.LevelManager
            {
                Name = "1", playerSP = Point("PlayerSpawn1", level1, 0, 0),
                enemies = new[] { Enemy(thug, EnemyType.Normal, State.Patrol, level1, -4, 10), Enemy(thug, EnemyType.Normal, State.Idle, level1, 4, 10) },
                totalEnemies = 2, totalKill = 2, levelTime = 90,
                isSpawnChaseable = true, chaseableInfo = chaseables
            },
            new GameController.LevelManager
            {
                Name = "2", playerSP = Point("PlayerSpawn2", level2, 0, 50),
                enemies = new[] { Enemy(thug, EnemyType.Normal, State.Patrol, level2, -4, 60), Enemy(brute, EnemyType.Strong, State.Patrol, level2, 0, 60), Enemy(brute, EnemyType.Strong, State.Idle, level2, 4, 60) },
                totalEnemies = 3, totalKill = 3, levelTime = 60,
                isSpawnPickable = true, totalPickable = 1, isSpawnChaseable = true, chaseableInfo = chaseables,
                pickables = new[] { new GameController.PickableInfo { Name = "Medkit", pickablePrefab = Make("Pickable", null, false), spawnPoint = Point("PickableSpawn", level2, 2, 52) } }
            }
        });
        Set(controller, "levelStartingMessage", new[]
        {
            new GameController.MessageInfo { Name = "1", Title = "Night Patrol", Description = "Two thugs roam the docks. Stop them." },
            new GameController.MessageInfo { Name = "2", Title = "Crime Wave", Description = "Three gangsters hold the square. Take them all down." }
        });
        Set(controller, "messagePopup", popup);
        Set(controller, "messageTitle", Label("BriefingTitle", popup, ""));
        Set(controller, "messageDesc", Label("BriefingText", popup, ""));
        Set(controller, "typingSpeed", .05f);
        Set(controller, "startingWait", 1f);
        controller.isSpawnHuman = true;
        controller.humanInfo = new[]
        {
            new GameController.HumanInfo
            {
                Name = "Civilian", isSpawn = true, humanPrefab = Prefab<HumanFSM>("Civilian", "Untagged"), currentState = HState.Walk,
                patrolPoints = new[] { Point("CivilianPoint", null, -8, 0), Point("CivilianPoint", null, -8, 10) }
            }
        };
        controller.uiManager = ui;
    }

    static GameObject Make(string _name, GameObject _parent = null, bool _active = true, string _tag = "Untagged")
    {
        // The parent is set before SetActive, so an object under an inactive parent stays out of
        // Find, show and the frame loop even when _active is true.
        GameObject g = new GameObject(_name) { tag = _tag };
        g.transform.parent = _parent?.transform;
        g.SetActive(_active);
        return g;
    }

    static Transform Point(string _name, GameObject _parent, float _x, float _z)
    {
        Transform t = Make(_name, _parent).transform;
        t.position = new Vector3(_x, 0, _z);
        return t;
    }

    static Text Label(string _name, GameObject _parent, string _text)
    {
        Text t = Make(_name, _parent).AddComponent<Text>();
        t.text = _text;
        return t;
    }

    /// <summary>A prefab: kept out of the scene, inactive, with a collider and a NavMeshAgent.</summary>
    static GameObject Prefab<T>(string _name, string _tag) where T : Component, new()
    {
        // Made inactive so it stays out of Find, show and the frame loop. The NavMeshAgent is
        // added by hand because RequireComponent adds nothing here, and EnemyFSM and HumanFSM look
        // it up in Awake.
        GameObject g = Make(_name, null, false, _tag);
        g.AddComponent<Collider>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<T>();
        return g;
    }

    /// <summary>
    /// Makes two patrol points 10 apart along z: _x -4 and _z 10 give (-4, 0, 10) and (-4, 0, 20).
    /// </summary>
    static GameController.EnemyInfo Enemy(GameObject _prefab, EnemyType _type, State _state, GameObject _level, float _x, float _z) => new GameController.EnemyInfo
    {
        Name = _prefab.name, EnemyPrefab = _prefab, enemyType = _type, currentState = _state,
        patrolPoints = new[] { Point("PatrolPoint", _level, _x, _z), Point("PatrolPoint", _level, _x, _z + 10) }
    };

    static void Hand(string _name, GameObject _owner, bool _isMonster, CameraShakeManager _shake, MonsterManager _monster, GameObject _effect, AudioManager _audio)
    {
        HandManager hand = Make(_name, _owner).AddComponent<HandManager>();
        Set(hand, "isMonster", _isMonster);
        Set(hand, "cameraShakeManager", _shake);
        Set(hand, "monsterManager", _monster);
        Set(hand, "punchEffect", _effect);
        hand.audioManager = _audio;
    }

    static AudioManager Audio(params (string name, bool isMusic)[] _sounds)
    {
        // Each call makes a separate AudioManager object holding only the sounds given, and each
        // clip is named after its sound.
        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        Set(audio, "sounds", _sounds.Select(s => new AudioManager.Sound { name = s.name, clip = new AudioClip(s.name), isMusic = s.isMusic }).ToArray());
        return audio;
    }

    /// <summary>Sets a field as the editor's inspector would, private [SerializeField] ones too.</summary>
    static void Set(object _target, string _field, object _value) =>
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_target, _value);
    #endregion
}
