using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: loads the scene, then runs one typed command a line from standard
/// input, stepping frames, and quits through Application.Quit at the end so that progress is saved.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
        }
        if (!Engine.Quitting)
            Application.Quit();
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Substring(words[0].Length).Trim();
        float[] n = words.Skip(1).Select(w => { float v; float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }).ToArray();
        switch (words[0])
        {
            case "tap":
                Engine.Press(n[0], n[1]);
                Engine.Step();
                Engine.Release(n[0], n[1]);
                Engine.Step();
                break;
            case "drag":
                Engine.Press(n[0], n[1]);
                Engine.Step();
                for (int i = 1; i <= 5; i++)
                {
                    Engine.MoveTo(n[0] + (n[2] - n[0]) * i / 5, n[1] + (n[3] - n[1]) * i / 5);
                    Engine.Step();
                }
                Engine.Release(n[2], n[3]);
                Engine.Step();
                break;
            case "click":
                Click(rest);
                break;
            case "key":
                Engine.KeyUp(KeyCode.Escape);
                Engine.Step();
                break;
            case "wait":
                for (int i = 0; i < Math.Round(n[0] / Engine.FrameTime) && !Engine.Quitting; i++)
                    Engine.Step();
                break;
            case "net":
                Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "look":
                foreach (GameObject go in rest == "" ? Engine.Objects.Where(o => o.transform.parent == null).ToArray() : new[] { Scene.Find(rest) })
                    Look(go == null ? null : go.transform, 0);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2, click NAME [METHOD], key escape, wait SECONDS, net on|off, look [NAME], quit");
                break;
        }
    }

    /// <summary>
    /// Sends METHOD (OnClick by default) to the object or the label's button, as NGUI does for a touch.
    /// </summary>
    private static void Click(string rest)
    {
        string method = "OnClick";
        GameObject target = Scene.Find(rest);
        if (target == null && rest.Contains(' '))
        {
            method = rest.Substring(rest.LastIndexOf(' ') + 1);
            target = Scene.Find(rest.Substring(0, rest.LastIndexOf(' ')));
        }
        if (target == null)
        {
            Console.WriteLine("nothing active is called " + rest);
            return;
        }
        target.SendMessage(method);
        Engine.Step();
    }

    private static void Look(Transform t, int depth)
    {
        if (t == null || !t.gameObject.activeSelf)
            return;
        UILabel label = t.GetComponent<UILabel>();
        UISprite sprite = t.GetComponent<UISprite>();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (label != null ? ": " + label.text : sprite != null ? " [" + sprite.spriteName + "]" : ""));
        for (int i = 0; i < t.childCount; i++)
            Look(t.GetChild(i), depth + 1);
    }
}
