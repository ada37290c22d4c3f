// The example host: does the Unity player's part for the game's scripts. It builds each scene in
// code, with only the objects and wiring that the scripts read, runs the frames and passes on keys
// and clicks read from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared state is built once in Start: the prefab templates, the one Gnomon and the widget and
/// balloon lists. Build runs again for every scene load and hands these same instances to each
/// scene's controller.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per frame: wait 0.5 runs 0.5 / 0.02 = 25 frames.
    /// </summary>
    private const float frame = 0.02f;
    /// <summary>
    /// The root of the templates. It is inactive, so Find and Look never reach its children, and it
    /// is kept, so scene loads leave it in place.
    /// </summary>
    private static GameObject prefabs;
    private static Gnomon gnomon;
    /// <summary>
    /// Index 0 is the Clock widget and 1 is the Ball widget, matching the int values of
    /// GameState.GameControl.
    /// </summary>
    private static List<GameObject> widgets;
    /// <summary>
    /// Indexed by colour (0 Green, 1 Red, 2 Yellow, 3 Blue). Each list holds a Clock and a Ball
    /// balloon in the same order as widgets.
    /// </summary>
    private static List<GameObject>[] balloons;

    public static void Main(string[] args)
    {
        Start(args);
        string line;
        // Engine.quit is tested before each read, so a command that calls Application.Quit ends
        // the loop without reading another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>Arguments: --seed N seeds Random; --data DIR is Application.dataPath.</summary>
    public static void Start(string[] args)
    {
        int at = Array.IndexOf(args, "--seed");
        // The value must follow the flag; with no value after it, args[at + 1] is out of range.
        if (at >= 0) UnityEngine.Random.InitState(int.Parse(args[at + 1]));
        at = Array.IndexOf(args, "--data");
        // GameState.Awake reads myGameData.txt from this folder, so it must be set before the
        // first frame.
        Application.dataPath = at >= 0 ? args[at + 1] : Directory.GetCurrentDirectory();

        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        gnomon = Make("Gnomon", prefabs).AddComponent<Gnomon>();
        widgets = new List<GameObject> { Widget<ClockView>("Clock"), Widget<BallView>("Ball") };
        balloons = new List<GameObject>[4];
        string[] colours = { "Green", "Red", "Yellow", "Blue" };
        for (int c = 0; c < 4; c++)
        {
            balloons[c] = new List<GameObject> { Widget<ClockView>(colours[c]), Widget<BallView>(colours[c]) };
            foreach (GameObject b in balloons[c])
            {
                b.AddComponent<Rigidbody2D>();
                b.AddComponent<BalloonController>();
                // Each balloon template gets an Associated_Text child that carries its own Text.
                Make("Associated_Text", b).AddComponent<Text>();
            }
        }

        // Made before the Welcome root, so its Awake comes first in the first frame and loads the
        // saved settings before the scene's scripts wake. Its own Awake marks it kept, which
        // happens before any scene load can destroy it.
        Make("GameState", null).AddComponent<GameState>();
        GameState.actualScene = "Welcome";
        // Application.LoadLevel then rebuilds through Build at the end of a frame, after the old
        // roots are destroyed.
        Engine.loadScene = Build;
        Build("Welcome");
        // The first frame runs Awake, Start and Update for GameState and the Welcome scene.
        Engine.Frame(frame);
    }

    /// <summary>
    /// wait S, space, escape, look, call OBJECT METHOD [ARG], type OBJECT TEXT. A key goes down in the
    /// frame that follows; a second frame lets a scene that this loads start before the next command.
    /// </summary>
    public static void Command(string line)
    {
        // The line splits into at most three parts, so the last part keeps its spaces: "type Name
        // Blue Team" gives the text "Blue Team".
        string[] word = line.Trim().Split(' ', 3);
        switch (word[0])
        {
            case "wait":
                // Math.Round makes the count the nearest whole number of frames, and the loop
                // stops early once the game quits.
                for (int i = (int)Math.Round(float.Parse(word[1]) / frame); i > 0 && !Engine.quit; i--)
                    Engine.Frame(frame);
                return;
            case "look":
                // Roots are visited in creation order, and Look skips the inactive ones, so the
                // prefab templates never print.
                foreach (GameObject o in Engine.objects)
                    if (o.transform.parent == null)
                        Look(o, "");
                return;
            case "space":
            case "escape":
                // Press only queues the key. The first frame below makes it down for that frame's
                // Update. If that frame loads a scene, the second frame lets the new scene Awake
                // and Start.
                Engine.Press(word[0]);
                break;
            case "call":
                string[] call = word[2].Split(' ', 2);
                // The object must be shown, or Find gives null. The optional argument stays a
                // string, and the stub's SendMessage converts it to the method's parameter type,
                // so "call X M 3" reaches an int parameter as 3.
                Find(word[1]).SendMessage(call[0], call.Length > 1 ? call[1] : null);
                break;
            case "type":
                // With no text after the object name, the field is emptied.
                Find(word[1]).GetComponent<InputField>().text = word.Length > 2 ? word[2] : "";
                break;
            default:
                Console.WriteLine("commands: wait S, space, escape, look, call OBJECT METHOD [ARG], type OBJECT TEXT");
                // An unknown command runs no frame.
                return;
        }
        Engine.Frame(frame);
        Engine.Frame(frame);
    }

    /// <summary>The shown object of that name.</summary>
    public static GameObject Find(string name)
    {
        // Returns the first match in creation order. Templates under the inactive Prefabs root
        // never match, so only scene objects and clones are found.
        return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    private static void Look(GameObject o, string indent)
    {
        // Checking activeSelf is enough, because the recursion only reaches children of objects
        // that passed this check.
        if (!o.activeSelf) return;
        Text text = o.GetComponent<Text>();
        InputField field = o.GetComponent<InputField>();
        // A Text wins over an InputField when an object has both.
        Console.WriteLine(indent + o.name + (text != null ? ": " + text.text : field != null ? ": " + field.text : ""));
        foreach (Transform child in o.transform)
            Look(child.gameObject, indent + "  ");
    }

    private static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject o = new GameObject(name);
        // The object is made active or inactive before it is parented, and it is active unless the
        // caller says otherwise.
        o.SetActive(active);
        if (parent != null) o.transform.SetParent(parent.transform);
        return o;
    }

    /// <summary>A widget or balloon prefab: its view on the "Selector" child, drawn as text.</summary>
    private static GameObject Widget<V>(string name) where V : ClockView, new()
    {
        GameObject widget = Make(name, prefabs);
        GameObject selector = Make("Selector", widget);
        // Gnomon.add_bclock looks up the view on the child named "Selector". The view writes its
        // face into the Text and sets its highlight colour on the Image, so both must sit on this
        // same object.
        selector.AddComponent<V>();
        selector.AddComponent<Text>();
        selector.AddComponent<Image>();
        return widget;
    }

    private static AudioClip Clip(string name)
    {
        // The clip is only a name, which the stub's PlayClipAtPoint prints.
        return new AudioClip { name = name };
    }

    /// <summary>Inactive placeholders, named name1, name2, ...</summary>
    private static List<GameObject> Slots(string name, int count, GameObject parent)
    {
        List<GameObject> slots = new List<GameObject>();
        // Numbering starts at 1: Slots("Frame", 3, p) makes Frame1, Frame2 and Frame3.
        for (int i = 1; i <= count; i++)
            slots.Add(Make(name + i, parent, false));
        return slots;
    }

    /// <summary>Inactive pictures with no art, one a name.</summary>
    private static List<Image> Pictures(List<string> names, GameObject parent)
    {
        // The pictures keep the order of the names, so index i of one list matches index i of the
        // other.
        return names.ConvertAll(name => Make(name, parent, false).AddComponent<Image>());
    }

    /// <summary>Builds the named scene: one root of that name holding the scene's scripts.</summary>
    private static void Build(string scene)
    {
        // The root is not kept, so the next LoadLevel destroys it with everything below it.
        GameObject root = Make(scene, null);
        // Only the Level scene has a GameModeController; in other scenes gmc stays null, and only
        // the Level branch uses it.
        GameModeController gmc = scene == "Level" ? root.AddComponent<GameModeController>() : null;
        MyGnomonController mgc = root.AddComponent<MyGnomonController>();
        mgc.buttonManager = root.AddComponent<ButtonManager>();
        mgc.audioOnOff = root.AddComponent<AudioOnOff>();
        mgc.audioOnOff.on = Make("AudioOn", root);
        mgc.audioOnOff.off = Make("AudioOff", root);
        mgc.gnomonObj = gnomon;
        mgc.widgets = widgets;
        mgc.audioClick = Clip("click");
        mgc.myClipWin = Clip("win");
        mgc.endGameClip = Clip("end game");
        mgc.balloonPopAudio = Clip("pop");

        if (scene == "Settings")
        {
            GameParams settings = mgc.gameParams = root.AddComponent<GameParams>();
            settings.playerName1Field = Make("Name", root).AddComponent<InputField>();
            settings.rotationText1 = Make("RotationSpeed", root).AddComponent<Text>();
            settings.rotationText2 = Make("BalloonSpeed", root).AddComponent<Text>();
            // The balloon speed text starts at "0", while the rotation text starts empty.
            settings.rotationText2.text = "0";
            settings.slider1 = Make("RotationSlider", root).AddComponent<Slider>();
            settings.slider1.onValueChanged = settings.setRotationSpeed;
            settings.sliderBalloon = Make("BalloonSlider", root).AddComponent<Slider>();
            settings.sliderBalloon.onValueChanged = settings.setBalloonsSpeed;
            settings.clockButton = Make("ClockButton", root).AddComponent<Button>();
            settings.clockButton.gameObject.AddComponent<Image>();
            settings.ballButton = Make("BallButton", root).AddComponent<Button>();
            settings.ballButton.gameObject.AddComponent<Image>();
        }
        else if (scene == "GameMode")
        {
            mgc.selectStage = root.AddComponent<SelectGameMode>();
        }
        else if (scene == "Results")
        {
            mgc.resultText = Make("Result", root).AddComponent<Text>();
            mgc.star1 = Make("Star1", root);
            mgc.star2 = Make("Star2", root);
            mgc.star3 = Make("Star3", root);
            mgc.whiteStar1 = Make("WhiteStar1", root);
            mgc.whiteStar2 = Make("WhiteStar2", root);
            mgc.whiteStar3 = Make("WhiteStar3", root);
        }
        else if (scene == "Level")
        {
            mgc.canvasGame = Make("CanvasGame", root);
            mgc.canvasGame.AddComponent<CanvasScaler>();
            GameObject images = mgc.canvasImages = Make("CanvasImages", root);
            mgc.canvasPause = Make("CanvasPause", root);
            mgc.gmc = gmc;
            // These are the same lists built in Start, so every Level uses the shared balloon
            // templates.
            mgc.green_balloon = balloons[0];
            mgc.red_balloon = balloons[1];
            mgc.yellow_balloon = balloons[2];
            mgc.blue_balloon = balloons[3];
            mgc.minX = -200f;
            mgc.maxX = 200f;
            mgc.minY = -150f;
            mgc.maxY = 100f;

            // The controller and the game mode share the same pop clip object.
            gmc.balloonPopAudio = mgc.balloonPopAudio;
            gmc.balloonErrorAudio = Clip("error");
            gmc.frames = Slots("Frame", 10, images);
            gmc.shapes = Slots("Slot", 10, images);
            // The four SmallToBig lists reuse the same names (SmallToBig1 appears four times), so
            // Find by name would return the one made first, in shapes2Balloons.
            gmc.shapes2Balloons = Slots("SmallToBig", 2, images);
            gmc.shapes3Balloons = Slots("SmallToBig", 3, images);
            gmc.shapes4Balloons = Slots("SmallToBig", 4, images);
            gmc.shapes5Balloons = Slots("SmallToBig", 5, images);
            // The BigToSmall lists repeat names in the same way.
            gmc.shapes2BalloonsInv = Slots("BigToSmall", 2, images);
            gmc.shapes3BalloonsInv = Slots("BigToSmall", 3, images);
            gmc.shapes4BalloonsInv = Slots("BigToSmall", 4, images);
            gmc.shapes5BalloonsInv = Slots("BigToSmall", 5, images);
            // The colour pictures use the same colour order as the balloon lists, 0 Green to 3
            // Blue.
            gmc.colors = Pictures(new List<string> { "Green", "Red", "Yellow", "Blue" }, images);
            gmc.numbers = Make("Numbers", images, false).AddComponent<Image>();
            // Each word list holds three words, and the picture lists below take the same words as
            // names, index for index.
            gmc.ThreeLetters = new List<string> { "APE", "UVA", "ORO" };
            gmc.FourLetters = new List<string> { "CANE", "MELA", "SOLE" };
            gmc.FiveLetters = new List<string> { "GATTO", "MUCCA", "PALLA" };
            gmc.SixLetters = new List<string> { "BANANA", "TAVOLO", "CAMION" };
            gmc.SevenLetters = new List<string> { "CAVALLO", "GIRAFFA", "FRAGOLA" };
            gmc.ThreeLettersImages = Pictures(gmc.ThreeLetters, images);
            gmc.FourLettersImages = Pictures(gmc.FourLetters, images);
            gmc.FiveLettersImages = Pictures(gmc.FiveLetters, images);
            gmc.SixLettersImages = Pictures(gmc.SixLetters, images);
            gmc.SevenLettersImages = Pictures(gmc.SevenLetters, images);

            // The Hint object gets references to both the scene's controller and its game mode.
            Zoom hint = Make("Hint", root).AddComponent<Zoom>();
            hint.myGnomonController = mgc;
            hint.gmc = gmc;
        }
    }
}
