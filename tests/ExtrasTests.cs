/*
 * Drives the tutorial, credits, music, background, point-of-interest and health code through the
 * command player, then checks the returned log, the lines `show` lists and the state of objects
 * found by name. Each fact builds its own Player, so each one starts at the main menu with fresh
 * data and its own seed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
    /// <summary>
    /// Matches whole lines after splitting on newlines, so a longer line that merely begins with
    /// the same text is not counted.
    /// </summary>
    static int Count(string log, string line) => log.Split('\n').Count(l => l == line);

    [Fact]
    public void TutorialPlaysFivePhasesThenCountsDownToTheLevel()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchTutorial", "wait 0.1");
        string[] texts = { "Turn left", "Thrust", "Fire", "Shoot", "Get ready" };
        for (int phase = 1; phase <= 5; phase++)
        {
            // Each proceed must play that phase's voice line, numbered 1 to 5, and leave exactly
            // one TutorialText line containing the phase's words after a space.
            Assert.Contains($"[audio] play VoiceLine{phase}", player.Play("TutorialManagerController.OnProceed started", "wait 0.1"));
            Assert.Contains(" " + texts[phase - 1], player.Shown("TutorialText").Single());
        }
        foreach (string count in new[] { "3", "2", "1" })
        {
            // The waits add up after the fifth phase: 3 shows at 7.3 s, 2 at 8.3 s and 1 at 9.3 s,
            // and the level scene is up by 10.3 s.
            player.Play(count == "3" ? "wait 7.3" : "wait 1");
            Assert.EndsWith(" " + count, player.Shown("MiddleUIText").Single());
        }
        Assert.Contains("scene Level", player.Play("wait 1", "show"));
    }

    [Fact]
    public void CreditsReturnToTheMenuAfterTheirTimeOrOnExit()
    {
        using var player = new Player();
        // Credits stay up at 24.9 s and are gone by 25.1 s; the next two lines leave them early
        // through the exit event and through the menu button.
        Assert.Contains("scene Credits", player.Play("MainMenuManager.Credits", "wait 24.9", "show"));
        Assert.Contains("scene MainMenu", player.Play("wait 0.2", "show"));
        Assert.Contains("scene MainMenu", player.Play("MainMenuManager.Credits", "wait 0.1", "CreditSceneTimer.OnExit", "wait 0.1", "show"));
        Assert.Contains("scene MainMenu", player.Play("MainMenuManager.Credits", "wait 0.1", "ToMenu.OnClick", "wait 0.1", "show"));
    }

    [Fact]
    public void MusicChangesTracksAroundMutesAndKeepsTheVolumeForVoiceLines()
    {
        using var player = new Player();
        string[] tracks = { "Orchestral", "Organ", "Synth" };
        // Takes the last line starting "[audio] play " and cuts it at 13 characters, the length of
        // that prefix, which leaves the clip name.
        string Playing(string log) => log.Split('\n').Last(l => l.StartsWith("[audio] play ")).Substring(13);
        int track = System.Array.IndexOf(tracks, Playing(player.Play("MainMenuManager.Credits", "wait 0.1", "ToMenu.OnClick", "wait 0.1")));
        // Next steps forward with wrap-around, e.g. from index 2 the three presses give 0, 1 and
        // 2.
        for (int i = 1; i <= 3; i++) Assert.Equal(tracks[(track + i) % 3], Playing(player.Play("MusicController.OnNext")));
        // Adding 3 before the modulo keeps the index non-negative: from Synth (2), previous gives
        // Organ (1), Orchestral (0), then Synth.
        for (int i = 1; i <= 3; i++) Assert.Equal(tracks[(track + 3 - i) % 3], Playing(player.Play("MusicController.OnPrev")));
        // After three steps each way the first track is current again, and two mutes must log
        // exactly a pause and then an unpause of it, with no other output.
        Assert.Equal($"[audio] pause {tracks[track]}\n[audio] unpause {tracks[track]}\n", player.Play("MusicController.OnMute", "MusicController.OnMute"));
        player.Play("MusicController.SetVolume 0.3", "MainMenuManager.LaunchTutorial", "wait 0.1", "TutorialManagerController.OnProceed started", "wait 0.1");
        // The volume set in the menu must carry over to the tutorial's first voice line.
        Assert.Equal(0.3f, GameObject.Find("VoiceLines").GetComponent<VoiceLineQueue>().phase1.volume);
    }

    [Fact]
    public void BackgroundFitsTheScreenAndDriftsWithTheMouseWhileAmbienceLoops()
    {
        using var player = new Player();
        string log = player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "BackgroundMovement.OnLook performed 1920 1080", "wait 0.1");
        Transform background = GameObject.Find("Background").transform;
        // The default camera, with orthographicSize 5 and aspect 16/9, gives a view 10 high and
        // 17.78 wide, and the expected scale divides that width by 9.
        Assert.Equal(10f * 16 / 9 / 9, background.localScale.x, 0.001f);
        // Pixel (1920, 1080) is the screen's top-right corner, world offset (8.89, 5) from the
        // camera, and the background must sit at a thousandth of that, at depth -1.
        Assert.True(background.localPosition == new Vector3(10f * 16 / 9 / 2 * 0.001f, 0.005f, -1));
        Assert.Equal(1, Count(log, "[audio] play Ambience"));
        // Stopping the ambience source must bring exactly one new play within 0.1 s, so the sound
        // starts again after it stops.
        Assert.Equal(1, Count(player.Play("Ambience/AudioSource.Stop", "wait 0.1"), "[audio] play Ambience"));
    }

    [Fact]
    public void PointOfInterestUnlocksItsAchievementOnce()
    {
        using var player = new Player();
        // Entering the point at (5, 3), leaving to the origin and entering again must unlock it
        // only once, both in the log and in PlayerPrefs.
        string log = player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "Player/Transform.position 5 3", "wait 0.1", "Player/Transform.position 0 0", "wait 0.1",
            "Player/Transform.position 5 3", "wait 0.1");
        Assert.Equal(1, Count(log, "Unlocked Nebula"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievement-Nebula"));
    }

    [Fact]
    public void HealthStaysWithinMaxAndBelowZeroKills()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "HealthComponent.Heal 5");
        HealthComponent health = GameObject.Find("Player").GetComponent<HealthComponent>();
        // Healing 5 is capped at MaxHealth.
        Assert.Equal(health.MaxHealth, health.Health);
        player.Play("HealthComponent.Damage 3", "wait 0.1");
        // Health of exactly 0 leaves the ship alive; only the next point of damage removes it.
        Assert.Equal(0, health.Health);
        Assert.NotNull(GameObject.Find("Player"));
        player.Play("HealthComponent.Damage 1", "wait 0.1");
        Assert.Null(GameObject.Find("Player"));
    }
}
