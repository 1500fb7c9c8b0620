// The host's part: loads scene 0, runs frames and reads typed commands, one a line, so that a
// person or a script can play the game (see README for the commands).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Main feeds each input line to Run; Start runs before any Run and loads the scene that the
/// commands act on.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set after the first Start, so a later Start that reloads scene 0 does not register the
    /// scenes and prefabs again.
    /// </summary>
    static bool registered;

    /// <summary>Settings: the host map ("name=127.0.0.1:port,...") and the prefs file (or null).</summary>
    public static void Start(string hosts, string prefsFile)
    {
        // Every Start resets the host map, prefs file, cloud state, player name and quit flag
        // before loading, so a repeated Start begins from the same settings as the first.
        HostMap.Set(hosts);
        PlayerPrefs.UseFile(prefsFile);
        PhotonCloud.Reset();
        PhotonNetwork.playerName = "";
        Engine.QuitRequested = false;
        if (!registered) { Scenes.Register(); registered = true; }
        // Scene 0 is loaded at once and given one frame before Start returns, so the first command
        // sees it after a frame has run.
        Engine.LoadLevelNow(0);
        Engine.Frame();
    }

    public static int Main(string[] args)
    {
        // Environment variables give the defaults, and matching flags read later override them.
        string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS"), prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        // Arguments go in flag/value pairs. A trailing flag without a value is ignored, and an
        // unknown flag skips its value too, e.g. --x 1 --prefs p.txt sets only prefs.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--hosts") hosts = args[i + 1];
            else if (args[i] == "--prefs") prefs = args[i + 1];
        }
        Start(hosts, prefs);
        string line;
        // Stops at end of input (ReadLine gives null) or once a command has set the quit flag,
        // which is checked before each read.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // When input is piped, each non-blank line is echoed with a prompt so the transcript
            // shows commands beside their output.
            if (Console.IsInputRedirected && line.Trim() != "") Console.WriteLine("> " + line);
            Run(line);
        }
        return 0;
    }

    /// <summary>
    /// Splits on spaces outside double quotes. Quotes are dropped and only group, and any marks a
    /// word as started, so "" yields an empty word. Example: type Name "a  b" "" gives type, Name,
    /// "a  b" and an empty word. Runs of spaces give no empty words.
    /// </summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (var c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    /// <summary>An object by name, active ones first; "name#2" is the second of that name.</summary>
    public static GameObject Find(string spec)
    {
        // A #n suffix counts only when the # is not the first character and n parses. Otherwise
        // the whole text is the name and n is reset to 1, because a failed TryParse leaves it at
        // 0.
        int n = 1, hash = spec.LastIndexOf('#');
        if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out n)) spec = spec.Substring(0, hash); else n = 1;
        // Active objects sort ahead of inactive ones, and OrderBy keeps Engine.Objects order
        // within each group. So name#2 is the second active match whenever there are at least two.
        var all = Engine.Objects.Where(o => o.name == spec).OrderBy(o => o.activeInHierarchy ? 0 : 1).ToList();
        // An index outside 1..count, such as name#0 or name#9 with fewer matches, gives null.
        return n >= 1 && n <= all.Count ? all[n - 1] : null;
    }

    /// <summary>
    /// Turns command text into a parameter or member value; parse failures throw.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(Vector3))
        {
            // Comma-separated numbers are read with the invariant culture, so decimals always use
            // a dot. A missing z is 0, e.g. 3,4.5 gives (3, 4.5, 0).
            var p = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
        }
        // Enum names match case-insensitively, so they can be typed in any case.
        if (type.IsEnum) return Enum.Parse(type, text, true);
        // Anything else goes through ChangeType, e.g. "12" to int or "true" to bool.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Say(string text) { Engine.Output(text); }

    /// <summary>Runs one command, then one frame (a wait runs as many frames as its seconds take).</summary>
    public static void Run(string line)
    {
        // Blank lines and lines starting with # do nothing and, returning early, run no frame.
        var w = Split(line.Trim());
        if (w.Count == 0 || w[0].StartsWith("#")) return;
        // All commands except key, wait and as take an object as their second word. A lone word is
        // not named, which is how a bare show gets a null object and lists everything.
        bool named = w.Count > 1 && w[0] != "key" && w[0] != "wait" && w[0] != "as";
        var go = named ? Find(w[1]) : null;
        // A missing object is reported and no frame runs.
        if (named && go == null) { Say("no object " + w[1]); return; }
        switch (w[0])
        {
            case "click":
                var button = go.GetComponent<UIButton>();
                // A disabled button is reported, but the case breaks rather than returns, so a
                // frame still runs.
                if (button != null && !button.isEnabled) { Say(w[1] + " is disabled"); break; }
                Engine.Guard(() => go.SendMessage("OnClick"));
                break;
            case "call":
                if (w.Count < 3) { Say("usage: call OBJ METHOD [ARGS]"); return; }
                // The call goes to the first component, in component order, whose type has a
                // method of that name.
                var target = go.Components.FirstOrDefault(c => Engine.FindMethod(c.GetType(), w[2]) != null);
                if (target == null) { Say("no method " + w[2] + " on " + w[1]); return; }
                var parameters = Engine.FindMethod(target.GetType(), w[2]).GetParameters();
                // Arguments are converted to the declared parameter types by position, and any
                // beyond the parameter count pass on as plain strings. Example: a method taking
                // (int, float) given 3 2.5 receives 3 and 2.5f.
                Engine.Guard(() => Engine.Call(target, w[2], w.Skip(3).Select((a, i) => i < parameters.Length ? Convert(a, parameters[i].ParameterType) : a).ToArray()));
                break;
            case "type":
                var label = go.GetComponent<UILabel>();
                if (label == null) { Say(w[1] + " has no label"); return; }
                // The remaining words are joined with single spaces, so extra spacing survives
                // only inside quotes.
                label.text = string.Join(" ", w.Skip(2));
                var input = label.parent == null ? null : label.parent.GetComponent<UIInput>();
                // The text is copied to a UIInput on the label's parent too, for
                // label-inside-input fields such as the game scene's ChatInput.
                if (input != null) input.value = label.text;
                break;
            case "set":
                // The value is every word after the member, joined. Set fails when no component
                // has a public field or writable property of that name.
                if (w.Count < 4 || !Set(go, w[2], string.Join(" ", w.Skip(3)))) { Say("cannot set " + (w.Count > 2 ? w[2] : "") + " on " + w[1]); return; }
                break;
            case "key":
                Input.Press((KeyCode)Convert(w[1], typeof(KeyCode)));
                break;
            case "wait":
                // Seconds become frames by dividing by Engine.Step and rounding. For example, with
                // a 0.5 step, 1.2 s gives round(2.4) = 2 frames. Math.Round rounds halves to even.
                int frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.Step);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
                // Returns after its own frames, skipping the single frame below; a quit during the
                // wait ends it early.
                return;
            case "show":
                // Show returns without a frame, so inspecting never advances the game.
                Say(go == null ? ShowAll() : Show(go));
                return;
            case "as":
                Say(Other(w));
                break;
            default:
                Say("commands: click OBJ | call OBJ METHOD [ARGS] | type OBJ TEXT | set OBJ MEMBER VALUE | key KEY | wait SECONDS | show [OBJ] | as PLAYER create ROOM | as PLAYER join ROOM | as PLAYER leave | as PLAYER rpc OBJ METHOD [ARGS] | as PLAYER instantiate PREFAB X,Y | as PLAYER loadlevel LEVEL");
                return;
        }
        // Reached by click (including a disabled one), call, type, set, key and as; failures that
        // return skip it.
        Engine.Flush();
        Engine.Frame();
    }

    /// <summary>
    /// w[1] is the player, w[2] the action and later words its arguments; each branch checks its
    /// own word count.
    /// </summary>
    static string Other(List<string> w)
    {
        if (w.Count < 3) return "usage: as PLAYER create|join ROOM, as PLAYER leave, as PLAYER rpc OBJ METHOD [ARGS], as PLAYER instantiate PREFAB X,Y, as PLAYER loadlevel LEVEL";
        switch (w[2])
        {
            case "create": return w.Count > 3 ? PhotonCloud.CreateRoom(w[1], w[3]) : "which room?";
            case "join": return w.Count > 3 ? PhotonCloud.JoinRoom(w[1], w[3]) : "which room?";
            case "leave": return PhotonCloud.LeaveRoom(w[1]);
            // RPC arguments pass on as raw strings, without the conversion that call applies.
            case "rpc": return w.Count > 4 ? PhotonCloud.RPC(w[1], w[3], w[4], w.Skip(5).Cast<object>().ToArray()) : "usage: as PLAYER rpc OBJ METHOD [ARGS]";
            // Requires a comma in the position so at least x and y parse; z defaults to 0.
            case "instantiate": return w.Count > 4 && w[4].Contains(",") ? PhotonCloud.Instantiate(w[1], w[3], (Vector3)Convert(w[4], typeof(Vector3))) : "usage: as PLAYER instantiate PREFAB X,Y";
            case "loadlevel": return w.Count > 3 ? PhotonCloud.LoadLevel(w[1], w[3]) : "which level?";
        }
        return "unknown: " + w[2];
    }

    /// <summary>
    /// Components are tried in order. Within each, a public instance field wins over a property; a
    /// read-only property is passed over and the search moves on to the next component.
    /// </summary>
    static bool Set(GameObject go, string member, string value)
    {
        foreach (var c in go.Components)
        {
            var field = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
            if (field != null) { field.SetValue(c, Convert(value, field.FieldType)); return true; }
            var property = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.CanWrite) { property.SetValue(c, Convert(value, property.PropertyType)); return true; }
        }
        return false;
    }

    static string Value(object v)
    {
        // Objects print by name, or as null when they compare equal to null.
        if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
        // Tested before IEnumerable, because a string is enumerable and would otherwise print as a
        // list of characters. Newlines are escaped to keep one line per component.
        if (v is string s) return "\"" + s.Replace("\n", "\\n") + "\"";
        // Collections print their items recursively in brackets, e.g. [a, b].
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]";
        return v == null ? "null" : System.Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    /// <summary>One object's state: place, tag and each component's public fields.</summary>
    public static string Show(GameObject go)
    {
        var text = new StringBuilder();
        // The state is active in the hierarchy, self-active under an inactive parent, or inactive
        // itself. The angle is the z rotation rounded to one decimal.
        text.AppendLine(go.name + (go.activeInHierarchy ? " (active)" : go.activeSelf ? " (hidden by parent)" : " (hidden)") +
            " tag=" + go.tag + " position=" + go.transform.position + " angle=" + Math.Round(go.transform.eulerAngles.z, 1));
        // Transform is skipped because its position is already in the header.
        foreach (var c in go.Components.Where(c => !(c is Transform)))
        {
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "gameObject" && f.Name != "name");
            text.AppendLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + "=" + Value(f.GetValue(c)))));
        }
        // Drops the final newline.
        return text.ToString().TrimEnd();
    }

    /// <summary>The active objects as a tree, with label texts; runs of one name are counted.</summary>
    public static string ShowAll()
    {
        var text = new StringBuilder();
        // Starts from self-active root objects; inactive roots and their subtrees are left out, as
        // are inactive children further down.
        Tree(Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList(), 0, text);
        return text.ToString().TrimEnd();
    }

    static void Tree(List<GameObject> level, int depth, StringBuilder text)
    {
        for (int i = 0; i < level.Count; i++)
        {
            var go = level[i];
            int same = 1;
            while (i + same < level.Count && level[i + same].name == go.name && go.GetComponentInChildren<UILabel>() == null && go.GetComponent<Health>() == null) same++;
            var line = new string(' ', depth * 2) + go.name + (same > 1 ? " x" + same : "");
            var label = go.GetComponent<UILabel>();
            if (label != null && label.text != "") line += " \"" + label.text.Replace("\n", "\\n") + "\"";
            var button = go.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) line += " (disabled)";
            var sprite = go.GetComponent<UI2DSprite>();
            // A sprite is shown only when it has an image or a colour other than white.
            if (sprite != null && (sprite.sprite2D != null || sprite.color != Color.white)) line += " [" + (sprite.sprite2D != null ? sprite.sprite2D.name + " " : "") + sprite.color + "]";
            var health = go.GetComponent<Health>();
            // Position shows for anything with Health, Rigidbody or Cannon; health, with
            // ownership, shows only when there is a Health.
            if (health != null || go.GetComponent<Rigidbody>() != null || go.GetComponent<Cannon>() != null)
                line += " at " + go.transform.position + (health != null ? " health " + health.TotalHealth + (health.IsOwner ? " owned" : "") : "");
            text.AppendLine(line);
            // Children are listed only for a single object; a collapsed run shows none of its
            // members' children.
            if (same == 1) Tree(go.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c.activeSelf).ToList(), depth + 1, text);
            // Skips the rest of the run just counted.
            i += same - 1;
        }
    }
}
