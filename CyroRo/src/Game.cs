// Game.cs
namespace CyroRo
{
    using System;
    using PlatformLib;

    public class Game
    {
        /// <summary>
        /// These are sound ids picked at random when the main menu opens; each low byte gives a
        /// 1-based gaSFX slot.
        /// </summary>
        private int[] gaSFX_ID_Title = {260, 259};
        private const int TOTAL_LOAD_STAGES = 13;
        private const int STAGE_LOAD_MUSIC = 10;
        private const int STAGE_LOAD_SFX = 11;
        private const int STAGE_LOAD_LANGUAGE = 12;
        /// <summary>
        /// Each glyph index pairs with FONT_SPRITE_WIDTHS at the same index, so both arrays must
        /// keep the same length and order.
        /// </summary>
        private char[] FONT_CHARMAP = {
            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J',
            'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T',
            'U', 'V', 'W', 'X', 'Y', 'Z', '.', '-', '!', '?'
        };
        private int[] FONT_SPRITE_WIDTHS = {
            26, 27, 28, 28, 26, 27, 27, 29, 17, 30, 26, 25, 28, 29, 29, 24, 26, 29, 28, 26, 25,
            27, 29, 26, 27, 28, 15, 24, 17, 26
        };
        /// <summary>
        /// These are the top-left positions of the five level screens on the picker page;
        /// LEVEL_TV_Y uses the same slot order.
        /// </summary>
        private int[] LEVEL_TV_X = {46, 202, 356, 118, 276};
        private int[] LEVEL_TV_Y = {100, 100, 100, 265, 265};
        private PlatformLib.Platform gPlatform;
        private Main gMain;
        public int giStrings;
        private int giLoadStage;
        private int giLoadSFX;
        private int giLocale;
        private int giLocaleTmp;
        private int gLevelTmp;
        private int giScreen;
        private int giScreenNext;
        private int giScreenTimer;
        private int giScreenFade;
        private int giMenuItemSelected;
        public bool gbKeyLeft;
        public bool gbKeyRight;
        public bool gbKeyUp;
        public bool gbKeyDown;
        public bool gbKeySelect;
        public bool gbKeyPause;
        public bool gbKeyPgDn;
        public bool gbKeyPgUp;
        public bool gbKeyRestart;
        public object gBMPFontMenu;
        private object gFontMenu;
        private object gFontHelp;
        private object gImgIntroScreen;
        private object gImgOutroScreen;
        /// <summary>
        /// The first load finishes on the intro splash; a language reload finishes on the screen
        /// that opened options.
        /// </summary>
        private int giScreenAfterLoad = 12;
        /// <summary>
        /// -1 means no static animation is running; otherwise this is the level whose screen shows
        /// static.
        /// </summary>
        private int giTVStaticAnim = -1;
        private bool gbBitmapFont = true;
        private bool gbBitmapHelp = true;
        private bool gbBitmapCredits = true;
        public bool gbMusic = true;
        public bool gbSFX = true;
        private bool gbVibrate;
        public object[] gImgHelp = new object[2];
        public object gSpriteSoftkey;
        public object gSpriteStatic;
        public object gSpritePointer;
        public object gImgSoftkey;
        public object gImgFont;
        public object gImgCredits;
        public object gImgLevelSelect;
        public object gImgLevelThumbs;
        public object gSpriteLevelThumb;
        public object gImgPointer;
        public object gImgStatic;
        public object gImgCheekyPresents;
        public object gImgTalbelor;
        public object gImgPushSplash;
        public object gMusicTitle;
        public object gMusicGamePlaying;
        public object gMusicGame1;
        public object gMusicGame2;
        private object[] gaSFX = new object[35];
        private string[] gaStringsHelp;
        private string[] gaStringsMainMenu;
        private string[] gaStringsPauseMenu;
        private string[] gaStringsYesNoMenu;
        private string[] gaStringsOptionsMenu;
        private string[] gaStringsCredits;
        private string[] gaStringsLevelSelect;
        /// <summary>
        /// 0 means idle; 1 to 11 counts the frames of the pointer press before the chosen level
        /// starts.
        /// </summary>
        private int giFingerFrameCount;

        public void init(PlatformLib.Platform p)
        {
            this.gPlatform = p;
            p.setScreenWidth(528);
            p.setScreenHeight(480);
            p.setFPS(25);
            p.setProperty(9, 0);
            p.setProperty(10, 0);
            this.gFontMenu = this.gPlatform.getFont(1, 2, 2);
            this.gFontHelp = this.gPlatform.getFont(1, 2, 2);
            this.gMain = new Main(p, this);
            // Without saved data the locale is chosen by prefix match of the platform locale
            // against Text.LOCALES; if nothing matches it stays 0.
            if (!this.LoadGameData())
            {
                string platLocale = p.getPlatformLocale();
                for (int loop = 0; loop < Text.LOCALES.Length; loop++)
                {
                    if (platLocale.StartsWith(Text.LOCALES[loop]))
                    {
                        this.giLocale = loop;
                        this.giStrings = Text.NUM_STRS * loop;
                        break;
                    }
                }
                this.gPlatform.debugMsg("giLocale: " + this.giLocale);
            }
            else
            {
                this.giStrings = Text.NUM_STRS * this.giLocale;
            }
            // Only locale 0 uses prebuilt images for help and credits; other locales render those
            // pages from text.
            if (this.giLocale == 0)
            {
                this.gbBitmapFont = true;
                this.gbBitmapHelp = true;
                this.gbBitmapCredits = true;
            }
            else
            {
                this.gbBitmapFont = true;
                this.gbBitmapHelp = this.gbBitmapCredits = false;
            }
        }

        public bool setScreen(int screen)
        {
            int prevScreen = this.giScreen;
            // When leaving gameplay (9) or loading (0), any throbbing loop and the game tracks are
            // stopped and title music resumes, so title music is restarted on every transition
            // away from those screens.
            if (prevScreen == 9 || prevScreen == 0)
            {
                if (this.gMain.gbIsThrobbing)
                {
                    this.stopSound(263);
                }
                if (this.gbMusic)
                {
                    if (this.gMusicGamePlaying != null)
                    {
                        this.gPlatform.stopSound(this.gMusicGame1);
                        this.gPlatform.stopSound(this.gMusicGame2);
                    }
                    this.gPlatform.playMusic(this.gMusicTitle, true);
                }
            }
            this.giScreen = screen;
            int i = screen;
            switch (i)
            {
                case 12:
                    this.giScreenTimer = 0;
                    this.giScreenFade = 0;
                    this.gImgIntroScreen = this.gImgCheekyPresents;
                    break;
                    
                case 2:
                    this.giScreenTimer = 0;
                    break;
                    
                case 3:
                    this.giScreenTimer = 0;
                    this.playSound(this.gaSFX_ID_Title[this.gPlatform.random(this.gaSFX_ID_Title.Length)]);
                    this.gbKeyPause = false;
                    break;
                    
                case 6:
                    this.giLocaleTmp = this.giLocale;
                    break;
                    
                // Entering gameplay runs one process() call straight away, so the game advances a
                // frame before the next paint.
                case 9:
                    if (this.gbMusic)
                    {
                        this.gPlatform.stopSound(this.gMusicTitle);
                    }
                    if (this.gMain.gbIsThrobbing)
                    {
                        this.loopSound(263);
                    }
                    this.gMain.unpause();
                    this.process();
                    break;
                    
                case 4:
                    this.gMain.pause();
                    break;
                    
                case 7:
                    this.giScreenTimer = 0;
                    break;
                    
                // The picker shows levels in pages of five: gLevelTmp is the first level of the
                // page and giMenuItemSelected is the slot 0 to 4. For example, level 12 gives page
                // 10, slot 2. This case returns before the selection reset at the end.
                case 10:
                    // From pause the picker opens on the current level and Back returns to pause;
                    // otherwise it opens on the highest unlocked level and Back returns to the
                    // main menu.
                    if (prevScreen == 4)
                    {
                        this.giMenuItemSelected = this.gMain.gCurrentLevel % 5;
                        this.gLevelTmp = this.gMain.gCurrentLevel - this.giMenuItemSelected;
                        this.giScreenNext = 4;
                    }
                    else
                    {
                        this.giMenuItemSelected = this.gMain.gHighestLevel % 5;
                        this.gLevelTmp = this.gMain.gHighestLevel - this.giMenuItemSelected;
                        this.giScreenNext = 3;
                    }
                    return true;
            }
            // Every other screen starts with its first menu item highlighted.
            this.giMenuItemSelected = 0;
            return true;
        }

        private void processIntroScreen()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                this.setScreen(2);
                return;
            }
            // Each splash is held for 75 frames (3 s), then cross-fades at 4 alpha per frame,
            // about 64 frames, before the timer restarts for the next image.
            if (this.giScreenTimer == 75)
            {
                if (this.giScreenFade == 0)
                {
                    this.giScreenFade += 4;
                    if (this.gImgIntroScreen == this.gMain.gImgMenuBackground)
                    {
                        this.gImgOutroScreen = this.gMain.gImgMenuBackground;
                        this.gImgIntroScreen = this.gImgCheekyPresents;
                        return;
                    }
                    if (this.gImgIntroScreen == this.gImgCheekyPresents)
                    {
                        this.gImgOutroScreen = this.gImgCheekyPresents;
                        this.gImgIntroScreen = this.gImgTalbelor;
                        return;
                    }
                    if (this.gImgIntroScreen == this.gImgTalbelor)
                    {
                        this.gImgOutroScreen = this.gImgTalbelor;
                        this.gImgIntroScreen = this.gImgPushSplash;
                    }
                    else
                    {
                        this.setScreen(2);
                    }
                    return;
                }
                this.giScreenFade += 4;
                if (this.giScreenFade > 255)
                {
                    this.giScreenTimer = 0;
                    this.giScreenFade = 0;
                    return;
                }
            }
            else
            {
                this.giScreenTimer++;
            }
        }

        private void processTitleScreen()
        {
            this.gbKeySelect = false;
            this.setScreen(3);
        }

        private void processCreditsScreen()
        {
            this.giScreenTimer++;
            // Credits close on select or after 200 frames (8 s).
            if (this.gbKeySelect || this.giScreenTimer == 200)
            {
                this.giScreenTimer = 0;
                this.gbKeySelect = false;
                this.setScreen(3);
            }
        }

        private void processLevelSelectScreen()
        {
            // Once select is pressed, the pointer shows its pressed frame for 11 more frames
            // before the level starts, and input is ignored meanwhile.
            if (this.giFingerFrameCount > 0)
            {
                this.giFingerFrameCount++;
                if (this.giFingerFrameCount == 12)
                {
                    this.giFingerFrameCount = 0;
                    this.gbKeySelect = false;
                    this.gPlatform.setSpriteFrame(this.gSpritePointer, 0);
                    this.gMain.gCurrentLevel = this.gLevelTmp + this.giMenuItemSelected;
                    this.gMain.setState(3);
                    this.setScreen(9);
                }
            }
            else if (this.gbKeySelect)
            {
                this.giFingerFrameCount = 1;
                this.gPlatform.setSpriteFrame(this.gSpritePointer, 1);
            }
            else
            {
                if (this.gbKeyDown || this.gbKeyRight)
                {
                    // Moving forward stops at gHighestLevel; from slot 4 it moves to slot 0 of the
                    // next page.
                    if (this.giMenuItemSelected + this.gLevelTmp < this.gMain.gHighestLevel)
                    {
                        if (this.giMenuItemSelected < 4)
                        {
                            this.giMenuItemSelected++;
                        }
                        else
                        {
                            this.giMenuItemSelected = 0;
                            this.gLevelTmp += 5;
                        }
                    }
                }
                if (this.gbKeyUp || this.gbKeyLeft)
                {
                    if (this.giMenuItemSelected > 0)
                    {
                        this.giMenuItemSelected--;
                    }
                    else if (this.gLevelTmp >= 4)
                    {
                        this.giMenuItemSelected = 4;
                        this.gLevelTmp -= 5;
                    }
                }
                if (this.gbKeyPgUp && this.gLevelTmp >= 4)
                {
                    this.giMenuItemSelected = 0;
                    this.gLevelTmp -= 5;
                }
                // Paging down is allowed only if the next page's first level is already unlocked.
                if (this.gbKeyPgDn && this.gLevelTmp + 5 <= this.gMain.gHighestLevel)
                {
                    this.giMenuItemSelected = 0;
                    this.gLevelTmp += 5;
                }
                // Direction and paging flags are consumed each frame so a held key moves one step
                // per press.
                this.gbKeyLeft = this.gbKeyRight = this.gbKeyUp = this.gbKeyDown = this.gbKeyPgUp = this.gbKeyPgDn = this.gbKeyRestart = false;
                if (this.gbKeyPause)
                {
                    this.gbKeyPause = false;
                    this.setScreen(this.giScreenNext);
                }
                else
                {
                    // There is roughly a 1 in 100 chance per frame that a random unlocked screen
                    // on this page shows static. The range is capped at 5 and uses gHighestLevel -
                    // gLevelTmp, so the highest level itself is not picked when fewer than five
                    // are shown.
                    if (this.giTVStaticAnim == -1 && this.gPlatform.random(100) == 1)
                    {
                        int loop = this.gMain.gHighestLevel - this.gLevelTmp;
                        if (loop > 5)
                        {
                            loop = 5;
                        }
                        this.playSound(287);
                        this.giTVStaticAnim = this.gLevelTmp + this.gPlatform.random(loop);
                    }
                }
            }
        }

        private void processMainMenu()
        {
            this.giMenuItemSelected = this.processMenu(gaStringsMainMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                string str = gaStringsMainMenu[this.giMenuItemSelected];
                this.gbKeySelect = false;
                this.giMenuItemSelected = 0;
                // Menu actions are matched by their localized text, not by position, so menu order
                // can change without breaking dispatch. Two items with the same text in one locale
                // would collide.
                if (str == Text.gaszStrings[this.giStrings + Text.STR_START_GAME])
                {
                    this.setScreen(1);
                    return;
                }
                else
                {
                    if (str == Text.gaszStrings[this.giStrings + Text.STR_OPTIONS])
                    {
                        this.giScreenNext = 3;
                        this.setScreen(6);
                        return;
                    }
                    else
                    {
                        if (str == Text.gaszStrings[this.giStrings + Text.STR_HELP])
                        {
                            this.giScreenNext = 3;
                            this.setScreen(13);
                            return;
                        }
                        else
                        {
                            if (str == Text.gaszStrings[this.giStrings + Text.STR_CREDITS])
                            {
                                this.giScreenNext = 3;
                                this.setScreen(7);
                                return;
                            }
                            else
                            {
                                if (this.gbMusic)
                                {
                                    this.gPlatform.stopSound(this.gMusicTitle);
                                }
                                SaveGameData();
                                this.gPlatform.stop();
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                if (this.gbKeyPause)
                {
                    if (this.gbMusic)
                    {
                        this.gPlatform.stopSound(this.gMusicTitle);
                    }
                    SaveGameData();
                    this.gPlatform.stop();
                    return;
                }
                else
                {
                    // After 200 idle frames (8 s at 25 FPS) the main menu goes back to the intro
                    // splash sequence.
                    this.giScreenTimer++;
                    if (this.giScreenTimer == 200)
                    {
                        this.giScreenTimer = 0;
                        this.giScreenFade = 0;
                        this.setScreen(12);
                        return;
                    }
                    this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
                    return;
                }
            }
        }

        private void processOptionsMenu()
        {
            bool mb = this.gbMusic;
            this.giMenuItemSelected = this.processMenu(gaStringsOptionsMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                string str = gaStringsOptionsMenu[this.giMenuItemSelected];
                this.gbKeySelect = false;
                if (str == Text.gaszStrings[this.giStrings + Text.STR_MUSIC])
                {
                    this.gbMusic = !this.gbMusic;
                }
                else
                {
                    if (str == Text.gaszStrings[this.giStrings + Text.STR_SFX])
                    {
                        this.gbSFX = !this.gbSFX;
                    }
                    else
                    {
                        // The menu item reached here is the last option, Exit. Settings are saved
                        // on exit whether or not the language changed.
                        if (this.giLocaleTmp != this.giLocale)
                        {
                            this.giLocale = this.giLocaleTmp;
                            // Strings are stored as one block of NUM_STRS entries per locale, so
                            // the base of locale n is NUM_STRS * n.
                            this.giStrings = Text.NUM_STRS * this.giLocale;
                            this.giScreenAfterLoad = this.giScreenNext;
                            // Re-entering loading at stage 12 only rebuilds the string sets and
                            // the bitmap font for the new locale. Graphics, music and sounds from
                            // the earlier stages stay loaded.
                            this.giLoadStage = 12;
                            if (this.giLocale == 0)
                            {
                                this.gbBitmapFont = true;
                                this.gbBitmapHelp = true;
                                this.gbBitmapCredits = true;
                            }
                            else
                            {
                                this.gbBitmapFont = true;
                                this.gbBitmapHelp = this.gbBitmapCredits = false;
                            }
                            this.setScreen(0);
                        }
                        else
                        {
                            this.setScreen(this.giScreenNext);
                        }
                        this.SaveGameData();
                    }
                }
                // The music state is compared with its value on entry, so playback changes only
                // when the toggle actually flipped in this frame.
                if (mb && !this.gbMusic)
                {
                    this.gPlatform.stopSound(this.gMusicTitle);
                    return;
                }
                else
                {
                    if (!mb && this.gbMusic)
                    {
                        this.gPlatform.playMusic(this.gMusicTitle, true);
                        return;
                    }
                    return;
                }
            }
            else if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.setScreen(this.giScreenNext);
            }
            else
            {
                this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
            }
        }

        private void processPauseMenu()
        {
            this.giMenuItemSelected = this.processMenu(gaStringsPauseMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                string str = gaStringsPauseMenu[this.giMenuItemSelected];
                this.gbKeySelect = false;
                this.giMenuItemSelected = 0;
                if (str == Text.gaszStrings[this.giStrings + Text.STR_CONTINUE])
                {
                    this.setScreen(9);
                    return;
                }
                else
                {
                    if (str == Text.gaszStrings[this.giStrings + Text.STR_SELECT_LEVEL])
                    {
                        this.setScreen(10);
                        return;
                    }
                    else
                    {
                        if (str == Text.gaszStrings[this.giStrings + Text.STR_OPTIONS])
                        {
                            this.giScreenNext = 4;
                            this.setScreen(6);
                            return;
                        }
                        else if (str == Text.gaszStrings[this.giStrings + Text.STR_HELP])
                        {
                            this.giScreenNext = 4;
                            this.setScreen(13);
                            return;
                        }
                        else
                        {
                            this.setScreen(5);
                            return;
                        }
                    }
                }
            }
            else if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.setScreen(9);
            }
            else
            {
                this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
            }
        }

        private void processQuitGameMenu()
        {
            this.giMenuItemSelected = this.processMenu(gaStringsYesNoMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                if (this.giMenuItemSelected == 0)
                {
                    this.gMain.quitGame();
                    this.setScreen(2);
                    return;
                }
                else
                {
                    this.giMenuItemSelected = 0;
                    this.setScreen(4);
                    return;
                }
            }
            else if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.giMenuItemSelected = 0;
                this.setScreen(4);
                return;
            }
            else
            {
                this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
                return;
            }
        }

        private void processHelpScreen()
        {
            // Only help pages 13 to 15 are handled here, although this method is the default case
            // of process() and so is also reached for any unlisted screen number.
            if (this.giScreen < 13 || this.giScreen > 15)
            {
                return;
            }
            else
            {
                // Select on help page 13 advances to 14; select on 14 returns to the screen stored
                // in giScreenNext (main menu 3 or pause menu 4). Screen 15 passes the range check
                // but also returns.
                if (this.gbKeySelect)
                {
                    this.gbKeySelect = false;
                    if (this.giScreen < 14)
                    {
                        this.setScreen(this.giScreen + 1);
                        return;
                    }
                    else
                    {
                        this.setScreen(this.giScreenNext);
                        return;
                    }
                }
                return;
            }
        }

        public void loseLife()
        {
            if (this.gbMusic && this.gMusicGamePlaying != null)
            {
                this.gPlatform.stopSound(this.gMusicGame1);
                this.gPlatform.stopSound(this.gMusicGame2);
            }
            this.gMain.gEvdenia.setState(9);
        }

        private void processGame()
        {
            if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.gbKeySelect = false;
                this.setScreen(4);
                return;
            }
            if (this.gbKeyRestart)
            {
                this.gbKeyRestart = false;
                this.loseLife();
            }
            this.gMain.main();
        }

        private void processBuyMe()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                // With no level unlocked beyond 0, the first level starts directly instead of
                // opening the picker.
                if (this.gMain.gHighestLevel == 0)
                {
                    this.gMain.setState(3);
                    this.setScreen(9);
                    return;
                }
                this.setScreen(10);
            }
        }

        private void processGameComplete()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                this.setScreen(3);
            }
        }

        public void process()
        {
            switch (this.giScreen)
            {
                case 0:
                    this.processLoadingScreen();
                    break;
                    
                case 12:
                    this.processIntroScreen();
                    break;
                    
                case 2:
                    this.processTitleScreen();
                    break;
                    
                case 6:
                    this.processOptionsMenu();
                    break;
                    
                case 3:
                    this.processMainMenu();
                    break;
                    
                case 4:
                    this.processPauseMenu();
                    break;
                    
                case 5:
                    this.processQuitGameMenu();
                    break;
                    
                case 10:
                    this.processLevelSelectScreen();
                    break;
                    
                case 7:
                    this.processCreditsScreen();
                    break;
                    
                case 9:
                    this.processGame();
                    break;
                    
                case 11:
                    this.processGameComplete();
                    break;
                    
                case 1:
                    this.processBuyMe();
                    break;
                    
                case 8:
                    break;
                    
                default:
                    this.processHelpScreen();
                    break;
            }
        }

        private void paintMainGame()
        {
            this.gMain.paint();
        }

        private void paintMenuBackground()
        {
            if (this.gMain != null && this.gMain.gImgMenuBackground != null)
            {
                this.gPlatform.drawImage(this.gMain.gImgMenuBackground, 0, 0);
                return;
            }
            this.gPlatform.setColor(0);
            this.gPlatform.fillRect(0, 0, 528, 480);
        }

        private void paintLoadingScreen()
        {
            if (this.gImgCheekyPresents != null)
            {
                this.gPlatform.drawImage(this.gImgCheekyPresents, 0, 0);
            }
            else
            {
                this.paintMenuBackground();
            }
            this.gPlatform.setColor(52224);
            this.gPlatform.drawRect(150, 405, 228, 25);
            // The bar width scales with the stage: stage 6 of 13 gives 228 * 6 / 13 = 105 px. The
            // multiply comes before the divide so the integer maths does not truncate to 0.
            this.gPlatform.fillRect(150, 405, 228 * this.giLoadStage / 13, 25);
        }

        private void paintIntroScreen()
        {
            // During a fade the incoming image is drawn with alpha giScreenFade and the outgoing
            // one with the complementary 256 - giScreenFade.
            if (this.giScreenFade > 0)
            {
                this.gPlatform.drawImage(this.gImgIntroScreen, 0, 0, this.giScreenFade);
                this.gPlatform.drawImage(this.gImgOutroScreen, 0, 0, 256 - this.giScreenFade);
                return;
            }
            this.gPlatform.drawImage(this.gImgIntroScreen, 0, 0);
        }

        private void paintTitleScreen()
        {
        }

        /// <summary>
        /// This moves the selection one step up or down with wraparound at both ends; for example,
        /// up from 0 in a 4-item list gives 3. It consumes the key so that each press moves once.
        /// </summary>
        private int processMenu(int nItems, int iItemCurrent)
        {
            if (this.gbKeyUp || this.gbKeyDown)
            {
                iItemCurrent += this.gbKeyUp ? -1 : 1;
                if (iItemCurrent < 0)
                {
                    iItemCurrent = nItems - 1;
                }
                else
                {
                    if (iItemCurrent >= nItems)
                    {
                        iItemCurrent = 0;
                    }
                }
                this.gbKeyUp = this.gbKeyDown = false;
            }
            return iItemCurrent;
        }

        private void paintOptionsMenu()
        {
            string[] sValues = new string[2];
            int index = 0;
            sValues[index++] = this.gbMusic ? Text.gaszStrings[this.giStrings + Text.STR_ON] : Text.gaszStrings[this.giStrings + Text.STR_OFF];
            sValues[index++] = this.gbSFX ? Text.gaszStrings[this.giStrings + Text.STR_ON] : Text.gaszStrings[this.giStrings + Text.STR_OFF];
            this.paintMenuBackground();
            if (this.gbBitmapFont)
            {
                int y = 250;
                this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, Text.gaszStrings[this.giStrings + Text.STR_OPTIONS], 264, 10, 17, false);
                // One row is drawn per value plus the final Exit row, which has no value appended.
                for (int i = 0; i < index + 1; i++)
                {
                    string str = gaStringsOptionsMenu[i];
                    if (i < index)
                    {
                        str = str + " " + sValues[i];
                    }
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, str, 264, y, 17, i == this.giMenuItemSelected, i == this.giMenuItemSelected);
                    y += 40;
                }
            }
            else
            {
                int y = 250;
                int len = this.gPlatform.getFontHeight(this.gFontMenu);
                this.gPlatform.setFont(this.gFontMenu);
                this.gPlatform.drawString(Text.gaszStrings[this.giStrings + Text.STR_OPTIONS], 264, 10, 17, 16777215, false);
                for (int i = 0; i < index + 1; i++)
                {
                    string str = gaStringsOptionsMenu[i];
                    if (i < index)
                    {
                        str = str + " " + sValues[i];
                    }
                    this.gPlatform.drawString(str, 264, y, 17, (i == this.giMenuItemSelected) ? 15728880 : 16777215, false);
                    y += len + 8;
                }
            }
        }

        private void paintLevelSelectScreen()
        {
            this.gPlatform.drawImage(this.gImgLevelSelect, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                if (this.gLevelTmp + i == this.giTVStaticAnim)
                {
                    this.gPlatform.setSpritePosition(this.gSpriteStatic, this.LEVEL_TV_X[i], this.LEVEL_TV_Y[i]);
                    this.gPlatform.paintSprite(this.gSpriteStatic);
                    this.gPlatform.nextSpriteFrame(this.gSpriteStatic);
                    // The static plays until its sprite frame wraps back to 0, then clears the
                    // flag so a new one may start.
                    if (this.gPlatform.getSpriteFrame(this.gSpriteStatic) == 0)
                    {
                        this.giTVStaticAnim = -1;
                    }
                }
                else
                {
                    // Screens for levels above gHighestLevel stay blank; the thumbnail frame index
                    // equals the level number.
                    if (this.gLevelTmp + i <= this.gMain.gHighestLevel)
                    {
                        this.gPlatform.setSpriteFrame(this.gSpriteLevelThumb, this.gLevelTmp + i);
                        this.gPlatform.setSpritePosition(this.gSpriteLevelThumb, this.LEVEL_TV_X[i], this.LEVEL_TV_Y[i]);
                        this.gPlatform.paintSprite(this.gSpriteLevelThumb);
                    }
                }
            }
            this.gPlatform.setSpritePosition(this.gSpritePointer,
                this.LEVEL_TV_X[this.giMenuItemSelected] + -50,
                this.LEVEL_TV_Y[this.giMenuItemSelected] + 90);
            this.gPlatform.paintSprite(this.gSpritePointer);
        }

        private void paintMenu(string title, string[] aMenu)
        {
            this.paintMenuBackground();
            int i;
            if (this.gbBitmapFont)
            {
                int y = 250;
                if (title != null)
                {
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, title, 264, 10, 17, false);
                }
                for (i = 0; i < aMenu.Length; i++)
                {
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, aMenu[i], 264, y, 17, i == this.giMenuItemSelected, i == this.giMenuItemSelected);
                    y += 40;
                }
            }
            else
            {
                int y = 250;
                int fontHeight = this.gPlatform.getFontHeight(this.gFontMenu);
                this.gPlatform.setFont(this.gFontMenu);
                if (title != null)
                {
                    this.gPlatform.drawString(title, 264, 10, 17, 16777215, false);
                }
                for (i = 0; i < aMenu.Length; i++)
                {
                    this.gPlatform.drawString(aMenu[i], 264, y, 17, (i == this.giMenuItemSelected) ? 15728880 : 16777215, false);
                    y += fontHeight + 8;
                }
            }
        }

        private void paintHelpScreen()
        {
            // Only pages 13 and 14 are drawn, mapping to gImgHelp[0] and gImgHelp[1]; screen 15
            // paints nothing.
            if (this.giScreen >= 13 && this.giScreen < 15)
            {
                if (this.gbBitmapHelp)
                {
                    this.gPlatform.drawImage(this.gImgHelp[this.giScreen - 13], 0, 0);
                    return;
                }
                else
                {
                    this.gPlatform.setFont(this.gFontHelp);
                    this.paintMenuBackground();
                    int fontHeight = this.gPlatform.getFontHeight(this.gFontHelp) + 4;
                    // This centres the help block vertically; the shift is applied after the
                    // subtraction. For example, 10 lines at 24 px gives (480 - 240) >> 1 = 120.
                    int y = 480 - fontHeight * this.gaStringsHelp.Length >> 1;
                    for (int i = 0; i < this.gaStringsHelp.Length; i++)
                    {
                        this.gPlatform.drawString(this.gaStringsHelp[i], 264, y + fontHeight * i, 17, 16777215, true);
                    }
                }
            }
        }

        private void paintCreditsScreen()
        {
            if (this.gbBitmapCredits)
            {
                this.gPlatform.drawImage(this.gImgCredits, 0, 0);
                return;
            }
            string[] aMenu = this.gaStringsCredits;
            this.gPlatform.setFont(this.gFontHelp);
            this.paintMenuBackground();
            int fontHeight = this.gPlatform.getFontHeight(this.gFontHelp) + 4;
            // This centres the credits block the same way as help: (480 - lineHeight * lines) / 2.
            int y = 480 - fontHeight * aMenu.Length >> 1;
            for (int i = 0; i < aMenu.Length; i++)
            {
                this.gPlatform.drawString(aMenu[i], 264, y + fontHeight * i, 17, 16777215, true);
            }
        }

        public void paint()
        {
            int i = this.giScreen;
            switch (i)
            {
                case 0:
                    if (this.giLoadStage > 1)
                    {
                        this.paintLoadingScreen();
                    }
                    else
                    {
                        this.gPlatform.cls(0);
                    }
                    break;
                    
                case 12:
                    this.paintIntroScreen();
                    break;
                    
                case 2:
                    this.paintTitleScreen();
                    break;
                    
                case 6:
                    this.paintOptionsMenu();
                    break;
                    
                case 3:
                    this.paintMenu(null, gaStringsMainMenu);
                    break;
                    
                case 4:
                    this.paintMenu(Text.gaszStrings[this.giStrings + Text.STR_PAUSED], gaStringsPauseMenu);
                    break;
                    
                case 5:
                    this.paintMenu(Text.gaszStrings[this.giStrings + Text.STR_QUIT_CURR_GAME], gaStringsYesNoMenu);
                    break;
                    
                case 10:
                    this.paintLevelSelectScreen();
                    break;
                    
                case 7:
                    this.paintCreditsScreen();
                    break;
                    
                case 9:
                    this.paintMainGame();
                    break;
                    
                case 11:
                    this.gPlatform.drawImage(this.gMain.gImgGameComplete, 0, 0);
                    break;
                    
                case 1:
                    this.gPlatform.drawImage(this.gMain.gImgBuyMe, 0, 0);
                    break;
                    
                case 8:
                    break;
                    
                default:
                    this.paintHelpScreen();
                    break;
            }
        }

        public void keyChanged(int keyCode, bool bOnOff)
        {
            int iKeyCode = keyCode;
            switch (iKeyCode)
            {
                // Opposite directions cancel each other, so at most one of each pair is held.
                case 3:
                    this.gbKeyLeft = bOnOff;
                    this.gbKeyRight = false;
                    break;
                    
                case 4:
                    this.gbKeyRight = bOnOff;
                    this.gbKeyLeft = false;
                    break;
                    
                case 1:
                    this.gbKeyUp = bOnOff;
                    this.gbKeyDown = false;
                    break;
                    
                case 2:
                    this.gbKeyDown = bOnOff;
                    this.gbKeyUp = false;
                    break;
                    
                case 7:
                    this.gbKeyPgUp = bOnOff;
                    this.gbKeyPgDn = false;
                    break;
                    
                case 8:
                    this.gbKeyPgDn = bOnOff;
                    this.gbKeyPgUp = false;
                    break;
                    
                // Select and pause clear all directions so a pending move is not applied with
                // them.
                case 5:
                    this.gbKeySelect = bOnOff;
                    this.gbKeyLeft = false;
                    this.gbKeyRight = false;
                    this.gbKeyUp = false;
                    this.gbKeyDown = false;
                    break;
                    
                case 6:
                    this.gbKeyPause = bOnOff;
                    this.gbKeyLeft = false;
                    this.gbKeyRight = false;
                    this.gbKeyUp = false;
                    this.gbKeyDown = false;
                    break;
                    
                case 9:
                    this.gbKeyRestart = bOnOff;
                    break;
            }
        }

        public void pause()
        {
            if (this.gMain != null)
            {
                // A platform pause request is queued as a pause key press only when the game
                // allows pausing, and it is handled on the next process() call.
                this.gbKeyPause = this.gMain.canPause();
            }
        }

        public void stop()
        {
            this.SaveGameData();
            if (this.gMusicTitle != null)
            {
                this.gPlatform.stopSound(this.gMusicTitle);
            }
            if (this.gMusicGamePlaying != null)
            {
                this.gPlatform.stopSound(this.gMusicGamePlaying);
            }
        }

        /// <summary>
        /// Sounds are skipped when SFX is off. An id of -1 means no sound.
        /// </summary>
        public void playSound(int i)
        {
            if (this.gbSFX && i != -1)
            {
                // The low byte of the id is a 1-based slot in gaSFX, so 263 maps to 263 & 255 = 7,
                // which is index 6. Ids with a low byte of 0 would index -1.
                this.gPlatform.playSound(this.gaSFX[(i & 255) - 1], false);
            }
        }

        public void loopSound(int i)
        {
            if (this.gbSFX && i != -1)
            {
                this.gPlatform.playSound(this.gaSFX[(i & 255) - 1], true);
            }
        }

        public void stopSound(int i)
        {
            // stopSound also depends on gbSFX, so a loop started before SFX was turned off is not
            // stopped here.
            if (this.gbSFX && i != -1)
            {
                this.gPlatform.stopSound(this.gaSFX[(i & 255) - 1]);
            }
        }

        private void processLoadingScreen()
        {
            this.gPlatform.debugMsg("giLoadStage: " + this.giLoadStage);
            int i = this.giLoadStage;
            // Stages 0 to 9 are driven by Main.load(), which returns the next stage number, or -1
            // to abort and stop the platform.
            if (i < 10)
            {
                this.giLoadStage = this.gMain.load();
                if (this.giLoadStage == -1)
                {
                    this.gPlatform.stop();
                }
            }
            else
            {
                int t;
                switch (i)
                {
                    case 10:
                        this.gPlatform.openResource("music.lump", true);
                        this.gMusicTitle = this.gPlatform.getResourceSound(0);
                        this.gPlatform.debugMsg("processLoadingScreen: gMusicTitle=" + this.gMusicTitle);
                        // All three tracks take the first sound of the music lump in turn.
                        this.gMusicGame2 = this.gPlatform.getResourceSound(0);
                        this.gMusicGame1 = this.gPlatform.getResourceSound(0);
                        this.gMusicGamePlaying = this.gMusicGame1;
                        this.gPlatform.debugMsg("processLoadingScreen: gMusicGame=" + this.gMusicGamePlaying);
                        this.gPlatform.closeResource();
                        this.giLoadStage = this.giLoadStage + 1;
                        break;
                        
                    case 11:
                        switch (this.giLoadSFX)
                        {
                            case 0:
                                this.gPlatform.openResource("sfx.lump", true);
                                break;
                            // The sound step runs across 37 calls: call 0 opens the lump, calls 1
                            // to 35 fill gaSFX[0..34], and call 36 closes it and ends the stage.
                            // This must match gaSFX.Length = 35.
                            case 36:
                                this.gPlatform.closeResource();
                                this.giLoadStage = this.giLoadStage + 1;
                                break;
                            default:
                                t = this.giLoadSFX - 1;
                                if (Main.gaSFX_ID[t] != -1)
                                {
                                    // Ids above 256 are read as the next sound from the open lump,
                                    // so sounds are read in table order. Smaller ids reuse an
                                    // earlier slot (id - 1), which must already have been loaded
                                    // by this loop.
                                    if (Main.gaSFX_ID[t] > 256)
                                    {
                                        this.gaSFX[t] = this.gPlatform.getResourceSound(1);
                                    }
                                    else
                                    {
                                        this.gaSFX[t] = this.gaSFX[Main.gaSFX_ID[t] - 1];
                                    }
                                }
                                break;
                        }
                        this.giLoadSFX = this.giLoadSFX + 1;
                        break;
                        
                    case 12:
                        this.loadOneStringset();
                        this.gBMPFontMenu = this.gPlatform.createBitmapFont(this.FONT_CHARMAP, this.FONT_SPRITE_WIDTHS, 16, 32, 32, this.gImgFont);
                        this.gPlatform.setBitmapFontSineProperties(this.gBMPFontMenu, 2, 6, 1);
                        this.giLoadStage = this.giLoadStage + 1;
                        break;
                }
            }
            // 13 equals TOTAL_LOAD_STAGES. A forced paint shows the full progress bar before
            // leaving, and giScreenAfterLoad is the intro screen (12) on first start or the
            // options caller after a language reload.
            if (this.giLoadStage == 13)
            {
                this.gPlatform.forcePaint();
                this.setScreen(this.giScreenAfterLoad);
            }
        }

        private void loadOneStringset()
        {
            // All string sets are rebuilt from the current giStrings so that a locale change
            // replaces every menu.
            this.gaStringsYesNoMenu = this.gaStringsPauseMenu = this.gaStringsMainMenu = (this.gaStringsLevelSelect = (this.gaStringsOptionsMenu = (this.gaStringsCredits = (this.gaStringsHelp = null))));
            this.gaStringsMainMenu = new string[]
            {
                Text.gaszStrings[this.giStrings + Text.STR_START_GAME],
                Text.gaszStrings[this.giStrings + Text.STR_OPTIONS],
                Text.gaszStrings[this.giStrings + Text.STR_HELP],
                Text.gaszStrings[this.giStrings + Text.STR_CREDITS]
            };
            this.gaStringsPauseMenu = new string[]
            {
                Text.gaszStrings[this.giStrings + Text.STR_CONTINUE],
                Text.gaszStrings[this.giStrings + Text.STR_SELECT_LEVEL],
                Text.gaszStrings[this.giStrings + Text.STR_OPTIONS],
                Text.gaszStrings[this.giStrings + Text.STR_HELP],
                Text.gaszStrings[this.giStrings + Text.STR_QUIT_CURR_GAME]
            };
            this.gaStringsYesNoMenu = new string[]
            {
                Text.gaszStrings[this.giStrings + Text.STR_YES],
                Text.gaszStrings[this.giStrings + Text.STR_NO]
            };
            this.gaStringsOptionsMenu = new string[3];
            this.gaStringsLevelSelect = new string[]
            {
                Text.gaszStrings[this.giStrings + Text.STR_SELECT],
                Text.gaszStrings[this.giStrings + Text.STR_BACKUP]
            };
            int index = 0;
            this.gaStringsOptionsMenu[index++] = Text.gaszStrings[this.giStrings + Text.STR_MUSIC];
            this.gaStringsOptionsMenu[index++] = Text.gaszStrings[this.giStrings + Text.STR_SFX];
            this.gaStringsOptionsMenu[index] = Text.gaszStrings[this.giStrings + Text.STR_EXIT];
            // Text help and credits lines are built only when the images are not used; otherwise
            // those arrays stay null.
            if (!this.gbBitmapHelp)
            {
                this.gaStringsHelp = new string[Text.NUM_HELP_LINES];
                for (int i = 0; i < Text.NUM_HELP_LINES; i++)
                {
                    this.gaStringsHelp[i] = Text.gaszStrings[this.giStrings + i + Text.STR_HELP_FIRST];
                }
                this.gaStringsCredits = new string[Text.NUM_CREDITS_LINES];
                for (int i = 0; i < Text.NUM_CREDITS_LINES; i++)
                {
                    this.gaStringsCredits[i] = Text.gaszStrings[this.giStrings + i + Text.STR_CREDITS_FIRST];
                }
            }
        }

        private bool LoadGameData()
        {
            // Save layout is 5 bytes: SFX, music, vibrate, locale, highest level. It must stay in
            // step with SaveGameData.
            int idx = 0;
            int nBytes = 0;
            nBytes += 5;
            byte[] aData = this.gPlatform.loadGameData(nBytes);
            if (aData == null)
            {
                return false;
            }
            this.gbSFX = ((aData[idx++] == 1) ? 1 : 0) != 0;
            this.gbMusic = ((aData[idx++] == 1) ? 1 : 0) != 0;
            this.gbVibrate = ((aData[idx++] == 1) ? 1 : 0) != 0;
            // The locale is taken from the save as is and used to index string blocks.
            this.giLocale = aData[idx++];
            this.gMain.gHighestLevel = ((int)aData[idx] > 0) ? ((int)aData[idx]) : 0;
            return true;
        }

        private bool SaveGameData()
        {
            int idx = 0;
            int nBytes = 0;
            nBytes += 5;
            byte[] aData = new byte[nBytes];
            if (aData == null)
            {
                return false;
            }
            aData[idx++] = (byte)((this.gbSFX ? 1 : 0));
            aData[idx++] = (byte)((this.gbMusic ? 1 : 0));
            aData[idx++] = (byte)((this.gbVibrate ? 1 : 0));
            aData[idx++] = (byte)this.giLocale;
            // The highest level is stored in one byte, so values above 255 wrap.
            aData[idx] = (byte)this.gMain.gHighestLevel;
            return this.gPlatform.saveGameData(aData);
        }
    }
}
