/*
 * Tracks one chest on the tile map (its current tile, a destination tile for a push in progress,
 * and its pixel position) and drives its sprite animation. A caller sets a destination with
 * setDestMapXY, which marks the chest pushed. It moves the pixels with setSpriteXY and then
 * commits the tile with setMapXY, which clears the flag. update, called once per frame, does one
 * of two things: it counts down a reveal that swaps in the open image and plays it once, or it
 * cycles frames while open. paint only draws.
 */
using PlatformLib;

namespace CyroRo
{
    public class Chest
    {
        private Platform gPlatform;

        private object gSprite;
        private object gImgOpen;

        private int gx;
        private int gy;
        /// <summary>
        /// Current tile; the destination tile equals it until setDestMapXY is called.
        /// </summary>
        private int gTileX;
        private int gTileY;
        private int gDestTileX;
        private int gDestTileY;
        private int gAnimDelay;
        private int gOpenDelay;
        private bool gbOpen;
        private bool gbPushed;
        private bool gbReveal;

        public Chest(Platform p,object i, object imgOpen,int xTile,int yTile)
        {
            gPlatform = p;
            gImgOpen = imgOpen;
            gTileX = gDestTileX = xTile;
            gTileY = gDestTileY = yTile;
            gbOpen = gbPushed = gbReveal = false;
            gSprite = gPlatform.createSprite(i,Prefs.CHEST_SPRITE_WIDTH,Prefs.CHEST_SPRITE_HEIGHT);
            setSpriteXY(xTile*Prefs.MAP_TILE_WIDTH,yTile*Prefs.MAP_TILE_HEIGHT);
            // Each chest starts at a randomly drawn frame.
            gPlatform.setSpriteFrame(gSprite,gPlatform.random(Prefs.NUM_CHEST_SPRITE_FRAMES));
        }

        /// <summary>
        /// Stores the unshifted pixel position; only the drawn sprite is moved down by
        /// CHEST_SPRITE_OFFSET_Y, so getSpriteX and getSpriteY return the tile-aligned values.
        /// </summary>
        public void setSpriteXY(int x,int y)
        {
            gx = x;
            gy = y;
            gPlatform.setSpritePosition(gSprite,x,Prefs.CHEST_SPRITE_OFFSET_Y+y);
        }

        public object getSprite()
        {
            return gSprite;
        }

        public int getSpriteX()
        {
            return gx;
        }

        public int getSpriteY()
        {
            return gy;
        }

        public int getMapX()
        {
            return gTileX;
        }

        public int getMapY()
        {
            return gTileY;
        }

        public int getDestMapX()
        {
            return gDestTileX;
        }

        public int getDestMapY()
        {
            return gDestTileY;
        }

        public void setMapXY(int mapx, int mapy)
        {
            gTileX = mapx;
            gTileY = mapy;
            gbPushed = false;
        }

        public void setDestMapXY(int mapx, int mapy)
        {
            gDestTileX = mapx;
            gDestTileY = mapy;
            gbPushed = true;
        }

        public bool isPushed()
        {
            return gbPushed;
        }

        public void setOpen(bool bOpen)
        {
            // Only a change resets the frame counter, so repeated calls with the same value keep
            // the current animation timing.
            if(bOpen != gbOpen)
            {
                gbOpen = bOpen;
                gAnimDelay = 0;
            }
        }

        public void reveal(int delay)
        {
            gbReveal = true;
            // The extra one is because update decrements before testing: delay 0 swaps the image
            // on the next update, and delay 3 swaps it on the fourth.
            gOpenDelay = delay+1;
        }

        public void paint()
        {
            gPlatform.paintSprite(gSprite);
        }

        public void update()
        {
            // A reveal takes precedence over the open state.
            if(gbReveal)
            {
                if(gOpenDelay>0)
                {
                    gOpenDelay--;
                    if(gOpenDelay==0)
                    {
                        gPlatform.setSpriteImage(gSprite,gImgOpen,Prefs.CHEST_SPRITE_WIDTH,Prefs.CHEST_SPRITE_HEIGHT);
                        gPlatform.setSpriteFrame(gSprite,0);
                    }
                }
                else
                {
                    gAnimDelay++;
                    if(gAnimDelay==Prefs.CHEST_OPEN_ANIM_DELAY)
                    {
                        gAnimDelay = 0;
                        // Advances once every CHEST_OPEN_ANIM_DELAY updates and holds on the last
                        // frame instead of wrapping.
                        if(gPlatform.getSpriteFrame(gSprite) < gPlatform.getSpriteNumFrames(gSprite)-1)
                            gPlatform.nextSpriteFrame(gSprite);
                    }
                }
            }
            else
            if(gbOpen)
            {
                gAnimDelay++;
                if(gAnimDelay==Prefs.CHEST_ANIM_DELAY)
                {
                    gAnimDelay = 0;
                    gPlatform.nextSpriteFrame(gSprite);
                }
            }
        }
    }
}
