// The player: the stand-in for the Unity player. It lays out the scenes (Scenes.cs), runs the frame
// loop and reads typed commands, one a line, that stand in for touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from the console: it parses options, builds and opens the first scene, then
/// turns each input line into pointer, key or reflection input. After each command it steps frames
/// so the game reacts before the next line is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returns 2 after printing usage for any unknown or incomplete option, and 0 otherwise. It
    /// runs until input ends or the game asks to quit.
    /// </summary>
    public static int Main(string[] args)
    {
        // Both the default for new threads and the current thread are set, so parsing and printing
        // numbers never depend on the machine's locale: "0.5" always reads as a half and is
        // printed with a dot.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string data = "save";
        for (int i = 0; i < args.Length; i++)
        {
            // An option that needs a value but comes last fails both conditions and falls through
            // to the usage branch, so a trailing "--data" exits with 2.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--screen" && i + 1 < args.Length)
            {
                // The value must have the form WxH: "--screen 1080x1920" sets width 1080 and
                // height 1920, which Scenes.Canvas later uses to size and centre every canvas.
                string[] wh = args[++i].Split('x');
                Screen.width = int.Parse(wh[0]);
                Screen.height = int.Parse(wh[1]);
            }
            else { Console.WriteLine("usage: Player [--data DIR] [--screen WxH]"); return 2; }
        }
        // The data directory is made absolute and created before any scene is built.
        // CreateDirectory does nothing if the directory already exists.
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        // Register must come first, because it fills Runtime.SceneBuilders, where the "Cover"
        // builder is then looked up by name.
        Scenes.Register();
        Runtime.LoadFirst("Cover");
        // One frame is stepped, so the first scene is live before any command is read.
        Runtime.Step();
        string line;
        // QuitRequested is tested before each read, so after a "quit" command no further line is
        // consumed.
        while (!Runtime.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed, so scripts
            // can carry notes.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed with "> " so the output pairs every command with what it
            // printed.
            Console.WriteLine("> " + line);
            // A failing command prints its message and the loop goes on, so one bad line does not
            // end a script.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        // Prefs are saved here only when input ran out without a quit request.
        if (!Runtime.QuitRequested) PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// Stops early once a quit is requested, so no frame is stepped after the game has asked to
    /// quit.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n && !Runtime.QuitRequested; i++) Runtime.Step(); }

    static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless. A command given too few
        // words throws an index error, which Main prints as "error: ...".
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            // The rest of the line is joined back together so a path may contain spaces, as in
            // "click Five-star praise/DialogBg/CancelBtn". The other commands take their path from
            // a single word.
            case "click": Click(Resolve(string.Join(" ", w.Skip(1)))); break;
            // Form: drag PATH ROW COL, with row and column counted on the board as BoardCell
            // defines them.
            case "drag": Drag(Resolve(w[1]), int.Parse(w[2]), int.Parse(w[3])); break;
            // Form: swipe PATH DX, a horizontal move of DX units.
            case "swipe": Swipe(Resolve(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "key":
                // Escape is the only key accepted. It is pressed, then one frame is stepped so the
                // game sees it.
                if (w[1] != "escape") throw new Exception("unknown key " + w[1]);
                Input.Press(KeyCode.Escape);
                Frames(1);
                break;
            // Seconds are divided by 0.02 and rounded: "wait 0.5" steps 25 frames, and "wait
            // 0.001" rounds to 0 but is raised to 1 by Math.Max.
            case "wait": Frames(Math.Max(1, (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / 0.02f))); break;
            // Form: call PATH Type.Method [ARG]. Everything after the method is one argument, and
            // with no argument a parameterless method is sought.
            case "call": Call(Resolve(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            // Without a path every active root is printed. With a path only that subtree is
            // printed, with its root's local position.
            case "show": Show(w.Length > 1 ? Resolve(string.Join(" ", w.Skip(1))) : null); break;
            case "prefs":
                // Sorted ordinally, so the listing is the same on every run and machine.
                foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal)) Console.WriteLine(p.Key + "=" + p.Value);
                break;
            case "quit": Application.Quit(); break;
            default: throw new Exception("unknown command " + w[0]);
        }
    }

    /// <summary>The active object whose path is, or ends with, the given path.</summary>
    static GameObject Resolve(string path)
    {
        // Inactive objects never match. The suffix must follow a "/", so "PlayBtn" matches
        // "Canvas/Menu/PlayBtn" but not "Canvas/Menu/XPlayBtn".
        var found = Runtime.LiveObjects.Where(g => g.activeInHierarchy && (g.transform.Path == path || g.transform.Path.EndsWith("/" + path))).ToList();
        if (found.Count == 1) return found[0];
        if (found.Count == 0) throw new Exception("no active object at " + path);
        // An ambiguous path lists every match, so the command can be retyped with a longer suffix.
        throw new Exception("several objects at " + path + ": " + string.Join(", ", found.Select(g => g.transform.Path)));
    }

    /// <summary>
    /// Only the position is filled in. Handlers that read other fields see their default values.
    /// </summary>
    static PointerEventData Pointer(Vector2 at) { return new PointerEventData { position = at }; }

    static void Click(GameObject g)
    {
        // ExecuteEvents.Execute reaches handlers on this object only, not its parents. Down, up
        // and click are sent in the order a real tap produces them.
        var e = Pointer(g.transform.position);
        ExecuteEvents.Execute<IPointerDownHandler>(g, (h, d) => h.OnPointerDown(d), e);
        ExecuteEvents.Execute<IPointerUpHandler>(g, (h, d) => h.OnPointerUp(d), e);
        ExecuteEvents.Execute<IPointerClickHandler>(g, (h, d) => h.OnPointerClick(d), e);
        Frames(1);
    }

    /// <summary>Moves the pointer by dx over ten frames, as a drag on a scroll view.</summary>
    static void Swipe(GameObject g, float dx)
    {
        // Only begin-drag, drag and end-drag are sent, with no pointer down or up, and the
        // movement is along x only.
        Vector2 from = g.transform.position;
        PointerEventData e = DragFrames(g, Pointer(from), from + new Vector2(dx, 0));
        ExecuteEvents.Execute<IEndDragHandler>(g, (h, d) => h.OnEndDrag(d), e);
        Frames(1);
    }

    /// <summary>Begins a drag and moves the pointer to the target over ten frames.</summary>
    static PointerEventData DragFrames(GameObject g, PointerEventData e, Vector2 to)
    {
        Vector2 from = e.position;
        ExecuteEvents.Execute<IBeginDragHandler>(g, (h, d) => h.OnBeginDrag(d), e);
        // Counting from 1 to 10 makes the last step land exactly on the target. Moving from 0 to
        // 100 gives positions 10, 20, …, 100, each with a delta of 10.
        for (int i = 1; i <= 10; i++)
        {
            Vector2 next = from + (to - from) * (i / 10f);
            // The delta is taken from the previous position before that position is overwritten,
            // so the deltas sum to the whole move.
            e.delta = next - e.position;
            e.position = next;
            ExecuteEvents.Execute<IDragHandler>(g, (h, d) => h.OnDrag(d), e);
            // A frame is stepped after every move, so per-frame logic sees the drag as gradual.
            Frames(1);
        }
        // The same event is returned, so the caller's end events carry the final position.
        return e;
    }

    /// <summary>Drags a piece so that its first cell (row by row) lands on board cell (row, col).</summary>
    static void Drag(GameObject piece, int row, int col)
    {
        // Board cells are the children of "Map" tagged "Sprite", the tag given to the cell prefab
        // in Scenes.BuildMain.
        Transform board = GameObject.Find("Map").transform;
        Vector3 target = BoardCell(board.Cast<Transform>().Where(t => t.gameObject.CompareTag("Sprite")).ToList(), row, col);
        Vector2 from = piece.transform.position;
        var e = Pointer(from);
        ExecuteEvents.Execute<IPointerDownHandler>(piece, (h, d) => h.OnPointerDown(d), e);
        // Pressed, the piece grows to full size: its first cell is measured after that.
        Frames(2);
        // The first cell is the one with the highest y, rounded to whole units so cells of one row
        // group despite small float differences, and then the lowest x in that row.
        Transform first = piece.transform.Cast<Transform>().OrderByDescending(t => Math.Round(t.position.y)).ThenBy(t => t.position.x).First();
        // The pointer keeps its offset to the first cell. With the piece at (100,0), its first
        // cell at (80,20) and the target at (0,0), the drag ends at (20,-20), which carries the
        // first cell onto (0,0).
        DragFrames(piece, e, (Vector2)target + (from - (Vector2)first.position));
        // As in Unity, the release comes before the end of the drag.
        ExecuteEvents.Execute<IPointerUpHandler>(piece, (h, d) => h.OnPointerUp(d), e);
        ExecuteEvents.Execute<IEndDragHandler>(piece, (h, d) => h.OnEndDrag(d), e);
        // Ten frames are stepped after the drop before the next command is read.
        Frames(10);
    }

    /// <summary>The world position of board cell (row, col); off the board it goes on by the cell pitch.</summary>
    static Vector3 BoardCell(List<Transform> cells, int row, int col)
    {
        // Positions are rounded to 0.1 before Distinct, so tiny float differences do not create
        // extra columns. X values ascend, so column 0 is the leftmost.
        float[] xs = cells.Select(c => (float)Math.Round(c.position.x, 1)).Distinct().OrderBy(x => x).ToArray();
        // Y values descend, so row 0 is the top row and rows grow downward.
        float[] ys = cells.Select(c => (float)Math.Round(c.position.y, 1)).Distinct().OrderByDescending(y => y).ToArray();
        // The pitch is the gap between the first two distinct values. With a single column or row
        // it falls back to 42.
        float px = xs.Length > 1 ? xs[1] - xs[0] : 42, py = ys.Length > 1 ? ys[0] - ys[1] : 42;
        // Example: with xs starting at -84 and a pitch of 42, column 2 gives -84 + 2·42 = 0.
        // Negative or oversized indices carry on past the board's edge by the same pitch.
        return new Vector3(xs[0] + col * px, ys[0] - row * py, 0);
    }

    static void Call(GameObject g, string target, string arg)
    {
        // The split is at the last dot, so "MainGameControl.Restart" gives the type
        // "MainGameControl" and the method "Restart".
        int dot = target.LastIndexOf('.');
        string type = target.Substring(0, dot), method = target.Substring(dot + 1);
        // Components are matched by simple class name, and the first match wins.
        Component c = g.GetComponents().FirstOrDefault(x => x.GetType().Name == type) ?? throw new Exception("no " + type + " on " + g.name);
        // Only public instance methods are considered, matched by name and by parameter count (0
        // without an argument, 1 with one). Among overloads of the same count the first one
        // returned is used.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new Exception("no public method " + method + " on " + type);
        // The text argument is converted with Convert.ChangeType under the invariant culture, so
        // "3" becomes an int for an int parameter and "0.5" a float for a float one.
        object[] pass = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try { m.Invoke(c, pass); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        Frames(1);
    }

    static void Show(GameObject root)
    {
        // Without a root, only top-level objects that are active are listed.
        var roots = root != null ? new List<GameObject> { root } : Runtime.LiveObjects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList();
        foreach (GameObject g in roots) Show(g.transform, 0, root != null);
    }

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: 0.5 prints "0.5", 1 prints "1" and 0.333
    /// prints "0.33".
    /// </summary>
    static string Number(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

    static void Show(Transform t, int depth, bool at = false)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        // Each level of depth indents by two spaces.
        var parts = new List<string> { new string(' ', depth * 2) + t.gameObject.name };
        Text text = t.GetComponent<Text>();
        // Text is printed even when its component is disabled, marked "(hidden)".
        if (text != null) parts.Add("text=\"" + text.text + "\"" + (text.enabled ? "" : " (hidden)"));
        Image image = t.GetComponent<Image>();
        // Sprite and alpha are shown only for an enabled image. Values equal to the default of 1
        // are left out, so ordinary objects print only their name.
        if (image != null && image.enabled && image.shownSprite != null) parts.Add("sprite=" + image.shownSprite.name);
        if (image != null && image.enabled && image.color.a < 1) parts.Add("alpha=" + Number(image.color.a));
        // Fill is reported even for a disabled image, so a loading bar built at fill 0 shows
        // "fill=0".
        if (image != null && image.fillAmount < 1) parts.Add("fill=" + Number(image.fillAmount));
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        if (group != null && group.alpha < 1) parts.Add("alpha=" + Number(group.alpha));
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable) parts.Add("interactable=false");
        // Only the x scale is printed, so a non-uniform scale shows just its x.
        if (t.localScale != Vector3.one) parts.Add("scale=" + Number(t.localScale.x));
        foreach (Component c in t.gameObject.GetComponents())
        {
            // Disabled Text and Image are not listed here, because Text already prints "(hidden)"
            // and a disabled Image just leaves out its sprite.
            if (c is Behaviour b && !b.enabled && !(c is Graphic)) parts.Add(c.GetType().Name + " disabled");
            foreach (string flag in new[] { "isLock", "isHide" })
            {
                // Any component with a public bool field named isLock or isHide that is true adds
                // "locked" or "hidden" to the line.
                FieldInfo f = c.GetType().GetField(flag);
                if (f != null && f.FieldType == typeof(bool) && (bool)f.GetValue(c)) parts.Add(flag == "isLock" ? "locked" : "hidden");
            }
        }
        Camera camera = t.GetComponent<Camera>();
        if (camera != null) parts.Add("size=" + Number(camera.orthographicSize));
        if (at) parts.Add("at=" + Number(t.localPosition.x) + "," + Number(t.localPosition.y));
        Console.WriteLine(string.Join(" ", parts));
        // Children are printed without positions, since "at" stays false below the requested root.
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
