/*
 * Draws one frame of a sprite sheet at a stored position through the Platform object, stepping
 * through frames in sheet order or through a caller-supplied index sequence. setImage works out
 * the sheet layout by comparing the image's size with one frame's size: a grid when both sides
 * exceed the frame, a vertical strip when only the height does, and a horizontal strip otherwise.
 * The frame count comes from that layout unless a sequence is set, in which case it is the
 * sequence length. paint maps the current frame, through the sequence if there is one, to a source
 * rectangle.
 */
namespace PlatformLib
{
    internal class CheekySprite
    {
        private const int SPRITE_LAYOUT_VERT = 1;
        private const int SPRITE_LAYOUT_HORIZ = 2;
        private const int SPRITE_LAYOUT_LUMP = 3;

        private Platform gPlatform;

        private object gImage;
        private int gWidth;
        private int gHeight;

        private int giFrame;
        private int gnFrame;
        private int gnFramesAcross;
        private int gnFramesDown;

        private int gX;
        private int gY;

        private int gLayout;
        private int[] gaSeq;

        private bool gbVisible;

        public CheekySprite(Platform p, object i, int w, int h)
        {
            gPlatform = p;
            gaSeq = null;
            gbVisible = true;
            setImage(i, w, h);
        }

        public void setImage(object i, int w, int h)
        {
            gImage = i;
            gWidth = w;
            gHeight = h;

            int imageWidth = gPlatform.getImageWidth(i);
            int imageHeight = gPlatform.getImageHeight(i);

            // Grid example: a 64x48 image with 16x16 frames gives 4 across and 3 down, so 12
            // frames.
            if (imageWidth > w && imageHeight > h)
            {
                gLayout = SPRITE_LAYOUT_LUMP;
                gnFramesAcross = imageWidth / w;
                gnFramesDown = imageHeight / h;
                // While a sequence is set, the count stays at the sequence length even when the
                // image is replaced.
                if (gaSeq == null)
                {
                    gnFrame = gnFramesAcross * gnFramesDown;
                }
            }
            else if (imageHeight > h)
            {
                gLayout = SPRITE_LAYOUT_VERT;
                if (gaSeq == null)
                {
                    gnFrame = imageHeight / h;
                }
            }
            else
            {
                // This branch also covers an image exactly one frame in size, which gives a count
                // of 1.
                gLayout = SPRITE_LAYOUT_HORIZ;
                if (gaSeq == null)
                {
                    gnFrame = imageWidth / w;
                }
            }
        }

        public int getFrame()
        {
            return giFrame;
        }

        public int getNumFrames()
        {
            return gnFrame;
        }

        public void setFrame(int i)
        {
            giFrame = i;
        }

        public void setPosition(int x, int y)
        {
            gX = x;
            gY = y;
        }

        public int getX()
        {
            return gX;
        }

        public int getY()
        {
            return gY;
        }

        public void setVisible(bool b)
        {
            gbVisible = b;
        }

        public void setFrameSequence(int[] seq)
        {
            gaSeq = seq;
            // The frame resets to 0 so that it is a valid index into the new sequence or the
            // sheet.
            giFrame = 0;

            if (seq == null)
            {
                // Clearing the sequence recomputes the count from the current layout, as setImage
                // does.
                switch (gLayout)
                {
                    case SPRITE_LAYOUT_VERT:
                        gnFrame = gPlatform.getImageHeight(gImage) / gHeight;
                        break;
                    case SPRITE_LAYOUT_HORIZ:
                        gnFrame = gPlatform.getImageWidth(gImage) / gWidth;
                        break;
                    case SPRITE_LAYOUT_LUMP:
                        gnFrame = gnFramesAcross * gnFramesDown;
                        break;
                }
            }
            else
            {
                gnFrame = seq.Length;
            }
        }

        public void nextFrame()
        {
            // The frame wraps to 0 after the last one; with 4 frames, frame 3 steps to 0.
            if (giFrame < gnFrame - 1)
            {
                giFrame++;
            }
            else
            {
                giFrame = 0;
            }
        }

        public void prevFrame()
        {
            // Stepping back from frame 0 wraps to the last frame.
            if (giFrame == 0)
            {
                giFrame = gnFrame - 1;
            }
            else
            {
                giFrame--;
            }
        }

        public void paint()
        {
            if (!gbVisible)
            {
                return;
            }

            int iFrame;
            if (gaSeq != null)
            {
                // giFrame indexes the sequence, and the entry is the sheet frame to draw.
                iFrame = gaSeq[giFrame];
            }
            else
            {
                iFrame = giFrame;
            }

            switch (gLayout)
            {
                case SPRITE_LAYOUT_VERT:
                    gPlatform.drawRegion(gImage, 0, gHeight * iFrame, gWidth, gHeight, 0, gX, gY);
                    break;
                case SPRITE_LAYOUT_HORIZ:
                    gPlatform.drawRegion(gImage, gWidth * iFrame, 0, gWidth, gHeight, 0, gX, gY);
                    break;
                case SPRITE_LAYOUT_LUMP:
                    // Grid frames run left to right, then top to bottom; frame 5 with 4 across is
                    // column 1, row 1, so 16x16 frames take their source from (16,16).
                    gPlatform.drawRegion(gImage, gWidth * (iFrame % gnFramesAcross), gHeight * (iFrame / gnFramesAcross), gWidth, gHeight, 0, gX, gY);
                    break;
            }
        }
    }
}
