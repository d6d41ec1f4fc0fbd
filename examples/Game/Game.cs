// The start: it does the host's part that Unity plays for the game. It builds the MainMenu and Game scenes in code,
// loads MainMenu, runs the frames from the commands typed on standard input and prints what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Console = System.Console;

public static class Game
{
    /// <summary>
    /// Registers each scene's builder by name for SceneManager to call when a load finishes; the
    /// static constructor runs on first use of Game, so before any Load.
    /// </summary>
    static Game()
    {
        SceneManager.scenes["MainMenu"] = MainMenu;
        SceneManager.scenes["Game"] = Play;
    }

    public static void Main()
    {
        Load("MainMenu");
        Console.WriteLine(Screen());
        // Until ReadLine gives null at end of input, each line is run as a command and the screen
        // is printed again.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Screen());
        }
    }

    // Loads a scene and runs the frame in which its behaviours start.
    public static void Load(string scene)
    {
        // LoadScene only records the name; the first frame ends by clearing every object and
        // building the new scene, and the second runs its behaviours' Start and first Update.
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    // press METHOD [ARGUMENT] | axis NAME VALUE | hit | wait N
    public static void Run(string command)
    {
        // At most three words, so the argument of press keeps its own spaces; an empty line gives
        // no first word and falls to the help text.
        var word = command.Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case "press":
                // The first behaviour whose type has a public method of exactly that name, or
                // nothing at all if none has; a third word is passed as the single string
                // argument.
                var target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(word[1]) != null);
                target?.GetType().GetMethod(word[1]).Invoke(target, word.Length > 2 ? new object[] { word[2] } : null);
                break;
            case "axis":
                // Invariant culture, so 0.5 parses the same in every locale; the axis keeps its
                // value until set again.
                CrossPlatformInputManager.SetAxis(word[1], float.Parse(word[2], CultureInfo.InvariantCulture));
                break;
            case "hit":
                // The game sees the press only in the next frame, so a wait must follow.
                CrossPlatformInputManager.SetButtonDown("Hit");
                break;
            case "wait":
                for (int i = int.Parse(word[1]); i > 0; i--) Engine.Frame();
                break;
            default:
                Console.WriteLine("commands: press METHOD [ARGUMENT], axis NAME VALUE, hit, wait N");
                break;
        }
    }

    public static string Screen()
    {
        var screen = $"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}, canvases: "
            + string.Join(", ", Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.gameObject.name));
        var menu = Object.FindObjectOfType<MainMenuScript>();
        if (menu != null && menu.loading.enabled) screen += "\n" + menu.loading.text;
        var player = Object.FindObjectOfType<Player>();
        var pause = Object.FindObjectOfType<PauseScript>();
        // Without a Player, as in the main menu, the rest is skipped; past here the Game scene's
        // HpBarScript and PauseScript are read as well.
        if (player == null) return screen;
        screen += $"\nplayer {player.transform.position} hp {player.hp}, HP bar {Object.FindObjectOfType<HpBarScript>().bar.fillAmount:0.00}, "
            + $"{pause.ClanText.text}, reward {(pause.reward.enabled ? "on" : "off")}, map close {(pause.mapclose.enabled ? "on" : "off")}";
        // Icons are listed only while MapCanvas is enabled, each enabled bear icon with its index.
        if (GameObject.Find("MapCanvas").GetComponent<Canvas>().enabled)
            screen += $"\nmap: player {pause.playerpoint.rectTransform.localPosition}"
                + string.Concat(pause.bear.Select((b, i) => b.enabled ? $", bear {i} {b.rectTransform.localPosition}" : ""));
        // Bears, marked clan once recruited, then mobs with their HP bar fill.
        return screen + "\n" + string.Join(", ", Object.FindObjectsOfType<Bear>().Select(b => $"{b.gameObject.name} {b.transform.position}{(b.IsRecruit ? " clan" : "")}")
            .Concat(Object.FindObjectsOfType<Mob>().Select(m => $"{m.gameObject.name} {m.transform.position} bar {m.GetComponent<MobHpBarScript>().bar.fillAmount:0.00}")));
    }

    static void MainMenu()
    {
        var loading = Make<Text>("Loading");
        loading.text = "Loading...";
        Make<MainMenuScript>("MainMenuScript").loading = loading;
        Make<AdsInit>("AdsInit");
    }

    // The map is drawn for x and z from 0 to 1280; the ground's top is at y 0.
    static void Play()
    {
        // A box 1280 by 2 by 1280 centred at (640, -1, 640) spans 0 to 1280 in x and z and -2 to 0
        // in y.
        var ground = Make<BoxCollider>("Ground");
        ground.size = new Vector3(1280, 2, 1280);
        ground.transform.position = new Vector3(640, -1, 640);
        // Tagged MainCamera so Camera.main finds it, 20 up and 20 back from the player's start.
        Make<Camera>("Main Camera", "MainCamera").transform.position = new Vector3(640, 20, 620);

        var player = Body<Player>("Player", "Player", new Vector3(640, 0, 640), 1);
        player.gameObject.AddComponent<Rigidbody>();
        player.targets = new List<Transform>();
        for (int i = 0; i < 8; i++)
            Body<Bear>("Bear " + i, "Bear", new Vector3(i == 0 ? 640 : 200 + 100 * i, 0, i == 0 ? 650 : 900), 2).gameObject.AddComponent<NavMeshAgent>();
        Mob<Mob1>("Mob1", new Vector3(600, 0, 700));
        Mob<Mob2>("Mob2", new Vector3(700, 0, 600));

        // Each canvas is its own object, so these names reach it through GameObject.Find.
        foreach (var name in new[] { "PauseMenu", "GameCanvas", "Stick", "Lose", "AddCanvas", "MapCanvas" }) Make<Canvas>(name);
        var pause = Make<PauseScript>("PauseScript");
        pause.reward = Button("Reward");
        pause.mapclose = Button("MapClose");
        pause.ClanButton = Button("ClanButton");
        pause.ClanText = Make<Text>("ClanText");
        for (int i = 0; i < 8; i++) pause.bear[i] = Make<Image>("Map Bear " + i);
        pause.playerpoint = Make<Image>("Map Player");
        Make<HpBarScript>("HpBar").bar = Make<Image>("HpBar Fill");
        Make<Ads>("Ads");
        Make<AdsInit>("AdsInit");
    }

    /// <summary>
    /// The GameObject registers itself with the engine as it is built, and its tag is set before
    /// the component is added.
    /// </summary>
    static T Make<T>(string name, string tag = "Untagged") where T : Component, new() => new GameObject(name) { tag = tag }.AddComponent<T>();

    static T Body<T>(string name, string tag, Vector3 position, float width) where T : Component, new()
    {
        // What every character carries: Animator, AudioSource and a collider width wide and 2
        // high.
        var body = Make<T>(name, tag);
        body.transform.position = position;
        body.gameObject.AddComponent<Animator>();
        body.gameObject.AddComponent<AudioSource>();
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, 2, width);
        return body;
    }

    // Mob1 and Mob2 declare the same public fields, each its own: filled by name, as Unity's serializer does.
    static void Mob<T>(string name, Vector3 position) where T : Mob, new()
    {
        // A field name that T lacks fails only at run time, not at compile time.
        dynamic mob = Body<T>(name, "Mob", position, 1);
        mob.gameObject.AddComponent<NavMeshAgent>();
        mob.gameObject.AddComponent<Rigidbody>();
        mob.image = Make<Image>(name + " HP Back");
        mob.image2 = Make<Image>(name + " HP");
        mob.mobhpbarscript = mob.gameObject.AddComponent<MobHpBarScript>();
        // The bar script fills image2; image is the bar's back.
        mob.mobhpbarscript.bar = mob.image2;
        var canvas = Make<MobCanvas>(name + " HP Canvas");
        canvas.gameObject.AddComponent<Canvas>();
        canvas.transform.position = position + Vector3.up * 3;
    }

    static Button Button(string name)
    {
        var button = Make<Button>(name);
        button.gameObject.AddComponent<Image>();
        return button;
    }
}
