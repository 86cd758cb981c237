/*
 * Plays through the game from the console: it starts at the level select, clicks Play, pauses,
 * clicks a world point to place a relay and unpauses. It then steps frames until the level scene
 * is left, printing the relay path when it changes. Afterwards it reads the end screen, returns to
 * the level select and quits. Each click targets whatever object of that type Host.Find locates in
 * the scene loaded at that moment.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Orbital.Example
{
    /// <summary>
    /// Plays the game as the engine would: into the level, places a relay, waits for the win, then quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            Player.Start(Scenes.LevelSelect);
            Host.Frames(1);
            Say("Scene");
            Host.Click(Host.Find<GoToScene>());
            Host.Frames(2);
            Say("Scene");
            Console.WriteLine($"Link: {Link()}");

            Host.Click(Host.Find<PauseButton>());
            Host.Frames(1);
            Say("Paused");
            // This point is 2.5 units above the planet at the origin, which lies between the
            // placement's MinDistance of 1.5 and MaxDistance of 3 set in Scenes.MakeLevel.
            Host.ClickAt(new Vector3(0, 2.5f, 0));
            Say("Placed a relay above the planet");
            Host.Click(Host.Find<PauseButton>());

            var lastPath = "none";
            for (var frame = 1; frame < 1000; frame++)
            {
                Player.Frame();
                if (SceneManager.GetActiveScene().name != Scenes.Level)
                    break;
                var shown = Link();
                if (shown != lastPath)
                    Console.WriteLine($"Link: {shown}");
                lastPath = shown;
                // With deltaTime fixed at 1/64 s, every 64 frames add up to one second of game
                // time.
                if (frame % 64 == 0)
                    Console.WriteLine($"Timer: {Host.Find<TimerDisplay>().GetComponent<Text>().text}");
            }

            Host.Frames(1);
            Say("Scene");
            Console.WriteLine(Host.Find<EndScreen>().GetComponent<Text>().text);
            Host.Click(Host.Find<GoToScene>());
            Host.Frames(1);
            Say("Scene");
            Host.Click(Host.Find<Quit>());
            Console.WriteLine($"Running: {Player.Running}");
        }

        private static string Link()
        {
            var path = Host.Find<Communication>().FindOptimalPath()?.Select(t => t.gameObject.name);
            return path == null ? "none" : string.Join(" -> ", path);
        }

        private static void Say(string what)
        {
            var gm = Host.Find<GameManager>();
            var left = gm == null ? "" : $", satellites left: {gm.TransmitterCount.Value}";
            Console.WriteLine($"{what}: {SceneManager.GetActiveScene().name}{left}");
        }
    }
}
