/*
 * Drives the game on its own thread through GameRunner, stepping frames and reading private fields
 * by name. These tests check that startup loads every asset and starts the title music, and that
 * the intro and main menu hand off to each other.
 */
using Xunit;

namespace CyroRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsEveryStageThenShowsTheIntro()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.Frames(1);
                // After a single frame the game is still on the load screen, so loading spans
                // several frames.
                Assert.Equal(Prefs.SCREEN_LOAD, run.Screen);
                run.Until(() => run.Screen == Prefs.SCREEN_INTRO, 200, "intro");
                Assert.Equal(13, GameRunner.Get<int>(run.Game, "giLoadStage"));
                Assert.NotNull(GameRunner.Get<object>(run.Main, "gImgBoxDroidWalkUp"));
                Assert.NotNull(run.Main.gImgDigitsBk);
                Assert.NotNull(run.Game.gBMPFontMenu);
                // The music handles must be assigned in this order.
                Assert.Equal(new object[] { 0, 1, 2 }, new[] { run.Game.gMusicTitle, run.Game.gMusicGame2, run.Game.gMusicGame1 });
                Assert.All(GameRunner.Get<object[]>(run.Game, "gaSFX"), Assert.NotNull);
                Assert.True(run.Cue(run.Game.gMusicTitle).IsPlaying);
            });
        }

        [Fact]
        public void IntroCrossFadesToTheMainMenuWhichIdlesBackToTheIntro()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.Until(() => run.Screen == Prefs.SCREEN_INTRO, 200, "intro");
                var images = new System.Collections.Generic.List<object>();
                int maxFade = 0;
                run.Until(() =>
                {
                    object shown = GameRunner.Get<object>(run.Game, "gImgIntroScreen");
                    // Records each distinct intro image in the order it first appears.
                    if (!images.Contains(shown)) images.Add(shown);
                    maxFade = System.Math.Max(maxFade, GameRunner.Get<int>(run.Game, "giScreenFade"));
                    return run.Screen == Prefs.SCREEN_MAIN_MENU;
                }, 1000, "main menu");
                Assert.Equal(new[] { run.Game.gImgCheekyPresents, run.Game.gImgTalbelor, run.Game.gImgPushSplash }, images);
                // The largest fade value seen during the cross-fades must be exactly 252.
                Assert.Equal(252, maxFade);

                // The menu stays put for 199 idle frames and falls back to the intro on the 200th.
                run.Frames(199);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);
                run.Frames(1);
                Assert.Equal(Prefs.SCREEN_INTRO, run.Screen);
                // Pressing select on the intro skips straight to the main menu.
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);
            });
        }
    }
}
