/*
 * Host example: the host's part, and no more. It registers the game's scenes in build order, each
 * built in code with the objects, tags and references its scripts read (art is a blank Sprite),
 * loads scene 0 and runs frames from the player's typed actions, one a line.
 * Usage: dotnet run --project example -- SERVER_URL USERNAME
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds every scene in code and feeds the player loop from typed actions. Start must run before
/// Act, because it resets Host, registers the scenes and loads the first one. Scene indices follow
/// registration order: Intro 0, MainMenu 1, SelectLevel 2, then each world and its minigame in
/// pairs. So world n is at 2n+1 and its minigame at 2n+2; for example, Mundo3 is at 7 and Torre at
/// 8.
/// </summary>
public static class Game
{
    /// <summary>
    /// Created anew by each Start. The menu scene's OptionsMenu gets this instance, and Show reads
    /// its "volume" parameter from it.
    /// </summary>
    public static AudioMixer mixer;
    /// <summary>
    /// Kept by Start so that the intro scene, built later when it loads, can hand them to
    /// GameManager and PlayerData.
    /// </summary>
    static string url, username;

    public static void Main(string[] args)
    {
        // Makes invariant culture the default, so number formatting does not follow the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // The first argument is the server URL and the second the username; with fewer than two
        // arguments this throws before any frame runs.
        Start(args[0], args[1]);
        string line;
        // Reads one action per line until a script sets Host.quit or standard input ends, when
        // ReadLine gives null.
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Act(line);
    }

    public static void Start(string serverUrl, string user)
    {
        // Clears the world and the scene list first, so registration below starts again at index
        // 0.
        Host.Reset();
        url = serverUrl;
        username = user;
        mixer = new AudioMixer();
        SceneManager.AddScene("Intro", IntroScene);
        SceneManager.AddScene("MainMenu", MenuScene);
        SceneManager.AddScene("SelectLevel", HubScene);
        string[] names = { "Corales", "Compuertas", "Torre", "Puente" };
        Action[] minigames = { CoralsScene, GatesScene, TowerScene, BridgeScene };
        // Each pass registers a world and then its minigame, so rama 1 gives Mundo1 at 3 and
        // Corales at 4, and rama 4 gives Mundo4 at 9 and Puente at 10.
        for (int rama = 1; rama <= 4; rama++)
        {
            // A fresh copy for each pass. The for variable is one variable shared by all passes,
            // so a lambda capturing it would see 5 after the loop, and WorldScene would index past
            // the end of dialogues.
            int world = rama;
            SceneManager.AddScene("Mundo" + rama, () => WorldScene(world));
            SceneManager.AddScene(names[rama - 1], minigames[rama - 1]);
        }
        SceneManager.LoadScene(0);
        // Runs one frame before any input is read; Host.Frame ends by loading a pending scene.
        Host.Frame();
    }

    // One typed action; an unknown action or object is said, and the game goes on.
    public static void Act(string line)
    {
        // Empty entries are dropped, so runs of spaces make no empty words. A blank line gives no
        // words at all, which the null case below ignores.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                case "wait":
                    // Turns seconds into whole frames by rounding. With a fixedDeltaTime of 0.02,
                    // "wait 1" runs 50 frames and "wait 0.005" runs none. The loop stops early if
                    // a script sets Host.quit.
                    for (int i = (int)Math.Round(Number(w[1]) / Time.fixedDeltaTime); i > 0 && !Host.quit; i--)
                        Host.Frame();
                    break;
                // The key name must spell a KeyCode member exactly; any other text throws and is
                // reported as "cannot do".
                case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
                // Any word other than "on" turns the toggle off.
                case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; break;
                // The rest of the line becomes the text, its words joined by single spaces.
                case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                // The optional fourth word is passed as a float. Host.Call converts it to the
                // receiving method's parameter type, so 2 reaches an int parameter as the int 2.
                case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? Number(w[3]) : null); break;
                // Both objects need a Collider2D, because Host.Contact reads one from each; a
                // missing one ends in "cannot do".
                case "touch": Host.Touch(Find(w[1]), Find(w[2])); break;
                // Matches the contact in either order, and sends Exit only if the pair was
                // touching.
                case "leave": Host.Leave(Find(w[1]), Find(w[2])); break;
                case "show": Show(); break;
                default: Host.print("unknown action: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Find's failure throws MissingMemberException, whose message names the object. Other
            // failures, such as a missing word, a bad number or an absent component, are reported
            // with the whole line.
            Host.print(e is MissingMemberException ? e.Message : "cannot do: " + line);
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// GameObject.Find sees only active scene objects. Hidden panels and prefabs therefore can't be
    /// named in an action until they are shown or instantiated.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new MissingMemberException("no object " + name);

    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Host.print("scene " + scene.buildIndex + " " + scene.name);
        // Lists only objects active in the hierarchy; prefabs are outside Host.objects and never
        // appear.
        foreach (GameObject o in Host.objects.Where(o => o.activeInHierarchy))
        {
            string line = $"  {o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})";
            if (o.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
            if (o.GetComponent<InputField>() is InputField input) line += " [" + input.text + "]";
            if (o.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " on" : " off";
            if (o.GetComponent<Image>() is Image image) line += " " + image.color;
            // A renderer without a sprite adds just a space.
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) line += " " + sprite.sprite?.name + (sprite.flipX ? " flipX" : "");
            if (o.GetComponent<Animator>() is Animator animator) line += " " + string.Join(" ", animator.parameters.Select(p => p.Key + "=" + p.Value));
            Host.print(line);
        }
        // If no script has set "volume", GetFloat leaves 0, so Show prints volume 0.
        mixer.GetFloat("volume", out float volume);
        Host.print("volume " + volume);
    }

    /// <summary>
    /// Constructing a GameObject adds it to Host.objects at once, so it belongs to the scene being
    /// built. With no parent it is a root object, which a scene load destroys unless it is kept.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y);
        o.transform.SetParent(parent?.transform);
        return o;
    }

    /// <summary>
    /// An inactive object gets no Awake, Start or Update and is missed by Find and tag lookups. Its
    /// children count as inactive too.
    /// </summary>
    static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The trigger flag decides whether touch and leave send OnTrigger or OnCollision messages. A
    /// trigger on either side makes both objects get trigger messages.
    /// </summary>
    static GameObject Body(GameObject o, bool trigger)
    {
        o.AddComponent<Collider2D>().isTrigger = trigger;
        return o;
    }

    // A shown object with a collider and a blank sprite of its name.
    static GameObject Thing(string name, float x, float y, string tag, bool trigger)
    {
        GameObject o = Body(Obj(name, x, y, tag), trigger);
        o.AddComponent<SpriteRenderer>().sprite = Art(name);
        return o;
    }

    /// <summary>
    /// A blank sprite named like its object, so Show tells the art apart by name.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static Text Label(string name, GameObject parent = null)
    {
        return Obj(name, parent: parent).AddComponent<Text>();
    }

    static void IntroScene()
    {
        Obj("Video").AddComponent<Video>().video = new VideoClip { length = 3 };
        // One object carries both GameManager and PlayerData, because GameManager reads PlayerData
        // through its own GetComponent. The GameManager tag is how other code can find it, and its
        // Awake keeps it across scene loads.
        GameObject gm = Obj("GameManager", tag: "GameManager");
        gm.AddComponent<GameManager>().url = url;
        gm.AddComponent<PlayerData>().username = username;
    }

    static void MenuScene()
    {
        Obj("MainMenu").AddComponent<MainMenu>();
        // The shared mixer, so Show can print what the options menu sets.
        Obj("OptionsMenu").AddComponent<OptionsMenu>().audioMixer = mixer;
        LogInMenu login = Obj("LogInMenu").AddComponent<LogInMenu>();
        login.astornautToggle = Obj("Astronauta").AddComponent<Toggle>();
        login.scientistToggle = Obj("Cientifico").AddComponent<Toggle>();
    }

    static void PauseMenuObjects()
    {
        // Built in every scene after the menu. The root has DontDestroy, and its two panels start
        // hidden.
        GameObject root = Obj("PauseMenu", tag: "pause_menu");
        root.AddComponent<DontDestroy>();
        PauseMenu pause = root.AddComponent<PauseMenu>();
        pause.PauseMenuUI = Hidden(Obj("PauseMenuUI", parent: root));
        pause.InfoMenuUI = Hidden(Obj("InfoMenuUI", parent: root));
        pause.transition = Obj("Transition", parent: root).AddComponent<Animator>();
    }

    static GameObject Character(string name)
    {
        // A solid collider with the Player tag; the body below gets no gravity.
        GameObject c = Thing(name, 0, 0, "Player", false);
        PlayerMovement movement = c.AddComponent<PlayerMovement>();
        movement.playerSpeed = 5;
        movement.rb = c.AddComponent<Rigidbody2D>();
        movement.rb.gravityScale = 0;
        movement.sp = c.GetComponent<SpriteRenderer>();
        movement.animator = c.AddComponent<Animator>();
        // Taken out of the scene. The character is a template, and its scripts stay unawoken until
        // a copy is instantiated.
        return c.MakePrefab();
    }

    static LevelManager Level(float x, float y)
    {
        LevelManager level = Obj("LevelManager").AddComponent<LevelManager>();
        // Both characters, in this order, as templates.
        level.prefabs = new[] { Character("Astronauta"), Character("Cientifico") };
        // An empty array, not null, where a scene has no artifacts.
        level.artifacts = new GameObject[0];
        level.position = new Vector3(x, y);
        return level;
    }

    static void HubScene()
    {
        PauseMenuObjects();
        LevelManager level = Level(0, 0);
        level.artifacts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Four artifacts at x -6, -2, 2 and 6, at y 4, with the doors below them at y -4.
            level.artifacts[i] = Obj("Artefacto" + (i + 1), -6 + 4 * i, 4);
            // Opaque black.
            level.artifacts[i].AddComponent<Image>().color = new Color(0, 0, 0, 1);
            // The doors lead to scenes 3, 5, 7 and 9, which by registration order are the four
            // Mundo scenes.
            Body(Obj("Puerta" + (3 + 2 * i), -6 + 4 * i, -4), true).AddComponent<Door>().indexScene = 3 + 2 * i;
        }
        SurveryMenu survey = Thing("Encuesta", 6, 0, "Untagged", false).AddComponent<SurveryMenu>();
        // The survey's toggles and label are children of this hidden panel, so they stay inactive
        // until it is shown.
        survey.surveyUI = Hidden(Obj("EncuestaUI"));
        survey.science = Obj("Ciencia", parent: survey.surveyUI).AddComponent<Toggle>();
        survey.tech = Obj("Tecnologia", parent: survey.surveyUI).AddComponent<Toggle>();
        survey.eng = Obj("Ingenieria", parent: survey.surveyUI).AddComponent<Toggle>();
        survey.math = Obj("Matematicas", parent: survey.surveyUI).AddComponent<Toggle>();
        survey.confirmation = Label("Confirmacion", survey.surveyUI);
    }

    /// <summary>
    /// One row per world, indexed by rama - 1: the speaker's name first, then the sentences.
    /// </summary>
    static readonly string[][] dialogues =
    {
        new[] { "Marina", "Los corales del arrecife se estan muriendo.", "Suelta cada antidoto sobre la burbuja de su color." },
        new[] { "Ada", "Las compuertas logicas deciden con ceros y unos.", "Pon cada compuerta en su caja." },
        new[] { "Gustavo", "Una torre firme se construye pieza a pieza.", "Pulsa espacio para soltar cada pieza." },
        new[] { "Euclides", "Para cruzar el rio hace falta un puente.", "Resuelve cada suma a tiempo." },
    };

    static void WorldScene(int rama)
    {
        PauseMenuObjects();
        // Places the player at (-6, 0), with no artifacts.
        Level(-6, 0);
        string[] lines = dialogues[rama - 1];
        // A trigger, so touching it sends OnTrigger messages. The dialogue takes the row's first
        // entry as the name and the rest as sentences.
        Thing("NPC", 0, 0, "NPC", true).AddComponent<NPC>().dialogue = new Dialogue { name = lines[0], sentences = lines.Skip(1).ToArray() };
        DialogueManager dialogue = Obj("DialogueManager").AddComponent<DialogueManager>();
        dialogue.nameText = Label("Nombre");
        dialogue.dialogueText = Label("Dialogo");
        dialogue.animator = Obj("DialogueBox").AddComponent<Animator>();
        // A trigger at x 6 tagged StartMinigame, with no script of its own.
        Body(Obj("StartMinigame", 6, 0, "StartMinigame"), true);
    }

    static void Minigame()
    {
        PauseMenuObjects();
        // GameManager.sendLevelData finds this object by its NivelData tag.
        Obj("NivelData", tag: "NivelData").AddComponent<NivelData>();
    }

    static void Results(out GameObject ui, out Text winnerLoser, out Text timePassed)
    {
        // A hidden results panel with two labels; the out parameters write straight into the
        // calling script's fields.
        ui = Hidden(Obj("Resultados"));
        winnerLoser = Label("GanastePerdiste", ui);
        timePassed = Label("Tiempo", ui);
    }

    static void CoralsScene()
    {
        Minigame();
        MiniManager mini = Obj("MiniManager", tag: "BubbleMinigame").AddComponent<MiniManager>();
        mini.startCorals = 10;
        mini.coralCountText = Label("Corales");
        Results(out mini.uiResults, out mini.winnerLoserText, out mini.timePassedText);
        // The spawner is both the manager's field and a local. Both spawners share the manager and
        // the x range from -8 to 8 set below.
        CoralSpawn corals = mini.coralSpawner = Obj("CoralSpawn", 0, -4).AddComponent<CoralSpawn>();
        BubbleSpawn bubbles = Obj("BubbleSpawn", 0, -5).AddComponent<BubbleSpawn>();
        corals.manager = bubbles.manager = mini;
        corals.ll = bubbles.ll = -8;
        corals.rl = bubbles.rl = 8;
        bubbles.eachSeconds = 2;
        corals.corals = new GameObject[4];
        bubbles.bubbles = new GameObject[3];
        for (int i = 0; i < 4; i++)
        {
            // Components added after MakePrefab still belong to the template, since MakePrefab
            // returns the same object.
            corals.corals[i] = Thing("Coral" + (i + 1), 0, 0, "Coral", false).MakePrefab();
            corals.corals[i].AddComponent<Coral>();
        }
        for (int id = 1; id <= 3; id++)
        {
            GameObject bubble = bubbles.bubbles[id - 1] = Thing("Burbuja" + id, 0, 0, "Bubble", true).MakePrefab();
            Bub bub = bubble.AddComponent<Bub>();
            bub.bubbleId = id;
            bub.speed = 1;
            bubble.AddComponent<Rigidbody2D>().gravityScale = 0;
            // Antidotes stay in the scene at x -10, one per bubble id, at y -2, 0 and 2.
            Antidote antidote = Thing("Antidoto" + id, -10, 2 * id - 4, "Untagged", true).AddComponent<Antidote>();
            antidote.antidoteId = id;
            antidote.mm = mini;
        }
        // A trigger at the top, at y 6.
        Body(Obj("FinalDestiny", 0, 6, "FinalDestiny"), true);
    }

    static void GatesScene()
    {
        Minigame();
        LogicGateManager logic = Obj("LogicGateManager").AddComponent<LogicGateManager>();
        // evalText is the GameObject itself, which starts hidden; its Text is added on the next
        // line.
        logic.evalText = Hidden(Obj("Evaluacion"));
        logic.evalText.AddComponent<Text>();
        Results(out logic.uiResults, out logic.winnerLoserText, out logic.timePassedText);
        string[] gates = { "AND", "OR", "NOT" };
        logic.boxes = new Box[3];
        for (int i = 0; i < 3; i++)
        {
            logic.boxes[i] = Thing("Caja" + (i + 1), 4 * i - 4, 2, "LogicBox", false).AddComponent<Box>();
            logic.boxes[i].index = i + 1;
            // Gates stand in the reverse order of the boxes. AND (index 1) is at x 4 under box 3,
            // and NOT (index 3) is at x -4 under box 1.
            Thing(gates[i], 4 * (2 - i) - 4, -3, "Untagged", false).AddComponent<Gate>().index = i + 1;
        }
    }

    static void TowerScene()
    {
        Minigame();
        TowerMinigame minigame = Obj("TowerMinigame", tag: "TowerMinigame").AddComponent<TowerMinigame>();
        minigame.correct = 400;
        minigame.incorrect = 150;
        minigame.scoreText = Label("Puntuacion");
        Results(out minigame.uiResults, out minigame.winnerLoserText, out minigame.timePassedText);
        Tower tower = Obj("Tower").AddComponent<Tower>();
        tower.start_x = -4;
        tower.separation = 1;
        tower.tower_parts = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject part = tower.tower_parts[i] = Thing("Pieza" + i, 0, 0, "TowerPart", false).MakePrefab();
            Tower_part script = part.AddComponent<Tower_part>();
            script.rb = part.AddComponent<Rigidbody2D>();
            script.speed = 2;
        }
        // The base stays in the scene rather than being a template, and shares the TowerPart tag
        // with the pieces.
        Thing("Base", 0, -4, "TowerPart", false);
        // Solid, unlike the corals' FinalDestiny trigger, so it gets collision messages.
        Body(Obj("FinalDestiny", 0, -8, "FinalDestiny"), false);
    }

    static void BridgeScene()
    {
        Minigame();
        BridgeManager bridge = Obj("BridgeManager").AddComponent<BridgeManager>();
        bridge.bridgeSprites = new[] { Art("Puente1"), Art("Puente2"), Art("Puente3"), Art("Puente4") };
        // A template with only a SpriteRenderer: no collider and no script.
        bridge.spriteGO = Obj("PiezaPuente").MakePrefab();
        bridge.spriteGO.AddComponent<SpriteRenderer>();
        bridge.operationText = Label("Operacion");
        bridge.input = Obj("Respuesta").AddComponent<InputField>();
        bridge.timeGap = 10;
        bridge.xPos = -5;
        // This results panel has no time label, so the third out is discarded.
        Results(out bridge.uiResults, out bridge.winnerLoserText, out _);
    }
}
