// The scenes of StarSpace, built as the Unity editor would have saved them: only the objects the
// scripts look up, with blank placeholders for art and sound. Prefabs are kept outside the scene.
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds each scene's objects when the engine loads it: Register maps the seven scene names to
/// builder methods, which Engine.LoadScene runs before waking the new roots. Builders create tagged
/// objects under parents and turn templates into prefabs that stay out of the scene. They fill
/// script fields by name through reflection, passing prefabs, child objects, sound sources and text
/// in as those fields' values.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["Level"] = Level;
        Engine.scenes["NewScore"] = NewScore;
        Engine.scenes["Leaderboard"] = Leaderboard;
        Engine.scenes["Replay"] = Replay;
        Engine.scenes["Tutorial"] = Tutorial;
        Engine.scenes["Credits"] = Credits;
    }

    static GameObject Object(string name, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        // A child is found, woken and unloaded only through its parent, since Active, Wake and
        // Kill walk down from the roots.
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    static GameObject Prefab(string name, string tag, float scale = 1)
    {
        // Removing the template from the engine's roots hides it from Active, Wake and scene
        // unloads; it serves only as a source for Engine.Clone.
        GameObject g = Engine.Prefab(Object(name, tag));
        // Scale also sizes the collider: at 0.2 a laser's default radius of 0.5 reaches 0.1, so it
        // meets a scale-1 asteroid (reach 0.5) when centres come within 0.6.
        g.transform.localScale = new Vector3(scale, scale, scale);
        return g;
    }

    // Adds a component and sets its fields, as the inspector does.
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component
    {
        T component = g.AddComponent<T>();
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static AudioSource Sound(GameObject g, string clip) => Add<AudioSource>(g, ("clip", Clip(clip)));

    static T Text<T>(string name, string tag, string text, GameObject parent = null) where T : TMP_Text
    {
        T component = Add<T>(Object(name, tag, parent));
        component.text = text;
        return component;
    }

    /// <summary>
    /// ScreenToWorldPoint adds this position, so screen point (960, 540, 10) maps to world (0, 0,
    /// 0) with z -10 here.
    /// </summary>
    static void Camera() => Add<Camera>(Object("Main Camera", "MainCamera")).transform.position = new Vector3(0, 0, -10);

    static void MainMenu()
    {
        Camera();
        GameObject submenu = Object("ReplaySubmenu");
        Add<TMP_Dropdown>(submenu);
        Add<ReplayDisplay>(submenu);
        // The inactive submenu is skipped by Active and by Wake, so its scripts get no Awake at
        // load and commands cannot reach it while it stays off.
        submenu.SetActive(false);
        Add<MainMenuManager>(Object("MainMenuManager"), ("replaySubmenu", submenu));
        GameObject resume = Object("Resume");
        Add<ResumeChecker>(resume);
        Add<PathChecker>(resume, ("fileName", "ResumeData.txt"));
        GameObject music = Object("Music");
        // numTracks matches the three sources, which sit on the music object itself and are logged
        // by clip name when played.
        Add<MusicController>(music, ("numTracks", 3), ("Orchestral", Sound(music, "Orchestral")), ("Organ", Sound(music, "Organ")), ("Synth", Sound(music, "Synth")));
    }

    static void Level()
    {
        Camera();
        GameObject laser = Prefab("RedLaser", "PProjectile", 0.2f);
        Add<Rigidbody2D>(laser);
        Add<Collider2D>(laser);
        Add<Laser>(laser);
        GameObject alienLaser = Prefab("AlienLaser", "AProjectile", 0.2f);
        Add<Rigidbody2D>(alienLaser);
        Add<Collider2D>(alienLaser);
        Add<Laser>(alienLaser);
        GameObject player = Prefab("Player", "Player");
        Add<Rigidbody2D>(player);
        Add<Collider2D>(player);
        Add<SoundEventPush>(player);
        Add<CharacterController2D>(player, ("projectile", laser));
        Add<ScreenLooper>(player);
        player.Attach(new HealthComponent(3));
        GameObject asteroid = Prefab("Asteroid", "Asteroid");
        Add<Rigidbody2D>(asteroid);
        Add<Collider2D>(asteroid);
        Add<SpriteRenderer>(asteroid);
        Add<SoundEventPush>(asteroid);
        Add<Asteroid>(asteroid, ("asteroidPrefab", asteroid));
        Add<ScreenLooper>(asteroid);
        GameObject alien = Prefab("Alien", "Alien", 0.5f);
        Add<Rigidbody2D>(alien);
        Add<Collider2D>(alien);
        Add<SoundEventPush>(alien);
        Add<AlienController>(alien, ("projectile", alienLaser));
        Add<ScreenLooper>(alien);
        Add<LevelManager>(Object("LevelManager", "LevelManager"), ("_playerShip", player), ("_playerProjectile", laser), ("_asteroid", asteroid),
            ("_alien", alien), ("_alienProjectile", alienLaser), ("timeBetweenAlien_BASE", 10f));
        Add<ReplayRecordingController>(Object("ReplayRecorder", "ReplayManager"));
        AudioManager();
        Add<ScreenLoopManager>(Object("ScreenLoopManager"));
        PauseMenu();
        GameObject background = Object("Background");
        Add<BackgroundController>(background);
        Add<BackgroundMovement>(background);
        GameObject ambience = Object("Ambience");
        Add<AmbienceController>(ambience, ("source", Sound(ambience, "Ambience")));
        Add<AchievementSystemWithEvents>(Object("Achievements"));
        GameObject poi = Object("PointOfInterest");
        // Overlap compares only x and y, so z -2 has no effect; with radius 0.5 at scale 1, the
        // player's collider (also 0.5) touches it when centres are within 1 of (5, 3).
        poi.transform.position = new Vector3(5, 3, -2);
        Add<Collider2D>(poi);
        Add<PointOfInterestWithEvents>(poi, ("_poiName", "Nebula"));
    }

    static void AudioManager()
    {
        GameObject audio = Object("AudioManager", "AudioManager");
        Add<AudioSource>(audio);
        Add<SoundCueScript>(audio, ("playerFire", Clip("PlayerFire")), ("enemyFire", Clip("EnemyFire")), ("playerExplosion", Clip("PlayerExplosion")),
            ("asteroidExplosion", Clip("AsteroidExplosion")), ("enemyExplosion", Clip("EnemyExplosion")));
    }

    static void PauseMenu()
    {
        GameObject pause = Object("PauseMenu", "PauseUI");
        GameObject ui = Object("PauseMenuUI", "Untagged", pause);
        // The panel starts inactive under an active parent, so PauseMenu runs while Active, Show
        // and Wake skip the panel.
        ui.SetActive(false);
        Add<PauseMenu>(pause, ("pauseMenuUI", ui));
    }

    static void NewScore()
    {
        Camera();
        Add<HighScoreAdderController>(Object("HighScoreAdder"));
        // Show prints this field's text, and a command like NameInput/TMP_InputField.text Ace sets
        // it, since a string takes all remaining words.
        Add<TMP_InputField>(Object("NameInput", "InputField"));
        Text<TextMeshProUGUI>("Score", "Score", "");
    }

    static void Leaderboard()
    {
        Camera();
        // The entry template keeps its three texts as children; Clone copies children unwoken and
        // then wakes the whole copy once.
        GameObject entry = Prefab("EntryPanel", "Untagged");
        Add<LeaderBoardReplayButtonController>(entry);
        Text<TextMeshProUGUI>("Pos", "PosText", "", entry);
        Text<TextMeshProUGUI>("Name", "NameText", "", entry);
        Text<TextMeshProUGUI>("Score", "ScoreText", "", entry);
        Add<LeaderBoardEntryController>(Object("LeaderBoard"), ("EntryPanel", entry));
        Object("Entries", "EntryHandler");
        Add<ToMenu>(Object("ToMenu"));
    }

    static void Replay()
    {
        Camera();
        GameObject asteroid = Prefab("FAsteroid", "Asteroid");
        Add<SpriteRenderer>(asteroid);
        Add<FakeAsteroid>(asteroid);
        GameObject alien = Prefab("FAlien", "Alien", 0.5f);
        Add<FakeAlienController>(alien);
        GameObject player = Prefab("FPlayer", "Player", 0.3f);
        Add<FakePlayerController>(player);
        // The fakes have no Rigidbody2D or Collider2D, so the physics step neither moves them nor
        // sends them trigger messages.
        Add<ReplayPlaybackController>(Object("ReplayPlayback"), ("_fakeAsteroid", asteroid), ("_fakeAlien", alien),
            ("_fakePlayerProjectile", Prefab("FLaser", "PProjectile", 0.2f)), ("_fakeEnemyProjectile", Prefab("FAlienLaser", "AProjectile", 0.2f)), ("_fakePlayer", player));
        PauseMenu();
        AudioManager();
    }

    static void Tutorial()
    {
        Camera();
        GameObject voice = Object("VoiceLines");
        Add<VoiceLineQueue>(voice, ("phase1", Sound(voice, "VoiceLine1")), ("phase2", Sound(voice, "VoiceLine2")), ("phase3", Sound(voice, "VoiceLine3")),
            ("phase4", Sound(voice, "VoiceLine4")), ("phase5", Sound(voice, "VoiceLine5")));
        TextMeshProUGUI text = Text<TextMeshProUGUI>("TutorialText", "Untagged", "");
        Add<TextQueue>(text.gameObject, ("phase1", "Turn left and right to aim your ship."), ("phase2", "Thrust to fly forward."),
            ("phase3", "Fire to shoot lasers."), ("phase4", "Shoot asteroids and aliens to score."), ("phase5", "Get ready!"));
        TextMeshProUGUI middle = Text<TextMeshProUGUI>("MiddleUIText", "Untagged", "");
        // The manager receives the GameObjects holding the voice, text and middle-text scripts,
        // not the components.
        Add<TutorialManagerController>(Object("TutorialManager"), ("VoiceLineManager", voice), ("TextManager", text.gameObject), ("MiddleUIText", middle.gameObject));
    }

    static void Credits()
    {
        Camera();
        Add<CreditSceneTimer>(Object("Credits"));
        Add<ToMenu>(Object("ToMenu"));
    }
}
