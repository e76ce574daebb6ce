/*
 * End-to-end tests of a play session. Each test builds a command script, runs the game through
 * Runner.Play and checks the `screen` dumps that Runner.Screens picks out, in the order the
 * `screen` commands appear. Runner.Player reads the octopus's x, y and tilt. Most tests take a
 * settings folder from Runner.AfterTutorial and begin at the ocean intro through
 * Runner.LaterStart, while a fresh folder sends the game down the first-start path.
 */
using System.Linq;
using Xunit;

public class GameTests
{
    [Fact]
    public void FirstStartRunsTheTutorialIntoTheFirstOceanAndALaterStartSkipsIt()
    {
        // This fresh folder is reused for the second run below, so the later start sees whatever
        // the first run left in it.
        string settings = Runner.NewSettings();
        var screens = Runner.Screens(Runner.Play(Runner.ToMenu + "click SinglePlayerButton; wait 2; screen; click QuoteStartButton; wait 3; screen; " +
            "touch left; wait 1; touch right; wait 1.5; touch none; wait 3; screen; wait 13; screen", settings));
        // screens[0] is the quote after single player, [1] is the move step with its on-screen
        // button, [2] is the collect step once a Segment1- object is out, and [3] comes 13 s later
        // at the first ocean's intro.
        Assert.Contains("[QuoteStartButton] (enabled)", screens[0]);
        // The trailing newline pins the label's whole text, not just a prefix.
        Assert.Contains("MoveInstruction \"PRESS LEFT AND RIGHT TO SWIM\"\n", screens[1]);
        Assert.Contains("LeftButton", screens[1]);
        Assert.Contains("CollectInstruction \"COLLECT THE BOTTLES\"\n", screens[2]);
        Assert.Contains("Segment1-", screens[2]);
        Assert.Contains("OceanTitle \"NORTH PACIFIC\"", screens[3]);
        Assert.Contains("OceanStartButton [OceanStartButton] (enabled)", screens[3]);

        // With the same folder the quote leads straight to the ocean intro, and no move
        // instruction text is printed.
        string later = Runner.Screens(Runner.Play(Runner.LaterStart + "screen", settings))[0];
        Assert.Contains("OceanTitle \"NORTH PACIFIC\"", later);
        Assert.DoesNotContain("MoveInstruction \"", later);
    }

    [Fact]
    public void SteeringMovesAndTiltsWithinBoundsAndTheLevelEndsIntoTheNextOcean()
    {
        var screens = Runner.Screens(Runner.Play(Runner.LaterStart + "click OceanStartButton; wait 2; touch left; wait 0.2; screen; wait 2; screen; " +
            "touch none; key right; wait 0.2; screen; wait 2; screen; wait 11; screen", Runner.AfterTutorial()));
        // After 0.2 s of touching left, the octopus is left of centre and tilted. Two seconds
        // later it sits exactly at the left bound of -3. Holding right flips the tilt and carries
        // it to 3. By 17.4 s after the start (2 + 0.2 + 2 + 0.2 + 2 + 11) the second ocean's intro
        // shows.
        Assert.True(Runner.Player(screens[0]).x < 0 && Runner.Player(screens[0]).tilt > 0);
        Assert.Equal(-3f, Runner.Player(screens[1]).x);
        Assert.True(Runner.Player(screens[2]).tilt < 0);
        Assert.Equal(3f, Runner.Player(screens[3]).x);
        Assert.Contains("OceanTitle \"SOUTH PACIFIC\"", screens[4]);
        Assert.Contains("OceanBadge [badge-ocean-2]", screens[4]);
    }

    [Fact]
    public void EachBottleScoresTenAndTheTenthBringsTheBonus()
    {
        // Along the right edge six bottles are taken in each ocean.
        var screens = Runner.Screens(Runner.Play(Runner.LaterStart + "key right; click OceanStartButton; wait 14; screen; click OceanStartButton; " +
            Runner.Watch(8) + "wait 2; screen", Runner.AfterTutorial()));
        // On the right edge the first ocean gives 6 bottles × 10 = 60.
        Assert.Contains("BestScoreLabel \"60\"", screens[0]);
        // If no screen shows the bonus, FindIndex gives -1 and screens[bonus - 1] throws, so the
        // test fails then too. The 90 just before is nine bottles, six from the first ocean and
        // three from this one, and the tenth brings 100.
        int bonus = screens.FindIndex(s => s.Contains("TimesTenBonus"));
        Assert.Contains("BestScoreLabel \"90\"", screens[bonus - 1]);
        Assert.Contains("BestScoreLabel \"100\"", screens[bonus]);
        // Two seconds after the watch, the bonus display is gone.
        Assert.DoesNotContain("TimesTenBonus", screens.Last());
    }

    [Fact]
    public void AnEnemyCostsOneLifeWithTwoSecondsInWhichNoOtherHitCounts()
    {
        // Two enemies come 0.6 s apart down the middle, where the octopus starts.
        var screens = Runner.Screens(Runner.Play(Runner.LaterStart + "click OceanStartButton; " + Runner.Watch(10), Runner.AfterTutorial()));
        // The first screen with fewer than three life icons marks the hit, and it must come after
        // the first 0.2 s sample.
        int hit = screens.FindIndex(s => !s.Contains("LifeIcon3"));
        Assert.True(hit > 0);
        // The next ten screens cover 2 s, and in them the octopus is drawn at half alpha.
        Assert.Contains("PlayerOctopus (alpha 0.50)", string.Concat(screens.Skip(hit).Take(10)));
        // Two lives remain to the end, so the second enemy, 0.6 s behind, costs nothing.
        Assert.All(screens.Skip(hit), s => Assert.Contains("LifeIcon2", s));
        // hit + 11 is 2.2 s after the hit, past the two seconds, and no alpha is printed any more.
        // This needs at least eleven screens after the hit.
        Assert.DoesNotContain("PlayerOctopus (alpha", screens[hit + 11]);
    }

    [Fact]
    public void AtNoLivesTheGameOverScreenShowsTheScoreTheBadgesAndTheOceansMessageAndPlayAgainRestarts()
    {
        string output = Runner.Play(Runner.LaterStart + "click OceanStartButton; wait 14; click OceanStartButton; wait 14; click OceanStartButton; wait 14; screen; " +
            "click ReplayButton; wait 2; screen", Runner.AfterTutorial());
        var screens = Runner.Screens(output);
        Assert.Contains("[audio] sound gameover", output);
        // A score of 110 with the third badge but not the fourth matches a game that ends in the
        // third ocean.
        Assert.Contains("GameOverScore \"110\"", screens[0]);
        Assert.Contains("Badge3", screens[0]);
        Assert.DoesNotContain("Badge4", screens[0]);
        Assert.Contains("GameOverMessage \"You reached the North Atlantic. The oceans thank you!\"", screens[0]);
        // After Replay, no line ends with the GameOver name, and a new game opens on the first
        // ocean with the score at 0.
        Assert.DoesNotContain("GameOver\n", screens[1]);
        Assert.Contains("OceanTitle \"NORTH PACIFIC\"", screens[1]);
        Assert.Contains("ScoreLabel \"0\"", screens[1]);
    }

    [Fact]
    public void AfterTheLastOceanTheGameIsOver()
    {
        string ocean = "click OceanStartButton; wait 14; ";
        // With fresh settings, the full tutorial leaves the game at the first intro, and then all
        // five oceans are swum along the right edge.
        string screen = Runner.Screens(Runner.Play(Runner.Tutorial + "key right; " + string.Concat(Enumerable.Repeat(ocean, 5)) + "screen"))[0];
        // 300 = 5 oceans × 6 bottles × 10 points.
        Assert.Contains("GameOverScore \"300\"", screen);
        Assert.Contains("Badge5", screen);
        Assert.Contains("GameOverMessage \"You swam through all five oceans. Raw for the oceans!\"", screen);
    }

    [Fact]
    public void PauseStopsPlayRestartBeginsAgainAndTheMainMenuLeadsStraightToTheIntro()
    {
        var screens = Runner.Screens(Runner.Play(Runner.LaterStart + "click OceanStartButton; wait 4; click PauseButton; screen; wait 1; screen; " +
            "click ResumeButton; wait 1; screen; click PauseButton; click RestartButton; wait 1; screen; " +
            "click PauseButton; click PauseMainMenuButton; wait 1; screen; click SinglePlayerButton; wait 0.5; screen", Runner.AfterTutorial()));
        Assert.Contains("ResumeButton [ResumeButton] (enabled)", screens[0]);
        // While paused, the octopus stays put for a second, and after Resume it moves.
        Assert.Equal(Runner.Player(screens[0]), Runner.Player(screens[1]));
        Assert.NotEqual(Runner.Player(screens[1]), Runner.Player(screens[2]));
        // Restart drops the pause menu and resets the score, and the octopus's y is below where it
        // was after a second of play.
        Assert.DoesNotContain("PauseMenu", screens[3]);
        Assert.Contains("ScoreLabel \"0\"", screens[3]);
        Assert.True(Runner.Player(screens[3]).y < Runner.Player(screens[2]).y);
        Assert.Contains("SinglePlayerButton", screens[4]);
        // The main menu reached from pause has no GameCamera. Single player then skips the quote
        // and reaches the intro within 0.5 s.
        Assert.DoesNotContain("GameCamera", screens[4]);
        Assert.Contains("OceanTitle \"NORTH PACIFIC\"", screens[5]);
        // Once the fully transparent quote button's text is removed, no other "QuoteStartButton ("
        // entry may remain, so the quote never shows at any other alpha.
        Assert.DoesNotContain("QuoteStartButton (", screens[5].Replace("QuoteStartButton (alpha 0.00)", ""));
    }
}
