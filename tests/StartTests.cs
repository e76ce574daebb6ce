/*
 * Runs the start-up. At 1 s the preloader octopus and SkipMenu show without the menu. By 6 s the
 * audio and menu scenes are loaded, menu music plays, and the menu's buttons and bubbles are up.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsThroughThePreloaderToTheMainMenu()
    {
        string output = Runner.Play("wait 1; screen; " + Runner.ToMenu + "screen");
        string loading = Runner.Screens(output)[0], menu = Runner.Screens(output)[1];
        Assert.Contains("PreloaderOctopus [octopus]", loading);
        Assert.Contains("\n  SkipMenu\n", loading);
        Assert.DoesNotContain("SinglePlayerButton", loading);
        Assert.Contains("[scene] AudioScene\n1\nLoadGame()", output);
        Assert.Contains("[scene] MainMenu\n[audio] playlist MenuMusic\n1\n", output);
        Assert.DoesNotContain("PreloaderOctopus", menu);
        Assert.Contains("    SinglePlayerButton [SinglePlayerButton] (enabled)", menu);
        Assert.Contains("MenuBubble [bubble] x", menu);
    }
}
