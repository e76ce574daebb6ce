// The start: does the host's part that the engine's scenes would. It registers the four scenes,
// loads the Preloader and plays the commands typed on standard input (or read from the file given
// as the first argument), one a line:
//   wait S                  run S seconds of frames
//   click NAME              click the active button, or friend-list row, named NAME
//   touch left|right|none   hold a touch on that half of the screen
//   key left|right|none     hold the Horizontal axis at -1 or +1
//   screen                  print the active objects with their text, sprite and button state
// Settings (environment): RAW_SETTINGS (settings folder, default ./settings), FACEBOOK_USER
// (the Facebook user who signs in), FAKE_FRIENDS=1 (MenuSystem.isFakeFriends),
// SHARE_SERVER=off (leave the share server out).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        if (Environment.GetEnvironmentVariable("SHARE_SERVER") != "off") WWW.servers[ShareServer.Address] = ShareServer.Answer;
        Application.LoadLevel("Preloader");
        Engine.Frame();

        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        for (string line; (line = input.ReadLine()) != null;)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "") continue;
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click": Click(arg); break;
                case "touch":
                    Input.touches = arg == "none" ? new Touch[0]
                        : new[] { new Touch { position = new Vector2(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height / 2f) } };
                    break;
                case "key": Input.SetAxis("Horizontal", arg == "left" ? -1f : arg == "right" ? 1f : 0f); break;
                case "screen": PrintScreen(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        if (Engine.Errors > 0) Console.WriteLine("[errors] " + Engine.Errors);
    }

    static void Click(string name)
    {
        GameObject target = Engine.Objects().FirstOrDefault(g => g.name == name)
            ?? Engine.Objects().FirstOrDefault(g => g.GetComponent<FriendListItem>()?.nameLabel.text == name);
        UIButton button = target?.GetComponent<UIButton>();
        if (target == null || (button != null && !button.isEnabled))
        {
            Console.WriteLine("[click] " + name + " ignored: " + (target == null ? "not on screen" : "disabled"));
            return;
        }
        Console.WriteLine("[click] " + name);
        Engine.Guard(() => target.SendMessage("OnClick"));
    }

    // One line an active object, indented under its parent; a row of like siblings that differ
    // only in their sprites is printed once, with its count.
    static void PrintScreen()
    {
        (string line, string key) last = (null, null);
        int repeats = 0;
        foreach (GameObject g in Engine.Objects().Append(null))
        {
            (string line, string key) next = g == null ? (null, null) : (Describe(g, true), Describe(g, false));
            if (next.key == last.key) { repeats++; continue; }
            if (last.line != null) Console.WriteLine(last.line + (repeats > 1 ? " x" + repeats : ""));
            last = next;
            repeats = 1;
        }
    }

    static string Describe(GameObject g, bool withSprite)
    {
        int depth = 0;
        for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
        string line = new string(' ', depth * 2) + g.name;
        if (g.GetComponent<UILabel>() is UILabel label) line += " \"" + label.text + "\"";
        float alpha = g.GetComponent<UIWidget>()?.alpha ?? g.GetComponent<tk2dSprite>()?.color.a ?? 1f;
        if (alpha < 1f) line += " (alpha " + alpha.ToString("0.00") + ")";
        if (g.GetComponent<Collider2D>() != null) line += " at " + (Vector2)g.transform.position + " tilt " + Mathf.RoundToInt(Mathf.LerpAngle(0f, g.transform.eulerAngles.z, 1f)).ToString();
        string sprite = g.GetComponent<UISprite>()?.spriteName ?? g.GetComponent<tk2dSprite>()?.spriteName;
        if (withSprite && !string.IsNullOrEmpty(sprite)) line += " [" + sprite + "]";
        if (g.GetComponent<UIButton>() is UIButton button) line += button.isEnabled ? " (enabled)" : " (disabled)";
        return line;
    }
}
