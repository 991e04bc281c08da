// The start: loads the scene, opens UIStartGame as the first scene does, then reads commands from standard
// input (see README.md) and runs the player loop.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each input line is split on spaces and run as one command, and Host.Flush runs after every
    /// line that was run, whether it succeeded or failed. A failing command prints its message and
    /// the loop goes on.
    /// </summary>
    public static void Main()
    {
        Scene.Load();
        UIStartGame.Show();
        string line;
        // The loop ends on end of input, on a line that trims to quit, or once Host.QuitRequested
        // is set. QuitRequested is checked before each read.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped entirely, without a
            // flush.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Calls made through MethodInfo.Invoke wrap what the method threw in a
                // TargetInvocationException, so the inner exception's message is printed instead.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
            Host.Flush();
        }
    }

    /// <summary>
    /// Parses words[index] as an invariant-culture float, or returns otherwise when the command is
    /// too short; a malformed number throws and Main prints it. Example: "press 100" gives
    /// Press(100, 640).
    /// </summary>
    static float Number(string[] words, int index, float otherwise) =>
        words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : otherwise;

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Host.Run(Number(words, 1, 1)); break;
            // press and release default to 360, 640, half of the 720 by 1280 screen the camera
            // maps from, and each steps one frame after the input.
            case "press": Host.Press(Number(words, 1, 360), Number(words, 2, 640)); Host.Frame(); break;
            case "release": Host.Release(Number(words, 1, 360), Number(words, 2, 640)); Host.Frame(); break;
            // The key name must match a KeyCode member exactly, case included; Enum.Parse throws
            // otherwise.
            case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); Host.Frame(); break;
            case "call": Call(words[1], words.Skip(2).ToArray()); break;
            // Sets the world position directly with z 0; missing coordinates default to 0.
            case "move": Find(words[1]).transform.position = new Vector3(Number(words, 2, 0), Number(words, 3, 0)); break;
            case "trigger": Host.Trigger(Find(words[1]).gameObject, Other(words[2])); break;
            case "collide": Host.Collide(Find(words[1]).gameObject, Other(words[2])); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>
    /// The game's assembly is searched first, then UnityEngine.name and UnityEngine.UI.name, so a
    /// game type shadows an engine type of the same name; for example, Text resolves to
    /// UnityEngine.UI.Text unless the game defines a Text.
    /// </summary>
    static Type GameType(string name) =>
        typeof(GameRemote).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name)
        ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + name) ?? throw new ArgumentException("no type " + name);

    // Type or Type#n: the n-th live component of that type.
    static Component Find(string spec)
    {
        var parts = spec.Split('#');
        var found = Host.Components(GameType(parts[0]));
        // Example: StickmanController#1 gives the second live StickmanController, and a spec with
        // no # gives index 0; an index at or past the live count throws.
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        return index < found.Count ? found[index] : throw new ArgumentException("no live " + spec);
    }

    /// <summary>
    /// A spec starting with an uppercase letter is treated as a component spec for Find; anything
    /// else is a tag, such as path_destroy.
    /// </summary>
    static GameObject Other(string spec) =>
        char.IsUpper(spec[0]) ? Find(spec).gameObject : GameObject.FindGameObjectWithTag(spec) ?? throw new ArgumentException("nothing tagged " + spec);

    // A click: the public method of the component, or a static method, with its arguments converted.
    static void Call(string spec, string[] args)
    {
        // Splits at the last dot, so "Type#n.Method" keeps the #n in typeSpec; a spec with no dot
        // gives -1, and Substring throws.
        int dot = spec.LastIndexOf('.');
        string typeSpec = spec.Substring(0, dot), name = spec.Substring(dot + 1);
        var type = GameType(typeSpec.Split('#')[0]);
        if (type == typeof(SDKManager) && name.StartsWith("Pay"))
            throw new ArgumentException("the billing answer comes from the billing stand-in only");
        // Takes the first public instance or static method, inherited ones included, with that
        // name whose required parameters number at most the arguments given and whose total
        // parameters number at least that; among overloads, the order GetMethods returns decides.
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
            ?? throw new ArgumentException("no method " + spec);
        // Parameters past the given arguments take their declared defaults. Enums parse by member
        // name, and everything else goes through Convert.ChangeType with invariant culture, so "2"
        // becomes an int 2 and "True" a bool true.
        var values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // A static method needs no live instance, so Find is not called for it.
        var target = method.IsStatic ? null : Find(typeSpec);
        // A target whose own object holds a Button that is not interactable refuses the call, as
        // the button would refuse a tap.
        if (target != null && target.GetComponent<Button>() is Button button && !button.interactable)
            throw new ArgumentException(target.name + " is off: it takes no click");
        method.Invoke(target, values);
    }

    // What a player sees: the open screens with their texts, pictures, fills and buttons, the game's state, then
    // what the camera sees: each drawn or animated object in the world, and the effects shown.
    public static void Show()
    {
        // Dialogs are the live MonoBehaviours whose direct base type is Dialog<T>. Each active
        // descendant is listed only if it has text, a sprite, a fill below 1 or a button.
        foreach (var dialog in Host.Components(typeof(MonoBehaviour)).Where(IsDialog))
        {
            Console.WriteLine("[" + dialog.GetType().Name + "]");
            foreach (var part in Descendants(dialog.transform))
            {
                var text = part.GetComponent<Text>();
                var image = part.GetComponent<Image>();
                var button = part.GetComponent<Button>();
                // A fill is printed only below 1, so a full image shows just its sprite name; the
                // start screen's loading image, built with fill 0, prints "fill 0.00".
                string what = (text != null ? " \"" + text.text + "\"" : "")
                    + (image != null && image.sprite != null ? " " + image.sprite.name : "")
                    + (image != null && image.fillAmount < 1 ? $" fill {image.fillAmount:0.00}" : "")
                    + (button != null ? (button.interactable ? " [button]" : " [button off]") : "");
                if (what != "") Console.WriteLine("  " + part.name + ":" + what);
            }
        }
        var remote = GenericSingleton<GameRemote>.Instance;
        var treasure = GenericSingleton<TreasureManager>.Instance;
        var levels = GenericSingleton<LevelsManager>.Instance;
        // Level indices are stored from 0 and printed from 1, so levelUnlocked 0 prints as "last
        // unlocked level 1".
        Console.WriteLine($"coins {treasure.curCoin} (+{treasure.tempCoin}), boxes {treasure.collectedBox}, last unlocked level {levels.levelUnlocked + 1}, selected level {levels.levelSelecting + 1}, mode {remote.mode}, paused {remote.isPause}, time scale {Time.timeScale:0.0}");
        var player = Host.Components(typeof(StickmanController)).FirstOrDefault();
        if (player != null)
            Console.WriteLine($"player at {player.transform.position}, sprite {player.GetComponent<SpriteRenderer>().sprite?.name}, points {remote.pointCurrent}/{remote.pointComplete}");
        var camera = Camera.main;
        // Reads the camera tagged MainCamera and its Animator, both of which Scene builds; if
        // either were absent, this line would throw, and Main would print the error.
        Console.WriteLine($"camera at {camera.transform.position}, size {camera.orthographicSize:0.00}, animation {camera.GetComponent<Animator>().state ?? "none"}");
        // Each object that holds any live component is visited once. Only objects with a sprite,
        // line, mesh or animator are listed, and the camera and anything inside a dialog are left
        // out, since they are printed above.
        foreach (var thing in Host.Components(typeof(Component)).Select(c => c.gameObject).Distinct())
        {
            var sprite = thing.GetComponent<SpriteRenderer>();
            var line = thing.GetComponent<LineRenderer>();
            var quad = thing.GetComponent<MeshRenderer>();
            var animator = thing.GetComponent<Animator>();
            var body = thing.GetComponent<Rigidbody2D>();
            if (sprite == null && line == null && quad == null && animator == null || thing == camera.gameObject || UnderDialog(thing.transform)) continue;
            string what = (sprite != null ? " sprite " + (sprite.sprite?.name ?? "none")
                    + (sprite.color.a == 0 ? " cleared" : "") + (sprite.flipX || sprite.flipY ? " flipped" : "") : "")
                + (line != null && line.enabled ? $" line {line.positions[0]}-{line.positions[1]}" : "")
                + (quad != null ? $" quad {quad.material?.name} offset {quad.material?.mainTextureOffset}" : "")
                + (animator != null ? " animation " + (animator.state ?? "none") : "")
                + (body != null ? $" velocity {body.velocity} {body.bodyType}" : "");
            Console.WriteLine($"  {thing.name} at {thing.transform.position}:{what}");
        }
        foreach (var effect in Host.Components(typeof(EffectController)))
            Console.WriteLine($"effect {effect.name} at {effect.transform.position}");
    }

    /// <summary>
    /// Walks up through the parents and is true if this object or any ancestor carries a dialog
    /// component.
    /// </summary>
    static bool UnderDialog(Transform part) => part != null && (part.gameObject.GetComponents<Component>().Any(IsDialog) || UnderDialog(part.parent));

    static System.Collections.Generic.IEnumerable<Transform> Descendants(Transform parent)
    {
        // An inactive child is skipped along with its whole subtree, because the recursion happens
        // only after the check.
        for (int i = 0; i < parent.childCount; i++)
        {
            if (!parent.GetChild(i).gameObject.activeSelf) continue;
            yield return parent.GetChild(i);
            foreach (var d in Descendants(parent.GetChild(i))) yield return d;
        }
    }

    /// <summary>
    /// Only the direct base type is checked, so a class deriving from a subclass of Dialog&lt;T&gt;
    /// is not counted as a dialog.
    /// </summary>
    static bool IsDialog(Component c) =>
        c.GetType().BaseType is Type b && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Dialog<>);
}
