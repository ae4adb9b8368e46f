// The start of StarSpace: does the Unity player's part, loading the scenes and feeding commands as input.
using System;
using System.IO;

string data = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "StarSpace");
Game.Start(data);
string line;
while (!Game.Ended && (line = Console.ReadLine()) != null)
{
    Game.Run(line);
}
