// The renderer and input stand-in: a command, then the frames run until the game waits, then the screen is printed
// (the active texts, sliders and buttons, disabled ones marked, under the window they belong to).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

static class GameConsole
{
    /// <summary>
    /// Run returns this text for any first word it has no case for, an empty line included, so the
    /// reply lists the commands instead of an error.
    /// </summary>
    public const string Help = "commands: click NAME | type NAME TEXT | slide NAME VALUE | swipe DX DY | turn NAME X | land NAME | fly NAME OBJECT | wait SECONDS | quit";

    /// <summary>
    /// Set by the quit command and by the Application.quitting handler that Start attaches; once
    /// true, Execute skips Frames.Settle and prints no screen.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// One line of the screen: group is the window from GroupOf, name comes from NameOf, and
    /// component is the Text, Slider or Button the line was made for.
    /// </summary>
    class Item
    {
        public string group;
        public string name;
        public Component component;
        /// <summary>
        /// Stays empty for a button with no enabled Text below it; Walk fills a button's label from
        /// those texts in tree order.
        /// </summary>
        public string label = "";
    }

    /// <summary>
    /// Registers the scenes and loads scene 0; prints the loading bar every five percent until the game waits.
    /// </summary>
    public static string Start(TextWriter log)
    {
        Scenes.Register();
        // Attached before the first frame runs, so a quit raised while the scene is still loading
        // is seen as well.
        Application.quitting += () => quit = true;
        Application.LoadLevel(0);
        Text bar = null;
        // The last line written, so a percentage is logged once even when several frames show it.
        string shown = "";
        do
        {
            Frames.Run(Frames.deltaTime);
            // A bar's last text is read even when its scene has just gone.
            foreach (Text text in new[] { bar, Scenes.loadingText })
                if ((object)text != null && text.text != shown && (text.text.EndsWith("0%") || text.text.EndsWith("5%")) && log != null)
                    log.WriteLine(shown = text.text);
            // Taken after the check, so the next frame still reads this frame's bar even if
            // Scenes.loadingText has moved on.
            bar = Scenes.loadingText;
        }
        while (Frames.busy);
        return Screen();
    }

    public static string Execute(string line)
    {
        // At most three parts, so the third keeps its inner spaces: "type Name hello world" gives
        // "type", "Name" and "hello world". An empty line gives no words, which Run answers with
        // Help.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string error = null;
        try
        {
            error = Run(words);
        }
        catch (Exception e)
        {
            // Any failure, such as a name Pick cannot resolve or a bad number, becomes the reply's
            // first line; an exception wrapped by a reflected call is replaced by the one it
            // wraps, so that one's own message shows.
            error = (e is TargetInvocationException ? e.InnerException : e).Message;
        }
        if (!quit)
            Frames.Settle();
        // The error line comes first, then the screen; after quit the reply is only the error, or
        // an empty string.
        return (error == null ? "" : error + Environment.NewLine) + (quit ? "" : Screen());
    }

    static string Run(string[] words)
    {
        // Missing words become "", so "click" alone fails in Pick with "nothing active is called
        // ".
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        switch (command)
        {
            case "click":
                Item item = Find<Button>(argument);
                // A disabled button answers with a message and its onClick is not invoked.
                if (!((Button)item.component).interactable)
                    return argument + " is disabled";
                ((Button)item.component).onClick.Invoke();
                return null;
            case "type":
                ((Text)Find<Text>(argument).component).text = rest;
                return null;
            case "slide":
                ((Slider)Find<Slider>(argument).component).value = Number(rest);
                return null;
            case "swipe":
                // rest is the whole remainder, so "swipe 10 20 30" passes "20 30" to Number and
                // fails with a format error.
                Swipe(new Vector2(Number(argument), Number(rest)));
                return null;
            case "turn":
                Transform card = Body(argument);
                Vector3 angles = card.eulerAngles;
                // Only the x angle is replaced; y and z are kept from the current rotation.
                // Screen's 3D list prints that x angle, rounded.
                card.rotation = Quaternion.Euler(Number(rest), angles.y, angles.z);
                return null;
            case "land":
                // Needs exactly one object named Floor besides the named body; Pick throws
                // otherwise.
                Physics.Collide(Body(argument).gameObject, Body("Floor").gameObject);
                return null;
            case "fly":
                Body(argument).position = Body(rest).position;
                return null;
            case "wait":
                Frames.Run(Number(argument));
                return null;
            case "quit":
                quit = true;
                return null;
            default:
                return Help;
        }
    }

    static float Number(string text)
    {
        // Invariant culture, so "0.5" reads as a half whatever the machine's locale; empty or
        // non-numeric text throws.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A touch down, two moves and a lift, one frame each, as a finger would give them.
    /// </summary>
    static void Swipe(Vector2 delta)
    {
        var start = new Vector2(640, 360);
        var phases = new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended };
        for (int i = 0; i < phases.Length; i++)
        {
            // The position goes start, start + delta/3, start + 2·delta/3, start + delta; with
            // delta (300, 0) x is 640, 740, 840, 940. deltaPosition is zero on Began and delta/3
            // on the three later phases, so those add up to delta.
            Input.touches = new[] { new Touch { phase = phases[i], position = start + delta * (i / 3f), deltaPosition = i == 0 ? Vector2.zero : delta / 3f, deltaTime = Frames.deltaTime } };
            Frames.Run(Frames.deltaTime);
        }
        // Cleared so that later frames see no finger.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// NAME, Group/NAME, or either with #N for the Nth of several.
    /// </summary>
    static Item Find<T>(string key) where T : Component
    {
        List<Item> items = Collect().Where(x => x.component is T && Matches(x.group, x.name, key)).ToList();
        List<string> groups = items.Select(x => x.group + "/" + x.name).Distinct().ToList();
        // A bare name found in two windows is refused: "Close" in ShopWindow and InventoryWindow
        // gives "which one: ShopWindow/Close, InventoryWindow/Close?". A Group/NAME key skips
        // this, so only duplicates inside one window reach Pick.
        if (groups.Count > 1 && !key.Contains("/"))
            throw new ArgumentException("which one: " + string.Join(", ", groups) + "?");
        return Pick(items, key);
    }

    /// <summary>
    /// An object of the scene by NAME, Group/NAME, #N.
    /// </summary>
    static Transform Body(string key)
    {
        // Searches every Transform that FindObjectsOfType returns, not only the windows Collect
        // walks, with the same group and name rules.
        return Pick(UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => Matches(GroupOf(x.gameObject), NameOf(x), key)).ToList(), key);
    }

    static bool Matches(string group, string name, string key)
    {
        string wanted = key.Split('#')[0];
        int slash = wanted.LastIndexOf('/');
        // "ShopWindow/Close#2" leaves wanted "ShopWindow/Close", so the name must be "Close" and
        // the group "ShopWindow"; with no slash, slash is -1, the whole key is the name and any
        // group matches.
        return name == wanted.Substring(slash + 1) && (slash < 0 || group == wanted.Substring(0, slash));
    }

    static T Pick<T>(List<T> matches, string key)
    {
        string[] parts = key.Split('#');
        if (matches.Count == 0)
            throw new ArgumentException("nothing active is called " + key);
        if (parts.Length > 1)
        {
            // #N counts from 1 in list order, for Find the same order Screen numbers in; a
            // non-numeric N throws a format error, and "X#4" among three matches gives "there are
            // 3 of X".
            int index = int.Parse(parts[1]);
            if (index < 1 || index > matches.Count)
                throw new ArgumentException("there are " + matches.Count + " of " + parts[0]);
            return matches[index - 1];
        }
        // Without #N several matches are an error: three of them give "add #1 to #3".
        if (matches.Count > 1)
            throw new ArgumentException(matches.Count + " are called " + key + "; add #1 to #" + matches.Count);
        return matches[0];
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        string group = null;
        var counts = new Dictionary<string, int>();
        List<Item> items = Collect();
        foreach (Item item in items)
        {
            // Checked before the header, so a group holding only empty texts gets no header.
            if (item.component is Text && item.label == "")
                continue;
            // A header is written whenever the group differs from the previous item's, so one
            // window can get a second header if its items are not consecutive.
            if (item.group != group)
                text.AppendLine("== " + (group = item.group) + " ==");
            if (item.component is Text)
            {
                text.AppendLine(item.name + ": " + item.label);
                continue;
            }
            string key = item.group + "/" + item.name;
            // Two Close buttons in ShopWindow give count 2 and, through counts, index 1 then 2:
            // [Close#1] and [Close#2]; a single one stays [Close].
            int count = items.Count(x => x.group + "/" + x.name == key && x.component.GetType() == item.component.GetType());
            int index = counts[key] = counts.TryGetValue(key, out index) ? index + 1 : 1;
            string name = item.name + (count > 1 ? "#" + index : "");
            if (item.component is Slider)
                text.AppendLine("<" + name + "> " + item.label);
            else
                text.AppendLine("[" + name + "]" + (item.label == "" ? "" : " " + item.label) + (((Button)item.component).interactable ? "" : " (disabled)"));
        }
        // The bodies the camera sees (the cards), with how far each is laid over about its x axis.
        MeshRenderer[] bodies = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();
        if (bodies.Length > 0)
            text.AppendLine("== 3D ==");
        for (int i = 0; i < bodies.Length; i++)
            text.AppendLine(NameOf(bodies[i].transform) + "#" + (i + 1) + " " + Mathf.RoundToInt(bodies[i].transform.eulerAngles.x) + "°");
        return text.ToString();
    }

    static List<Item> Collect()
    {
        var items = new List<Item>();
        foreach (GameObject root in Scenes.screens)
            if (root != null)
                Walk(root.transform, null, items);
        return items;
    }

    static void Walk(Transform node, Item button, List<Item> items)
    {
        // An inactive object hides its whole subtree from the screen and from Find.
        if (!node.gameObject.activeInHierarchy)
            return;
        var text = node.GetComponent<Text>();
        if (text != null && text.enabled)
        {
            // An enabled text under a button joins that button's label, texts "Buy" then "100"
            // giving "Buy 100", instead of getting its own line.
            if (button != null)
                button.label = (button.label + " " + text.text).Trim();
            else
                items.Add(new Item { group = GroupOf(node.gameObject), name = NameOf(node), component = text, label = text.text ?? "" });
        }
        var slider = node.GetComponent<Slider>();
        if (slider != null)
            items.Add(new Item { group = GroupOf(node.gameObject), name = NameOf(node), component = slider, label = slider.value + " (" + slider.minValue + ".." + slider.maxValue + ")" });
        var clickable = node.GetComponent<Button>();
        // A disabled Button is not listed, and its texts fall to the outer button or stand alone;
        // a nested button takes over the labels for its own subtree only.
        if (clickable != null && clickable.enabled)
            items.Add(button = new Item { group = GroupOf(node.gameObject), name = NameOf(node), component = clickable });
        // Children in index order, which fixes the screen's order and the #N numbering.
        for (int i = 0; i < node.childCount; i++)
            Walk(node.GetChild(i), button, items);
    }

    /// <summary>
    /// A copy goes by the name of what it was copied from.
    /// </summary>
    static string NameOf(Transform node)
    {
        // Removes every "(Clone)" in the name, not only a trailing one.
        return node.name.Replace("(Clone)", "");
    }

    /// <summary>
    /// The window an object belongs to, else the nearest object with one of the game's scripts, else its root.
    /// </summary>
    static string GroupOf(GameObject go)
    {
        Transform owner = null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            // The nearest window wins as soon as it is met, even if a script object was already
            // found below it.
            if (t.GetComponent<BaseWindow>() != null)
                return NameOf(t);
            // Only the lowest object, the start included, with a script from the assembly that
            // defines General is kept.
            if (owner == null && t.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == typeof(General).Assembly))
                owner = t;
        }
        return NameOf(owner ?? go.transform.root);
    }
}
