/*
 * Runs levels through the command player and checks ship control, lasers, asteroid splitting and
 * scoring, the alien, the level change, screen wrap, death and the replay file. Lines such as
 * "Asteroid/Transform.position 0 3" set members directly to place objects before an action.
 * Objects are reached by tag or name after the commands run, and each Player seeds Random, so the
 * alien fact passes seed 2.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Sorted, so the comparisons do not depend on the order in which objects are found.
    /// </summary>
    static int[] Sizes() => Tagged("Asteroid").Select(a => a.GetComponent<Asteroid>()._size).OrderBy(s => s).ToArray();

    [Fact]
    public void NewGameStartsLevelOneWithTheShipInTheMiddleAndFourDriftingAsteroids()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1");
        Assert.True(GameObject.Find("Player").transform.position == new Vector3(0, 0, -2));
        Assert.Equal(new[] { 3, 3, 3, 3 }, Sizes());
        // No asteroid may start within 2 units of the centre on both axes, which is where the ship
        // is.
        Assert.All(Tagged("Asteroid"), a => Assert.True(Math.Abs(a.transform.position.x) >= 2 || Math.Abs(a.transform.position.y) >= 2));
        Assert.All(Tagged("Asteroid"), a => Assert.NotEqual(Vector2.zero, a.GetComponent<Rigidbody2D>().velocity));
        Assert.Equal(0, LevelCarriedData.score);
        // One spawn event adds one asteroid to the starting four.
        player.Play("LevelManager.OnSpawn started", "wait 0.1");
        Assert.Equal(5, Tagged("Asteroid").Length);
    }

    [Fact]
    public void ShipTurnsThrustsAndFiresLasersThatExpire()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "CharacterController2D.OnTurn performed -1 0", "wait 0.5", "CharacterController2D.OnTurn canceled 0 0");
        Transform ship = GameObject.Find("Player").transform;
        // Turning with x = -1 for half a second must give a positive angle below 90 degrees;
        // eulerAngles wraps into 0 to 360, so a turn the other way would read near 360.
        Assert.InRange(ship.rotation.eulerAngles.z, 1, 90);
        player.Play("CharacterController2D.OnThrust started", "wait 0.1", "CharacterController2D.OnThrust canceled");
        // With the ship turned less than 90 degrees, its up vector still has a positive y, so
        // thrust must raise the y velocity.
        Assert.True(ship.GetComponent<Rigidbody2D>().velocity.y > 0);
        string log = player.Play("CharacterController2D.OnFire started", "wait 1", "CharacterController2D.OnFire canceled");
        // Holding fire for one second must give three shots, each with its sound and a tagged
        // laser.
        Assert.Equal(3, log.Split('\n').Count(l => l == "[audio] play PlayerFire"));
        Assert.Equal(3, Tagged("PProjectile").Length);
        // Six more seconds without firing must remove every laser.
        player.Play("wait 6");
        Assert.Empty(Tagged("PProjectile"));
    }

    [Fact]
    public void LaserHitSplitsAnAsteroidScoresAndIsRemoved()
    {
        using var player = new Player();
        // The moved asteroid sits 3 units above the ship at the centre, where a laser fired at the
        // start can reach it.
        string log = player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "Asteroid/Transform.position 0 3",
            "CharacterController2D.OnFire started", "wait 0.1", "CharacterController2D.OnFire canceled", "wait 1");
        // One size-3 asteroid becomes two of size 2, the laser is used up, and the hit scores 10.
        Assert.Equal(new[] { 2, 2, 3, 3, 3 }, Sizes());
        Assert.Empty(Tagged("PProjectile"));
        Assert.Equal(10, LevelCarriedData.score);
        Assert.Contains("[audio] play AsteroidExplosion", log);
    }

    [Fact]
    public void SplitRulesFollowTheAsteroidSize()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "Asteroid/Asteroid.Explode", "wait 0.1");
        Assert.Equal(new[] { 2, 2, 3, 3, 3 }, Sizes());
        player.Play("Asteroid/Asteroid.setSize 2", "Asteroid/Asteroid.Explode", "wait 0.1");
        Assert.Equal(new[] { 1, 2, 2, 3, 3 }, Sizes());
        player.Play("Asteroid/Asteroid.setSize 1", "Asteroid/Asteroid.Explode", "wait 0.1");
        // A size-1 asteroid leaves no pieces, so five become four; the three explosions, of sizes
        // 3, 2 and 1, must total 10 + 20 + 30.
        Assert.Equal(4, Sizes().Length);
        Assert.Equal(10 + 20 + 30, LevelCarriedData.score);
    }

    [Fact]
    public void AlienComesInFiresAndDiesToALaser()
    {
        using var player = new Player(seed: 2);
        player.Play("MainMenuManager.LaunchLevel", "wait 10.1", "Player/Transform.position 0 -4");
        // Seed 2 brings in an alien by 10.1 s, more than 7 units to one side of the centre.
        Assert.True(Math.Abs(GameObject.Find("Alien").transform.position.x) > 7);
        Assert.Contains("[audio] play EnemyFire", player.Play("wait 4"));
        // Stopped 2 units above the ship at (0, -4), the alien lies in the path of a laser; it
        // must die within 0.5 s and score 50.
        string log = player.Play("Alien/Transform.position 0 -2", "Alien/Rigidbody2D.velocity 0 0",
            "CharacterController2D.OnFire started", "wait 0.1", "CharacterController2D.OnFire canceled", "wait 0.4");
        Assert.Empty(Tagged("Alien"));
        Assert.Contains("[audio] play EnemyExplosion", log);
        Assert.Equal(50, LevelCarriedData.score);
    }

    [Fact]
    public void ClearedLevelStartsTheNextWithFourAsteroids()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1");
        // Four kills a short time apart clear the starting asteroids, and level 2 must begin with
        // four new asteroids of size 3.
        for (int i = 0; i < 4; i++) player.Play("Asteroid/Asteroid.kill", "wait 0.05");
        Assert.Equal(2, GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>()._levelNum);
        Assert.Equal(new[] { 3, 3, 3, 3 }, Sizes());
    }

    [Fact]
    public void ObjectsLeavingTheScreenComeBackAtTheOtherEdge()
    {
        using var player = new Player();
        player.Play("MainMenuManager.LaunchLevel", "wait 0.1");
        Transform ship = GameObject.Find("Player").transform;
        // The default view is 17.78 by 10 units, so its edges are at x ±8.89 and y ±5; passing an
        // edge puts the ship on the opposite edge.
        foreach (var (x, y, wrapped) in new[] { (9.5f, 0f, new Vector2(-8.89f, 0)), (-9.5f, 0f, new Vector2(8.89f, 0)), (0f, 5.5f, new Vector2(0, -5)), (0f, -5.5f, new Vector2(0, 5)) })
        {
            // Velocity is zeroed so that during the 0.02 s wait the ship moves only by wrapping.
            player.Play($"Player/Transform.position {x} {y}", "Player/Rigidbody2D.velocity 0 0", "wait 0.02");
            Assert.True(((Vector2)ship.position - wrapped).magnitude < 0.01f, $"{x},{y} -> {ship.position}");
        }
    }

    [Fact]
    public void ShipHitByAnAsteroidDiesAndTheScoreAndReplayFollow()
    {
        using var player = new Player();
        // With an asteroid placed on it the ship explodes; 2.9 s later the level is still shown,
        // and by 3.1 s the score screen shows 0.
        string log = player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "Asteroid/Transform.position 0 0", "wait 2.9", "show");
        Assert.Contains("[audio] play PlayerExplosion", log);
        Assert.Contains("scene Level", log);
        log = player.Play("wait 0.2", "show");
        Assert.Contains("Score [Score] (0.00, 0.00) 0", log);
        // The first death must write replay 1 under r_all.
        Assert.True(File.Exists(Path.Combine(player.Data, "r_all", "1.replay")));
    }

    [Fact]
    public void SoundCuesPlayTheirClipsAndAreRecordedInLevel()
    {
        using var player = new Player();
        string log = player.Play("MainMenuManager.LaunchLevel", "wait 0.1", "SoundCueScript.SoundEventPush_playMe 2", "SoundCueScript.SoundEventPush_playMe 5",
            "wait 0.1", "PauseMenu.OnMenu", "wait 0.1");
        Assert.Contains("[audio] play EnemyFire", log);
        Assert.Contains("[audio] play EnemyExplosion", log);
        using var replay = new BinaryReader(File.OpenRead(Path.Combine(player.Data, "r_all", "1.replay")));
        var cues = new System.Collections.Generic.List<float>();
        while (replay.BaseStream.Position < replay.BaseStream.Length)
        {
            // Each frame is read as 241 × 6 + 30 = 1476 floats (5904 bytes) skipped and then 20
            // cue floats, 5984 bytes per frame; a file whose length is not a multiple of that
            // would end in the middle of a read and throw.
            replay.BaseStream.Seek(((30 + 10 + 100 + 100 + 1) * 6 + 30) * 4, SeekOrigin.Current);
            for (int i = 0; i < 20; i++) cues.Add(replay.ReadSingle());
        }
        // Zero marks an empty cue slot, and the two pushed cues must appear in the order they were
        // sent.
        Assert.Equal(new float[] { 2, 5 }, cues.Where(c => c != 0));
    }
}
