/*
 * Plays the game from text. Main builds the scene and runs one 0.02-second frame so every script
 * wakes and starts. It then takes each input line as a command and prints the visible state after
 * it. Command turns words into input flags, contact messages or reflective button calls, then runs
 * one frame so the game sees them; wait runs many frames and prefs only prints. Any exception is
 * printed and the loop goes on until input ends.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host: starts the game under the stand-in engine and plays it from standard input, one command a
/// line, printing the active screens, the visible labels and where the bike is after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        Engine.Frame(0.02f);
        // The loop starts with an empty line, a command that does nothing, so the state after the
        // first frame is printed before any input is read.
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            try
            {
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Command(string[] words)
    {
        // Null when no bike is in play; touch, land and leave then throw and are printed as
        // errors.
        GameObject bike = GameObject.FindGameObjectWithTag("Player");
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return;
            case "tap":
                Input.mouseButtonDown = true;
                break;
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.keysUp.Add(Enum.Parse<KeyCode>(words[1]));
                break;
            case "button":
                Button(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                break;
            case "wait":
                // Runs seconds times 50 frames, rounded: wait 1.5 runs 75 frames. No extra frame
                // follows.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "touch":
                Collider trigger = Find(words[1]).collider;
                // Both sides are told, as in a trigger contact: the touched object gets the bike's
                // collider, and the bike gets the touched one.
                if (trigger.enabled)
                {
                    trigger.gameObject.SendMessage("OnTriggerEnter", bike.collider);
                    bike.SendMessage("OnTriggerEnter", trigger);
                }
                break;
            case "land":
                // The bike's own velocity is used as the impact speed, so landing while falling
                // faster than its crash speed counts as a crash.
                bike.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = bike.GetComponent<Rigidbody>().velocity });
                break;
            case "leave":
                bike.SendMessage("OnCollisionExit", new Collision());
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.values)
                {
                    string value = Convert.ToString(pref.Value, CultureInfo.InvariantCulture);
                    // Keys print in sorted order; long values, such as a stored recording, are cut
                    // to 60 characters.
                    Console.WriteLine("pref " + pref.Key + " = " + (value.Length > 60 ? value.Substring(0, 60) + "..." : value));
                }
                return;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        Engine.Frame(0.02f);
    }

    private static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>
    /// A UI button press: the public method on the object's scripts, its argument read as the parameter's type.
    /// </summary>
    private static void Button(GameObject target, string method, string arg)
    {
        // The first script with a public method of that name is called. A given argument is
        // converted to the first parameter's type, enums by name. DoNotWrapExceptions lets the
        // script's own exception message reach Main.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method);
            if (m != null)
            {
                Type type = m.GetParameters().Length > 0 ? m.GetParameters()[0].ParameterType : null;
                object[] args = type == null ? null : new[] { type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type) };
                m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
        throw new ArgumentException(target.name + " has no " + method);
    }

    private static void Show()
    {
        string screens = "screens:";
        foreach (GameObject screen in GameScene.Screens)
        {
            screens += screen.activeInHierarchy ? " " + screen.name : "";
        }
        Console.WriteLine(screens);
        foreach (UILabel label in GameScene.Labels)
        {
            if (label.gameObject.activeInHierarchy && label.text != "")
            {
                Console.WriteLine("label " + label.gameObject.name + ": " + label.text.Replace("\n", " / "));
            }
        }
        GameObject bike = GameObject.FindGameObjectWithTag("Player");
        GameObject ghost = GameObject.Find("Ghost(Clone)");
        // Lean is the z angle cut to whole degrees, so 12.9 prints as 12; a destroyed bike or
        // ghost tests false and is left out.
        Console.WriteLine((bike ? "bike " + bike.transform.position + " lean " + (int)bike.transform.rotation.eulerAngles.z : "bike none")
            + " camera " + Camera.main.transform.position + (ghost ? " ghost " + ghost.transform.position : ""));
    }
}
