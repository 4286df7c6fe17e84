/*
 * Checks three platform-library routines directly: where bitmap text lands for each vertical
 * anchor, how a resource named in a lump list is read raw, and the scale and direction of
 * FixedMath's heading angles. The first two use a running game's Platform, and the heading test
 * creates FixedMath on its own by reflection.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using PlatformLib;
using Xunit;

namespace CyroRo.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void BitmapTextAnchoredAtTheBottomEndsAtYAndAtTheCentreCentresOnIt()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                run.Until(() => run.Screen == Prefs.SCREEN_INTRO, 200, "intro");
                object font = run.Game.gBMPFontMenu;
                object glyph = GameRunner.Get<object>(font, "gSpriteFont");
                SpriteBatch batch = GameRunner.Get<SpriteBatch>(run.Platform, "gSB");
                // Draws "A" at y 100 with the given anchor between Begin and End, then reads back
                // the y the font's glyph sprite was placed at. A BOTTOM anchor moves it up 32 and
                // a VCENTER anchor moves it up 16, so a line of this font is 32 pixels high.
                int Drawn(int anchor)
                {
                    batch.Begin();
                    run.Platform.drawBitmapFontString(font, "A", 264, 100, anchor, false);
                    batch.End();
                    return GameRunner.Get<int>(glyph, "gY");
                }
                Assert.Equal(100, Drawn(Platform.TOP | Platform.HCENTER));
                Assert.Equal(100 - 32, Drawn(Platform.BOTTOM | Platform.HCENTER));
                Assert.Equal(100 - 16, Drawn(Platform.VCENTER | Platform.HCENTER));
            });
        }

        [Fact]
        public void LumpEntryPassedBySkipResourceIsReadRawFromTheResourceFolder()
        {
            GameRunner.OnGameThread(() =>
            {
                using var run = new GameRunner();
                string lump = Path.Combine(run.SaveHome, "levels.lump");
                // The lump is a text list holding one entry. After skipResource passes that entry,
                // getResourceRAW returns the length of that file in the resource folder, which is
                // found relative to the current directory GameRunner sets.
                File.WriteAllText(lump, "demolevels.bin\n");
                Assert.True(run.Platform.openResource(lump, true));
                Assert.True(run.Platform.skipResource());
                Assert.Equal(new FileInfo(Path.Combine("resource", "demolevels.bin")).Length, run.Platform.getResourceRAW());
                run.Platform.closeResource();
            });
        }

        [Fact]
        public void HeadingsRunClockwiseFromStraightUp()
        {
            object math = Activator.CreateInstance(typeof(Platform).Assembly.GetType("PlatformLib.FixedMath"));
            int Heading(int x, int y) => (int)math.GetType().GetMethod("getAngleXY").Invoke(math, new object[] { x, y });
            // Negative y is straight up and gives 0. Angles grow clockwise by about 1608 for each
            // quarter turn, so a point just left of straight up comes in just under 6434.
            Assert.Equal(0, Heading(0, -10));
            Assert.InRange(Heading(1, -100), 0, 20);
            Assert.InRange(Heading(10, -10), 804 - 5, 804 + 5);
            Assert.InRange(Heading(10, 10), 2413 - 5, 2413 + 5);
            Assert.InRange(Heading(-10, 10), 4021 - 5, 4021 + 5);
            Assert.InRange(Heading(-10, -10), 5630 - 5, 5630 + 5);
            Assert.InRange(Heading(-1, -100), 6434 - 20, 6434);
        }
    }
}
