/*
 * Draws text from a sheet of glyph frames through one CheekySprite, which is moved and given a new
 * frame for each character. setCharMap turns the character list into a lookup keyed by character
 * code, and the width array gives each glyph's advance. drawString upper-cases the text and shifts
 * x and y for the anchor, then paintString walks the characters. The wave effect starts every draw
 * from a shared offset and direction that updateSineString advances, so that method must be called
 * once per frame for wavy text to move.
 */
using System;

namespace PlatformLib
{
    class BitmapFont
    {
        Platform gPlatform;
        int[] gaWidth;
        int[] gCharIndex;
        int gSpacing;
        int gHeight;
        int gCharOffset;
        int gSineDY;
        int gSineMaxY;
        int gSineFrame;
        int gSineDelayFrames;
        int gSineDir;
        CheekySprite gSpriteFont;
        public BitmapFont(Platform p, char[] aCharMap, int[] aCharWidth, int CharSpacing, int spriteWidth, int spriteHeight, Object imgFont)
        {
            gPlatform = p;
            gaWidth = aCharWidth;
            gSpacing = CharSpacing;
            gHeight = spriteHeight;
            setCharMap(aCharMap);
            gSpriteFont = new CheekySprite(p, imgFont, spriteWidth, spriteHeight);
        }
        /// <summary>
        /// Codes between the smallest and largest entry that are not in the map keep index 0, so
        /// they draw the first glyph; codes outside that range throw. Example: {'A','B','D'} gives
        /// offset 65 and four slots, and slot 3 ('D') holds 2. A duplicated character takes its
        /// last position.
        /// </summary>
        public void setCharMap(char[] aCharMap)
        {
            int n = aCharMap.GetLength(0);
            char min = aCharMap[0];
            int max = min;
            int minOrd = min;

            for (int i = 0; i < n; i++) {
                char c = aCharMap[i];
                if (c < minOrd) {
                    min = c;
                    minOrd = c;
                } else if (c > max) {
                    max = c;
                }
            }

            gCharOffset = minOrd;

            gCharIndex = new int[max - minOrd + 1];
            for (int i = 0; i < n; i++) {
                gCharIndex[aCharMap[i] - minOrd] = i;
            }
        }
        public void setCharWidths(int[] aCharWidth ) {    
            gaWidth = aCharWidth;
        }
        public void setCharSpacing(int width) {
            gSpacing = width;
        }
        /// <summary>
        /// The offset turns back only when its absolute value equals maxY exactly, so maxY must be
        /// a whole number of dy steps, for example dy 2 with maxY 6.
        /// </summary>
        public void setSineProperties(int dy, int maxY, int nDelayFrames)
        {
            gSineFrame = 0;
            gSineDY = 0;
            gSineMaxY = maxY;
            gSineDelayFrames = nDelayFrames;
            gSineDir = dy;
        }
        public void drawString(String s, int x, int y, int anchor, bool bBold) {
            drawString(s, x, y, anchor, bBold, false);
        }
        public void drawSineString(String s, int x, int y, int anchor, bool bBold)
        {
            drawString(s, x, y, anchor, bBold, true);
        }
        public void updateSineString()
        {
            // With a delay of 3, the offset moves on the 3rd, 6th and 9th call.
            gSineFrame++;
            if (gSineFrame == gSineDelayFrames) {
                gSineFrame = 0;
                gSineDY += gSineDir;
                if (gPlatform.abs(gSineDY) == gSineMaxY) {
                    gSineDir = -gSineDir;
                }
            }
        }
        public void drawString(String s, int x, int y, int anchor, bool bBold, bool bWibble)
        {
            s = s.ToUpper();
            // These shifts are applied to y before drawing. With BOTTOM, y is moved up by the
            // full glyph height. With VCENTER, it moves up by half the height.
            if ((anchor & Platform.BOTTOM) != 0) {
                y -= gHeight;
            } else if ((anchor & Platform.VCENTER) != 0) {
                y -= gHeight >> 1;
            }
            // With widths A=8 and B=7 and a spacing of 4, "A B" measures 19. HCENTER at x=100 then
            // starts drawing at 91, and RIGHT starts at 81.
            if ((anchor & Platform.HCENTER) != 0) {
                x -= getStringLength(s) >> 1;
            } else if ((anchor & Platform.RIGHT) != 0) {
                x -= getStringLength(s);
            }
            // Four copies shifted one pixel in each direction, with the normal copy drawn on top,
            // thicken every glyph by a pixel.
            if (bBold) {
                paintString(s, x - 1, y, bWibble);
                paintString(s, x + 1, y, bWibble);
                paintString(s, x, y - 1, bWibble);
                paintString(s, x, y + 1, bWibble);
            }
            paintString(s, x, y, bWibble);


        }
        /// <summary>
        /// Spaces count gSpacing and every other character counts its glyph width. No gap is added
        /// between glyphs, which matches how paintString advances x.
        /// </summary>
        private int getStringLength(String s)
        {
            int i;
            int width = 0;
            int n = s.Length;

            for (i = 0; i < n; i++) {
                int c = s[i];
                width += c == 0x20 ? gSpacing : gaWidth[gCharIndex[c - gCharOffset]];
            }
            return width;
        }
        private void paintString(String s, int x, int y, bool bWibble)
        {
            int i;
            int f = s.Length;
            int dy, dir;

            // These are copies, so every draw in a frame, including the bold copies, starts the
            // wave at the same phase and leaves the shared state to updateSineString.
            dy = gSineDY;
            dir = gSineDir;
            for (int j = 0; j < f; j++) {
                char c = s[j];
                if (c == ' ') {
                    x += gSpacing;
                } else {
                    if (bWibble) {
                        // Each visible character sits one step further along the wave than the one
                        // before it; spaces do not advance it.
                        dy += dir;
                        if (gPlatform.abs(dy) == gSineMaxY)
                        {
                            dir = -dir;
                        }
                        gSpriteFont.setPosition(x, y + dy);
                    } else {
                        gSpriteFont.setPosition(x, y);
                    }
                    i = gCharIndex[c - gCharOffset];
                    gSpriteFont.setFrame(i);
                    gSpriteFont.paint();
                    x += gaWidth[i];
                }
            }
        }
    }
}
