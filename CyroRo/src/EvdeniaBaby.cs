/*
 * Animates a collectable baby that stays hidden until reveal, then orbits a centre point in a
 * shrinking spiral and finishes with a collect animation. reveal stores the orbit centre, the
 * start position and a delay. update, called once per frame, first counts the delay down and then
 * shows the sprites with a sound. After that it rotates the offset from the centre by a fixed
 * angle each call and periodically pulls it toward zero; on reaching zero it switches to the
 * collect image. paint draws sparkle frames at recent positions behind the baby, and both methods
 * return false once there is nothing left to show.
 */
using PlatformLib;

namespace CyroRo
{
    public class EvdeniaBaby
    {

        /// <summary>
        /// Off-screen until setCentreXY runs, so getCentreX and getCentreY return -100 before
        /// reveal.
        /// </summary>
        private int gx=-100;
        private int gy=-100;
        private int bx;
        private int by;
        /// <summary>
        /// Fixed-point sine and cosine of the per-update rotation; the constructor picks the
        /// positive or negative angle by a random draw, which fixes the spin direction for this
        /// baby.
        /// </summary>
        private int gSin;
        private int gCos;
        private int gSpinDiminishTimer;
        private int gRevealTimer;

        private Platform gPlatform;
        private Game gGame;

        private object gSprite;
        private object gSpriteSparkle;
        private object gImgCollect;
        private int[] gaSparkleCX;
        private int[] gaSparkleCY;

        private bool gbReveal;
        private bool gbCollect;

        /// <summary>
        /// Frame sequence that rises to frame 4, holding each frame for two steps, then steps back
        /// down; the constructor starts at a random position in it.
        /// </summary>
        private int[] gaFrameSeq = {0,0,1,1,2,2,3,3,4,4,3,2,1};
        private int[] gaSFX_Reveal = {Prefs.SFX_BOO,Prefs.SFX_WHEYHEY,Prefs.SFX_YEEHOOO};
        private int[] gaSFX_Collect ={Prefs.SFX_AAAHDAT,Prefs.SFX_BEEE,Prefs.SFX_EEEHOO,Prefs.SFX_HEHEHA};

        public EvdeniaBaby(Platform p,Game g,object imgBaby,
                           object imgCollect,object imgSparkle)
        {
            gPlatform = p;
            gGame = g;
            gaSparkleCX = new int[Prefs.NUM_SPARKLE_FRAMES];
            gaSparkleCY = new int[Prefs.NUM_SPARKLE_FRAMES];

            gSpriteSparkle = p.createSprite(imgSparkle,Prefs.SPARKLE_SPRITE_WIDTH,Prefs.SPARKLE_SPRITE_HEIGHT);
            p.setSpriteVisible(gSpriteSparkle,false);

            if(gPlatform.random(8)<4)
            {
                gSin = gPlatform.sin(Prefs.BABY_ROTATE_ANGLE);
                gCos = gPlatform.cos(Prefs.BABY_ROTATE_ANGLE);
            }
            else
            {
                gSin = gPlatform.sin(-Prefs.BABY_ROTATE_ANGLE);
                gCos = gPlatform.cos(-Prefs.BABY_ROTATE_ANGLE);
            }

            gSprite = p.createSprite(imgBaby,Prefs.BABY_SPRITE_WIDTH,Prefs.BABY_SPRITE_HEIGHT);
            p.setSpriteVisible(gSprite,false);
            p.setSpriteFrameSequence(gSprite,gaFrameSeq);
            p.setSpriteFrame(gSprite,gPlatform.random(gaFrameSeq.Length));
            gImgCollect = imgCollect;
        }

        public int getCentreX()
        {
            return gx;
        }

        public int getCentreY()
        {
            return gy;
        }

        private void setCentreXY(int x,int y)
        {
            // The reported centre is clamped to 0..496 horizontally and 0..446 vertically; the
            // sprite and trail below are placed from x and y as passed.
            if(x<0)
                gx = 0;
            else
            if(x>496)
                gx = 496;
            else
                gx = x;

            if(y<0)
                gy = 0;
            else
            if(y>446)
                gy = 446;
            else
                gy = y;

            gPlatform.setSpritePosition(gSprite,x-16,y-17);

            // Shifts the trail one slot toward index 0 and puts the newest point at index 4, so
            // index 0 holds the oldest position drawn.
            for(int i=0; i<4; i++)
            {
                gaSparkleCX[i] = gaSparkleCX[i+1];
                gaSparkleCY[i] = gaSparkleCY[i+1];
            }
            gaSparkleCX[4] = x;
            gaSparkleCY[4] = y;
        }

        public void reveal(int delay, int centreX, int centreY,
                           int evdeniaCX, int evdeniaCY)
        {
            bx = evdeniaCX;
            by = evdeniaCY;
            setCentreXY(centreX,centreY);
            gbReveal = true;
            // update decrements before testing, so the baby appears delay+22 updates after this
            // call.
            gRevealTimer = delay+22;
            gSpinDiminishTimer = Prefs.BABY_ROTATE_DIMINISH_DELAY_FRAMES;
            // Collapses the whole trail onto the start point so earlier positions are not drawn.
            for(int i=0; i<Prefs.NUM_SPARKLE_FRAMES; i++)
            {
                gaSparkleCX[i] = centreX;
                gaSparkleCY[i] = centreY;
            }
        }

        public bool paint()
        {
            if(!gbReveal)
                return false;

            if(gbCollect)
            {
                // Drawing stops once the collect animation reaches its last frame.
                if(gPlatform.getSpriteFrame(gSprite) == 
                   gPlatform.getSpriteNumFrames(gSprite)-1)
                {
                    return false;
                }
            }

            for(int i=0; i<Prefs.NUM_SPARKLE_FRAMES; i++)
            {
                gPlatform.setSpriteFrame(gSpriteSparkle,i);
                gPlatform.setSpritePosition(gSpriteSparkle,gaSparkleCX[i]-Prefs.SPARKLE_SPRITE_WIDTH_HALF,
                                            gaSparkleCY[i]-Prefs.SPARKLE_SPRITE_HEIGHT_HALF);
                gPlatform.paintSprite(gSpriteSparkle);
            }

            gPlatform.paintSprite(gSprite);

            return true;
        }

        public bool update()
        {
            if(gbReveal)
            {
                if(gRevealTimer>0)
                {
                    gRevealTimer--;
                    if(gRevealTimer == 0)
                    {
                        gPlatform.setSpriteVisible(gSprite,true);
                        gPlatform.setSpriteVisible(gSpriteSparkle,true);
                        gGame.playSound(gaSFX_Reveal[
                                  gPlatform.random(gaSFX_Reveal.Length)]);
                    }
                    return true;
                }
                else
                if(gbCollect)
                {
                    gPlatform.nextSpriteFrame(gSprite);
                    // When the frame reads 0 again the collect animation is over; the baby is
                    // unrevealed and later updates return false.
                    if(gPlatform.getSpriteFrame(gSprite)>0)
                        return true;
                    gbReveal = false;
                    return false;
                }
                else
                {
                    int u = gx-bx;
                    int v = gy-by;

                    // q keeps the old u because u is overwritten before v needs it. The shift
                    // removes the fixed-point scale, so with a zero angle both values come back
                    // unchanged.
                    int q = u;
                    u = ((u*gCos) - (v*gSin)) >> Platform.SCALE_SHIFT;
                    v = ((q*gSin) + (v*gCos)) >> Platform.SCALE_SHIFT;

                    // The shrink runs once every BABY_ROTATE_DIMINISH_DELAY_FRAMES+1 updates
                    // because the timer must drop below zero. Each component then moves toward
                    // zero by the rate, or snaps to zero if it is closer than that; with a rate of
                    // 2, u=5 becomes 3 and u=-1 becomes 0.
                    gSpinDiminishTimer--;
                    if(gSpinDiminishTimer<0)
                    {
                        gSpinDiminishTimer = Prefs.BABY_ROTATE_DIMINISH_DELAY_FRAMES;
                        if(gPlatform.abs(u)<Prefs.BABY_ROTATE_DIMINISH_RATE)
                            u = 0;
                        else
                            u += (u>0 ? -Prefs.BABY_ROTATE_DIMINISH_RATE : +Prefs.BABY_ROTATE_DIMINISH_RATE);
                        if(gPlatform.abs(v)<Prefs.BABY_ROTATE_DIMINISH_RATE)
                            v = 0;
                        else
                            v += (v>0 ? -Prefs.BABY_ROTATE_DIMINISH_RATE : +Prefs.BABY_ROTATE_DIMINISH_RATE);

                        // Both components at zero means the baby has reached the centre, so the
                        // collect image replaces the baby frames and the frame sequence is
                        // cleared.
                        if(u==0 && v==0)
                        {
                            gGame.playSound(gaSFX_Collect[
                                              gPlatform.random(
                                              gaSFX_Collect.Length)]);
                            gPlatform.setSpriteImage(gSprite,
                                                     gImgCollect,Prefs.BABY_SPRITE_WIDTH,Prefs.BABY_SPRITE_HEIGHT);
                            gPlatform.setSpriteFrameSequence(gSprite,null);
                            gPlatform.setSpriteFrame(gSprite,0);
                            gbCollect = true;
                            return true;
                        }
                    }
                    setCentreXY(bx+u,by+v);
                    gPlatform.nextSpriteFrame(gSprite);
                    return true;
                }
            }
            return false;
        }
    }
}
