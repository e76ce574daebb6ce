/*
 * Runs the game to the main menu and checks two of its controls by their printed output: the How
 * Raw Works panel with its outside link and animated return, and the mute toggle's audio log and
 * sprite.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void HowRawWorksOpensFindsOutMoreAndGoesBackWithTheEntranceAnimation()
    {
        string output = Runner.Play(Runner.ToMenu + "click HowRawWorksButton; wait 0.5; screen; click FindOutMoreButton; " +
            "click HowRawWorksBackButton; wait 0.1; screen; wait 1; screen");
        var screens = Runner.Screens(output);
        Assert.Contains("FindOutMoreButton [FindOutMoreButton] (enabled)", screens[0]);
        Assert.DoesNotContain("SinglePlayerButton", screens[0]);
        Assert.Contains("[open url] http://rawfortheoceans.example/", output);
        Assert.DoesNotContain("HowRawWorks\n", screens[1]);
        // 0.1 s after Back, the menu button is drawn at alpha 0.20 and already enabled. A second
        // later no alpha is printed.
        Assert.Contains("SinglePlayerButton (alpha 0.20) [SinglePlayerButton] (enabled)", screens[1]);
        Assert.Contains("SinglePlayerButton [SinglePlayerButton] (enabled)", screens[2]);
    }

    [Fact]
    public void MuteButtonMutesAndUnmutesWithItsSprite()
    {
        string output = Runner.Play(Runner.ToMenu + "click MuteButton; screen; click MuteButton; screen");
        var screens = Runner.Screens(output);
        // Even when muted, the click sound is still logged, marked (muted).
        Assert.Contains("[audio] mixer muted: True\n[audio] playlists muted: True\n[audio] sound uieffect (muted)", output);
        Assert.Contains("MuteButton [20-SCREEN-IN-GAME_volume-Button_off]", screens[0]);
        Assert.Contains("[audio] mixer muted: False\n[audio] playlists muted: False\n[audio] sound uieffect\n", output);
        Assert.Contains("MuteButton [20-SCREEN-IN-GAME_volume-Button]", screens[1]);
    }
}
