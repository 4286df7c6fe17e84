/*
 * Drives the menus with GameRunner.Press, which holds a key for one frame and releases it for the
 * next. The tests then check which screen the game shows and which menu item is selected. They
 * walk the main menu, credits, buy-me screen, level select, pause menu, quit question, options and
 * help. Menu items are zero-based, and UP from item 0 wraps to the last item. PlayLevel and Step
 * come from GameRunner and always start from a fresh save folder.
 */
using Xunit;

namespace CyroRo.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// giMenuItemSelected is the zero-based index of the highlighted item on the current menu.
        /// </summary>
        private static int Selected(GameRunner run)
        {
            return GameRunner.Get<int>(run.Game, "giMenuItemSelected");
        }

        [Fact]
        public void MainMenuSelectionWrapsAndCreditsReturnOnSelectOrAfter200Frames()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                run.Press(GameRunner.UP);
                // UP from item 0 lands on item 3, so the main menu has four items and wraps in
                // both directions. Item 3 opens the credits.
                Assert.Equal(3, Selected(run));
                run.Press(GameRunner.DOWN);
                Assert.Equal(0, Selected(run));

                run.Press(GameRunner.UP);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_CREDITS, run.Screen);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);

                // Three DOWNs reach the credits from item 0, so the main menu is back on its first
                // item after the credits. Starting from item 3, they would stop on item 2, which
                // is help.
                for (int i = 0; i < 3; i++) run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_CREDITS, run.Screen);
                // Counting the two frames of the press, the credits are still up 200 frames after
                // the select key went down, and the main menu returns one frame later.
                run.Frames(198);
                Assert.Equal(Prefs.SCREEN_CREDITS, run.Screen);
                run.Frames(1);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);
            });
        }

        [Fact]
        public void NewGameShowsBuyMeThenStartsLevelOneWhenNothingIsUnlocked()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                // Item 0 is New Game. Its first select shows the buy-me screen. In a fresh save
                // folder nothing is unlocked, so the second select goes straight into level index
                // 0 instead of the level select.
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_BUYME, run.Screen);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_GAME, run.Screen);
                Assert.Equal(0, run.Main.gCurrentLevel);
                Assert.Equal(Main.STATE_LEVEL_START, run.MainState);
            });
        }

        [Fact]
        public void LevelSelectKeepsThePointerOnUnlockedLevelsAndBacksOutToItsCaller()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                // Raising gHighestLevel before New Game makes the level select appear after the
                // buy-me screen, with the pointer on level 2. RIGHT and PGDN cannot move it past
                // the highest unlocked level, but LEFT can move it back.
                run.Main.gHighestLevel = 2;
                run.Press(GameRunner.SELECT);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_SELECT_LEVEL, run.Screen);
                Assert.Equal(2, Selected(run));
                run.Press(GameRunner.RIGHT);
                Assert.Equal(2, Selected(run));
                run.Press(GameRunner.PGDN);
                Assert.Equal(2, Selected(run));
                run.Press(GameRunner.LEFT);
                Assert.Equal(1, Selected(run));
                // Escape on the level select returns to whichever screen opened it, here the main
                // menu.
                run.Press(GameRunner.PAUSE);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);

                run.Press(GameRunner.SELECT);
                run.Press(GameRunner.SELECT);
                run.Press(GameRunner.LEFT);
                // After the pointer is entered again and moved to level 1, select changes the
                // pointer's sprite frame. The level select then stays up for the two press frames
                // and 9 more, and level index 1 starts on the frame after that.
                run.Press(GameRunner.SELECT);
                Assert.Equal(1, run.Platform.getSpriteFrame(run.Game.gSpritePointer));
                run.Frames(9);
                Assert.Equal(Prefs.SCREEN_SELECT_LEVEL, run.Screen);
                run.Frames(1);
                Assert.Equal(Prefs.SCREEN_GAME, run.Screen);
                Assert.Equal(1, run.Main.gCurrentLevel);

                run.Press(GameRunner.PAUSE);
                // Item 1 of the pause menu opens the same level select, with the pointer on level
                // 1. Escape then goes back to the pause menu rather than the main menu.
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_SELECT_LEVEL, run.Screen);
                Assert.Equal(1, Selected(run));
                run.Press(GameRunner.PAUSE);
                Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
            });
        }

        [Fact]
        public void PauseMenuContinuesAndEscapeResumes()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                run.Press(GameRunner.PAUSE);
                Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
                Assert.Equal(5, GameRunner.Get<string[]>(run.Game, "gaStringsPauseMenu").Length);
                // Escape both opens the pause menu and closes it. Selecting its first item also
                // resumes play, with Main back in STATE_UPDATE.
                run.Press(GameRunner.PAUSE);
                Assert.Equal(Prefs.SCREEN_GAME, run.Screen);
                run.Press(GameRunner.PAUSE);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_GAME, run.Screen);
                Assert.Equal(Main.STATE_UPDATE, run.MainState);
            });
        }

        [Fact]
        public void QuitGameAsksYesOrNo()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                run.Press(GameRunner.PAUSE);
                // UP wraps to the pause menu's last item, which asks whether to quit. On that
                // question DOWN then select answers no, and Escape also returns to the pause menu.
                run.Press(GameRunner.UP);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_QUIT_GAME, run.Screen);
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
                run.Press(GameRunner.UP);
                run.Press(GameRunner.SELECT);
                run.Press(GameRunner.PAUSE);
                Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
                run.Press(GameRunner.UP);
                run.Press(GameRunner.SELECT);
                // Selecting straight away, without moving down, takes the first answer. That
                // leaves the game for the main menu, with Main in STATE_START_GAME.
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);
                Assert.Equal(Main.STATE_START_GAME, run.MainState);
            });
        }

        [Fact]
        public void OptionsToggleMusicAndSfxAndExitSavesAndReturnsToTheCaller()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                run.Press(GameRunner.PAUSE);
                // Item 2 of the pause menu opens the options. On the options menu, item 0 switches
                // music and stops or restarts the title cue with it.
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_OPTIONS_MENU, run.Screen);
                Assert.True(run.Cue(run.Game.gMusicTitle).IsPlaying);

                run.Press(GameRunner.SELECT);
                Assert.False(run.Game.gbMusic);
                Assert.False(run.Cue(run.Game.gMusicTitle).IsPlaying);
                run.Press(GameRunner.SELECT);
                Assert.True(run.Game.gbMusic);
                Assert.True(run.Cue(run.Game.gMusicTitle).IsPlaying);

                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.False(run.Game.gbSFX);
                // With SFX off, playSound starts no new cue, so the slot still holds the same Cue
                // object as before.
                var before = run.Cue(run.Sfx(Prefs.SFX_BONUS));
                run.Game.playSound(Prefs.SFX_BONUS);
                Assert.Same(before, run.Cue(run.Sfx(Prefs.SFX_BONUS)));

                run.Press(GameRunner.DOWN);
                // The third options item leaves for the caller, the pause menu, and writes the
                // five-byte save file.
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_PAUSE_MENU, run.Screen);
                Assert.Equal(new byte[] { 0, 1, 0, 0, 0 }, System.IO.File.ReadAllBytes(run.SaveFile));
            });
        }

        [Fact]
        public void HelpShowsTwoPagesThenReturnsToTheCaller()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                // Item 2 of the main menu opens the first help page. Select turns to the second
                // page, and select again returns to the main menu.
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.DOWN);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_HELP_FIRST, run.Screen);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_HELP_FIRST + 1, run.Screen);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Prefs.SCREEN_MAIN_MENU, run.Screen);
            });
        }
    }
}
