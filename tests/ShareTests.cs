/*
 * Reaches game over after three oceans down the middle and tests the Share button: sign-in for
 * sharing, saving the score, posting a score image with the panel that follows, and recovery when
 * SHARE_SERVER switches the server off.
 */
using Xunit;

public class ShareTests
{
    // Signed out, down the middle to game over in the third ocean with 110.
    const string ToGameOver = Runner.LaterStart + Runner.ThreeOceans;

    [Fact]
    public void ShareSignsInSavesTheScorePostsTheImageAndShowsTheScorePostedPanel()
    {
        string output = Runner.Play(ToGameOver + "click ShareButton; click ShareButton; wait 1; screen; click ScorePostedButton; wait 1; screen",
            Runner.AfterTutorial(), ("FACEBOOK_USER", "cat"));
        var screens = Runner.Screens(output);
        // Share is clicked twice, yet exactly one ConnectToFacebookForShare line is printed.
        Assert.Single(output.Split("\n"), line => line == "ConnectToFacebookForShare");
        Assert.Contains("[facebook] signed in as cat, publishing allowed", output);
        Assert.Contains("New best score, so send.", output);
        // Both links carry the score of 110 and a 2 for a game that ended in the third ocean.
        Assert.Contains("[facebook] cat posted https://share-api.example/share/110/2 with picture https://share-api.example/thumbnails/score-110-ocean-2.png", output);
        Assert.Contains("ScorePostedButton [ScorePostedButton] (enabled)", screens[0]);
        // ScorePostedButton closes the panel and starts a new game at the first ocean.
        Assert.DoesNotContain("ScorePosted", screens[1]);
        Assert.Contains("OceanTitle \"NORTH PACIFIC\"", screens[1]);
    }

    [Fact]
    public void WithoutTheShareServerTheGameOverScreenComesBackAndShareWorksAgain()
    {
        string output = Runner.Play(ToGameOver + "click ShareButton; wait 1; screen; click ShareButton; wait 1",
            Runner.AfterTutorial(), ("FACEBOOK_USER", "cat"), ("SHARE_SERVER", "off"));
        Assert.Contains("ShareButton [ShareButton] (enabled)", Runner.Screens(output)[0]);
        Assert.DoesNotContain("ConnectingMessage", Runner.Screens(output)[0]);
        // There is one download error per Share click, and after the first the game-over screen is
        // back with Share enabled.
        Assert.Equal(2, output.Split("Error downloading: ").Length - 1);
        Assert.DoesNotContain("posted", output);
    }
}
