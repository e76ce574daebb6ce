/*
 * Tests of signed-in play: saved scores, the friends list and ghost races that replay a saved run
 * beside the player. The FACEBOOK_USER and FAKE_FRIENDS variables passed to Runner.Play choose who
 * signs in and what the list shows. GhostData's parsers are also checked directly.
 */
using System.Linq;
using Xunit;

public class ScoreTests
{
    /// <summary>
    /// Signs in from the menu and prints a screen, so screens[0] of each run is what follows
    /// sign-in.
    /// </summary>
    const string SignIn = Runner.ToMenu + "click FacebookButton; wait 1; screen; ";
    const string LaterSinglePlayer = "click SinglePlayerButton; wait 2; click QuoteStartButton; wait 3; ";

    [Fact]
    public void GameOverSavesTheRunAndAWorseRunDoesNotReplaceIt()
    {
        // ann has no friends who played, and ErrorButton goes back to the menu. Her first run down
        // the middle ends at 110 and is sent as a new best. After Replay, holding left gives 30,
        // which is reported against the best of 110.
        string output = Runner.Play(SignIn + "click ErrorButton; wait 1; screen; " + LaterSinglePlayer + Runner.ThreeOceans +
            "click ReplayButton; wait 2; key left; " + Runner.ThreeOceans, Runner.AfterTutorial(), ("FACEBOOK_USER", "ann"));
        var screens = Runner.Screens(output);
        Assert.Contains("ErrorLabel \"NONE OF YOUR FRIENDS HAVE PLAYED THE GAME YET\"", screens[0]);
        Assert.Contains("SinglePlayerButton", screens[1]);
        Assert.Contains("SubmitScore 110\nGot score result\nNo best score\nNew best score, so send.", output);
        Assert.Contains("SubmitScore 30\nGot score result\nYay, best score: 110\nNEW SCORE IS 30\nbest score 110", output);
    }

    [Fact]
    public void AFriendsGhostReplaysTheirPositionsBottlesAndHits()
    {
        string settings = Runner.AfterTutorial();
        Runner.Play(SignIn + "click ErrorButton; wait 1; " + LaterSinglePlayer + Runner.ThreeOceans, settings, ("FACEBOOK_USER", "ann"));
        // {0} takes keys pressed before the ocean starts. The folder still holds ann's run, and
        // bob clicks her row by name.
        string race = SignIn + "click ann; wait 2; click QuoteStartButton; wait 3; {0}click OceanStartButton; wait 13; screen";
        var apart = Runner.Screens(Runner.Play(string.Format(race, "key right; "), settings, ("FACEBOOK_USER", "bob")));
        Assert.Contains("FriendName \"ann\"\n        FriendScore \"110\"", apart[0]);
        // Apart, the ghost replays ann's course at x 0 while bob holds right at x 3. By 13 s the
        // ghost has 40 and has lost a life, while bob has 60 and all three lives.
        Assert.Contains("GhostOctopus (alpha 0.50) at (0.00,", apart[1]);
        Assert.Equal(3f, Runner.Player(apart[1]).x);
        Assert.Contains("GhostScoreLabel \"40\"", apart[1]);
        Assert.Contains("ScoreLabel \"60\"", apart[1]);
        Assert.DoesNotContain("GhostLifeIcon3", apart[1]);
        // Removing the ghost's icon names keeps GhostLifeIcon3 from matching as the player's
        // LifeIcon3.
        Assert.Contains("LifeIcon3", apart[1].Replace("GhostLifeIcon3", ""));

        // Down the middle with the ghost, the player takes the same bottles: the ghost scores them too.
        string together = Runner.Screens(Runner.Play(string.Format(race, ""), settings, ("FACEBOOK_USER", "bob")))[1];
        Assert.Contains("GhostScoreLabel \"40\"", together);
        // The newline and two-space indent keep this from matching GhostScoreLabel or
        // BestScoreLabel.
        Assert.Contains("\n  ScoreLabel \"40\"", together);
    }

    [Fact]
    public void WithoutAFacebookUserTheSignInFailsAndTheMainMenuComesBack()
    {
        string output = Runner.Play(SignIn);
        // Runner.Play removes FACEBOOK_USER unless it is passed, so sign-in has no user.
        Assert.Contains("[facebook] sign-in failed: no user", output);
        Assert.Contains("SinglePlayerButton [SinglePlayerButton] (enabled)", Runner.Screens(output)[0]);
    }

    [Fact]
    public void FakeFriendsListsTwentyRows()
    {
        string screen = Runner.Screens(Runner.Play(SignIn, null, ("FAKE_FRIENDS", "1")))[0];
        // Splitting on FriendRow yields one more piece than there are rows, so 21 pieces means 20
        // rows.
        Assert.Equal(20, screen.Split("FriendRow").Length - 1);
        Assert.Contains("FriendName \"sauron\"", screen);
    }

    [Fact]
    public void AlsatorsGhostReplaysTheShippedRun()
    {
        string screen = Runner.Screens(Runner.Play(Runner.ToMenu + "click AlsatorButton; wait 2; click QuoteStartButton; wait 3; " +
            "click OceanStartButton; wait 13; screen", Runner.AfterTutorial()))[0];
        // The shipped ghost rides the right edge to 60, while the player, down the middle, has 40.
        Assert.Contains("GhostOctopus (alpha 0.50) at (3.00,", screen);
        Assert.Contains("GhostScoreLabel \"60\"", screen);
        Assert.Contains("\n  ScoreLabel \"40\"", screen);
    }

    [Fact]
    public void GhostDataParsersSkipEmptyOceansAndReadOneFlagACharacter()
    {
        // The string splits on '|' into five oceans: the first holds 5 and 9, and the other four
        // are kept as empty lists.
        var positions = GhostData.ParsePositions("5,9||||");
        Assert.Equal(5, positions.Count);
        Assert.Equal(new[] { 5, 9 }, positions[0]);
        Assert.All(positions.Skip(1), ocean => Assert.Empty(ocean));
        // Each character is one flag, with '1' true and '0' false.
        Assert.Equal(new[] { true, false, true }, GhostData.ParseBottles("101"));
        Assert.Equal(new[] { false, true }, GhostData.ParseEnemies("01"));
    }
}
