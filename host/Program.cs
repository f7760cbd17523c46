/*
 * Builds the game world, then reads a command, acts on it and prints a report, over and over,
 * until input ends or the application quits. Each line is echoed and dispatched to Player or
 * TouchScreenKeyboard. One simulated second then follows, and Player.Report gives the answer.
 */
using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game and reads a player's commands, one a line:
    /// tap NAME | key KEYCODE down|up | drag DX DY | type TEXT | back | wait SECONDS | quit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            // A device has been up a while before a round ends: GameOver drops one within 10 s of 0.
            Application.RunFrame(10f);
            // Loads the level that Scenes.Register mapped to BuildMain; 1.5 s (30 frames) then run
            // before the first report.
            Application.LoadLevel("ShooterMain");
            Player.Run(1.5f);
            Console.WriteLine(Player.Report());
            string line;
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            {
                // Only the first space splits: "tap a/b c" gives the command "tap" and the rest
                // "a/b c". A blank line gives "", which only lets a second pass.
                string[] words = line.Trim().Split(new char[] { ' ' }, 2);
                string rest = words.Length > 1 ? words[1] : string.Empty;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    switch (words[0])
                    {
                        case "tap":
                            if (!Player.Tap(rest))
                            {
                                Console.WriteLine("nothing to tap: " + rest);
                            }
                            break;
                        case "key":
                            string[] key = rest.Split(' ');
                            // KeyCode names are case-sensitive. A bare "key Escape" means down,
                            // and any second word other than "down" means up.
                            Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), key[0]), key.Length < 2 || key[1] == "down");
                            break;
                        case "drag":
                            string[] delta = rest.Split(' ');
                            // Both numbers are required; a missing one throws, and the catch below
                            // prints the message. float.Parse follows the current culture's
                            // decimal separator, as "wait" does.
                            Player.Drag(float.Parse(delta[0]), float.Parse(delta[1]));
                            break;
                        case "type":
                            TouchScreenKeyboard.Type(rest);
                            break;
                        case "back":
                            Player.Back();
                            break;
                        case "wait":
                            Player.Run(float.Parse(rest));
                            break;
                        case "quit":
                            Application.Quit();
                            break;
                        case "":
                            break;
                        default:
                            Console.WriteLine("commands: tap NAME | key KEYCODE down|up | drag DX DY | type TEXT | back | wait SECONDS | quit");
                            break;
                    }
                    // Every command, even an unknown or empty one, is followed by 20 frames. A
                    // command that throws skips them but still gets a report.
                    Player.Run(1f);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                Console.WriteLine(Player.Report());
            }
        }
    }
}
