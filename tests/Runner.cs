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

    // The game's start up to the main menu, and single player up to the first ocean's intro.
    public const string ToMenu = "wait 5; ";
    public const string Tutorial = ToMenu + "click SinglePlayerButton; wait 2; click QuoteStartButton; wait 3; " +
        "touch left; wait 1; touch right; wait 1.5; touch none; wait 16; ";
}
