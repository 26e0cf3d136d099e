// The host's part, which Unity's scene and player do: builds the scene's objects with their inspector
// fields and buttons, plays frames, and takes typed commands for the pointer and the clock.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wires every inspector field by hand. Objects enter Engine.objects in the order they are made in
/// Build. That order is the order in which scripts start and update each frame, in which
/// GameObject.Find resolves names, and in which show prints.
/// </summary>
public static class Example
{
    // Exact in binary, so that Time.time stays exact.
    public const float FrameSeconds = 1f / 64f;

    /// <summary>
    /// Reads one command a line from standard input until the input ends. ReadLine then gives null,
    /// which ends the loop and the program.
    /// </summary>
    public static void Main()
    {
        Build();
        // One frame plays before any command, so each enabled script has had its Start and first
        // Update before the first click or message reaches it.
        Engine.PlayFrame(FrameSeconds);
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Build()
    {
        // The screen size is set before the pointer, which starts at the centre (400, 300), away
        // from every edge.
        Screen.width = 800;
        Screen.height = 600;
        Input.mousePosition = new Vector3(400f, 300f, 0f);

        CrystalClicker crystal = new GameObject("Crystal").AddComponent<CrystalClicker>();
        crystal.moneyText = new GameObject("MoneyText").AddComponent<Text>();

        ZoneManager zoneManager = new GameObject("ZoneManager").AddComponent<ZoneManager>();
        // A spacing of 0 puts all four zone transforms at the origin.
        zoneManager.backgrounds = Points("Zone", 4, 0f, 0f);

        GameObject crystalPrefab = Prefab("CrystalPrefab");
        crystalPrefab.AddComponent<SpriteRenderer>();
        CrystalSpawner crystalSpawner = new GameObject("CrystalSpawner").AddComponent<CrystalSpawner>();
        crystalSpawner.crystalPrefab = crystalPrefab;
        // Three points at y -1 with x of -2, 0 and 2, from the centring in Points.
        crystalSpawner.crystalSpawnPoints = Points("CrystalPoint", 3, -1f, 2f);

        DigManager digManager = new GameObject("DigManager").AddComponent<DigManager>();
        digManager.crystal = crystal;
        digManager.zoneManager = zoneManager;
        digManager.crystalSpawner = crystalSpawner;
        // MakeButton puts the label Text and the Button on one object, so GetComponent<Text> on
        // the button returns that label.
        digManager.digButtonText = MakeButton("Dig", digManager.DigNewArea).GetComponent<Text>();
        digManager.buyDwarfButtonText = MakeButton("BuyDwarf", digManager.BuyDwarf).GetComponent<Text>();
        digManager.upgradeClickButton = MakeButton("UpgradeClick", digManager.UpgradeClick);
        digManager.upgradeClickButtonText = digManager.upgradeClickButton.GetComponent<Text>();
        digManager.upgradeIncomeButton = MakeButton("UpgradeIncome", digManager.UpgradeIncome);
        digManager.upgradeIncomeButtonText = digManager.upgradeIncomeButton.GetComponent<Text>();

        GameObject dwarfPrefab = Prefab("Dwarf");
        dwarfPrefab.AddComponent<DwarfAutoMiner>();
        HireManager hireManager = new GameObject("HireManager").AddComponent<HireManager>();
        hireManager.crystal = crystal;
        hireManager.dwarfPrefab = dwarfPrefab;
        // Six points at y -3 with x of -5, -3, -1, 1, 3 and 5.
        hireManager.spawnPoints = Points("DwarfPoint", 6, -3f, 2f);
        hireManager.hireButtonText = MakeButton("Hire", hireManager.HireDwarf).GetComponent<Text>();

        GameObject qtePanel = new GameObject("QTE");
        QTEManager qteManager = new GameObject("QTEManager").AddComponent<QTEManager>();
        qteManager.qtePanel = qtePanel;
        // The panel is itself both the button and the timer text, so click QTE and show both act
        // on this one object.
        qteManager.qteButton = qtePanel.AddComponent<Button>();
        qteManager.qteTimerText = qtePanel.AddComponent<Text>();
        qteManager.crystal = crystal;

        GameObject shopPanel = new GameObject("ShopPanel");
        // Inactive from the start, so GameObject.Find and show skip it until it is activated.
        shopPanel.SetActive(false);
        ShopManager shopManager = new GameObject("ShopManager").AddComponent<ShopManager>();
        shopManager.shopPanel = shopPanel;
        MakeButton("Shop", shopManager.ToggleShop);

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.crystalClicker = crystal;
        gameManager.qteManager = qteManager;

        // All three cameras sit at z -10. Camera.main returns the first active Camera in
        // Engine.objects, which is CameraController's because it is made first.
        MakeCamera("CameraController").AddComponent<CameraController>();
        MakeCamera("CameraCtrl").AddComponent<CameraCtrl>();
        MakeCamera("CameraMover").AddComponent<CameraMover>();
    }

    // A click or a message is handled within a frame: one frame plays after it.
    public static void Run(string line)
    {
        // Runs of spaces are dropped, so an empty or blank line gives the empty command and ends
        // in the message below.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "click" && words.Length == 2)
        {
            Click(words[1]);
            Engine.PlayFrame(FrameSeconds);
        }
        else if (command == "send" && words.Length == 3)
        {
            // Find reports a missing object and it is skipped, but the frame still plays.
            Find(words[1])?.SendMessage(words[2]);
            Engine.PlayFrame(FrameSeconds);
        }
        else if (command == "mouse" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            // Only moves the pointer; scripts see it on the next frame played, by a click, send or
            // wait.
            Input.mousePosition = new Vector3(x, y, 0f);
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            // Only whole frames play: wait 0.25 gives 16 frames and wait 0.01 gives 0.64, rounded
            // to 1. Math.Round rounds a half to even, so half a frame gives none.
            for (int frame = 0; frame < System.Math.Round(seconds / FrameSeconds); frame++)
            {
                Engine.PlayFrame(FrameSeconds);
            }
        }
        else if (command == "show" && words.Length == 1)
        {
            // Lists active objects in creation order with their position and, where they have one,
            // their Text in quotes.
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.activeSelf)
                {
                    Text text = gameObject.GetComponent<Text>();
                    System.Console.WriteLine($"{gameObject.name} {gameObject.transform.position}" + (text != null ? $" \"{text.text}\"" : ""));
                }
            }
        }
        else
        {
            System.Console.WriteLine($"Not a command: {line} (click NAME, send NAME METHOD, mouse X Y, wait SECONDS, show)");
        }
    }

    /// <summary>
    /// An object without a Button gets OnMouseDown as a message, which logs an error if none of its
    /// scripts has that method. A Button that is not interactable ignores the click.
    /// </summary>
    private static void Click(string name)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            return;
        }
        Button button = target.GetComponent<Button>();
        if (button == null)
        {
            target.SendMessage("OnMouseDown");
        }
        else if (button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    private static GameObject Find(string name)
    {
        // Only active objects match, and among equal names the first one made wins.
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            System.Console.WriteLine($"No active object named {name}");
        }
        return found;
    }

    private static Button MakeButton(string name, System.Action onClick)
    {
        GameObject gameObject = new GameObject(name);
        // The label starts as the object's name.
        gameObject.AddComponent<Text>().text = name;
        Button button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // A prefab does not play: its copies do.
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Being inactive keeps its scripts from Start and Update and hides it from Find; copies
        // made by Instantiate start active.
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// Spaces count points along x, centred on 0, all at height y. For count 3 and spacing 2, x =
    /// 2i - 2 gives -2, 0 and 2.
    /// </summary>
    private static Transform[] Points(string name, int count, float y, float spacing)
    {
        Transform[] points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = new GameObject(name + i).transform;
            points[i].position = new Vector3(spacing * i - spacing * (count - 1) / 2f, y, 0f);
        }
        return points;
    }

    private static GameObject MakeCamera(string name)
    {
        GameObject camera = new GameObject(name);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        return camera;
    }
}
