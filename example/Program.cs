// Starts the game and reads commands, one a line, until `quit`, the end of input or the game quitting.
// `--seed N` fixes Random for a repeatable run.
using System;
using UnityEngine;

int? seed = null;
int at = Array.IndexOf(args, "--seed");
if (at >= 0 && at + 1 < args.Length) seed = int.Parse(args[at + 1]);

Game game = new Game(Application.persistentDataPath, seed);
Console.WriteLine("main menu: tap play, more or privacy; type commands (see README), quit to end");
string line;
while (!game.Over && (line = Console.ReadLine()) != null)
{
    if (!game.Run(line)) break;
}
