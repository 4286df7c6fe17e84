using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace CyroRo.Tests
{
    /// <summary>
    /// Runs the real game window (xnaGlue) one frame at a time on the X display, hands it keys
    /// through Game.keyChanged as xnaGlue.Update does, and reads its state by reflection. Each
    /// runner keeps its save data in a folder of its own.
    /// </summary>
    public sealed class GameRunner : IDisposable
    {
        public const int UP = 1, DOWN = 2, LEFT = 3, RIGHT = 4, SELECT = 5, PAUSE = 6, PGUP = 7, PGDN = 8, RESTART = 9;

        public readonly Microsoft.Xna.Framework.Game Host;
        public readonly string SaveHome;
        public bool Exited;

        public GameRunner(string saveHome = null)
        {
            SaveHome = saveHome ?? Directory.CreateTempSubdirectory("cyroro-save").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveHome);
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Type glue = typeof(Game).Assembly.GetType("CyroRo.xnaGlue");
            Host = (Microsoft.Xna.Framework.Game)Activator.CreateInstance(glue, true);
            Host.IsFixedTimeStep = false;
            Host.Exiting += (sender, args) => Exited = true;
            Host.RunOneFrame();
        }

        private static readonly BlockingCollection<Action> gameThreadWork = StartGameThread();

        private static BlockingCollection<Action> StartGameThread()
        {
            var work = new BlockingCollection<Action>();
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            return work;
        }

        /// <summary>
        /// MonoGame binds its windows and graphics to the thread that made the first one, so every
        /// test plays its games on that one thread.
        /// </summary>
        public static void OnGameThread(Action test)
        {
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            gameThreadWork.Add(() =>
            {
                try { test(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            done.Wait();
            failure?.Throw();
        }

        public string SaveFile => Path.Combine(SaveHome, "CyroRo", "game.sav");
        public Game Game => Get<Game>(Host, "gGame");
        public Main Main => Get<Main>(Game, "gMain");
        public PlatformLib.Platform Platform => Get<PlatformLib.Platform>(Game, "gPlatform");
        public int Screen => Get<int>(Game, "giScreen");
        public int MainState => Get<int>(Main, "gState");
        public Evdenia Evdenia => Main.gEvdenia;

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>The cue last started from a platform sound slot.</summary>
        public Cue Cue(object slot)
        {
            object entry = Get<Array>(Platform, "gaSound").GetValue((int)slot);
            return (Cue)entry.GetType().GetField("cue").GetValue(entry);
        }

        public object Sfx(int id)
        {
            return Get<object[]>(Game, "gaSFX")[(id & 255) - 1];
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && !Exited; i++)
            {
                Host.RunOneFrame();
            }
        }

        public void Until(Func<bool> done, int maxFrames = 1500, string what = "condition")
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return;
                }
                Host.RunOneFrame();
            }
            Assert.Fail(what + " not reached in " + maxFrames + " frames");
        }

        public void Press(int key)
        {
            Game.keyChanged(key, true);
            Frames(1);
            Game.keyChanged(key, false);
            Frames(1);
        }

        /// <summary>
        /// One press while Evdenia stands: a turn, a step or a push, then the frames until she
        /// stands again and her pause between moves (4 after a push) has run out.
        /// </summary>
        public void Step(int key)
        {
            Press(key);
            Until(() => Evdenia.getState() == Evdenia.STATE_STANDING, 40, "standing");
            Frames(6);
        }

        public void ToMainMenu()
        {
            Until(() => Screen == Prefs.SCREEN_INTRO, 200, "intro");
            Press(SELECT);
            Until(() => Screen == Prefs.SCREEN_MAIN_MENU, 10, "main menu");
        }

        /// <summary>
        /// New Game, past the buy-me screen and, for a later level, the level select, until
        /// Evdenia has teleported in and her first pause has run out.
        /// </summary>
        public void PlayLevel(int level)
        {
            ToMainMenu();
            Main.gHighestLevel = level;
            Press(SELECT);
            Press(SELECT);
            if (level > 0)
            {
                Press(SELECT);
            }
            Until(() => Screen == Prefs.SCREEN_GAME && MainState == Main.STATE_UPDATE
                && Evdenia.getState() == Evdenia.STATE_STANDING, 400, "level " + (level + 1) + " in play");
            Frames(5);
            Assert.Equal(level, Main.gCurrentLevel);
        }

        /// <summary>
        /// MonoGame keeps its sound instances in one pool for the whole process, so the game's
        /// sounds are stopped before it goes. Disposing a game shuts the sound system down for
        /// good, so it is marked uninitialised again for the next game this process starts.
        /// </summary>
        public void Dispose()
        {
            if (Platform.isRunning())
            {
                Platform.stop();
            }
            Host.Dispose();
            typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        }
    }
}
