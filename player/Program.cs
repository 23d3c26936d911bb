// The player: does the host's part that the Unity scene and the device would do. It builds the scene (the NGUI
// UI root with its camera and the game's GameRoot on it), runs frames at a fixed 60 a second and feeds typed input
// read from standard input, one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int seed = Environment.TickCount;
        // Arguments are read in pairs, so an unpaired last word is ignored and unknown flags are
        // skipped; without --seed the seed is the tick count, so runs differ unless it is given.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
        }
        // Init runs before any scene object is built, with the data folder and the seed.
        EngineHost.Init(data, seed);
        Application.bundleIdentifier = EnvironmentInfo.PackageName;

        GameObject root = new GameObject("UI Root");
        root.layer = LayerMask.NameToLayer("UI");
        root.AddComponent<UIRoot>();
        GameObject cameraGo = new GameObject("Camera");
        // The camera must be the first child of the root, because GameRoot.Awake takes
        // transform.GetChild(0) as its camera.
        cameraGo.transform.parent = root.transform;
        cameraGo.AddComponent<Camera>();
        root.AddComponent<GameRoot>();
        // Two frames pass before the first command is read, so the scene has started up before any
        // input arrives.
        Frames(2);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A blank line, or one whose first word starts with #, is skipped.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            try
            {
                // A command that throws (a missing word, a bad number, an unknown key name) prints
                // "error" and its message, and the next line is still read.
                if (!Run(w)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error " + e.Message);
            }
        }
        EngineHost.Quit();
        return 0;
    }

    static bool Run(string[] w)
    {
        switch (w[0])
        {
            case "screen": Screen(); break;
            case "tap":
                string[] nameAt = w[1].Split('#');
                // The index comes from a separate third word, else from name#n as screen prints
                // it, else 1; for example "tap btnClose#2" and "tap btnClose 2" both press the
                // second match.
                Tap(nameAt[0], w.Length > 2 ? int.Parse(w[2]) : nameAt.Length > 1 ? int.Parse(nameAt[1]) : 1);
                break;
            case "touch":
                Vector3 p = Point(w, 1);
                // Press and release at one point, one frame each.
                Down(p); Up(p);
                break;
            case "drag":
                Vector3 a = Point(w, 1), b = Point(w, 3);
                Down(a);
                // The pointer moves in ten equal steps of one frame each; from 0,0 to 100,50 the
                // first step is at 10,5 and the tenth at 100,50, so a drag takes 12 frames in all.
                for (int i = 1; i <= 10; i++)
                {
                    Vector3 m = a + (b - a) * (i / 10f);
                    Input.HostMouse(m, true);
                    UICamera.Move(m);
                    Frames(1);
                }
                Up(b);
                break;
            case "key":
                // Enum.Parse is called without ignoreCase, so the key name must match the KeyCode
                // name's case.
                Input.HostKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Frames(1);
                break;
            // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames and "wait
            // 0.01" runs 1.
            case "wait": Frames((int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 60)); break;
            case "quit": return false;
            default: Console.WriteLine("unknown " + w[0]); break;
        }
        return true;
    }

    static Vector3 Point(string[] w, int i)
    {
        return new Vector3(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(w[i + 1], CultureInfo.InvariantCulture), 0);
    }

    static void Down(Vector3 p)
    {
        // The mouse state is set even when the hit test finds nothing; only then is the press
        // skipped.
        Input.HostMouse(p, true);
        GameObject hit = UICamera.HitTest(p);
        if (hit != null) UICamera.Press(hit);
        Frames(1);
    }

    static void Up(Vector3 p)
    {
        Input.HostMouse(p, false);
        UICamera.Release();
        Frames(1);
    }

    static void Frames(int n)
    {
        // Stops early once quit is requested, so a long wait ends with the game.
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    // Every visible object under the roots, depth first, with its path.
    static IEnumerable<(GameObject go, string path)> Visible()
    {
        var stack = new Stack<(Transform, string)>();
        // Roots and children are pushed in reverse, so they are popped and listed in their own
        // order.
        foreach (GameObject r in EngineHost.Roots.Reverse()) stack.Push((r.transform, r.name));
        while (stack.Count > 0)
        {
            var (t, path) = stack.Pop();
            // An inactive or unseen object is skipped together with its whole subtree.
            if (t == null || !t.gameObject.activeSelf || !UICamera.IsVisible(t.gameObject)) continue;
            yield return (t.gameObject, path);
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push((t.GetChild(i), path + "/" + t.GetChild(i).name));
        }
    }

    static string Pos(GameObject go)
    {
        Vector3 s = go.transform.position;
        // Maps the world position to the coordinates the player prints: position 0,0 gives 240,400
        // and 0.5,-0.25 gives 440,300.
        return string.Format(CultureInfo.InvariantCulture, "{0},{1}", Math.Round(s.x * 400 + 240), Math.Round(s.y * 400 + 400));
    }

    // A button is reported under the name of the ButtonEle that owns the trigger, else the trigger's own object.
    static GameObject ButtonOf(GameObject go)
    {
        Transform p = go.transform.parent;
        return p != null && p.GetComponent<ButtonEle>() != null ? p.gameObject : go;
    }

    static void Screen()
    {
        var o = new StringBuilder();
        // The output is a page line, a popups line and a music line, then one line per visible
        // label, sprite or button, and finally "end".
        o.AppendLine("page " + (PageBase.CurPage != null ? PageBase.CurPage.GetType().Name : "none"));
        o.AppendLine("popups" + string.Concat((Pop.PopList ?? new List<Pop>()).Where(x => x != null).Select(x => " " + x.GetType().Name)));
        AudioSource music = GameRoot.Instance != null ? GameRoot.Instance.BgMusic : null;
        o.AppendLine("music " + (music != null && music.isPlaying && music.clip != null ? music.clip.name : "none"));
        var seen = new Dictionary<string, int>();
        foreach (var (go, path) in Visible())
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                o.AppendLine("label \"" + label.text.Replace("\n", "\\n") + "\" " + Pos(go));
            UI2DSprite sprite = go.GetComponent<UI2DSprite>();
            if (sprite != null && sprite.enabled && sprite.sprite2D != null)
                o.AppendLine("sprite " + sprite.sprite2D.name + " " + Pos(go));
            if (go.GetComponent<UIEventTrigger>() != null)
            {
                GameObject b = ButtonOf(go);
                // A repeated button name gets a #n suffix from its second occurrence on (btnClose,
                // btnClose#2), the form tap accepts.
                seen[b.name] = seen.TryGetValue(b.name, out int n) ? n + 1 : 1;
                o.AppendLine("button " + b.name + (seen[b.name] > 1 ? "#" + seen[b.name] : "") + " " + Pos(b));
            }
        }
        o.Append("end");
        Console.WriteLine(o.ToString());
    }

    static void Tap(string name, int n)
    {
        foreach (var (go, path) in Visible())
        {
            // A name matches the full path or its last segments, so both "btnClose" and
            // "bg/btnClose" find the same object.
            if (path != name && !path.EndsWith("/" + name)) continue;
            // An object without a trigger, such as a ButtonEle, is pressed through the first
            // trigger found beneath it.
            GameObject target = go.GetComponent<UIEventTrigger>() != null ? go : TriggerBelow(go);
            // Only matches that yield a target count down n, so the nth such match is pressed.
            if (target == null || --n > 0) continue;
            UICamera.Press(target);
            Frames(1);
            UICamera.Release();
            Frames(1);
            return;
        }
        Console.WriteLine("notfound " + name);
    }

    static GameObject TriggerBelow(GameObject go)
    {
        foreach (var (c, _) in VisibleUnder(go))
            if (c.GetComponent<UIEventTrigger>() != null) return c;
        return null;
    }

    /// <summary>
    /// Checks only activeSelf, not camera visibility, and yields bare names rather than paths.
    /// </summary>
    static IEnumerable<(GameObject, string)> VisibleUnder(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform c = go.transform.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            yield return (c.gameObject, c.name);
            foreach (var x in VisibleUnder(c.gameObject)) yield return x;
        }
    }
}
