/*
 * Checks how enemies move by running a real game one frame at a time and recording the map tiles
 * each enemy stands on. Walk records those tiles, Line builds a straight run of tiles between two
 * cells, and Path joins runs into one expected route. Each test compares the first tiles of a
 * recorded route with such a route. PlayLevel takes a zero-based level index, so PlayLevel(2)
 * plays the third level. Every game runs inside GameRunner.OnGameThread and is disposed before the
 * next one starts.
 */
using System.Collections.Generic;
using Xunit;

namespace CyroRo.Tests
{
    public class EnemyTests
    {
        /// <summary>The tiles each enemy stands on over the frames, in order, each once.</summary>
        private static List<(int, int)>[] Walk(GameRunner run, int frames)
        {
            Enemy[] enemies = GameRunner.Get<Enemy[]>(run.Main, "gaEnemy");
            int n = GameRunner.Get<int>(run.Main, "gnEnemy");
            // The first entry in each list is the enemy's starting tile, read before any frame has
            // run.
            var tiles = new List<(int, int)>[n];
            for (int i = 0; i < n; i++) tiles[i] = new List<(int, int)> { (enemies[i].getMapX(), enemies[i].getMapY()) };
            for (int f = 0; f < frames; f++)
            {
                run.Frames(1);
                for (int i = 0; i < n; i++)
                {
                    var t = (enemies[i].getMapX(), enemies[i].getMapY());
                    // [^1] is the last tile recorded. A tile is added only when it differs from
                    // that one, so frames spent inside one tile add nothing, but a tile left and
                    // entered again is added again.
                    if (tiles[i][^1] != t) tiles[i].Add(t);
                }
            }
            return tiles;
        }

        /// <summary>
        /// Each turn moves x and y by the sign of their remaining distance, so the run is straight
        /// or diagonal and includes both ends: Line(1, 1, 9, 1) gives the 9 tiles (1,1) to (9,1).
        /// </summary>
        private static List<(int, int)> Line(int x0, int y0, int x1, int y1)
        {
            var line = new List<(int, int)>();
            for (int x = x0, y = y0; ; x += System.Math.Sign(x1 - x0), y += System.Math.Sign(y1 - y0))
            {
                line.Add((x, y));
                if (x == x1 && y == y1) return line;
            }
        }

        /// <summary>
        /// Every leg after the first drops its first tile, which is the last tile of the leg
        /// before, so each corner appears once. For example, Line(1, 1, 9, 1) has 9 tiles and
        /// Line(9, 1, 9, 4) has 4, which join into the 12 tiles checked below.
        /// </summary>
        private static List<(int, int)> Path(params List<(int, int)>[] legs)
        {
            var path = new List<(int, int)>(legs[0]);
            for (int i = 1; i < legs.Length; i++) path.AddRange(legs[i].GetRange(1, legs[i].Count - 1));
            return path;
        }

        [Fact]
        public void WallFollowersTurnClockwiseOrAnticlockwiseAtEachWall()
        {
            GameRunner.OnGameThread(() =>
            {
                using (var run = new GameRunner())
                {
                    run.PlayLevel(2);
                    var tiles = Walk(run, 36 * 12);
                    // On this level both enemies turn clockwise. Enemy 0 goes right along row 1
                    // and then down, and enemy 1 goes down column 9 and then left (8 + 3 = 11
                    // tiles).
                    Assert.Equal(Path(Line(1, 1, 9, 1), Line(9, 1, 9, 4)), tiles[0].GetRange(0, 12));
                    Assert.Equal(Path(Line(9, 1, 9, 8), Line(9, 8, 6, 8)), tiles[1].GetRange(0, 11));
                }
                using (var run = new GameRunner())
                {
                    run.PlayLevel(3);
                    var tiles = Walk(run, 36 * 12);
                    // On the next level the turns are anticlockwise. Enemy 0 goes down and then
                    // right, and enemy 3 goes up column 9 and then left.
                    Assert.Equal(Path(Line(1, 1, 1, 8), Line(1, 8, 4, 8)), tiles[0].GetRange(0, 11));
                    Assert.Equal(Path(Line(9, 8, 9, 1), Line(9, 1, 6, 1)), tiles[3].GetRange(0, 11));
                }
            });
        }

        [Fact]
        public void PatrolsPauseThenTurnBackAtWalls()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(1);
                var tiles = Walk(run, 360);
                // Enemy 0 goes down column 1 from row 3 to row 8 and then back up to row 6, which
                // is 6 + 2 = 8 tiles. Enemy 2 crosses row 8 from column 2 to column 8 in 7 tiles.
                Assert.Equal(Path(Line(1, 3, 1, 8), Line(1, 8, 1, 6)), tiles[0].GetRange(0, 8));
                Assert.Equal(Line(2, 8, 8, 8), tiles[2].GetRange(0, 7));
            });
        }

        [Fact]
        public void HomingEnemiesCloseInVerticallyFirst()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(4);
                var tiles = Walk(run, 120);
                // Enemy 0 moves straight down column 9. Enemy 1 goes up from row 8 to row 5 before
                // its first sideways step to (2,5).
                Assert.Equal(Line(9, 1, 9, 3), tiles[0].GetRange(0, 3));
                Assert.Equal(Path(Line(1, 8, 1, 5), Line(1, 5, 2, 5)), tiles[1].GetRange(0, 5));
            });
        }

        [Fact]
        public void SirCoolerChasesByPixelsRisesOverChestsAndKillsOnTouch()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.PlayLevel(4);
                SirCooler s = GameRunner.Get<SirCooler[]>(run.Main, "gaSirCooler")[0];
                object sprite = GameRunner.Get<object>(s, "gSprite");
                int x0 = GameRunner.Get<int>(s, "gx"), y0 = GameRunner.Get<int>(s, "gy");
                run.Frames(10);
                // gx and gy are pixel positions. Ten frames add 10 to each, so this enemy moves
                // one pixel right and one pixel down per frame.
                Assert.Equal((x0 + 10, y0 + 10), (GameRunner.Get<int>(s, "gx"), GameRunner.Get<int>(s, "gy")));
                // Its sprite is normally drawn 48 pixels above gy. Over the chest at (3,3) it is
                // drawn 64 pixels above, 16 higher, and the chest stays where it was.
                Assert.Equal(GameRunner.Get<int>(s, "gy") - 48, run.Platform.getSpriteY(sprite));

                run.Until(() => s.getMapX() == 3 && s.getMapY() == 3, 100, "over the chest");
                Assert.NotNull(run.Main.findChest(3, 3));
                Assert.Equal(GameRunner.Get<int>(s, "gy") - 64, run.Platform.getSpriteY(sprite));

                run.Until(() => run.Evdenia.getState() == Evdenia.STATE_DEAD, 120, "touch");
                Assert.Equal(2, s.getState());
                run.Until(() => run.MainState == Main.STATE_LEVEL_START, 40, "restart");
            });
        }
    }
}
