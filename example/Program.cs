/*
 * Drives the game from standard input: each line is a command that sets Input for some frames of
 * Engine.RunFrame. After those frames it prints the loaded scene and cursor, plus the player, view
 * and enemy when the level is loaded. A bad command prints its error instead of the screen, and
 * the loop ends when the game quits or input runs out.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays Unity's part: reads typed commands, one a line, turns them into input for frames of 0.02 s
/// and prints what the screen shows after each.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        // Quitting sets quit, which stops the read loop and any frames still left to run.
        Application.quitting += () => quit = true;
        // Set before Load, which calls the builder at once.
        Engine.sceneBuilder = Scenes.Build;
        Engine.Load(0);
        Console.WriteLine(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Empty words are dropped, so a blank line gives no words and is reported as an
            // unknown command.
            string error = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Console.WriteLine(error ?? Screen());
        }
    }

    // Runs the command's frames, or says why it can't.
    static string Run(string[] words)
    {
        string command = words.Length > 0 ? words[0] : "";
        if (command == "click" && words.Length == 2)
        {
            if (!Scenes.buttons.TryGetValue(words[1], out Action press))
            {
                return "the screen shown has no button " + words[1];
            }
            // A press that loads a scene takes effect only at the end of the next frame, hence the
            // frame after it.
            press();
            RunFrames(1);
            return null;
        }
        if (command == "rightclick" && words.Length == 1)
        {
            Input.mouseButtonsDown.Add(1);
            RunFrames(1);
            // Cleared so the button counts as pressed in that one frame only.
            Input.mouseButtonsDown.Clear();
            return null;
        }
        if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            RunFrames(frames);
            return null;
        }
        // Numbers parse in the invariant culture, so 0.5 is read the same anywhere; move 0 1 50
        // holds Vertical at 1 for 50 frames, one second.
        if ((command == "move" || command == "look") && words.Length == 4
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float first)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float second)
            && int.TryParse(words[3], out frames))
        {
            Input.axes[command == "move" ? "Horizontal" : "Mouse X"] = first;
            Input.axes[command == "move" ? "Vertical" : "Mouse Y"] = second;
            RunFrames(frames);
            Input.axes.Clear();
            return null;
        }
        return "unknown command: " + string.Join(" ", words);
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            Engine.RunFrame();
        }
    }

    static string Screen()
    {
        if (quit)
        {
            return "the game quits";
        }
        string screen = "scene " + Engine.loadedScene + ", cursor " + Cursor.lockState;
        if (Engine.loadedScene == 1)
        {
            screen += ", player " + Scenes.player.transform.position + " facing " + Scenes.player.transform.forward
                + ", view " + Scenes.view.transform.forward + ", enemy " + Scenes.enemy.transform.position;
        }
        return screen;
    }
}
