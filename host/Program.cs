// The start: dotnet run --project host -- [STEP ...]. Plays MainScene, carries out each step after the previous one has settled,
// prints the screen after each, and quits at the end (OnApplicationQuit, PlayerPrefs saved).
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Player.Start();
            Console.WriteLine(Player.Screen());
            foreach (var step in args)
            {
                if (Application.IsQuitting) break;
                Console.WriteLine("> " + step);
                Player.Step(step);
                Console.WriteLine(Player.Screen());
            }
            Player.Quit();
            Console.WriteLine("PlayerPrefs saved to " + PlayerPrefs.FilePath);
            return 0;
        }
    }
}
