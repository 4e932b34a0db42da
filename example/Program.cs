// Starts the game at its Home scene and plays the commands typed one a line (see README.md).
using System;

Game.Start();
Console.WriteLine(Game.Status());
string line;
while (!Game.quit && (line = Console.ReadLine()) != null)
    Console.WriteLine(Game.Run(line));
