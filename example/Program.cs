/*
 * Drives the scene from the console. It builds the scene, loads and runs the engine, and prints
 * the tree of active objects. Then each input line is applied as clicks, followed by 90 more
 * engine steps and a fresh print. Each click is resolved by reflection, first against the named
 * GameObject and then against each of its components. Text arguments are converted to the field or
 * parameter types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: starts the scene, prints the screen, then reads clicks, one a line:
/// "object method [arguments]" calls a public method of the named object or of a component on it;
/// "object field value" sets a public field, as the scene or the rest of the game would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        Engine.Load();
        Engine.Run(60);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                // Clicks on one line, split by ';', come in the same frame.
                foreach (string[] words in line.Split(';').Select(c => c.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 1))
                    Click(words[0], words[1], words.Skip(2).ToArray());
                // The engine runs once, after every click on the line, so all of them land before
                // any step.
                Engine.Run(90);
            }
            catch (Exception e)
            {
                // Reflection wraps a thrown exception in an inner one, so the inner message is the
                // useful one; failed conversions land here too.
                Console.WriteLine("Failed: " + (e.InnerException ?? e).Message);
            }
            Print();
        }
    }

    public static void Click(string objectName, string method, string[] arguments)
    {
        GameObject target = GameScene.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("No object " + objectName);
            return;
        }
        // The object itself is tried first, then its components in order, and the first part that
        // matches ends the click.
        foreach (object part in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            MethodInfo m = part.GetType().GetMethods().FirstOrDefault(x => x.Name == method
                && x.GetParameters().Count(p => !p.IsOut) >= arguments.Length);
            FieldInfo field = part.GetType().GetField(method);
            // On the same part, a field wins over a same-named method, but only with exactly one
            // argument.
            if (field != null && arguments.Length == 1)
            {
                field.SetValue(part, Convert(arguments[0], field.FieldType));
                return;
            }
            if (m == null)
                continue;
            int next = 0;
            // Out parameters get null and the text arguments fill the others in order; for
            // example, (int a, int b = 5) with "3" gives [3, 5].
            object[] values = m.GetParameters().Select(p => p.IsOut ? null
                : next < arguments.Length ? Convert(arguments[next++], p.ParameterType) : p.DefaultValue).ToArray();
            object result = m.Invoke(part, values);
            if (result != null)
                Console.WriteLine("Returned " + ((result as UnityEngine.Object)?.name ?? result));
            return;
        }
        Console.WriteLine("No method or field " + method + " on " + objectName);
    }

    /// <summary>
    /// A component or object by its object's name, a class as Field=value,Field=value, else the
    /// value itself.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(GameObject))
            return GameScene.Find(text);
        if (typeof(Component).IsAssignableFrom(type))
            return GameScene.Find(text).GetComponents<Component>().First(type.IsInstanceOfType);
        if (type.IsEnum)
            return Enum.Parse(type, text);
        // "A=1,B=2" makes a new instance and sets field A from "1" and B from "2", each converted
        // by recursion.
        if (type.IsClass && type != typeof(string))
        {
            object value = Activator.CreateInstance(type);
            foreach (string[] pair in text.Split(',').Select(p => p.Split('=')))
            {
                FieldInfo field = type.GetField(pair[0]);
                field.SetValue(value, Convert(pair[1], field.FieldType));
            }
            return value;
        }
        // Invariant culture makes "1.5" parse the same whatever the machine's locale.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each active object by its path, with what it shows.
    /// </summary>
    public static void Print()
    {
        Console.WriteLine("----");
        // Only roots start a walk, and children come through the recursion.
        foreach (GameObject go in Engine.Objects.Where(go => go.transform.parent == null))
            Print(go.transform, "");
    }

    static void Print(Transform t, string path)
    {
        // An inactive object hides its whole subtree from the print.
        if (!t.gameObject.activeSelf)
            return;
        path += t.gameObject.name;
        string shown = string.Concat(t.gameObject.GetComponents<Component>().Select(Show));
        // Scale and x are printed only when they differ from the defaults of 1 and 0.
        if (t.localScale.x != 1)
            shown += " [scale " + t.localScale.x.ToString("0.00") + "]";
        if (t.localPosition.x != 0)
            shown += " [x " + t.localPosition.x + "]";
        Console.WriteLine(path + shown);
        foreach (Transform child in t)
            Print(child, path + "/");
    }

    /// <summary>
    /// The first matching case wins, so a disabled Text or Image shows nothing, and a CanvasGroup
    /// shows only below full alpha.
    /// </summary>
    static string Show(Component c) => c switch
    {
        Text text when text.enabled => " \"" + text.text + "\"",
        Button button => button.interactable ? " [button]" : " [button off]",
        Slider slider => " [slider " + slider.value.ToString("0.##") + "]",
        Image image when image.enabled => " [image" + (image.sprite ? " " + image.sprite.name : "") + " fill " + image.fillAmount.ToString("0.##") + "]",
        AudioSource audio => (audio.isPlaying ? " [playing" : " [stopped") + (audio.mute ? " muted]" : "]"),
        CanvasGroup group when group.alpha < 1 => " [alpha " + group.alpha.ToString("0.##") + "]",
        _ => "",
    };
}
