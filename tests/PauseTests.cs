/*
 * Checks pausing, saving from the pause menu, resuming a saved level and quitting, using asteroid
 * positions to show whether time runs. A save needs a live ship, and a resumed level must match
 * the positions, velocities and sizes read at the pause.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void PauseStopsTimeAndMenuSavesThenANewGameRuns()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "PauseMenu.OnPause");
        Assert.Single(player.Shown("PauseMenuUI"));
        Vector3 drifting = Tagged("Asteroid")[0].transform.position;
        player.Play("wait 0.5");
        // While the game is paused, an asteroid's position must not change at all.
        Assert.True(drifting == Tagged("Asteroid")[0].transform.position);
        player.Play("PauseMenu.OnPause", "wait 0.5");
        Assert.Empty(player.Shown("PauseMenuUI"));
        Assert.False(drifting == Tagged("Asteroid")[0].transform.position);
        // Choosing Menu from the pause writes ResumeData.txt, and the main menu then offers
        // Resume.
        player.Play("PauseMenu.OnPause", "PauseMenu.OnMenu", "wait 0.1");
        Assert.True(File.Exists(Path.Combine(player.Data, "ResumeSave", "ResumeData.txt")));
        Assert.Single(player.Shown("Resume"));
        // A new game started after that must run at normal time, not stay stopped by the earlier
        // pause.
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1");
        drifting = Tagged("Asteroid")[0].transform.position;
        player.Play("wait 0.5");
        Assert.False(drifting == Tagged("Asteroid")[0].transform.position);
        player.Play("PauseMenu.OnQuit");
        Assert.True(Game.Ended);
    }

    [Fact]
    public void MenuSavesOnlyWithALiveShipInLevel()
    {
        using var player = new Player();
        // The ship is killed by an asteroid placed on it before Menu, so no save folder may
        // appear.
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "Asteroid/Transform.position 0 0", "wait 0.1", "PauseMenu.OnMenu", "wait 0.1");
        Assert.False(Directory.Exists(Path.Combine(player.Data, "ResumeSave")));
    }

    [Fact]
    public void ResumeBringsBackTheSavedGame()
    {
        using var player = new Player(seed: 2);
        // Seed 2 and the waits bring an alien and its shot, while the explosion, turn, thrust and
        // fire add pieces, motion and a laser, so each of the five tags has objects at the pause.
        player.Play("MainMenuManager.LaunchLevel", "wait 10.1", "Player/Transform.position 0 -4", "wait 4.1", "Asteroid/Asteroid.Explode", "CharacterController2D.OnTurn performed -1 0",
            "CharacterController2D.OnThrust started", "CharacterController2D.OnFire started", "wait 0.1", "PauseMenu.OnPause");
        // For each tag, joins sorted strings of position, velocity except for aliens, and size,
        // which the null-conditional leaves empty for objects without an Asteroid.
        string Saved(string tag) => string.Join(";", Tagged(tag).Select(g => (Vector2)g.transform.position + " " + (tag == "Alien" ? "" : g.GetComponent<Rigidbody2D>().velocity + " ") + g.GetComponent<Asteroid>()?._size)
            .OrderBy(s => s));
        string[] tags = { "Player", "Asteroid", "Alien", "PProjectile", "AProjectile" };
        string[] before = tags.Select(Saved).ToArray();
        float turned = Tagged("Player")[0].transform.rotation.eulerAngles.z;
        Assert.All(tags, t => Assert.NotEmpty(Tagged(t)));
        // The saved state is read again only after the resumed level is paused, so nothing moves
        // between the two reads.
        player.Play("PauseMenu.OnMenu", "wait 0.1", "MainMenuManager.ResumeLevel", "wait 0.02", "PauseMenu.OnPause", "wait 0.02");
        Assert.Equal(before, tags.Select(Saved));
        Assert.Equal(turned, Tagged("Player")[0].transform.rotation.eulerAngles.z, 0.01f);
        player.Play("PauseMenu.OnPause", "wait 0.5");
        // Unpausing must set the asteroids moving again.
        Assert.NotEqual(before[1], Saved("Asteroid"));
    }

    [Fact]
    public void ResumedLaserSplitsTheAsteroidInItsPath()
    {
        using var player = new Player();
        // The asteroid is held 4 units above the ship, and the laser is saved 0.05 s into its
        // flight.
        player.Play("MainMenuManager.LaunchLevel", "wait 1", "Asteroid/Transform.position 0 4", "Asteroid/Rigidbody2D.velocity 0 0", "CharacterController2D.OnFire started",
            "wait 0.05", "CharacterController2D.OnFire canceled", "PauseMenu.OnPause", "PauseMenu.OnMenu", "wait 0.1");
        Assert.Contains("[audio] play AsteroidExplosion", player.Play("MainMenuManager.ResumeLevel", "wait 0.8"));
        // The hit must leave exactly two size-2 pieces at the asteroid's point.
        Assert.Equal(2, Tagged("Asteroid").Count(a => a.transform.position.x == 0 && a.transform.position.y == 4 && a.GetComponent<Asteroid>()._size == 2));
        Assert.Empty(Tagged("PProjectile"));
    }
}
