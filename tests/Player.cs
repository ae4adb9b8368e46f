using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the host's command interpreter, as a player would, and returns the log.
public sealed class Player : IDisposable
{
    /// <summary>
    /// Each player gets its own data folder, so saves and replays never carry over between tests.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "starspace-" + Guid.NewGuid().ToString("N"));

    public Player(int seed = 1)
    {
        // Seeded before the game starts so that spawns repeat from run to run.
        UnityEngine.Random.InitState(seed);
        Play();
    }

    public string Play(params string[] lines)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Game output goes to the log. The console is restored even if a command throws.
        Console.SetOut(log);
        try
        {
            // With no lines, the game starts afresh in the data folder.
            if (lines.Length == 0) Game.Start(Data);
            foreach (string line in lines) Game.Run(line);
        }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // The `show` lines of the objects with this name.
    public string[] Shown(string name) => Play("show").Split('\n').Where(l => l.StartsWith(name + " [")).ToArray();

    public void Dispose() => Directory.Delete(Data, true);
}
