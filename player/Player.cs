// The start: does Unity's part. It loads MainScene, runs the frame loop, takes typed commands
// (touches, keys, waits, device changes) and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    /// <summary>
    /// FRAME is the fixed step of every simulated frame, 1/30 s. SETTLE is how long a command lets
    /// scripts, tweens, Invoke timers and coroutines run before the screen is read: Run steps until
    /// t reaches 2.5, which is about 75 frames.
    /// </summary>
    public const float FRAME = 1f / 30f, SETTLE = 2.5f;

    public static void Main(string[] args)
    {
        // Routes Device.Print to the console, so its output lands between the echoed commands and
        // the screens they print.
        Device.Print = Console.WriteLine;
        var seed = Environment.GetEnvironmentVariable("SUDOKU_SEED");
        // A fixed SUDOKU_SEED makes UnityEngine.Random repeat between runs. int.Parse throws on a
        // non-number, and this line sits outside the loop's try, so that ends the program before
        // boot.
        if (seed != null) UnityEngine.Random.Source = new System.Random(int.Parse(seed));
        // When SUDOKU_FB_USER is unset, the existing id is kept. When it is set to an empty
        // string, the id becomes empty and the next line turns CancelLogin on.
        Facebook.Unity.FB.LocalUserId = Environment.GetEnvironmentVariable("SUDOKU_FB_USER") ?? Facebook.Unity.FB.LocalUserId;
        Facebook.Unity.FB.CancelLogin = Facebook.Unity.FB.LocalUserId.Length == 0;
        // A relative prefs path resolves against the working directory.
        Boot(Environment.GetEnvironmentVariable("SUDOKU_PREFS") ?? "sudoku.prefs.json");
        Console.WriteLine(Show(null));
        string line;
        // Reading stops at end of input or as soon as a command or a script has asked to quit.
        // Each non-blank line that does not start with # is echoed with "> " before its output, so
        // a transcript pairs commands with results.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // A failing command prints its message and the loop goes on, so a wrong name or number
            // does not end the session.
            try { Console.WriteLine(Command(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        // EngineLoop.Quit sends OnApplicationQuit and saves PlayerPrefs, so it also runs when
        // input simply ends. It is skipped when a quit already happened, so it never runs twice.
        if (!EngineLoop.QuitRequested) EngineLoop.Quit();
    }

    /// <summary>A fresh engine with MainScene loaded and the intro scene up.</summary>
    public static void Boot(string prefsFile)
    {
        // Float parsing and formatted text must not depend on the host locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset also resets PlayerPrefs, so the prefs path is set only after it.
        EngineLoop.Reset();
        PlayerPrefs.FilePath = prefsFile;
        // The scene builders must be registered before LoadScene looks up MAIN.
        Scenes.Register();
        EngineLoop.LoadScene(Scenes.MAIN);
        // The settle gives GameController.Start its frame, and it then loads the intro scene.
        Run(SETTLE);
    }

    public static void Run(float seconds)
    {
        // Steps whole frames of FRAME each. A zero or negative duration runs no frame, and a quit
        // stops the loop early.
        for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += FRAME) EngineLoop.Frame(FRAME);
    }

    /// <summary>Runs one typed command and lets the frames settle; returns what it shows.</summary>
    public static string Command(string line)
    {
        // Splitting into at most two parts keeps everything after the first space as one argument,
        // so a path such as "Block: (0,0)/Box: (1,2)" survives intact.
        var words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "tap": NGUITouch.Tap(Find(arg)); break;
            case "press":
                // ToList resolves every name before anything is pressed, so one unknown name
                // throws before any press happens. All the named objects are then held together
                // for one frame and released.
                var held = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Find).ToList();
                held.ForEach(NGUITouch.Press);
                Run(FRAME);
                held.ForEach(g => NGUITouch.Release(g, false));
                break;
            // The key name is matched ignoring case, so "escape" works. An unknown name throws.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
            // wait returns at once, without the extra SETTLE the other commands get.
            case "wait": Run(float.Parse(arg, CultureInfo.InvariantCulture)); return string.Empty;
            // show runs no frames, so it reports the state exactly as the last command left it.
            case "show": return Show(arg.Length > 0 ? Find(arg) : null);
            case "scene": SceneManager.LoadScene(arg); break;
            case "rotate":
                (Screen.width, Screen.height) = (Screen.height, Screen.width);
                Input.deviceOrientation = Screen.width > Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
                break;
            case "network":
                // Any argument other than "off" turns the network on. GameController raises
                // NetworkChanged on its next Update.
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            // Any argument other than "none" marks an ad as ready.
            case "ads": IronSource.AdReady = arg != "none"; break;
            case "quit": EngineLoop.Quit(); return "bye";
            default: return "commands: tap NAME, press NAME NAME, key W|Escape, wait SECONDS, show [NAME], scene NAME, rotate, network on|off, ads ready|none, quit";
        }
        Run(SETTLE);
        // Commands that fall through to here report only whether the settle made the app quit.
        return EngineLoop.QuitRequested ? "the app quit" : string.Empty;
    }

    /// <summary>The live, active object by name or by a path of names such as "Block: (0,0)/Box: (1,2)"; the newest wins.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        // The last name must be the object's own name. Each earlier name must appear, in order,
        // among its ancestors, though not necessarily as the direct parent. Objects are kept in
        // creation order, so LastOrDefault picks the newest match.
        var found = EngineLoop.Objects.LastOrDefault(g => g.activeInHierarchy && g.name == names.Last() && Under(g.transform.parent, names, names.Length - 2));
        if (found == null) throw new ArgumentException("nothing active named " + path);
        return found;
    }

    static bool Under(Transform t, string[] names, int i)
    {
        if (i < 0) return true;
        // Walks up from t to the nearest ancestor named names[i], then goes on from that
        // ancestor's parent for names[i-1]. It never backtracks to a farther ancestor with the
        // same name. An index below zero means every name has matched.
        for (; t != null; t = t.parent) if (t.name == names[i]) return Under(t.parent, names, i - 1);
        return false;
    }

    /// <summary>The scene as text: open panels, labels, sprites, buttons and toggles, and the board.</summary>
    public static string Show(GameObject root)
    {
        var sb = new StringBuilder("scene " + EngineLoop.CurrentScene + "\n");
        // Without a root, every active top-level object is described, in creation order.
        var roots = root != null ? new[] { root } : EngineLoop.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy);
        foreach (var g in roots) Describe(g, 0, sb);
        return sb.ToString().TrimEnd();
    }

    static void Describe(GameObject g, int depth, StringBuilder sb)
    {
        if (!g.activeInHierarchy) return;
        var panel = g.GetComponent<BlocksPanel>();
        // A BlocksPanel whose Block children already exist prints as the board grid instead of its
        // object tree. Before the blocks are laid out, it is described like any other object.
        if (panel != null && panel.transform.Cast<Transform>().Any(t => t.name.StartsWith("Block: "))) { Board(panel, sb); return; }
        var pad = g.GetComponent<NumPadPanel>();
        if (pad != null && g.transform.childCount > 0)
        {
            // The selected key is shown in brackets, and a key listed in DisabledValues gets a *.
            // Every active child of the pad is read as a key with a UIToggle.
            var keys = g.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<UIToggle>().value ? "[" + t.name + "]"
                : pad.DisabledValues.Contains(t.name) ? t.name + "*" : t.name);
            sb.Append(new string(' ', depth * 2)).AppendLine("numpad (tap a digit; * used up): " + string.Join(" ", keys));
            return;
        }
        var parts = new List<string>();
        // NGUI draws nothing for a disabled or fully transparent widget.
        var widget = g.GetComponent<UIWidget>();
        bool drawn = widget != null && widget.enabled && widget.alpha > 0;
        var label = drawn ? widget as UILabel : null;
        // A label whose text equals its parent's name is skipped, so a button named after its
        // caption is not printed twice. Newlines become spaces to keep each entry on one line.
        if (label != null && label.text.Length > 0 && label.text != g.transform.parent?.name) parts.Add("\"" + label.text.Replace("\n", " ") + "\"");
        var sprite = drawn ? widget as UISprite : null;
        if (sprite != null && sprite.spriteName.Length > 0) parts.Add("sprite=" + sprite.spriteName);
        var c = drawn ? widget.color : Color.white;
        // Only a tint other than opaque white is printed, as RGBA hex. For example, (1, 0.5, 0, 1)
        // gives #FF8000FF, because 0.5*255 = 127.5 rounds to 128, which is 0x80. A widget that is
        // not drawn counts as white.
        if (c.r < 1 || c.g < 1 || c.b < 1 || c.a < 1) parts.Add("color=#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2"))));
        var popup = g.GetComponent<UIPopupList>();
        if (popup != null) parts.Add("value=\"" + popup.value + "\"");
        var button = g.GetComponent<UIButton>();
        if (button != null) parts.Add("[button" + string.Concat(button.onClick.Select(d => " " + d)) + "]");
        var toggle = g.GetComponent<UIToggle>();
        if (toggle != null) parts.Add(toggle.value ? "[on]" : "[toggle]");
        if (g.GetComponent<ModalWindowPanel>() != null || g.GetComponent<TutorialPanel>() != null) parts.Add("[window]");
        // [image] marks a drawn sprite only when nothing else was said about the object.
        if (parts.Count == 0 && drawn && (sprite != null || widget is UI2DSprite)) parts.Add("[image]");
        if (parts.Count > 0) sb.Append(new string(' ', depth * 2)).Append(g.name).Append(": ").AppendLine(string.Join(" ", parts));
        // Children of an object that printed nothing keep its indent, so only described levels add
        // depth.
        for (int i = 0; i < g.transform.childCount; i++) Describe(g.transform.GetChild(i).gameObject, parts.Count > 0 ? depth + 1 : depth, sb);
    }

    /// <summary>The board: a given or solved digit as " 5 ", an entry as "(5)", blank as " . "; then the candidates.</summary>
    static void Board(BlocksPanel panel, StringBuilder sb)
    {
        var marks = new List<string>();
        sb.AppendLine("board (row r, column c; tap \"Block: (r/3,c/3)/Box: (r%3,c%3)\"):");
        // Boxes are read in index order, row by row, and a line ends after every NUM_GAME_COLS
        // cells.
        for (int i = 0; i < GameDataManager.GetNumBoxes(); i++)
        {
            var box = panel.GetBox(i);
            string v = box.BoxValue;
            sb.Append(v == GameDataManager.GetBlank() ? " . " : box.IsBoxFound ? " " + v + " " : "(" + v + ")");
            // The ! follows a wrong entry that is not blank, which makes that cell one character
            // wider.
            if (box.IsIncorrect && v != GameDataManager.GetBlank()) sb.Append('!');
            if (i % GameDataManager.NUM_GAME_COLS == GameDataManager.NUM_GAME_COLS - 1) sb.AppendLine();
            var shown = box.IsBoxCandidatesOn ? Enumerable.Range(1, GameDataManager.NUM_GAME_COLS).Where(n => box.HasCandidate(n.ToString())).ToList() : new List<int>();
            // Candidates are listed only while the box shows them. For example, box 12 holding
            // candidates 1 and 7 gives "r1c3=17", since 12/9 = 1 and 12%9 = 3.
            if (shown.Count > 0) marks.Add("r" + (i / GameDataManager.NUM_GAME_COLS) + "c" + (i % GameDataManager.NUM_GAME_COLS) + "=" + string.Join("", shown));
        }
        if (marks.Count > 0) sb.AppendLine("candidates: " + string.Join(" ", marks));
    }
}
