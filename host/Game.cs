// Does the Unity player's part for StarSpace: starts the engine stand-in on a data folder and runs
// the commands a player gives (a button click, a PlayerInput event or an inspector edit), one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns text commands into engine work. Start resets the engine's quit flags and time scale,
/// registers the scene builders and loads the main menu; after that, Run handles one line at a
/// time. A line starting with wait advances frames and one starting with show prints the active
/// objects. Any other line reaches a component's method, field or property by type name through
/// reflection, with its words converted to the member's types. An exception from any command is
/// printed, and the next line still runs.
/// </summary>
public static class Game
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static bool Ended => Engine.ended;

    public static void Start(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        // Stores the absolute folder without a trailing slash, so "saves/" and "saves" give the
        // same path.
        Application.persistentDataPath = Path.GetFullPath(dataFolder).TrimEnd('/');
        Engine.quitting = Engine.ended = false;
        Time.timeScale = 1;
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Everything after # is a comment and repeated spaces are dropped: "wait 1.5  # intro"
        // gives wait and 1.5.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || Engine.ended) return;
        try
        {
            // Seconds become frames at 60 a second, rounded: wait 0.5 runs 30 frames, stopping
            // early once the engine ends.
            if (words[0] == "wait")
                for (int i = 0; i < Math.Round(Number(words[1]) * 60) && !Engine.ended; i++) Engine.Frame();
            else if (words[0] == "show")
                Show();
            else
                Act(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            // Reflection wraps a member's exception, so the inner one is printed to name the real
            // error.
            Engine.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
        // A command that asked to quit gets one more frame, which unloads the scene and sets Ended
        // so the input loop stops.
        if (Engine.quitting) Engine.Frame();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Show()
    {
        Console.WriteLine("scene " + Engine.activeScene);
        foreach (GameObject g in Engine.Active())
        {
            Vector3 p = g.transform.position;
            string text = g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text
                ?? string.Join(" | ", g.GetComponent<TMP_Dropdown>()?.options.Select(o => o.text) ?? new string[0]);
            Console.WriteLine(FormattableString.Invariant($"{g.name} [{g.tag}] ({p.x:0.00}, {p.y:0.00}) {text}").TrimEnd());
        }
    }

    // `Type.member values` or `object/Type.member values`: calls the method or sets the field or property.
    static void Act(string target, string[] values)
    {
        // Splits Ship/Mover.speed into object Ship, type Mover and member speed; without a slash,
        // any active object qualifies.
        int slash = target.IndexOf('/'), dot = target.LastIndexOf('.');
        string objectName = slash < 0 ? null : target.Substring(0, slash), typeName = target.Substring(slash + 1, dot - slash - 1), member = target.Substring(dot + 1);
        // Takes the first match in Active order, parents before children, and base types count
        // too, so MonoBehaviour.x hits the first script found.
        Component component = Engine.Active().Where(g => objectName == null || g.name == objectName)
            .SelectMany(g => g.components).FirstOrDefault(c => IsType(c.GetType(), typeName))
            ?? throw new ArgumentException($"no active {typeName}{(objectName == null ? "" : " on " + objectName)}");
        Type type = component.GetType();
        MethodInfo method = type.GetMethods(Members).FirstOrDefault(m => m.Name == member && Fits(m.GetParameters(), values));
        if (method != null)
        {
            method.Invoke(component, method.GetParameters().Select((p, i) => Convert(p.ParameterType, values, i, null)).ToArray());
            return;
        }
        FieldInfo field = type.GetField(member, Members);
        PropertyInfo property = type.GetProperty(member, Members);
        if (field != null) field.SetValue(component, Convert(field.FieldType, values, 0, field.GetValue(component)));
        else if (property != null) property.SetValue(component, Convert(property.PropertyType, values, 0, property.GetValue(component)));
        else throw new ArgumentException($"{typeName} has no {member} for {values.Length} values");
    }

    static bool IsType(Type type, string name) => type != null && (type.Name == name || IsType(type.BaseType, name));

    static bool Fits(ParameterInfo[] parameters, string[] values)
    {
        Type only = parameters.Length == 1 ? parameters[0].ParameterType : null;
        // A single CallbackContext parameter needs at least a phase, a single string takes any
        // number of words, and otherwise the counts must match.
        return only == typeof(InputAction.CallbackContext) ? values.Length > 0 : only == typeof(string) || parameters.Length == values.Length;
    }

    static object Convert(Type type, string[] values, int index, object old)
    {
        if (type == typeof(InputAction.CallbackContext))
        {
            var phase = Enum.Parse<InputActionPhase>(values[0], true);
            return new InputAction.CallbackContext(phase, values.Length > 2 ? new Vector2(Number(values[1]), Number(values[2])) : null);
        }
        if (type == typeof(string)) return string.Join(" ", values.Skip(index));
        if (type == typeof(Vector2)) return new Vector2(Number(values[0]), Number(values[1]));
        // With two numbers z is kept from the current value: position 1 2 on an object at z -2
        // gives (1, 2, -2); with no old Vector3, z is 0.
        if (type == typeof(Vector3)) return new Vector3(Number(values[0]), Number(values[1]), values.Length > 2 ? Number(values[2]) : old is Vector3 v ? v.z : 0);
        return System.Convert.ChangeType(values[index], type, CultureInfo.InvariantCulture);
    }
}
