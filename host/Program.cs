/*
 * Builds the scene once, then reads standard input line by line, echoes each command and turns it
 * into one GameScene call, printing a short message when the call refuses or the arguments do not
 * parse.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the loop and reads one command a line from standard input, each
/// standing for what a player does. End of input or Application.Quit ends it.
/// </summary>
public static class Program
{
    const string Usage = "commands: click <button> | drag <VirtualJoystick|Scroller> <x> <y> | release <VirtualJoystick|Scroller> | key <name> | wait <seconds> | show";

    public static void Main()
    {
        GameScene scene = GameScene.Build();
        string line;
        // Stops at end of input or once Application.Quit has set Engine.quit, checked before each
        // read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace and empty entries are dropped, so extra
            // spaces do not change the word count.
            string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0 || word[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            float x, y;
            // The command and its word count form one key, e.g. 'drag Scroller 300 500' gives
            // 'drag 4'; a wrong number of words falls to the usage line.
            switch (word[0] + " " + word.Length)
            {
                case "click 2":
                    if (!scene.Click(word[1]))
                        Console.WriteLine("no button '" + word[1] + "' on screen");
                    break;
                case "drag 4":
                    // Invariant culture, so '0.5' parses the same in every locale.
                    if (!float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(word[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                        Console.WriteLine("bad point: " + word[2] + " " + word[3]);
                    else if (!scene.Drag(word[1], x, y))
                        Console.WriteLine("no '" + word[1] + "' on screen to drag");
                    break;
                case "release 2":
                    if (!scene.Release(word[1]))
                        Console.WriteLine("no '" + word[1] + "' held");
                    break;
                case "key 2":
                    // Only names the KeyCode enum defines are accepted, in any case; the original
                    // word is passed on.
                    if (Enum.TryParse(word[1], true, out KeyCode _))
                        scene.Key(word[1]);
                    else
                        Console.WriteLine("unknown key: " + word[1]);
                    break;
                case "wait 2":
                    if (float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && x >= 0)
                        scene.Wait(x);
                    else
                        Console.WriteLine("bad seconds: " + word[1]);
                    break;
                case "show 1":
                    Console.WriteLine(scene.Show());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim() + " (" + Usage + ")");
                    break;
            }
        }
    }
}
