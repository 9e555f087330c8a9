/*
 * Wraps the example host so tests can drive the game with its typed commands and read back what it
 * printed. The host and Run share one StringWriter, and Run returns only the text written during
 * that call. The static lookups go through Host.Named. Parallel runs are turned off for the whole
 * assembly because the tests share static singletons, PlayerPrefs and ad settings.
 */
using System;
using System.IO;
using System.Linq;
using BeatTheFood.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeatTheFood.Tests
{
    // The game as the example host starts it, driven by the host's typed commands.
    public class Game
    {
        private readonly StringWriter log = new StringWriter();

        /// <summary>
        /// folder is handed to the host, and tests pass one TempFolder path to two games to read
        /// saved data back; with signIn the host runs one second before the constructor returns.
        /// </summary>
        public Game(string folder = null, bool signIn = true)
        {
            Host = new Host(folder, log);
            if (signIn)
            {
                Run("wait 1");
            }
        }

        public Host Host { get; private set; }
        public string Log { get { return log.ToString(); } }
        public Player Player { get { return GameManager.Instance.player; } }

        // Runs the commands; returns what they printed.
        public string Run(params string[] commands)
        {
            // Marks where this call's output begins, so earlier log text is left out of the
            // returned string.
            int start = log.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Host.Execute(command);
            }
            return log.ToString().Substring(start);
        }

        public static GameObject Find(string name)
        {
            // FirstOrDefault yields null when no object has that name, which IsShown reports as
            // not shown.
            return Host.Named(name).FirstOrDefault();
        }

        public static bool IsShown(string name)
        {
            return Find(name) != null;
        }

        public static string Text(string name)
        {
            return Find(name).GetComponent<Text>().text;
        }

        public static string TempFolder()
        {
            // A fresh GUID, formatted without hyphens, gives each test its own save folder; the
            // tests delete it themselves.
            return Path.Combine(Path.GetTempPath(), "btf-" + Guid.NewGuid().ToString("N"));
        }

        // One knife through `pieces` pieces into the wall, then the next food comes.
        public void ThrowThrough(int pieces)
        {
            Run("tap ShootPanel");
            for (int i = 0; i < pieces; i++)
            {
                Run("hit Piece");
            }
            // The wait lets the next food arrive before the caller throws again.
            Run("hit Wall", "wait 1");
        }

        // Level 1 from the home screen: both stages cleared, the boss is there.
        public void ReachBoss()
        {
            Run("tap PlayButton", "wait 1");
            // The first food has four pieces and the second five, so these two knives clear both
            // stages of level 1.
            ThrowThrough(4);
            ThrowThrough(5);
            Run("wait 1");
        }

        public void BeatBoss()
        {
            Run("tap ShootPanel", "hit Boss1", "wait 0.5", "tap ShootPanel", "hit Boss1", "wait 3");
        }

        public void LoseAllLives()
        {
            // lifeCount is read once at the start; each knife into the wall takes one life, so two
            // lives mean two throws.
            for (int i = Player.lifeCount; i > 0; i--)
            {
                Run("tap ShootPanel", "hit Wall", "wait 0.2");
            }
        }
    }
}
