// The start: loads MainMenu and reads commands until the game quits or the input ends, printing the
// screen after each.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float FrameSeconds = 1f / 60f;

    public static void Main()
    {
        Scenes.Boot();
        Console.Write(Host.Screen());
        string line;
        while (Host.Running && (line = Console.ReadLine()) != null)
            Console.Write(Run(line) + Host.Screen());
    }

    /// <summary>
    /// click NAME, press KEY or wait SECONDS; returns what went wrong, or an empty string.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                Button button = Host.Find<Button>(argument);
                if (!button)
                    return "no active button " + argument + "\n";
                button.onClick.Invoke();
                return "";
            case "press":
                if (!Enum.TryParse(argument, out KeyCode key))
                    return "no key " + argument + "\n";
                Host.Press(key, FrameSeconds);
                return "";
            case "wait":
                if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
                    return "wait needs seconds\n";
                for (int frame = 0; frame < Math.Round(seconds / FrameSeconds) && Host.Running; frame++)
                    Host.Frame(FrameSeconds);
                return "";
            default:
                return "commands: click NAME, press KEY, wait SECONDS\n";
        }
    }
}
