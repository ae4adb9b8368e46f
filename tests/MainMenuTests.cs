/*
 * Presses each main-menu button and checks the scene it loads, that the replay submenu opens and
 * then closes again, and that Exit ends the game.
 */
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void MenuButtonsLoadTheirScenesAndTheSubmenuToggles()
    {
        using var player = new Player();
        Assert.Empty(player.Shown("Resume"));
        player.Play("MainMenuManager.ViewReplay");
        Assert.Single(player.Shown("ReplaySubmenu"));
        player.Play("MainMenuManager.ViewReplay");
        Assert.Empty(player.Shown("ReplaySubmenu"));
        foreach (var (button, scene) in new[] { ("LaunchTutorial", "Tutorial"), ("Leaderboards", "Leaderboard"), ("Credits", "Credits"), ("LaunchLevel", "Level") })
        {
            Assert.Contains("scene " + scene, player.Play("MainMenuManager." + button, "wait 0.1", "show"));
            // Play with no lines calls Game.Start again, which returns to the menu before the next
            // button.
            player.Play();
        }
        player.Play("MainMenuManager.Exit");
        Assert.True(Game.Ended);
    }
}
