/*
 * Checks that the settings and the highest level are written to the five-byte save file when the
 * game ends or the options menu exits, and that they are read back at the next start. Each
 * GameRunner points the save location at its own folder. Passing a finished runner's folder to a
 * new runner therefore starts the game again over the same saved data.
 */
using System.IO;
using Xunit;

namespace CyroRo.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SettingsAndHighestLevelAreSavedOnQuitAndReadBackAtTheNextStart()
        {
            GameRunner.OnGameThread(() =>
            {
                string home;
                using (var run = new GameRunner())
                {
                    home = run.SaveHome;
                    Assert.False(File.Exists(run.SaveFile));
                    run.PlayLevel(0);
                    run.Step(GameRunner.RIGHT);
                    run.Game.keyChanged(GameRunner.RIGHT, true);
                    // Holding RIGHT completes level index 0, which raises gHighestLevel to 1.
                    run.Until(() => run.Main.gHighestLevel == 1, 600, "level 1 complete");
                    run.Game.keyChanged(GameRunner.RIGHT, false);
                    run.Press(GameRunner.PAUSE);
                    run.Press(GameRunner.DOWN);
                    run.Press(GameRunner.DOWN);
                    // This select opens the options, and the next one switches music off. UP then
                    // wraps to the options' last item, which leaves for the pause menu.
                    run.Press(GameRunner.SELECT);
                    run.Press(GameRunner.SELECT);
                    run.Press(GameRunner.UP);
                    run.Press(GameRunner.SELECT);
                    Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
                    run.Press(GameRunner.UP);
                    // Quit and confirm go to the main menu, and Escape there ends the program.
                    run.Press(GameRunner.SELECT);
                    run.Press(GameRunner.SELECT);
                    run.Press(GameRunner.PAUSE);
                    Assert.True(run.Exited);
                }
                using (var run = new GameRunner(home))
                {
                    Assert.False(run.Game.gbMusic);
                    Assert.True(run.Game.gbSFX);
                    Assert.Equal(1, run.Main.gHighestLevel);
                    run.ToMainMenu();
                    run.Press(GameRunner.SELECT);
                    // With level 1 unlocked, New Game now passes through the buy-me screen to the
                    // level select.
                    run.Press(GameRunner.SELECT);
                    Assert.Equal(Prefs.SCREEN_SELECT_LEVEL, run.Screen);
                }
            });
        }

        [Fact]
        public void EscapeOnTheMainMenuSavesStopsTheSoundAndEndsTheProgram()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                run.Press(GameRunner.PAUSE);
                Assert.True(run.Exited);
                // Escape on the main menu stops the platform and disposes the audio engine before
                // the program ends.
                Assert.False(run.Platform.isRunning());
                Assert.True(GameRunner.Get<Microsoft.Xna.Framework.Audio.AudioEngine>(run.Platform, "engine").IsDisposed);
                Assert.Equal(new byte[] { 1, 1, 0, 0, 0 }, File.ReadAllBytes(run.SaveFile));
            });
        }

        [Fact]
        public void ClosingTheWindowMidGameSavesAndEnds()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                run.Host.Exit();
                run.Frames(1);
                Assert.True(run.Exited);
                // Closing the window saves but leaves the platform running, so GameRunner.Dispose
                // stops it afterwards.
                Assert.True(run.Platform.isRunning());
                Assert.Equal(new byte[] { 1, 1, 0, 0, 0 }, File.ReadAllBytes(run.SaveFile));
            });
        }
    }
}
