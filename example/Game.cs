// The start: it does the Unity host's part for the game's scripts and no more. It builds the
// scene's objects, each named after the field it fills, wires them as the scene would, runs frames
// and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    public const int Designs = 8;
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    private readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
    /// <summary>What the screen shows: labels, sliders, panels and buttons, in the order built.</summary>
    private readonly List<GameObject> screen = new List<GameObject>();
    public readonly Spinner spinner;
    public readonly Test test;
    public readonly PowerUps power_ups;
    public readonly FidgetList fidget_list;

    /// <summary>
    /// Order matters here. Engine.Reset empties the previous scene before anything is made. Each
    /// AddComponent runs the script's Awake at once, before any of its fields below are filled.
    /// Start waits for the Engine.Frame call at the end, so by then every reference has been wired.
    /// </summary>
    public Game()
    {
        Engine.Reset();
        var test_object = Make("Test");
        test = test_object.AddComponent<Test>();
        // GameManager is made a child of the Test object, so the Spinner script only runs its
        // Start and Update while Test is active too.
        spinner = Make("GameManager", test_object).AddComponent<Spinner>();
        power_ups = Make("PowerUps").AddComponent<PowerUps>();
        fidget_list = Make("FidgetList").AddComponent<FidgetList>();
        Make("Swipemanager").AddComponent<Swipemanager>();
        Make("HoldingDetection").AddComponent<HoldingDetection>();
        Make("RPM").AddComponent<RPM>();
        // The RPM object gets a Collider of its own. The trigger command below sends
        // OnTriggerEnter to the RPM object's scripts with the spinner's Collider.
        objects["RPM"].AddComponent<Collider>();

        var canvas = Make("canvas");
        var coin = Make("coin", canvas, onScreen: true);
        // Attach swaps in the RectTransform for the coin's own Transform and carries over its
        // parent, so the coin stays under the canvas.
        coin.AddComponent<RectTransform>();
        spinner.spinner = Spinner("spinner", true);
        spinner.canvas = test.canvas = canvas;
        spinner.coin = test.coin = coin;
        spinner.coin_holder = Make("coin_holder", canvas);
        spinner.sparx = Make("sparx", null, false);
        spinner.music = Make("music").AddComponent<AudioSource>();
        spinner.droppler = Make("droppler").AddComponent<AudioSource>();
        spinner.gift2_clip = new AudioClip();
        spinner.bomb_sound = new AudioClip();
        spinner.btn_click = new AudioClip();
        spinner.gift_collection = new AudioClip();
        test.coins_audio = new AudioClip();

        // One Text is shared by three scripts' fields, so the label shows whichever script wrote
        // to it last.
        spinner.coin_count_text = power_ups.coin_count_text = test.total_coin_count_text = Label("coin_count_text", canvas);
        spinner.level_num_text = Label("level_num_text", canvas);
        spinner.total_spins_slider = Make("total_spins_slider", canvas, onScreen: true).AddComponent<Slider>();
        // The level-up button starts inactive, and Run ignores clicks on inactive buttons until
        // the game shows it.
        spinner.level_up_btn = Button("level_up_btn", canvas, spinner.OnLevelCLick, false);
        spinner.mode_text = Label("mode_text", canvas);
        spinner.rpm_text = Label("rpm_text", canvas);
        spinner.text = Label("text", canvas);
        spinner.slider = Make("slider", canvas, onScreen: true).AddComponent<Slider>();
        spinner.spin_count_text = Label("spin_count_text", canvas);
        spinner.best_score_text = Label("best_score_text", canvas);
        spinner.swipes_status_text = Label("swipes_status_text", canvas);
        // The positional arguments are active and then onScreen, so this one starts hidden but is
        // listed by show once it is active.
        spinner.best_score_text_gameplay = Make("best_score_text_gameplay", canvas, false, true);
        spinner.upgrade_text = Make("upgrade_text", canvas, true, true);
        spinner.upgrade_animator = spinner.upgrade_text.AddComponent<Animator>();
        spinner.selected_text = Make("selected_text", canvas, false, true);
        spinner.end_btn = Button("end_btn", canvas, spinner.StopSpinning, false);
        spinner.bottom_mask = Make("bottom_mask", canvas, true, true);

        var buttons_panel = spinner.buttons_panel = Make("buttons_panel", canvas, true, true);
        power_ups.spinner_speeder_text = Label("spinner_speeder_text", buttons_panel);
        power_ups.spinner_speeder_status_text = Label("spinner_speeder_status_text", buttons_panel);
        power_ups.spinner_speeder_count_text = Label("spinner_speeder_count_text", buttons_panel);
        power_ups.greese_the_wheel_text = Label("greese_the_wheel_text", buttons_panel);
        power_ups.greese_wheel_status_text = Label("greese_wheel_status_text", buttons_panel);
        power_ups.greese_wheel_count_text = Label("greese_wheel_count_text", buttons_panel);
        power_ups.restless_earner_text = Label("restless_earner_text", buttons_panel);
        power_ups.restLessearner_status_text = Label("restLessearner_status_text", buttons_panel);
        power_ups.restLessearner_count_text = Label("restLessearner_count_text", buttons_panel);
        power_ups.min_coin_status_text = Label("min_coin_status_text", buttons_panel);
        // Button returns the GameObject, while the field wants the Button component, so it is
        // fetched here.
        power_ups.spinner_speeder_status_btn = Button("spinner_speeder_status_btn", buttons_panel, power_ups.RewardSpinnerSpeeder).GetComponent<Button>();
        power_ups.greesed_wheels_status_btn = Button("greesed_wheels_status_btn", buttons_panel, power_ups.RewardGreesedWheel).GetComponent<Button>();
        power_ups.restless_earner_status_btn = Button("restless_earner_status_btn", buttons_panel, power_ups.RewardRestLessEarner).GetComponent<Button>();
        power_ups.spin_btn_arrow = Make("spin_btn_arrow", buttons_panel, true, true);
        power_ups.greese_btn_arrow = Make("greese_btn_arrow", buttons_panel, true, true);
        power_ups.time_btn_arrow = Make("time_btn_arrow", buttons_panel, true, true);

        // The design list: locked question buttons "1".."N" on a scrolling content.
        spinner.content = Make("content", buttons_panel);
        // The tests read anchoredPosition3D.x on this RectTransform to see how far the design list
        // has scrolled.
        spinner.content.AddComponent<RectTransform>();
        var question = new Sprite { name = "question" };
        for (int i = 1; i <= Designs; i++)
        {
            // The click action starts as null and is replaced two lines down. The lambda captures
            // this iteration's own button variable, so each of the eight buttons reports itself.
            var button = Button(i.ToString(), spinner.content, null);
            // Locked until the game unlocks a design. Until then Run drops clicks on these
            // buttons.
            button.GetComponent<Button>().interactable = false;
            button.AddComponent<Image>().sprite = question;
            button.AddComponent<Animator>();
            clicks[button.name] = () => spinner.OnQueButtonClicked(button);
            // The image objects are inactive root objects named "fidget_img_1" and so on. Only
            // their sprites are read, for example "fidget_1".
            var image = Make("fidget_img_" + i, null, false).AddComponent<Image>();
            image.sprite = new Sprite { name = "fidget_" + i };
            fidget_list.question_img_list.Add(button);
            fidget_list.fidget_img_list.Add(image.gameObject);
            // Each design's spinner is an inactive root object with a Rigidbody and a Collider.
            // Choosing a design yields a clone, named for example "fidget_obj_1(Clone)".
            fidget_list.fidget_obj_list.Add(Spinner("fidget_obj_" + i, false));
        }

        var game_over_panel = spinner.game_over_panel = Make("game_over_panel", canvas, false, true);
        spinner.Reward_count_text = Label("Reward_count_text", game_over_panel);
        spinner.reward_count_text = Label("reward_count_text", game_over_panel);
        spinner.coin_count__game_over_text = Label("coin_count__game_over_text", game_over_panel);
        // The button's name is "collect", which is the name used by the "click collect" command.
        Button("collect", game_over_panel, spinner.HideGameOver);

        var reward_panel = test.reward_panel = Make("reward_panel", canvas, false, true);
        // The name differs from the canvas's coin_count_text because objects is keyed by name, and
        // a second entry with the same key would overwrite the first.
        test.coin_count_text = Label("reward_coin_count_text", reward_panel);
        Button("reward", reward_panel, test.CoinSpawning);

        // This first frame runs Start on every active script and moves game time to 0.02 seconds.
        Engine.Frame();
    }

    /// <summary>
    /// Registers the object under its name, replacing any earlier object with that name. Objects on
    /// screen are also added in build order, and that order is the order show prints.
    /// </summary>
    private GameObject Make(string name, GameObject parent = null, bool active = true, bool onScreen = false)
    {
        var go = new GameObject(name);
        // A null parent makes the object a root, whose activeInHierarchy depends only on its own
        // flag.
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        objects[name] = go;
        if (onScreen)
            screen.Add(go);
        return go;
    }

    private Text Label(string name, GameObject parent) => Make(name, parent, onScreen: true).AddComponent<Text>();

    /// <summary>
    /// Builds an on-screen object with a Button and records its click action. The action is only
    /// invoked by Run's click command after the shown and interactable checks.
    /// </summary>
    private GameObject Button(string name, GameObject parent, Action onClick, bool active = true)
    {
        var go = Make(name, parent, active, true);
        go.AddComponent<Button>();
        clicks[name] = onClick;
        return go;
    }

    /// <summary>
    /// The Rigidbody makes Engine.Frame step the object's spin each frame, and the Collider is what
    /// the trigger command passes along.
    /// </summary>
    private GameObject Spinner(string name, bool active)
    {
        var go = Make(name, null, active);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        return go;
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public string Run(string line)
    {
        // Repeated spaces are dropped. An empty or all-space line gives no words, so
        // FirstOrDefault is null and the command prints nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "swipe":
                // Presses at (500, 800), drags to (500 + DX, 800) and releases, taking three
                // frames: press, move, release. Swipemanager sees a drag of (DX, 0, 0) on the
                // release frame. For example, "swipe 400" is a right swipe, while "swipe 30" is
                // under the 50-pixel dead zone and does nothing. A missing or malformed DX throws,
                // and Main catches it.
                var released_at = new Vector3(500 + float.Parse(words[1], CultureInfo.InvariantCulture), 800, 0);
                Input.mousePosition = new Vector3(500, 800, 0);
                Input.mouseHeld = true;
                Engine.Frame();
                Input.mousePosition = released_at;
                Engine.Frame();
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "wait":
                // The number of frames is seconds divided by the fixed 0.02-second step, rounded.
                // For example, "wait 1.5" runs 75 frames and "wait 2" runs 100, while a zero or
                // negative time runs none.
                for (var frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
                    Engine.Frame();
                break;
            case "click":
                // As on a screen, only a shown, interactable button takes a click.
                if (objects.TryGetValue(words[1], out var go) && go.activeInHierarchy && go.GetComponent<Button>()?.interactable == true)
                    clicks[words[1]]();
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "trigger":
                // The RPM object's scripts receive OnTriggerEnter with the current spinner's
                // Collider, as if the spinner had entered it.
                objects["RPM"].SendMessage("OnTriggerEnter", spinner.spinner.GetComponent<Collider>());
                break;
            case "show":
                return Show();
            default:
                // Any unknown word lands here, including "help", which Main sends to print this
                // list once at start.
                return "commands: swipe DX, wait S, click NAME, pause, resume, trigger, show\n";
        }
        return "";
    }

    /// <summary>Each shown label as "name: text" (a slider as value/max), then the shown panels and buttons.</summary>
    private string Show()
    {
        // activeInHierarchy leaves out anything under a hidden panel, even when its own flag is
        // on.
        var shown = screen.Where(o => o.activeInHierarchy).ToList();
        var lines = new StringBuilder();
        var others = new List<string>();
        foreach (var go in shown)
        {
            var label = go.GetComponent<Text>();
            var slider = go.GetComponent<Slider>();
            // A Text is checked first, then a Slider. A slider prints as value/max, for example
            // "slider: 6/1".
            if (label != null)
                lines.AppendLine(go.name + ": " + label.text);
            else if (slider != null)
                lines.AppendLine(go.name + ": " + slider.value + "/" + slider.maxValue);
            else
                others.Add(go.GetComponent<Button>()?.interactable == false ? go.name + "(off)" : go.name);
        }
        lines.AppendLine("shown: " + string.Join(" ", others));
        return lines.ToString();
    }

    public static void Main()
    {
        // print output goes to Player.log in the working directory. The console only shows what
        // Run returns.
        Engine.log = new StreamWriter("Player.log");
        var game = new Game();
        Console.WriteLine(game.Run("help").TrimEnd());
        while (true)
        {
            // A prompt for typed input; none for input piped in.
            if (!Console.IsInputRedirected)
                Console.Write("> ");
            var line = Console.ReadLine();
            // ReadLine gives null at end of input, which is the only way out of the loop.
            if (line == null)
                break;
            try
            {
                // A failing command, such as a bad number or a missing argument, is reported and
                // the loop reads the next line.
                Console.Write(game.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Prefs reach PlayerPrefs.txt only here, after input ends.
        PlayerPrefs.Save();
        Engine.log.Close();
    }
}
