/*
 * Drives the lab from standard input: it builds the scene, runs one frame so the enabled
 * behaviours start, then reads one command a line until input ends. A table gives each command
 * word the count of numbers it takes. Moving a controller or pressing a right button runs one
 * frame after it; draw, teleport, the sliders, clear and make run none of their own, and step runs
 * as many as asked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VRTK;

// Plays Unity's part on its stand-in: loads the lab's scene, runs a frame, then one typed command a line.
Dictionary<string, int> numbersOf = new Dictionary<string, int>
{
    ["draw"] = 0, ["teleport"] = 0, ["left"] = 3, ["right"] = 3, ["trigger"] = 0, ["grip"] = 0, ["release"] = 0,
    ["velocity"] = 1, ["c"] = 1, ["dimension"] = 1, ["spacing"] = 1, ["clear"] = 0, ["make"] = 0, ["step"] = 1, ["show"] = 0,
};
Lab lab = new Lab();
LeftControllerManager3 leftButtons = lab.left.GetComponent<LeftControllerManager3>();
VRTK_ControllerEvents rightButtons = lab.right.GetComponent<VRTK_ControllerEvents>();
GenerateGrid grid = lab.grid.GetComponent<GenerateGrid>();
Player.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    float[] n = new float[words.Length - 1];
    // An unknown word leaves count at 0, so the TryGetValue result is needed, or a bare unknown
    // word would pass; "left 1 2" fails, having 2 numbers where 3 are needed.
    bool read = numbersOf.TryGetValue(words[0], out int count) && count == n.Length;
    for (int i = 0; read && i < n.Length; i++)
    {
        // The invariant culture makes "0.5" parse with a point under any locale.
        read = float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
    }
    if (!read)
    {
        Console.Error.WriteLine($"skipped, an unknown command or number: {line}");
        continue;
    }

    switch (words[0])
    {
        case "draw": leftButtons.DrawingTrigger(); break;
        case "teleport": leftButtons.TeleportingTrigger(); break;
        // The new position counts only once a frame runs; while drawing, that frame's Update adds
        // it to the path.
        case "left": lab.left.transform.position = new Vector3(n[0], n[1], n[2]); Player.Frame(); break;
        case "right": lab.right.transform.position = new Vector3(n[0], n[1], n[2]); Player.Frame(); break;
        case "trigger": rightButtons.PressTrigger(); Player.Frame(); break;
        case "grip": rightButtons.PressGrip(); Player.Frame(); break;
        case "release": rightButtons.ReleaseGrip(); Player.Frame(); break;
        case "velocity": lab.velocity.value = n[0]; break;
        case "c": lab.c.value = n[0]; break;
        case "dimension": lab.dimension.value = n[0]; break;
        case "spacing": lab.spacing.value = n[0]; break;
        case "clear": grid.ClearScene(); break;
        case "make": grid.make = true; break;
        case "step":
            // n[0] is a float, so "step 2.5" runs 3 frames, and 0 or a negative count runs none.
            for (int i = 0; i < n[0]; i++)
            {
                Player.Frame();
            }
            break;
        case "show": Show(); break;
    }
}

void Show()
{
    // Each marker's line runs from position 0 at the marker to position 1, so the printed pair
    // shows the field vector drawn.
    foreach ((string tag, string kind) in new[] { ("markerEl", "electric"), ("markerMag", "magnetic") })
    {
        foreach (GameObject marker in GameObject.FindGameObjectsWithTag(tag))
        {
            LineRenderer vector = marker.GetComponent<LineRenderer>();
            Console.WriteLine($"{kind} {vector.GetPosition(0)} -> {vector.GetPosition(1)}");
        }
    }
    foreach (GameObject charge in GameObject.FindGameObjectsWithTag("ptCharge"))
    {
        Console.WriteLine($"charge {charge.transform.position}");
    }
    foreach (GameObject path in GameObject.FindGameObjectsWithTag("path"))
    {
        Console.WriteLine($"path {path.GetComponent<LineRenderer>().positionCount} points");
    }
    foreach (GameObject marker in GameObject.FindGameObjectsWithTag("colorMarker"))
    {
        Console.WriteLine($"colour marker {marker.transform.position}");
    }
    // The cube has no tag, so it is printed through the lab's reference.
    Console.WriteLine($"menu cube {lab.cube.transform.position}");
}
