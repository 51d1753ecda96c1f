// The console host: it does the engine's part for the game's scripts. It builds the scene in code, runs a frame
// after each typed command, turns the commands into touches and button clicks, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Game
{
    public const float FrameTime = 0.05f;
    public const string Commands = "commands: click OBJECT METHOD [ARG] | down DOT | move DOT | up | wait SECONDS | show";
    public UIManager ui;
    public DrawLine drawer;
    GameObject pressedDot;

    /// <summary>
    /// Starts the game as a new process would: fresh static state, the scene built, and one frame run.
    /// </summary>
    public Game(string prefsFile)
    {
        // Prefs are loaded before anything else, so the scripts' Start calls in the first frame
        // read the saved state.
        Engine.Reset(prefsFile);
        // Every public field of GameData is set back to its type's default (0, false or null), as
        // a fresh process would start. Otherwise a second Game in the same process would inherit
        // the first one's values.
        foreach (FieldInfo field in typeof(GameData).GetFields())
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        // Each product id is followed by its price string, so the array must have an even length.
        // For example, i = 0 maps "noads" to "$1.99".
        string[] prices = { "noads", "$1.99", "coinpack1", "$0.99", "coinpack2", "$1.99", "coinpack3", "$2.99", "coinpack4", "$4.99", "coinpack5", "$9.99" };
        for (int i = 0; i < prices.Length; i += 2)
        {
            StoreConsole.prices[prices[i]] = prices[i + 1];
        }
        // The scene is built before the first frame, so that frame runs Start on every behaviour
        // whose object is already active.
        BuildScene();
        Engine.Frame(FrameTime);
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    void BuildScene()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // This root stays inactive, so the prefabs under it get no Start or Update and
        // GameObject.Find skips them. Instantiate copies them as new active roots.
        Transform prefabs = Make("Prefabs", null, false).transform;

        GameObject uiObject = Make("UIManager");
        uiObject.AddComponent<AudioSource>();
        ui = uiObject.AddComponent<UIManager>();
        ui.buttonSound = new AudioClip { name = "button" };
        ui.connectSound = new AudioClip { name = "connect" };
        ui.completeSound = new AudioClip { name = "complete" };
        ui.claimedFrame = Art("claimed");
        ui.unclaimedFrame = Art("unclaimed");
        ui.lockLevelBG = Art("lock");
        ui.unclockLevelBG = Art("unlock");
        ui.gameBGs = Enumerable.Range(1, 4).Select(pack => Art("background" + pack)).ToArray();
        ui.soundOn = Art("soundOn");
        ui.soundOff = Art("soundOff");
        ui.checkMarkTrue = Art("ticked");
        ui.checkMarkFalse = Art("unticked");
        // Dots are (x, y), and edges are (a, b, twoLines) as dot indices. Each hint walks every
        // line once: LevelA has 5 single edges and 6 hint points. LevelB needs 2 + 1 + 1 = 4
        // lines, giving hint 0-1, 1-0, 0-2, 2-1.
        GameObject[] levels = { Level("LevelA", prefabs, new[] { (-2, 2), (2, 2), (2, -2), (-2, -2) },
                                      new[] { (0, 1, false), (1, 2, false), (2, 3, false), (3, 0, false), (0, 2, false) }, new[] { 0, 1, 2, 3, 0, 2 }),
                                Level("LevelB", prefabs, new[] { (-2, 1), (2, 1), (0, -2) },
                                      new[] { (0, 1, true), (1, 2, false), (2, 0, false) }, new[] { 0, 1, 0, 2, 1 }) };
        // There are 4 packs of 25 slots, and slot n takes levels[n % 2]. So slots 0, 2, 4… are
        // LevelA and slots 1, 3, 5… are LevelB.
        ui.levelsPack = Enumerable.Range(0, 4).Select(pack => new UIManager.levelsPackStruct
        {
            levels = Enumerable.Range(0, 25).Select(level => levels[level % levels.Length]).ToArray()
        }).ToArray();

        Transform canvas = Make("Canvas").transform;
        Transform home = (ui.homePanel = Make("HomePanel", canvas)).transform;
        ui.homeCoinsText = Add<Text>("Coins", home);
        ui.soundImg = Add<Image>("Sound", home);
        Transform packs = (ui.packPanel = Make("PackPanel", canvas, false)).transform;
        ui.packsBtn = Enumerable.Range(1, 4).Select(pack => Add<Button>("Pack" + pack, packs)).ToArray();
        // Each crown is a hidden child of the pack button at the same index.
        ui.packsCrown = ui.packsBtn.Select(button => Make("Crown", button.transform, false)).ToArray();
        Transform levelsPanel = (ui.levelsPanel = Make("LevelsPanel", canvas, false)).transform;
        ui.levelCoinsText = Add<Text>("Coins", levelsPanel);
        ui.levelsBtn = Enumerable.Range(1, 25).Select(level => Add<Button>("Level" + level, levelsPanel)).ToArray();
        // Each level's background Image sits on its button's own object, at the same index as
        // levelsBtn.
        ui.levelBG = ui.levelsBtn.Select(button => button.gameObject.AddComponent<Image>()).ToArray();
        Transform game = (ui.gamePanel = Make("GamePanel", canvas, false)).transform;
        ui.gameBGImg = Add<Image>("Background", game);
        ui.currentLevelText = Add<Text>("LevelNo", game);
        ui.inGaameCoinsText = Add<Text>("Coins", game);
        ui.messageText = Add<Text>("NotEnoughCoins", game, false).gameObject;
        ui.messageText.GetComponent<Text>().text = "Not enough coins";
        Transform complete = (ui.levelCompletePanel = Make("LevelCompletePanel", canvas, false)).transform;
        ui.levelNoTextComplete = Add<Text>("LevelNo", complete);
        ui.levelCompleteFillImage = Add<Image>("Progress", complete);
        ui.levelCompleteFillImage.sprite = Art("progress");
        Transform reward = (ui.dailyRewardPanel = Make("DailyRewardPanel", canvas, false)).transform;
        ui.daysFrameImg = Enumerable.Range(1, 7).Select(day => Add<Image>("Day" + day, reward)).ToArray();
        ui.claimedDaysCheckMark = ui.daysFrameImg.Select(day => Make("CheckMark", day.transform, false)).ToArray();
        Transform shop = (ui.shopPanel = Make("ShopPanel", canvas, false)).transform;
        // Same order as the product ids in the prices table above: noads first, then coinpack1 to
        // coinpack5.
        Text[] priceText = { Add<Text>("NoAdsPrice", shop), Add<Text>("CoinPack1Price", shop), Add<Text>("CoinPack2Price", shop),
                             Add<Text>("CoinPack3Price", shop), Add<Text>("CoinPack4Price", shop), Add<Text>("CoinPack5Price", shop) };
        ui.completeGamePanel = Make("CompleteGamePanel", canvas, false);
        Transform consent = (ui.euConsentPanel = Make("EUConsentPanel", canvas, false)).transform;
        ui.checkMarkImg = Add<Image>("Agreement", consent);
        ui.checkMarkImg.sprite = ui.checkMarkFalse;
        ui.acceptBtn = Add<Button>("Accept", consent);
        ui.acceptBtn.interactable = false;
        ui.declineBtn = Add<Button>("Decline", consent);
        ui.iapButton = Add<Button>("RemoveAds", consent);
        ui.splashPanel = Make("SplashPanel", canvas, false);
        ui.hintHand = Make("HintHand", null, false);

        // Created inactive, so this object gets no Start until it is activated.
        AdmobManager admob = Add<AdmobManager>("AdmobManager", null, false);
        admob.uiManager = uiObject;
        ui.admobManager = admob.gameObject;
        IAPManager iap = Add<IAPManager>("IAPManager", null);
        iap.priceText = priceText;
        iap.uiManager = uiObject;
        iap.euConsentPanel = ui.euConsentPanel;
        drawer = Add<DrawLine>("LineDrawer", null);
        drawer.lineRendererObject = Add<LineRenderer>("Line", prefabs).gameObject;
        // Empty lists rather than null, as Unity gives serialized list fields.
        drawer.linesList = new List<GameObject>();
        drawer.connectedDotsList = new List<string>();
        drawer.uiManager = uiObject;
        drawer.currentSelection = Make("Selection", null, false);
        ui.lineDrawer = drawer.gameObject;
    }

    /// <summary>
    /// A level prefab: its dots, each listing its neighbours both ways, and the hint's path through them.
    /// </summary>
    static GameObject Level(string name, Transform parent, (int x, int y)[] dots, (int a, int b, bool twoLines)[] edges, int[] hint)
    {
        GameObject level = Make(name, parent);
        level.tag = "Level";
        LevelManager manager = level.AddComponent<LevelManager>();
        // An edge marked twoLines counts twice. For LevelB this gives 2 + 1 + 1 = 4.
        manager.noOfLines = edges.Sum(edge => edge.twoLines ? 2 : 1);
        GameObject[] dotObjects = dots.Select((dot, i) => Make("Dot" + (i + 1), level.transform)).ToArray();
        for (int i = 0; i < dots.Length; i++)
        {
            dotObjects[i].transform.localPosition = new Vector3(dots[i].x, dots[i].y, 0);
            // Run treats only objects that have an EventTrigger as dots.
            dotObjects[i].AddComponent<EventTrigger>();
            // Each edge is listed on both of its dots, pointing at the other end. In LevelA, Dot1
            // gets Dot2, Dot4 and Dot3, in the order the edges are given.
            dotObjects[i].AddComponent<DotManager>().connectedDotsDict = edges.Where(edge => edge.a == i || edge.b == i)
                .Select(edge => new DotManager.DotsDict { dotObject = dotObjects[edge.a == i ? edge.b : edge.a], dotValue = "false", isTwoLines = edge.twoLines })
                .ToArray();
        }
        manager.hintPoints = hint.Select(i => dotObjects[i]).ToArray();
        return level;
    }

    /// <summary>
    /// Runs one typed command, then frames: one, or as many as "wait" asks for.
    /// </summary>
    public void Run(string line)
    {
        // Extra spaces are ignored. An empty line leaves command as "", which runs one frame and
        // nothing else.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length == 0 ? "" : words[0];
        int frames = 1;
        // "show" prints the screen without running a frame.
        if (command == "show" && words.Length == 1)
        {
            Show();
            return;
        }
        // A "wait" whose number does not parse falls through to the usage text below, and no frame
        // runs.
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The 0.001 keeps float error from adding a frame. For example, 0.1 s gives 2 frames,
            // 1 s gives 20, and 0 or a negative number gives none.
            frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
        }
        else if (command == "click" && (words.Length == 3 || words.Length == 4))
        {
            Click(words[1], words[2], words.Length == 4 ? words[3] : null);
        }
        else if ((command == "down" || command == "move") && words.Length == 2)
        {
            GameObject dot = GameObject.Find(words[1]);
            if (dot?.GetComponent<EventTrigger>() == null)
            {
                Console.WriteLine("no dot " + words[1]);
                return;
            }
            // The pointer moves before the event fires, so scripts reading Input.mousePosition see
            // this dot.
            Input.mousePosition = dot.transform.position;
            Fire(dot, command == "down" ? EventTriggerType.PointerDown : EventTriggerType.PointerEnter);
            if (command == "down")
            {
                pressedDot = dot;
            }
            else if (pressedDot != null)
            {
                // A move enters the new dot first and then drags the dot where the touch began.
                // Both happen only after a "down".
                Fire(pressedDot, EventTriggerType.Drag);
            }
        }
        else if (command == "up" && words.Length == 1)
        {
            pressedDot = null;
            // Only the first frame after "up" sees the release, because the loop below clears it
            // again.
            Input.released = true;
        }
        else if (command != "")
        {
            Console.WriteLine(Commands);
            return;
        }
        for (; frames > 0; frames--)
        {
            Engine.Frame(FrameTime);
            Input.released = false;
        }
    }

    static void Click(string objectName, string methodName, string argument)
    {
        // Find sees only active objects, so a hidden button cannot be clicked.
        GameObject target = GameObject.Find(objectName);
        // The first behaviour with a public method of that name and the right parameter count (0,
        // or 1 with ARG) is called.
        foreach (MonoBehaviour behaviour in target?.GetComponents<MonoBehaviour>() ?? new MonoBehaviour[0])
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName);
            if (method != null && method.GetParameters().Length == (argument == null ? 0 : 1))
            {
                // ARG is converted with the invariant culture, for example "3" to an int
                // parameter. A throw is printed and the game goes on.
                Engine.Call(() => method.Invoke(behaviour, argument == null ? null
                    : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) }));
                return;
            }
        }
        Console.WriteLine("nothing to click: " + objectName + " " + methodName);
    }

    static void Fire(GameObject target, EventTriggerType type)
    {
        // The array copy lets a callback add or remove triggers without breaking this loop.
        foreach (EventTrigger.Entry entry in target.GetComponent<EventTrigger>().triggers.ToArray())
        {
            if (entry.eventID == type)
            {
                Engine.Call(() => entry.callback.Invoke(new BaseEventData()));
            }
        }
    }

    /// <summary>
    /// Prints each object active in the hierarchy, indented under its parent, with what it shows.
    /// </summary>
    public void Show()
    {
        Console.WriteLine("--- screen");
        Engine.roots.ToList().ForEach(root => Show(root, ""));
        Console.WriteLine("---");
    }

    static void Show(Transform transform, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        string line = indent + transform.gameObject.name;
        foreach (Component component in transform.gameObject.GetComponents<Component>())
        {
            if (component is Text text)
            {
                line += " \"" + text.text + "\"";
            }
            if (component is Image image)
            {
                // Fill is printed only when it is not 1.
                line += " [" + image.sprite?.name + (image.fillAmount == 1 ? "" : " fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture)) + "]";
            }
            if (component is Button button)
            {
                line += button.interactable ? " (on)" : " (off)";
            }
            if (component is LineRenderer lineRenderer && lineRenderer.enabled)
            {
                line += " " + lineRenderer.positions.First() + " to " + lineRenderer.positions.Last() + " width " + lineRenderer.startWidth.ToString(CultureInfo.InvariantCulture);
            }
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // The prefs file carries progress from one run to the next.
        var game = new Game(args.Length > 0 ? args[0] : "playerprefs.txt");
        game.Show();
        Console.WriteLine(Game.Commands);
        string line;
        // Input ends at end of stream, when ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            game.Run(line);
        }
    }
}
