/*
 * Plays levels through GameRunner and checks level start, walking, chest pushing, level
 * completion, death and restart, and invincibility. The tests read Main's and Evdenia's state
 * directly between frames. Level numbers are zero-based indices that match Main.gCurrentLevel.
 * Step waits after each move until Evdenia stands again and her pause has run out, so the next key
 * is never lost.
 */
using Xunit;

namespace CyroRo.Tests
{
    public class PlayTests
    {
        [Fact]
        public void LevelStartRunsTwoTransitionPassesThenEvdeniaTeleportsIn()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.ToMainMenu();
                // The first select shows the buy-me screen and the second starts level index 0 in
                // STATE_LEVEL_START. gLevelStartPass counts the transition passes, and play begins
                // only after the second one.
                run.Press(GameRunner.SELECT);
                run.Press(GameRunner.SELECT);
                Assert.Equal(Main.STATE_LEVEL_START, run.MainState);
                run.Until(() => GameRunner.Get<int>(run.Main, "gLevelStartPass") == 2, 100, "second pass");
                run.Until(() => run.MainState == Main.STATE_UPDATE, 100, "play");
                Assert.NotNull(GameRunner.Get<string>(run.Main, "gszLevelWibble"));
                Assert.Equal(Evdenia.STATE_TELEPORT_IN, run.Evdenia.getState());
                run.Until(() => run.Evdenia.getState() == Evdenia.STATE_STANDING, 40, "teleported in");
            });
        }

        [Fact]
        public void FirstPressTurnsNextPressWalksOneTileAndWallsBlock()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                Evdenia e = run.Evdenia;
                // Her first LEFT only turns her to face left, so her tile is unchanged. The next
                // one walks her one tile, and her sprite x becomes 2 × 48, the tile width.
                Assert.Equal((3, 4), (e.getMapX(), e.getMapY()));
                run.Step(GameRunner.LEFT);
                Assert.Equal((3, 4), (e.getMapX(), e.getMapY()));
                run.Step(GameRunner.LEFT);
                Assert.Equal((2, 4), (e.getMapX(), e.getMapY()));
                Assert.Equal(2 * 48, run.Platform.getSpriteX(e.getSprite()));
                run.Step(GameRunner.LEFT);
                // One of these two steps takes her to (1,4). The other is blocked by the wall, so
                // she ends at column 1.
                run.Step(GameRunner.LEFT);
                Assert.Equal((1, 4), (e.getMapX(), e.getMapY()));
            });
        }

        [Fact]
        public void PushedChestOnAHoleOpensAndThrobsUntilPushedOff()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(1);
                foreach (int key in new[] { GameRunner.LEFT, GameRunner.LEFT, GameRunner.LEFT, GameRunner.UP, GameRunner.UP, GameRunner.UP, GameRunner.RIGHT, GameRunner.RIGHT, GameRunner.RIGHT })
                {
                    run.Step(key);
                }
                Chest chest = run.Main.findChest(6, 3);
                Assert.NotNull(chest);
                Assert.False(run.Main.gbIsThrobbing);

                // Pushing the chest from (6,3) onto (7,3) moves the same Chest object. On that
                // tile it opens, and the throbbing starts with its looping sound. The next push
                // moves it off, which closes it and stops the sound.
                run.Step(GameRunner.RIGHT);
                Assert.Same(chest, run.Main.findChest(7, 3));
                Assert.True(GameRunner.Get<bool>(chest, "gbOpen"));
                Assert.True(run.Main.gbIsThrobbing);
                Assert.True(run.Cue(run.Sfx(Prefs.SFX_DOORTHROB)).IsPlaying);

                run.Step(GameRunner.RIGHT);
                Assert.Same(chest, run.Main.findChest(8, 3));
                Assert.False(GameRunner.Get<bool>(chest, "gbOpen"));
                Assert.False(run.Main.gbIsThrobbing);
                Assert.False(run.Cue(run.Sfx(Prefs.SFX_DOORTHROB)).IsPlaying);
            });
        }

        [Fact]
        public void ChestAgainstAWallStaysAndSoDoesEvdenia()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(2);
                foreach (int key in new[] { GameRunner.LEFT, GameRunner.LEFT, GameRunner.UP, GameRunner.UP, GameRunner.UP })
                {
                    run.Step(key);
                }
                Assert.NotNull(run.Main.findChest(5, 3));
                // The chest at (5,3) has a wall behind it, so the push moves neither the chest nor
                // Evdenia, who stays at (5,4).
                run.Step(GameRunner.UP);
                Assert.NotNull(run.Main.findChest(5, 3));
                Assert.Equal((5, 4), (run.Evdenia.getMapX(), run.Evdenia.getMapY()));
            });
        }

        [Fact]
        public void PuttingTheLastChestOnAHoleCompletesTheLevelAndUnlocksTheNext()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                run.Step(GameRunner.RIGHT);
                // The key is held down without a release, so she keeps moving right until she
                // collects. The single Step before it only turns her to face right.
                run.Game.keyChanged(GameRunner.RIGHT, true);
                run.Until(() => run.Evdenia.getState() == Evdenia.STATE_COLLECT, 100, "collect");
                run.Game.keyChanged(GameRunner.RIGHT, false);
                Assert.Equal(Enemy.STATE_DEAD, GameRunner.Get<Enemy[]>(run.Main, "gaEnemy")[0].getState());
                Assert.True(GameRunner.Get<bool>(run.Main, "gbPaintEvdeniaBabies"));

                run.Until(() => run.Evdenia.getState() == Evdenia.STATE_TELEPORT_OUT, 400, "teleport out");
                run.Until(() => run.MainState == Main.STATE_LEVEL_START, 100, "next level");
                Assert.Equal(1, run.Main.gCurrentLevel);
                // Completing level index 0 moves play to index 1 and unlocks it as the new highest
                // level.
                Assert.Equal(1, run.Main.gHighestLevel);
            });
        }

        [Fact]
        public void CompletingLevelFiveShowsTheCreditsAndWrapsToLevelOne()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(4);
                // advanceLevel finishes the fifth level, index 4, without playing it. The credits
                // follow, the current level wraps to 0, and the highest level stays at 4.
                run.Evdenia.advanceLevel();
                run.Until(() => run.Screen == Prefs.SCREEN_CREDITS, 500, "credits");
                Assert.Equal(0, run.Main.gCurrentLevel);
                Assert.Equal(4, run.Main.gHighestLevel);
            });
        }

        [Fact]
        public void TouchingAnEnemyOrPressingRestartKillsEvdeniaAndRestartsTheLevel()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                foreach (int key in new[] { GameRunner.DOWN, GameRunner.DOWN, GameRunner.DOWN })
                {
                    run.Step(key);
                }
                Evdenia first = run.Evdenia;
                // Walking down brings her into enemy 0, which is left in STATE_HIT_PLAYER.
                run.Until(() => first.getState() == Evdenia.STATE_DEAD, 200, "death");
                Assert.Equal(Enemy.STATE_HIT_PLAYER, GameRunner.Get<Enemy[]>(run.Main, "gaEnemy")[0].getState());
                // Her death animation reaches sprite frame 19 after 19 frames. One frame later
                // Main is in STATE_RESTART, and two frames after that the level starts again with
                // a new Evdenia at the start tile.
                run.Frames(19);
                Assert.Equal(19, run.Platform.getSpriteFrame(first.getSprite()));
                run.Frames(1);
                Assert.Equal(Main.STATE_RESTART, run.MainState);
                run.Frames(2);
                Assert.Equal(Main.STATE_LEVEL_START, run.MainState);
                Assert.NotSame(first, run.Evdenia);
                Assert.Equal((3, 4), (run.Evdenia.getMapX(), run.Evdenia.getMapY()));

                run.Until(() => run.MainState == Main.STATE_UPDATE && run.Evdenia.getState() == Evdenia.STATE_STANDING, 400, "play");
                // The restart key kills her within its two press frames, and the same level
                // restarts.
                run.Press(GameRunner.RESTART);
                Assert.Equal(Evdenia.STATE_DEAD, run.Evdenia.getState());
                run.Until(() => run.MainState == Main.STATE_LEVEL_START, 40, "restart");
                Assert.Equal(0, run.Main.gCurrentLevel);
            });
        }

        [Fact]
        public void InvincibleEvdeniaBlinksThenStaysVisible()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(0);
                object sprite = run.Evdenia.getSprite();
                // While she is invincible her sprite is hidden on at least one frame. Once
                // invincibility ends, within 20 frames here, the sprite is left visible.
                run.Evdenia.setInvincible(9);
                bool hidden = false;
                run.Until(() =>
                {
                    hidden |= !GameRunner.Get<bool>(sprite, "gbVisible");
                    return !run.Evdenia.isInvincible();
                }, 20, "invincibility over");
                Assert.True(hidden);
                Assert.True(GameRunner.Get<bool>(sprite, "gbVisible"));
            });
        }
    }
}
