/*
 * Plays short games that end with the ship's death and the name entry, then checks the files under
 * LeaderBoard, the leaderboard's order, the replay submenu's list and replay playback. Game builds
 * the command list; each fact passes it to Play and then reads back files, show lines and
 * ReplayLoader.fileToLoad.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoresTests
{
    // Commands for a game that scores 10 for each asteroid exploded, dies, and names the score.
    static string[] Game(string name, int explosions)
    {
        var lines = new System.Collections.Generic.List<string> { "MainMenuManager.LaunchLevel", "wait 0.1" };
        // Each explosion, 0.05 s apart from the next, is expected to add 10 points.
        for (int i = 0; i < explosions; i++) lines.AddRange(new[] { "Asteroid/Asteroid.Explode", "wait 0.05" });
        // An asteroid placed on the ship kills it, and 3.2 s is past the 3.1 s by which the score
        // screen appears after a death.
        lines.AddRange(new[] { "Asteroid/Transform.position 0 0", "wait 3.2", "NameInput/TMP_InputField.text " + name, "HighScoreAdderController.OnContinue", "wait 0.1" });
        return lines.ToArray();
    }

    [Fact]
    public void NamedScoreIsSavedWithItsReplayAndBlankOrMenuSaveNothing()
    {
        using var player = new Player();
        Assert.Contains("scene MainMenu", player.Play(Game("Ada", 1).Append("show").ToArray()));
        string saved = Path.Combine(player.Data, "LeaderBoard", "Ada");
        // One explosion scores 10, saved as the text "10" beside a byte-for-byte copy of replay 1.
        Assert.Equal("10", File.ReadAllText(Path.Combine(saved, "Score.score")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(player.Data, "r_all", "1.replay")), File.ReadAllBytes(Path.Combine(saved, "Ada_replay.replay")));
        // A name made only of spaces must save nothing.
        player.Play(Game("  ", 0));
        // Take(5) keeps the commands up to typing the name and drops OnContinue and its wait, so
        // leaving through OnMenu must save nothing either.
        player.Play(Game("Bob", 0).Take(5).Append("HighScoreAdderController.OnMenu").Append("wait 0.1").ToArray());
        Assert.Contains("scene MainMenu", player.Play("show"));
        Assert.Single(Directory.GetDirectories(Path.Combine(player.Data, "LeaderBoard")));
    }

    [Fact]
    public void LeaderboardListsScoresHighToLowWithZeroLastAndPlaysAnEntrysReplay()
    {
        using var player = new Player();
        string empty = player.Play("MainMenuManager.Leaderboards", "wait 0.1", "show", "ToMenu.OnClick", "wait 0.1", "show");
        // An empty leaderboard must open and return to the menu without an exception in the log.
        Assert.DoesNotContain("Exception", empty);
        Assert.Contains("scene MainMenu", empty);
        player.Play(Game("Bob", 0));
        player.Play(Game("Ada", 1));
        player.Play(Game("Cy", 2));
        string[] shown = player.Play("MainMenuManager.Leaderboards", "wait 0.1", "show").Split('\n').Where(l => l.StartsWith("Pos ") || l.StartsWith("Name ") || l.StartsWith("Score ")).ToArray();
        // Takes the last word of each Pos, Name and Score line: higher scores come first and the
        // zero score comes last.
        Assert.Equal(new[] { "1", "Cy", "20", "2", "Ada", "10", "3", "Bob", "0" }, shown.Select(l => l.Split(' ').Last()));
        Assert.Contains("scene Replay", player.Play("Ada/LeaderBoardReplayButtonController.ViewReplay", "wait 0.1", "show"));
        Assert.EndsWith("Ada_replay.replay", ReplayLoader.fileToLoad);
    }

    [Fact]
    public void ReplayMenuListsSavedNamesAndPlaysTheChosenOne()
    {
        using var player = new Player();
        player.Play("MainMenuManager.ViewReplay", "wait 0.1");
        Assert.EndsWith(" No Replays", player.Shown("ReplaySubmenu").Single());
        Assert.Contains("scene MainMenu", player.Play("ReplayDisplay.OnConfirmReplay", "wait 0.1", "show"));
        player.Play(Game("Ada", 0));
        player.Play(Game("Bob", 0));
        string listed = player.Play("MainMenuManager.ViewReplay", "wait 0.1", "show").Split('\n').Single(l => l.StartsWith("ReplaySubmenu "));
        // The line reads "ReplaySubmenu [tag] (x, y) names", so skipping past ") " leaves the
        // names joined by " | ", in whatever order the menu lists them.
        string[] names = listed.Substring(listed.IndexOf(')') + 2).Split(" | ");
        Assert.Equal(new[] { "Ada", "Bob" }, names.OrderBy(n => n));
        // The dropdown index comes from the listed order, so the chosen name is picked wherever it
        // appears.
        Assert.Contains("scene Replay", player.Play($"TMP_Dropdown.value {System.Array.IndexOf(names, "Bob")}", "ReplayDisplay.OnConfirmReplay", "wait 0.1", "show"));
        Assert.EndsWith("Bob_replay.replay", ReplayLoader.fileToLoad);
    }

    [Fact]
    public void PlaybackShowsEachRecordedFrameWithItsSoundsThenReturnsToTheMenu()
    {
        using var player = new Player();
        player.Play(Game("Ada", 1));
        player.Play("MainMenuManager.Leaderboards", "wait 0.1", "Ada/LeaderBoardReplayButtonController.ViewReplay", "wait 0.05");
        // Asteroids at x 100 or beyond are left out; four remain, and each must be scaled to 2.97.
        var asteroids = GameObject.FindGameObjectsWithTag("Asteroid").Where(a => a.transform.position.x < 100).ToArray();
        Assert.Equal(4, asteroids.Length);
        Assert.All(asteroids, a => Assert.Equal(2.97f, a.transform.localScale.x, 0.01f));
        Vector3 first = asteroids[0].transform.position;
        player.Play("wait 0.02");
        // A 0.02 s wait must move the playback on to a later frame.
        Assert.NotEqual(first, GameObject.FindGameObjectsWithTag("Asteroid")[0].transform.position);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        string log = player.Play("wait 1", "show");
        Assert.Contains("[audio] play AsteroidExplosion", log);
        // About a second later the recorded explosion sound has played and playback has returned
        // to the menu.
        Assert.Contains("scene MainMenu", log);
        File.Delete(ReplayLoader.fileToLoad);
        // With the replay file deleted, choosing that replay must still end at the menu.
        Assert.Contains("scene MainMenu", player.Play("MainMenuManager.Leaderboards", "wait 0.1", "Ada/LeaderBoardReplayButtonController.ViewReplay", "wait 0.2", "show"));
    }
}
