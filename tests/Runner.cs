using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Runs the example, as a user starts it, on the given commands, and returns what it printed.</summary>
public static class Runner
{
    public static string NewSettings() => Directory.CreateTempSubdirectory("raw-settings-").FullName;

    public static string Play(string commands, string settings = null, params (string name, string value)[] environment)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.Environment["RAW_SETTINGS"] = settings ?? NewSettings();
        start.Environment.Remove("FACEBOOK_USER");
        foreach ((string name, string value) in environment) start.Environment[name] = value;
        using Process process = Process.Start(start);
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("[errors]", output);
        return output;
    }

    /// <summary>What each `screen` command printed, in order.</summary>
    public static List<string> Screens(string output) =>
        output.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToList();

    /// <summary>The player octopus's x, y and tilt on a screen.</summary>
    public static (float x, float y, int tilt) Player(string screen)
    {
        var m = System.Text.RegularExpressions.Regex.Match(screen, @"PlayerOctopus.* at \((\S+), (\S+)\) tilt (\S+)");
        return (float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
    }

    /// <summary>A settings folder in which the tutorial has been played.</summary>
    public static string AfterTutorial()
    {
        string settings = NewSettings();
        Play(Tutorial, settings);
        return settings;
    }

    /// <summary>Commands that take `wait S; screen` in steps over S seconds.</summary>
    public static string Watch(float seconds, float step = 0.2f) =>
        string.Concat(Enumerable.Repeat("wait " + step.ToString(System.Globalization.CultureInfo.InvariantCulture) + "; screen; ", (int)(seconds / step)));

    // The game's start up to the main menu, and single player up to the first ocean's intro.
    public const string ToMenu = "wait 5; ";
    public const string Tutorial = ToMenu + "click SinglePlayerButton; wait 2; click QuoteStartButton; wait 3; " +
        "touch left; wait 1; touch right; wait 1.5; touch none; wait 16; ";
    // Single player on a later start, when the tutorial is done: the quote, then the first ocean's intro.
    // Three oceans from their intros; down the middle, the third enemy ends the game there.
    public const string ThreeOceans = "click OceanStartButton; wait 14; click OceanStartButton; wait 14; click OceanStartButton; wait 14; ";
    public const string LaterStart = ToMenu + "click SinglePlayerButton; wait 2; click QuoteStartButton; wait 3; ";
}
