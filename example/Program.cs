using System;
using UnityEngine;

/// <summary>
/// Plays the game from standard input, a line at a time: "STEPS TOKEN..." holds the tokens for STEPS
/// fixed steps, then lets them go, and prints the time, the 2D player and the room's selected item.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int steps;
            if (words.Length == 0 || !int.TryParse(words[0], out steps))
                continue;
            for (int i = 1; i < words.Length; i++)
                Hold(words[i]);
            for (int i = 0; i < steps; i++)
                PlayerLoop.Step();
            Input.ResetInputAxes();
            GameObject player = GameObject.Find("2DPlayer");
            Console.WriteLine("t={0:F2} player={1} anim={2} item={3}", Time.time, player.transform.position,
                              player.GetComponent<AnimationController>().GetCurrentAnimation(), RoomStateInfo.Type);
        }
        return 0;
    }

    static void Hold(string token)
    {
        string[] kv = token.Split('=');
        switch (kv[0])
        {
            case "Horizontal":
            case "Vertical":
            case "MouseX":
            case "MouseY":
                // the mouse axes are named "Mouse X" and "Mouse Y"
                string axis = kv[0].StartsWith("Mouse") ? "Mouse " + kv[0].Substring(5) : kv[0];
                Input.SetAxis(axis, float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "Jump":
            case "SelectObject":
            case "DeselectObject":
                Input.SetButton(kv[0], true);
                break;
            case "Mouse0":
                Input.SetKey(KeyCode.Mouse0, true);
                break;
            case "Escape":
                Input.SetKey(KeyCode.Escape, true);
                break;
            default:
                Console.Error.WriteLine("unknown token " + token);
                break;
        }
    }
}
