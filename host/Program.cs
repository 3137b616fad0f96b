// The start: does the Unity player's part and no more. It registers the game's scenes, loads the first one,
// brings the stand-in GameSparks online and runs the player loop in simulated time; then it reads typed
// commands, one a line, from standard input or from the file given as argument:
//   click Type.Method [args]   a tap on the handler of the scene's active Type (Type#2: the second one): the Button
//                              the editor wired to it, which refuses when switched off or hidden; else the call
//   type Type.Field text       set the text of that InputField, as a player typing, and end the edit
//   wait seconds               run the player loop for that much simulated time
//   show                       print every active Text and InputField: its object's path and its text
//   message file.json          deliver a GameSparks push message
// Options: --quiet leaves out the game's Debug.Log lines (warnings and errors still print).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Debug.StandInVerbose = !args.Contains("--quiet");
            string file = args.FirstOrDefault(a => !a.StartsWith("--"));
            TextReader input = file != null ? File.OpenText(file) : Console.In;
            Session session = Session.Start();
            string line;
            while (!Application.StandInQuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    string output = session.Execute(line);
                    if (output.Length > 0)
                        Console.Write(output);
                }
                catch (Exception e)
                {
                    Console.WriteLine("host: " + e.Message);
                }
            }
            return 0;
        }
    }
}
