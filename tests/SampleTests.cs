/*
 * Runs two JSON library samples in process and checks the lines they write to the console.
 */
using System;
using System.IO;
using RenleRa.Json.Examples;
using Xunit;

public class SampleTests
{
    /// <summary>
    /// Swaps Console.Out for a buffer and restores it in finally, even when the sample throws.
    /// Empty lines are dropped, so a trailing newline adds no entry.
    /// </summary>
    static string[] Logged(Action sample)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { sample(); }
        finally { Console.SetOut(console); }
        return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void JsonSampleLogsTheListCountAfterTheRoundTrip()
    {
        Assert.Equal(new[] { "4" }, Logged(new JNSimpleObjectSample().Sample));
    }

    [Fact]
    public void BsonSampleLogsTheBase64AndTheStringValue()
    {
        string[] lines = Logged(new JNBsonSample().Sample);
        Assert.Equal("Simple Object", lines[1]);
        Assert.Contains("Simple Object", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(lines[0])));
    }
}
