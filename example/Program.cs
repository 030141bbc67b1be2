// The start: plays the engine's part for the game's scripts. It builds the four scenes that they
// load by name, runs frames of 0.1 s and passes typed commands to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame. A wait of S runs Math.Round(S / Step) frames, so wait 2.8 runs 28 frames
    /// and wait 0.04 runs none.
    /// </summary>
    public const float Step = 0.1f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Registers the scenes, loads "load" and shows it.
    /// </summary>
    public static void Start()
    {
        // Frame calls these actions by the name a scene load asks for, so loading a name not
        // listed here fails with KeyNotFoundException.
        Engine.scenes["load"] = Load;
        Engine.scenes["menu"] = Menu;
        Engine.scenes["game"] = Game;
        Engine.scenes["scoreboard"] = Scoreboard;
        // Boot only queues the scene. The frame after it builds the load scene and sets
        // Engine.scene; without that frame, Print would show no objects and a stale scene name.
        Engine.Boot("load");
        Engine.Frame(Step);
        Print();
    }

    /// <summary>
    /// Runs one command, then one frame, and prints the screen.
    /// </summary>
    public static void Do(string line)
    {
        // The line is split at the first space only, so "type Bo Smith" keeps "Bo Smith" whole as
        // the rest.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        // A word that is not a number becomes NaN. An empty rest gives one NaN, so a bare "wait"
        // fails its guard, while "mouse 2 1" gives [2, 1].
        float[] numbers = rest.Split(' ').Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        GameObject target = Engine.objects.Find(o => o.activeInHierarchy && o.GetInstanceID().ToString() == rest);
        InputField field = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
        // All three lookups are made before the switch. A command whose guard fails falls to
        // default, which prints the help line and returns without running a frame.
        switch (words[0])
        {
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                for (int i = 0; i < Math.Round(numbers[0] / Step) && !Engine.quit; i++)
                {
                    Engine.Frame(Step);
                }
                break;
            case "mouse" when numbers.Length == 2 && !numbers.Any(float.IsNaN):
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                break;
            case "click" when target != null:
                // The click happens before this command's frame, so a button that loads a scene
                // shows the new scene in the print that follows.
                Engine.Click(target);
                break;
            // TryParse also accepts numeric text such as "5", which IsDefined then rejects; it is
            // case-sensitive, so "key o" fails.
            case "key" when Enum.TryParse(rest, out KeyCode key) && Enum.IsDefined(key):
                // Frame clears the key at its end, so the key is down only for the one frame run
                // below.
                Input.keyDown = key;
                break;
            case "type" when field != null:
                field.text = rest;
                break;
            default:
                Console.WriteLine("? try: wait S, mouse X Y, click ID, key O, key Escape, type TEXT");
                return;
        }
        // This is skipped once quit is set, so a Quit click ends with no further frame or print.
        if (!Engine.quit)
        {
            Engine.Frame(Step);
            Print();
        }
    }

    /// <summary>
    /// The scene's name, then each active object; a world text stands on its parent's line.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("== " + Engine.scene);
        List<GameObject> shown = Engine.objects.Where(o => o.activeInHierarchy).ToList();
        foreach (GameObject o in shown.Where(o => o.transform.parent == null || o.GetComponent<TextMesh>() == null))
        {
            string texts = string.Concat(shown.Where(c => c.transform.parent == o.transform && !string.IsNullOrEmpty(c.GetComponent<TextMesh>()?.text)).Select(c => " | " + c.name + " " + c.GetComponent<TextMesh>().text));
            // Text takes precedence over InputField, and InputField over TextMesh; a component
            // whose text is null passes on to the next.
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text ?? o.GetComponent<TextMesh>()?.text;
            Console.WriteLine(o.GetInstanceID() + " " + o.name + " (" + Format(o.transform.position.x) + ", " + Format(o.transform.position.y) + ")"
                + (string.IsNullOrEmpty(text) ? "" : " " + text) + texts);
        }
    }

    /// <summary>
    /// Adding 0.0 turns a negative zero into 0, so -0.04 prints "0" rather than "-0", and 2.96
    /// prints "3".
    /// </summary>
    static string Format(float value) => (Math.Round(value, 1) + 0.0).ToString(CultureInfo.InvariantCulture);

    static GameObject Make(string name, float x, float y, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, float x, float y, Transform parent = null, bool active = true) where T : Component, new() =>
        Make(name, x, y, parent, active).AddComponent<T>();

    static void Load()
    {
        Add<LoadScreen>("load screen", 0, 0);
        Add<GameController>("game controller", 0, 0).score = 10;
    }

    static void Menu()
    {
        MenuController menu = Add<MenuController>("menu", 0, 2);
        Add<Button>("Start", 0, 1).onClick = menu.StartGame;
        Add<Button>("Scores", 0, 0).onClick = menu.Scores;
        Add<Button>("Quit", 0, -1).onClick = menu.QuitGame;
    }

    /// <summary>
    /// The table runs from (-5, -3) to (5, 3); bags, pen, mailbox, trashcan and phone stand around it.
    /// </summary>
    static void Game()
    {
        SceneController scene = Add<SceneController>("scene controller", 0, 0);
        scene.cam = scene.gameObject.AddComponent<Camera>();
        scene.lowerLeftCorner = Make("lower left", -5, -3).transform;
        scene.upperRightCorner = Make("upper right", 5, 3).transform;
        scene.stuffOnTable = new List<GameObject>();
        scene.earnings = 10;
        scene.paydayFrequency = 10;
        scene.bonus = 1;
        scene.multiplier = 1;
        scene.contractFrequencyMin = 8;
        scene.contractFrequencyMax = 12;
        scene.amountOfContracts = 1;
        scene.phoneFrequency = 20;
        scene.phoneFrequencyMin = 15;
        scene.phoneFrequencyMax = 25;
        scene.coinSound = Add<AudioSource>("coin", 0, 0);
        scene.paperSound = Add<AudioSource>("paper", 0, 0);
        scene.coinDropSound = Add<AudioSource>("coin drop", 0, 0);
        scene.signSound = Add<AudioSource>("sign", 0, 0);
        scene.trashSound = Add<AudioSource>("trash", 0, 0);

        // Index i ties money prefab i to bag i through the shared value in type; for example, the
        // 5 money and bag 5 are both at index 1.
        int[] values = { 1, 5, 10, 50, 100, 500 };
        BagController bags = Add<BagController>("bags", 0, -5);
        bags.bags = new GameObject[values.Length];
        scene.moneyObjects = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // Prefabs start inactive, so they are neither printed nor updated; Instantiate in the
            // stub makes each copy active.
            scene.moneyObjects[i] = Make("money " + values[i], 0, 0, null, false);
            scene.moneyObjects[i].AddComponent<Dragable>().type = values[i];
            scene.moneyObjects[i].AddComponent<Collider2D>();
            // Bags stand 2 units apart, at x -5, -3, -1, 1, 3 and 5 on y -5, so under the one-unit
            // touch rule no two bags touch.
            bags.bags[i] = Make("bag " + values[i], -5 + 2 * i, -5, bags.transform);
            bags.bags[i].AddComponent<OnBag>().type = values[i];
            bags.bags[i].AddComponent<Collider2D>();
        }

        scene.contract = Contract("contract", false);
        scene.contractSmalltext = Contract("small print contract", true);
        scene.penObj = Make("pen", 8, 2, null, false);
        // The pen takes type 2 and contracts take type 3, numbers that no money value uses.
        scene.penObj.AddComponent<Dragable>().type = 2;
        scene.penObj.AddComponent<Collider2D>();
        // Mailbox, magnifier and phone start hidden; the tests see them appear at scores of 20,
        // 200 and 500.
        scene.mailboxObj = Add<OnMailbox>("mailbox", 8, -1, null, false).gameObject;
        scene.mailboxObj.AddComponent<Collider2D>();
        scene.magnifierObj = Add<Magnifier>("magnifier", 0, 0, null, false).gameObject;
        OnPhone phone = Add<OnPhone>("phone", -8, 0, null, false);
        phone.callingText = Make("calling", -8, 0, phone.transform, false);
        phone.callingText.AddComponent<TextMesh>().text = "ring ring";
        phone.callSound = Add<AudioSource>("ring", 0, 0);
        phone.callDurMin = 5;
        phone.callDurMax = 10;
        scene.phoneObj = phone.gameObject;
        Add<Trashcan>("trashcan", 8, -4).gameObject.AddComponent<Collider2D>();

        UIController hud = Add<UIController>("HUD", 0, 5);
        hud.scoreText = Add<Text>("score", -4, 5, hud.transform);
        hud.incomeText = Add<Text>("income", 0, 5, hud.transform);
        hud.stressText = Add<Text>("stress", 4, 5, hud.transform);
    }

    /// <summary>
    /// A contract prefab: its texts and signature are its own children.
    /// </summary>
    static GameObject Contract(string name, bool hasSmallText)
    {
        // The contract is built inactive as a template. Instantiate points payText, gainText,
        // smallText and signature at the copy's own children, so each contract writes its own
        // texts.
        OnContract contract = Add<OnContract>(name, 0, 0, null, false);
        contract.gameObject.AddComponent<Dragable>().type = 3;
        contract.gameObject.AddComponent<Collider2D>();
        contract.hasSmallText = hasSmallText;
        contract.payText = Add<TextMesh>("pay", 0, 0, contract.transform);
        contract.gainText = Add<TextMesh>("gain", 0, 0, contract.transform);
        contract.smallText = Add<TextMesh>("small print", 0, 0, contract.transform);
        contract.signature = Make("signature", 0, 0, contract.transform, false);
        contract.signature.AddComponent<TextMesh>().text = "signed";
        return contract.gameObject;
    }

    static void Scoreboard()
    {
        ScoreMenuController menu = Add<ScoreMenuController>("scoreboard", 0, 3);
        // Both screens are roots, and their children are hidden along with them.
        menu.enterScreen = Make("enter screen", 0, 2);
        menu.FinalScoreText = Add<Text>("final score", 0, 1, menu.enterScreen.transform);
        menu.scoreNameInput = Add<InputField>("name", 0, 0, menu.enterScreen.transform);
        Add<Button>("Submit", 0, -1, menu.enterScreen.transform).onClick = menu.SubmitScore;
        menu.scoreScreen = Make("score screen", 0, 2, null, false);
        Add<ScoreBoard>("scores", 0, 1, menu.scoreScreen.transform).gameObject.AddComponent<Text>();
        Add<Button>("Menu", 0, -1, menu.scoreScreen.transform).onClick = menu.ReturnToMenu;
    }
}
