// The host: starts the web service stand-in, builds the Main scene, then runs one frame for every
// typed command (wait runs as many as its seconds take) and prints the screen on show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameService;
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Presentation.Model.GameStage;
using MagicArrow.Presentation.View.GameStage;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. All game state lives in the static Engine, so the
/// constructor resets it and points its output at the same writer the host prints to. The only
/// thing the host owns is the web service, which Dispose stops.
/// </summary>
public sealed class Host : IDisposable
{
    /// <summary>
    /// Animator bool parameters that Describe checks on each visible object. Only those reading
    /// true are listed, so a parameter not named here is never printed.
    /// </summary>
    private static readonly string[] AnimatorStates = { "LightOffOn", "Selected", "CloseModal", "ShowBonus", "ShowTrap", "ShowTrapBonus", "HidePoints", "SelectItem", "StartPlay" };
    /// <summary>
    /// ShowBoard indexes this map directly with each tile's type, so every type that can be on the
    /// board needs an entry. Board cells are printed three characters wide around these single
    /// symbols.
    /// </summary>
    private static readonly Dictionary<Tile.TileType, string> Symbols = new Dictionary<Tile.TileType, string>
    {
        { Tile.TileType.Up, "↑" }, { Tile.TileType.UpRight, "↗" }, { Tile.TileType.Right, "→" }, { Tile.TileType.DownRight, "↘" },
        { Tile.TileType.Down, "↓" }, { Tile.TileType.DownLeft, "↙" }, { Tile.TileType.Left, "←" }, { Tile.TileType.UpLeft, "↖" },
        { Tile.TileType.BonusTarget, "B" }, { Tile.TileType.Bomba, "X" }
    };

    /// <summary>
    /// Started in the constructor. The address its Start call returns is published in
    /// MAGICARROW_API_URL before any scene is registered or loaded.
    /// </summary>
    private readonly GameWebService service = new GameWebService();
    private readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        // The reset comes first so that the output, the scenes and the first scene load all land
        // on a fresh engine.
        Engine.Reset();
        Engine.Out = output;
        // An unset or empty MAGICARROW_SERVICE_FILE falls back to service.json under
        // Application.persistentDataPath.
        string serviceFile = Environment.GetEnvironmentVariable("MAGICARROW_SERVICE_FILE");
        if (string.IsNullOrEmpty(serviceFile))
            serviceFile = Path.Combine(Application.persistentDataPath, "service.json");
        Environment.SetEnvironmentVariable("MAGICARROW_API_URL", service.Start(serviceFile));
        Scenes.Register();
        // The home scene is loaded and one frame is stepped, so the objects are built before the
        // first command arrives.
        Engine.LoadScene(GlobalSettings.SceneHomeName);
        Engine.Step();
    }

    public void Dispose()
    {
        service.Dispose();
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        // The split stops at three words, so the third word keeps its inner spaces. For example,
        // "type inputNickName Big Bob" gives command "type", name "inputNickName" and argument
        // "Big Bob".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        string argument = words.Length > 2 ? words[2] : "";
        switch (command)
        {
            case "":
                return true;
            case "show":
                Show();
                return true;
            case "quit":
                return false;
            case "wait":
                // The seconds come in the name slot and are parsed with the invariant culture, so
                // "0.5" means half a second on any machine. A non-number throws FormatException.
                // This case returns straight away and skips the extra Step below.
                Engine.Run(float.Parse(name, CultureInfo.InvariantCulture));
                return !Engine.QuitRequested;
            case "click":
                Use<Button>(name, button => button.Click());
                break;
            case "type":
                Use<InputField>(name, input => input.text = argument);
                break;
            case "toggle":
                Use<Toggle>(name, toggle => toggle.isOn = !toggle.isOn);
                break;
            case "slide":
                Use<Slider>(name, slider => slider.value = float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "tap":
                // Both numbers are parsed with int.Parse, so "tap 2" with no column throws on the
                // empty argument.
                Tap(int.Parse(name), int.Parse(argument));
                break;
            case "event":
                AnimationEvent(name, argument);
                break;
            // An unknown command only prints the list and returns true without running a frame.
            default:
                output.WriteLine("[host] commands: show, click NAME, type NAME TEXT, toggle NAME, slide NAME VALUE, tap ROW COL, wait SECONDS, event NAME METHOD, quit");
                return true;
        }
        // One frame runs after every widget, tap or event command, even when Use or AnimationEvent
        // found nothing and only printed a message.
        Engine.Step();
        if (Engine.QuitRequested)
            output.WriteLine("[quit]");
        return !Engine.QuitRequested;
    }

    /// <summary>Active objects, parents before children, in the order they were made.</summary>
    private static IEnumerable<GameObject> Visible()
    {
        // The list is built in full, so Show can enumerate it again and count names in it.
        var found = new List<GameObject>();
        foreach (GameObject root in Engine.Roots())
            Collect(root, found);
        return found;
    }

    private static void Collect(GameObject go, List<GameObject> found)
    {
        // The test is activeSelf, but the recursion stops at the first inactive object, so
        // anything under an inactive parent is left out as well.
        if (!go.activeSelf)
            return;
        found.Add(go);
        for (int i = 0; i < go.transform.childCount; i++)
            Collect(go.transform.GetChild(i).gameObject, found);
    }

    /// <summary>NAME, or NAME#N for the Nth visible object of that name.</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // With "ButtonLevel#3", parts is ["ButtonLevel", "3"] and index is 2, so the first two
        // visible matches are skipped and the third is returned. A plain name uses index 0. Null
        // comes back when there are fewer matches, and a non-numeric suffix throws.
        int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return Visible().Where(o => o.name == parts[0]).Skip(index).FirstOrDefault();
    }

    private void Use<T>(string name, Action<T> use) where T : Selectable
    {
        // A name that matches nothing and an object without a T component both end up as null
        // here.
        T widget = Find(name)?.GetComponent<T>();
        if (widget == null)
            output.WriteLine("[host] no visible " + typeof(T).Name.ToLowerInvariant() + " " + name);
        else if (!widget.IsInteractable())
            output.WriteLine("[host] " + name + " can't be used now");
        else
            use(widget);
    }

    /// <summary>A touch on the centre of a board cell; row 0 is the bottom row.</summary>
    private void Tap(int row, int col)
    {
        GameObject board = GameObject.Find("PanelBody");
        if (board == null)
        {
            output.WriteLine("[host] no board");
            return;
        }
        // The column becomes the x offset and the row the y offset from the board's position, so a
        // larger row is higher on screen. The main camera turns the world point into screen
        // coordinates for the fed touch.
        Vector3 cell = board.transform.position + new Vector3(GameStageModel.ReturnPositionWithScale(col), GameStageModel.ReturnPositionWithScale(row));
        UnityEngine.Input.Feed(Camera.main.WorldToScreenPoint(cell));
    }

    /// <summary>Calls the method on the object's scripts, as an animation clip's event would.</summary>
    private void AnimationEvent(string name, string method)
    {
        GameObject target = Find(name);
        // GetComponentsInChildren(true) also returns scripts on inactive children, and the filter
        // then keeps only the scripts on the target itself. A missing target gives an empty list,
        // which leads to the message below.
        var behaviours = target == null ? new List<MonoBehaviour>() : target.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject == target).ToList();
        // GetMethod with Type.EmptyTypes and the default binding finds only public methods that
        // take no parameters. Every script on the object that has one is called, in the order the
        // components came back.
        var calls = behaviours.Select(b => new { b, m = b.GetType().GetMethod(method, Type.EmptyTypes) }).Where(c => c.m != null).ToList();
        if (calls.Count == 0)
            output.WriteLine("[host] no method " + method + " on " + name);
        foreach (var call in calls)
            call.m.Invoke(call.b, null);
    }

    private void Show()
    {
        output.WriteLine("scene " + Engine.ActiveScene);
        List<GameObject> visible = Visible().ToList();
        var seen = new Dictionary<string, int>();
        foreach (GameObject go in visible)
        {
            // seen counts how many objects of this name have been printed so far. Combined with
            // the count below, a name that occurs twice prints as Text#1 and Text#2, in the same
            // Visible order Find uses, so a printed label can be typed back as a command name.
            seen[go.name] = seen.TryGetValue(go.name, out int count) ? count + 1 : 1;
            string label = visible.Count(o => o.name == go.name) > 1 ? go.name + "#" + seen[go.name] : go.name;
            foreach (string line in Describe(go, label))
                output.WriteLine("  " + line);
        }
        ShowBoard();
    }

    private static IEnumerable<string> Describe(GameObject go, string label)
    {
        GameObject parent = go.transform.parent?.gameObject;
        Text text = go.GetComponent<Text>();
        // The caption of a button or the text of an input field is left out here. The button line
        // prints it as its caption and the input line prints the field's text.
        bool isLabel = parent != null && (parent.GetComponent<Button>() != null || parent.GetComponent<InputField>() != null);
        if (text != null && text.text != "" && !isLabel)
            yield return string.Format("text {0}: {1}", label, text.text.Replace("\n", " / "));

        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // The caption is the first active Text below the button, not counting one on the
            // button itself. MakeButton names this label "Text".
            Text caption = go.GetComponentsInChildren<Text>(false).FirstOrDefault(t => t.gameObject != go);
            yield return string.Format("button {0}{1}{2}", label, caption == null ? "" : " \"" + caption.text + "\"", Usable(button));
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            yield return string.Format("toggle {0} {1}{2}", label, toggle.isOn ? "on" : "off", Usable(toggle));
        Slider slider = go.GetComponent<Slider>();
        // The invariant culture and two decimals print 0.5 as "0.50", which the slide command
        // parses back.
        if (slider != null)
            yield return string.Format(CultureInfo.InvariantCulture, "slider {0} {1:0.00}{2}", label, slider.value, Usable(slider));
        InputField input = go.GetComponent<InputField>();
        if (input != null)
            yield return string.Format("input {0}: {1}", label, input.text);
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            yield return string.Format("image {0} ({1})", label, image.sprite.name);
        Animator animator = go.GetComponent<Animator>();
        string[] states = animator == null ? new string[0] : AnimatorStates.Where(animator.GetBool).ToArray();
        // Tiles are skipped because ShowBoard shows their Selected state as brackets.
        if (states.Length > 0 && go.GetComponent<Tile>() == null)
            yield return string.Format("animator {0}: {1}", label, string.Join(", ", states));
    }

    private static string Usable(Selectable widget)
    {
        return widget.IsInteractable() ? "" : " (disabled)";
    }

    /// <summary>The board as a grid of tile types, top row first; [ ] marks the selected tile.</summary>
    private void ShowBoard()
    {
        GameObject board = GameObject.Find("PanelBody");
        // The level comes from the first visible GameStageView. Outside the game stage, or when no
        // placed tiles remain, nothing is printed.
        Level level = Visible().Select(o => o.GetComponent<GameStageView>()).FirstOrDefault(v => v != null)?.LevelSettings;
        // Only active tiles under PanelBody are kept, and of those only ones not flagged destroied
        // and with a boardPosition.
        Tile[] tiles = board == null ? new Tile[0] : board.GetComponentsInChildren<Tile>(false).Where(t => !t.destroied && t.boardPosition != null).ToArray();
        if (level == null || tiles.Length == 0)
            return;
        output.WriteLine("  board (tap ROW COL; B bonus, X trap):");
        // Rows run from Linhas - 1 down to 0, so row 0 is printed last, at the bottom, which
        // matches Tap. With three columns a row could read "    2  ↑ [→] . ", where [→] is
        // selected and "." is an empty cell.
        for (int row = level.Linhas - 1; row >= 0; row--)
        {
            string line = string.Format("  {0,3} ", row);
            for (int col = 0; col < level.Colunas; col++)
            {
                Tile tile = tiles.FirstOrDefault(t => t.boardPosition.row == row && t.boardPosition.col == col);
                bool selected = tile != null && tile.GetComponent<Animator>().GetBool("Selected");
                line += tile == null ? " . " : (selected ? "[" : " ") + Symbols[tile.tileType] + (selected ? "]" : " ");
            }
            output.WriteLine(line);
        }
        // The row prefix "  {0,3} " is six characters, so the footer starts with six spaces. Each
        // footer entry is three characters wide like each cell, so column numbers sit under the
        // symbols.
        output.WriteLine("      " + string.Concat(Enumerable.Range(0, level.Colunas).Select(c => string.Format("{0,2} ", c))));
    }
}
