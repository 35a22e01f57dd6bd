// The host's part, which Unity does in the game: builds the objects that the scripts look for, runs
// frames on the engine stand-in, and feeds the scripts the touches and trigger entries typed on
// standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Seconds per simulated frame. A "wait" becomes whole frames of this length, so "wait 0.1"
    /// runs Math.Round(0.1 / 0.02) = 5 frames.
    /// </summary>
    public const float Frame = 0.02f;
    /// <summary>
    /// Registry from name to object, which Make fills. Run checks names against it and State reads
    /// it. It is keyed by name, so making a second object with the same name replaces the earlier
    /// entry.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Each of these gets an Image, whose alpha State reports for Gas, and a
    /// Controller_bike_torvono whose PLAYER is the car.
    /// </summary>
    static readonly string[] Buttons = { "Gas", "Brake", "Left", "Right" };
    /// <summary>
    /// State prints the y of each of these, after timer and pause_button.
    /// </summary>
    static readonly string[] Screens = { "level_complete_screen", "game_complete_screen", "game_over_screen_1" };
    /// <summary>
    /// Objects whose activeSelf State lists inside active=[...], in this order.
    /// </summary>
    static readonly string[] Shown = { "map", "m_camera", "anim", "anim2", "p_anim", "instant_car", "Prison" };

    /// <summary>
    /// Places the new object at (0, y, 0) and registers it under its name, so Get, Part and Run can
    /// reach it by that name.
    /// </summary>
    static GameObject Make(string name, float y = 0f)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(0f, y, 0f);
        Objects[name] = made;
        return made;
    }

    /// <summary>
    /// An unknown name throws from the dictionary indexer. A known object without a component of
    /// type T gives default(T), which is null for classes and interfaces.
    /// </summary>
    public static T Get<T>(string name)
    {
        return Objects[name].GetComponent<T>();
    }

    /// <summary>
    /// Turns a missing component into an ArgumentException, which Run reports as "cannot run"
    /// instead of calling through null.
    /// </summary>
    static T Part<T>(string name)
    {
        T part = Get<T>(name);
        if (part == null)
        {
            throw new ArgumentException(name + " has no " + typeof(T).Name);
        }
        return part;
    }

    // Loads the level's objects as the scene holds them, then runs one frame so that Start has run.
    public static void Build()
    {
        // LoadScene drops every engine object and pending Invoke first, so a second Build starts
        // from nothing; Objects is cleared to match.
        SceneManager.LoadScene("level");
        Objects.Clear();
        GameObject car = Make("car");
        car.transform.position = new Vector3(5f, 0.5f, 5f);
        car.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
        car.AddComponent<Rigidbody>();
        car.AddComponent<BikeControl>();
        CollisionScript script = car.AddComponent<CollisionScript>();
        // The script's fields are assigned here directly, so it receives these objects without
        // looking them up.
        script.car = car;
        script.map = Make("map");
        script.m_camera = Make("m_camera");
        script.anim = Make("anim");
        script.anim2 = Make("anim2");
        script.p_anim = Make("p_anim");
        script.instant_car = Make("instant_car");
        // instant_car starts inactive and only shows in active=[...] once something activates it.
        script.instant_car.SetActive(false);
        foreach (string button in Buttons)
        {
            Make(button).AddComponent<Image>();
            Objects[button].AddComponent<Controller_bike_torvono>().PLAYER = car;
        }
        Make("timer");
        Make("pause_button");
        foreach (string screen in Screens)
        {
            // The screens start at y 10; the tests expect y 0 once a screen has been shown.
            Make(screen, 10f);
        }
        // The Collider lets "enter intermediate" hand the script a Collider through Part.
        Make("intermediate").AddComponent<Collider>();
        Objects["intermediate"].transform.position = new Vector3(100f, 2.05f, 200f);
        foreach (string tag in new[] { "hurdle", "gameover", "TrafficCar" })
        {
            Make(tag).AddComponent<Collider>();
            // Each of these objects is named after its tag, so "enter hurdle" or "hit TrafficCar"
            // gives the script an object carrying that tag.
            Objects[tag].tag = tag;
        }
        foreach (string prison in new[] { "Prison", "Prison2", "Prison3", "Prison4" })
        {
            Make(prison);
        }
        Engine.RunFrame(Frame);
    }

    // Runs one command and gives the line to print: the state after it, or what was wrong.
    public static string Run(string line)
    {
        // Empty entries are dropped, so repeated spaces between words are harmless.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // pref and wait take a key or a number rather than an object name, so they skip the name
        // check. A one-word command also skips it and then fails on words[1] inside the try,
        // giving "cannot run".
        if (words.Length > 1 && words[0] != "pref" && words[0] != "wait" && !Objects.ContainsKey(words[1]))
        {
            return "unknown object: " + words[1];
        }
        try
        {
            GameObject car = Objects["car"];
            switch (words[0])
            {
                case "pref":
                    PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    break;
                case "down":
                    // The handler is the first component on that object that implements the
                    // interface. The event data is empty.
                    Part<IPointerDownHandler>(words[1]).OnPointerDown(new PointerEventData());
                    break;
                case "up":
                    Part<IPointerUpHandler>(words[1]).OnPointerUp(new PointerEventData());
                    break;
                case "wait":
                    // The duration is rounded to the nearest whole frame: "wait 5.1" runs 255
                    // frames. A zero or negative time runs none.
                    int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame);
                    for (int i = 0; i < frames; i++)
                    {
                        Engine.RunFrame(Frame);
                    }
                    break;
                case "enter":
                    // SendMessage calls OnTriggerEnter by name on every MonoBehaviour of the car,
                    // passing the named object's Collider.
                    car.SendMessage("OnTriggerEnter", Part<Collider>(words[1]));
                    break;
                case "hit":
                    // The Collision only wraps the named object, so the script sees that object
                    // and its tag.
                    car.SendMessage("OnCollisionEnter", new Collision(Objects[words[1]]));
                    break;
                case "set":
                    // Picks the first MonoBehaviour on the object that has a public field of that
                    // name. FirstOrDefault gives null when none has one.
                    var field = Objects[words[1]].GetComponents<MonoBehaviour>().Select(b => Tuple.Create(b, b.GetType().GetField(words[2]))).FirstOrDefault(f => f.Item2 != null);
                    if (field == null)
                    {
                        return "unknown field: " + words[2];
                    }
                    // The text is converted to the field's type with invariant culture, so "true"
                    // sets a bool and "1" a float. Text that does not parse lands in the catch.
                    field.Item2.SetValue(field.Item1, Convert.ChangeType(words[3], field.Item2.FieldType, CultureInfo.InvariantCulture));
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
        {
            return "cannot run: " + line;
        }
        return State();
    }

    public static string State()
    {
        BikeControl bike = Get<BikeControl>("car");
        CollisionScript script = Get<CollisionScript>("car");
        // Numbers print with up to three decimals and positions through Vector3.ToString. The last
        // field lists the y of timer, pause_button and each screen.
        return string.Format(CultureInfo.InvariantCulture,
            "accelFwd={0:0.###} accelBack={1:0.###} steerAmount={2:0.###} Level={3} timeScale={4} audioPaused={5} kinematic={6} car={7} intermediate={8} int_count={9} game_over={10} active=[{11}] alpha={12} y: {13}",
            bike.accelFwd, bike.accelBack, bike.steerAmount, PlayerPrefs.GetInt("Level"), Time.timeScale, AudioListener.pause,
            Get<Rigidbody>("car").isKinematic, Objects["car"].transform.position, Objects["intermediate"].transform.position,
            script.int_count, script.game_over, string.Join(",", Shown.Where(n => Objects[n].activeSelf)), Get<Image>("Gas").color.a,
            string.Join(" ", new[] { "timer", "pause_button" }.Concat(Screens).Select(n => n + "=" + Objects[n].transform.position.y.ToString("0.###", CultureInfo.InvariantCulture))));
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        // The state after Build is printed once, before any command is read.
        Console.WriteLine(Scene.State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines print nothing; every other line prints exactly one result line.
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Scene.Run(line));
            }
        }
    }
}
