// The host's part of the game: the scenes and prefabs that Unity's asset files would hold, built in code,
// and the input, one command a line, fed to the frame loop.
using System;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Reads one command per line from standard input until the input ends, after building the menu
    /// once.
    /// </summary>
    public static void Main() {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Registers each scene builder by build index and each prefab builder by the name
    /// Resources.Load and PhotonNetwork.Instantiate look up, then queues scene 0. The single frame
    /// runs that queued load, so the menu's objects exist, and have had Start and Update once,
    /// before the first command. Calling it again gives a fresh menu, because the queued load first
    /// kills every root object.
    /// </summary>
    public static void Start() {
        SceneManager.scenes[0] = Menu;
        SceneManager.scenes[1] = Game;
        Resources.prefabs["Player"] = Player;
        Resources.prefabs["sword_slash"] = Slash;
        Resources.prefabs["bomb"] = Bomb;
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Splits on single spaces, so a[0] is the command, and an unknown command is only echoed.
    /// Input set here takes effect on the next frame. Keys are cleared after one frame, while axis
    /// and mouse values stay until they are replaced.
    /// </summary>
    public static void Run(string line) {
        Console.WriteLine("> " + line);
        var a = line.Split(' ');
        switch (a[0]) {
            case "key": Input.down.Add(Enum.Parse<KeyCode>(a[1])); break;
            case "axis": Input.axis = new Vector2(float.Parse(a[1]), float.Parse(a[2])); break;
            case "mouse": Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2])); break;
            case "click":
                // Finds an active object by name, then a component on it by type name, and calls a
                // public method by name. A fifth word is passed as an int if it parses and as a
                // string if not, and any further words are dropped. For example, "click
                // ClassSelect classSelect classSetOnClickButton 1" calls classSetOnClickButton(1).
                var c = GameObject.Find(a[1]).GetComponent(a[2]);
                c.GetType().GetMethod(a[3]).Invoke(c, a.Length < 5 ? null : new[] { int.TryParse(a[4], out var i) ? i : (object)a[4] });
                break;
            case "type":
                var field = GameObject.Find(a[1]).GetComponent<TMP_InputField>();
                // The field is marked focused before it is written to. The text is everything
                // after the second space, so "type ChatField hi there" enters "hi there".
                field.isFocused = true;
                field.text = line.Split(' ', 3)[2];
                break;
            // Each frame advances Time.time by 0.02, so "wait 50" is one second of game time.
            case "wait": for (int n = int.Parse(a[1]); n > 0; n--) Engine.Frame(); break;
            case "show": Show(); break;
        }
    }

    static void Show() {
        // Prints each active object in creation order: its name and x, y position, followed by
        // whichever of these it has: text with tint, input text, image tint with fill and sprite,
        // and sprite renderer sprite.
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy)) {
            var s = g.name + " " + g.transform.position;
            if (g.GetComponent<TMP_Text>() is TMP_Text t) s += " \"" + t.text + "\"" + Tint(t.color);
            if (g.GetComponent<TMP_InputField>() is TMP_InputField f) s += " [" + f.text + "]";
            if (g.GetComponent<Image>() is Image im) s += Tint(im.color) + $" fill {im.fillAmount:0.##}" + (im.sprite ? " sprite " + im.sprite.name : "");
            if (g.GetComponent<SpriteRenderer>()?.sprite is Sprite sp) s += " sprite " + sp.name;
            Console.WriteLine(s);
        }
    }

    /// <summary>
    /// Alpha is left out and each channel is printed to two decimals, so 0.333 prints as 0.33.
    /// </summary>
    static string Tint(Color c) => $" color {c.r:0.##},{c.g:0.##},{c.b:0.##}";

    /// <summary>
    /// An object made while a prefab builder runs stays out of the scene list, because the
    /// GameObject constructor skips Engine.objects while Resources.Load is loading.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true) {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Makes one object holding one T. AddComponent calls its Awake at once, before the caller has
    /// filled in its fields.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// With only these binding flags, GetField finds non-public instance fields of the object's
    /// type; a public field is not found this way.
    /// </summary>
    static void Set(object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Menu() {
        // Both info boards start hidden. Each selector gets two buttons, each with an Image whose
        // colour marks the selection. It also gets an onMouseOver that shares both boards and
        // holds one info text and one sprite, named like "WarriorIcon", per button in button
        // order.
        var rm = Add<roomManager>("RoomManager");
        rm.cam = Add<Camera>("MainCamera").gameObject;
        rm.connectingPanel = Make("ConnectingPanel", null, false);
        rm.enternamePanel = Make("NamePanel");
        rm.inputField = Add<TMP_InputField>("NameField", rm.enternamePanel.transform);
        GameObject classBoard = Board("ClassBoard"), raceBoard = Board("RaceBoard");
        foreach (var (name, isClass, names, infos) in new[] {
            ("ClassSelect", true, new[] { "Warrior", "Mage" }, new[] { "Warrior: fights up close.", "Mage: casts from afar." }),
            ("RaceSelect", false, new[] { "Human", "Elf" }, new[] { "Human: even in all.", "Elf: quick and keen." }) }) {
            var select = Add<classSelect>(name, rm.enternamePanel.transform);
            select.isClass = isClass;
            select._roomManager = rm;
            select.buttons = names.Select(n => { var b = Add<Button>(n, select.transform); b.gameObject.AddComponent<Image>(); return b; }).ToArray();
            var info = select.gameObject.AddComponent<onMouseOver>();
            info.classBoard = classBoard;
            info.raceBoard = raceBoard;
            info.contents = infos;
            info.sprites = names.Select(n => new Sprite { name = n + "Icon" }).ToArray();
        }
    }

    /// <summary>
    /// Makes a hidden board whose children, "content" and "icon", are found by name.
    /// </summary>
    static GameObject Board(string name) {
        var board = Make(name, null, false);
        Add<TextMeshProUGUI>("content", board.transform);
        Add<Image>("icon", board.transform);
        return board;
    }

    /// <summary>
    /// The NPC sits at x 6 with a 3 by 3 collider, and the player has a 1 by 1 collider at scale 1.
    /// They overlap once the distance between them is under half the summed widths, 2, so from a
    /// spawn at 0 that means once the player's x passes 4. The dialog tree is DialogCanvas, then
    /// Frame, then board, which holds NameText and ContentText; the canvas and the frame start
    /// hidden.
    /// </summary>
    static void Game() {
        var gm = Add<gameManagerServer>("GameManager");
        gm.cam = Add<Camera>("MainCamera").gameObject;
        gm.spawnpoint = Make("SpawnPoint").transform;
        gm.player = Resources.Load<GameObject>("Player");
        var npc = Add<dialoger>("NPC");
        npc.transform.position = new Vector3(6, 0);
        npc.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
        npc.NPC_name = "Elder";
        npc.contentText = new[] { "Welcome, traveller.", "Mind the bombs." };
        npc.dialogSoundEffect = npc.gameObject.AddComponent<AudioSource>();
        npc.dialogCanvas = Make("DialogCanvas", null, false);
        Add<TextMeshProUGUI>("pressSpaceText", npc.dialogCanvas.transform);
        var board = Make("board", Make("Frame", npc.dialogCanvas.transform, false).transform);
        Add<TextMeshProUGUI>("NameText", board.transform);
        Add<TextMeshProUGUI>("ContentText", board.transform);
    }

    /// <summary>
    /// Built once inside Resources.Load, so the prefab and its children stay out of the scene and
    /// only clones act. health and classController start disabled, and the camera, floating chat
    /// text and canvas start hidden. The skill tree objects are not children of the player, so
    /// instantiating the player does not copy them.
    /// </summary>
    static GameObject Player() {
        var p = Make("Player");
        p.tag = "Player";
        var pv = p.AddComponent<PhotonView>();
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<BoxCollider2D>();
        var setup = p.AddComponent<playerSetup>();
        var move = p.AddComponent<movement>();
        move.speed = 5;
        move.animator = p.AddComponent<Animator>();
        var hp = p.AddComponent<health>();
        hp.enabled = false;
        hp.pv = pv;
        // timeLerp is non-public, hence the reflective Set.
        Set(hp, "timeLerp", 5f);
        var ui = p.AddComponent<uiPlayer>();
        var classes = setup.ClassControllerScript = p.AddComponent<classController>();
        classes.enabled = false;
        classes.Player = setup;
        classes.classes = new[] { "Warrior", "Mage" }.Select(n => new classStruct { ClassName = n, skilltree = Make(n + "Tree") }).ToArray();
        setup.cam = Add<Camera>("Camera", p.transform, false).gameObject;
        setup.name_text = Add<TextMeshPro>("NameText", p.transform);
        hp.hpText = Add<TextMeshPro>("hpText", p.transform);
        setup.textOnline = Add<TextMeshPro>("TextOnline", p.transform, false).gameObject;
        var canvas = setup.inputerCanva = Make("Canvas", p.transform, false);
        ui.ChatSystem = Make("ChatSystem", canvas.transform);
        setup.inputField = Add<TMP_InputField>("ChatField", ui.ChatSystem.transform);
        ui.skillSetSystem = Make("SkillSet", canvas.transform);
        ui.MenuButton = Make("MenuButton", canvas.transform);
        ui.skillTreeSystem = Make("SkillTree", canvas.transform, false);
        classes.contentOfSkillTree = Make("Content", ui.skillTreeSystem.transform);
        hp.healthBar = Add<Image>("HealthBar", canvas.transform);
        hp.healthBarText = Add<TextMeshProUGUI>("HealthText", canvas.transform);
        return p;
    }

    /// <summary>
    /// The slash prefab flies at speed 8, deals 10 damage and has a 1 by 1 collider.
    /// </summary>
    static GameObject Slash() {
        var s = Make("sword_slash");
        s.AddComponent<PhotonView>();
        s.AddComponent<BoxCollider2D>();
        s.AddComponent<forceMove>().speed = 8;
        s.AddComponent<forceDamage>().damage = 10;
        return s;
    }

    /// <summary>
    /// Scale 0.5 halves the 6 by 6 collider to an effective 3 by 3 in overlap checks. The collider
    /// starts disabled, so the bomb touches nothing until it is enabled.
    /// </summary>
    static GameObject Bomb() {
        var b = Make("bomb");
        b.transform.localScale = Vector3.one * 0.5f;
        b.AddComponent<PhotonView>();
        var col = b.AddComponent<BoxCollider2D>();
        col.enabled = false;
        col.size = new Vector2(6, 6);
        b.AddComponent<SpriteRenderer>();
        var slide = b.AddComponent<bombMove>();
        slide.speed = 5;
        slide.lerpTime = 2;
        var bo = b.AddComponent<bomb>();
        Set(bo, "damage", 20);
        Set(bo, "explodeSprite", new Sprite { name = "explosion" });
        Set(bo, "text", Add<TextMeshPro>("Countdown", b.transform));
        return b;
    }
}
