// Game.cs
namespace CyroRo
{
    using System;
    using PlatformLib;

    /// <summary>
    /// Runs the front end around the gameplay in Main. giScreen picks which process and paint
    /// handler run each frame, and setScreen does the entry work for a new screen. keyChanged sets
    /// key flags that the handlers read and then clear, so one press acts once. Settings and the
    /// highest reached level persist through the five-byte record written by SaveGameData.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Sound ids from which the main menu plays one at random on entry. They go through
        /// playSound, so they use the same low-byte-minus-one lookup into gaSFX.
        /// </summary>
        private int[] gaSFX_ID_Title = {Prefs.SFX_BLOBIIIT, Prefs.SFX_EVDENIA};
        /// <summary>
        /// Loading runs stages 0 to 12, and reaching 13 ends the load; the progress bar is drawn as
        /// stage over 13. Stages below STAGE_LOAD_MUSIC are handed to Main.load, and a language
        /// change jumps straight to STAGE_LOAD_LANGUAGE.
        /// </summary>
        private const int TOTAL_LOAD_STAGES = 13;
        private const int STAGE_LOAD_MUSIC = 10;
        private const int STAGE_LOAD_SFX = 11;
        private const int STAGE_LOAD_LANGUAGE = 12;
        /// <summary>
        /// Characters the bitmap font can draw. Index n here pairs with FONT_SPRITE_WIDTHS[n], so
        /// both lists hold 30 entries and must stay in the same order when a glyph is added.
        /// </summary>
        private char[] FONT_CHARMAP = {
            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J',
            'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T',
            'U', 'V', 'W', 'X', 'Y', 'Z', '.', '-', '!', '?'
        };
        /// <summary>
        /// Per-glyph pixel widths passed with FONT_CHARMAP to createBitmapFont; for example entry
        /// 26 is the width used for '.' and entry 29 the width used for '?'.
        /// </summary>
        private int[] FONT_SPRITE_WIDTHS = {
            Prefs.FONT_SPRITE_WIDTH_A, Prefs.FONT_SPRITE_WIDTH_B, Prefs.FONT_SPRITE_WIDTH_C,
            Prefs.FONT_SPRITE_WIDTH_D, Prefs.FONT_SPRITE_WIDTH_E, Prefs.FONT_SPRITE_WIDTH_F,
            Prefs.FONT_SPRITE_WIDTH_G, Prefs.FONT_SPRITE_WIDTH_H, Prefs.FONT_SPRITE_WIDTH_I,
            Prefs.FONT_SPRITE_WIDTH_J, Prefs.FONT_SPRITE_WIDTH_K, Prefs.FONT_SPRITE_WIDTH_L,
            Prefs.FONT_SPRITE_WIDTH_M, Prefs.FONT_SPRITE_WIDTH_N, Prefs.FONT_SPRITE_WIDTH_O,
            Prefs.FONT_SPRITE_WIDTH_P, Prefs.FONT_SPRITE_WIDTH_Q, Prefs.FONT_SPRITE_WIDTH_R,
            Prefs.FONT_SPRITE_WIDTH_S, Prefs.FONT_SPRITE_WIDTH_T, Prefs.FONT_SPRITE_WIDTH_U,
            Prefs.FONT_SPRITE_WIDTH_V, Prefs.FONT_SPRITE_WIDTH_W, Prefs.FONT_SPRITE_WIDTH_X,
            Prefs.FONT_SPRITE_WIDTH_Y, Prefs.FONT_SPRITE_WIDTH_Z, Prefs.FONT_SPRITE_WIDTH_DOT,
            Prefs.FONT_SPRITE_WIDTH_DASH, Prefs.FONT_SPRITE_WIDTH_EXCLAIM, Prefs.FONT_SPRITE_WIDTH_QUESTION
        };
        /// <summary>
        /// Screen positions of the level-select TVs, one per slot. giMenuItemSelected indexes these
        /// and LEVEL_TV_Y directly, so it must stay within 0..4 for the five entries.
        /// </summary>
        private int[] LEVEL_TV_X = {
            Prefs.LEVEL_SCREEN_TV_1_X, Prefs.LEVEL_SCREEN_TV_2_X, Prefs.LEVEL_SCREEN_TV_3_X,
            Prefs.LEVEL_SCREEN_TV_4_X, Prefs.LEVEL_SCREEN_TV_5_X
        };
        private int[] LEVEL_TV_Y = {
            Prefs.LEVEL_SCREEN_TV_1_Y, Prefs.LEVEL_SCREEN_TV_2_Y, Prefs.LEVEL_SCREEN_TV_3_Y,
            Prefs.LEVEL_SCREEN_TV_4_Y, Prefs.LEVEL_SCREEN_TV_5_Y
        };
        private PlatformLib.Platform gPlatform;
        private Main gMain;
        /// <summary>
        /// Offset of the current locale's block in Text.gaszStrings, equal to NUM_STRS times
        /// giLocale. Every lookup adds a STR_ constant to it, so locale 1 reads its help label at
        /// NUM_STRS + STR_HELP.
        /// </summary>
        public int giStrings;
        /// <summary>
        /// Current load stage, advanced by processLoadingScreen and also read by paint to size the
        /// progress bar.
        /// </summary>
        private int giLoadStage;
        /// <summary>
        /// Step counter inside STAGE_LOAD_SFX. 0 opens the sound resource, 1 to SFX_TOTAL_SFX fill
        /// gaSFX[counter - 1], and SFX_TOTAL_SFX + 1 closes it. It is never reset here, and a
        /// language reload starts past this stage.
        /// </summary>
        private int giLoadSFX;
        private int giLocale;
        /// <summary>
        /// Locale copy taken when the options screen opens. Leaving options compares it with
        /// giLocale to decide whether the strings must be reloaded.
        /// </summary>
        private int giLocaleTmp;
        /// <summary>
        /// First level on the visible level-select page; the chosen level is gLevelTmp plus
        /// giMenuItemSelected. setScreen sets it to a level minus that level modulo
        /// LEVEL_SCREEN_NUM_TVS, and paging moves it by whole pages.
        /// </summary>
        private int gLevelTmp;
        private int giScreen;
        /// <summary>
        /// Screen to return to from options, help and level select. It is set by whichever screen
        /// opened them.
        /// </summary>
        private int giScreenNext;
        /// <summary>
        /// Frame counter behind the intro hold, the main menu idle timeout and the credits timeout.
        /// setScreen zeroes it on entry to most of those screens.
        /// </summary>
        private int giScreenTimer;
        /// <summary>
        /// Cross-fade level for the intro images. 0 means no fade is in progress, and values above
        /// 255 end the fade.
        /// </summary>
        private int giScreenFade;
        private int giMenuItemSelected;
        /// <summary>
        /// Key flags. keyChanged sets them on press and release, and the screen handlers clear the
        /// ones they act on so a held key acts once per press.
        /// </summary>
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
        private int giScreenAfterLoad = Prefs.SCREEN_INTRO;
        /// <summary>
        /// Level whose TV shows the static animation, or -1 when none runs. paintLevelSelectScreen
        /// resets it to -1 once the static sprite wraps back to frame 0.
        /// </summary>
        private int giTVStaticAnim = -1;
        /// <summary>
        /// These choose between pre-drawn images and font-drawn text. init and the options menu set
        /// them from the locale, and only locale 0 uses images for help and credits.
        /// </summary>
        private bool gbBitmapFont = true;
        private bool gbBitmapHelp = true;
        private bool gbBitmapCredits = true;
        public bool gbMusic = true;
        public bool gbSFX = true;
        private bool gbVibrate;
        /// <summary>
        /// One image per help page, indexed by giScreen minus SCREEN_HELP_FIRST.
        /// </summary>
        public object[] gImgHelp = new object[Prefs.NUM_HELP_PAGES];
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
        /// <summary>
        /// Loaded sound objects, filled during STAGE_LOAD_SFX. playSound, loopSound and stopSound
        /// index it by the sound id's low byte minus one.
        /// </summary>
        private object[] gaSFX = new object[Prefs.SFX_TOTAL_SFX];
        private string[] gaStringsHelp;
        private string[] gaStringsMainMenu;
        private string[] gaStringsPauseMenu;
        private string[] gaStringsYesNoMenu;
        private string[] gaStringsOptionsMenu;
        private string[] gaStringsCredits;
        private string[] gaStringsLevelSelect;
        /// <summary>
        /// Frames since the level-select pointer went finger-down. 0 means no selection is in
        /// progress and input is read normally.
        /// </summary>
        private int giFingerFrameCount;

        /// <summary>
        /// Sets up the display and both system fonts, then creates Main before LoadGameData, which
        /// writes gMain.gHighestLevel and needs gMain to exist. Without saved data the locale is
        /// taken from the platform; with saved data the stored locale is kept.
        /// </summary>
        public void init(PlatformLib.Platform p)
        {
            this.gPlatform = p;
            p.setScreenWidth(Prefs.SCREEN_WIDTH);
            p.setScreenHeight(Prefs.SCREEN_HEIGHT);
            p.setFPS(Prefs.FPS);
            p.setProperty(Platform.PROP_SCREEN_X, Prefs.SCREEN_X);
            p.setProperty(Platform.PROP_SCREEN_Y, Prefs.SCREEN_Y);
            this.gFontMenu = this.gPlatform.getFont(Platform.FACE_PROPORTIONAL, Prefs.MENU_FONT_STYLE, Prefs.MENU_FONT_SIZE);
            this.gFontHelp = this.gPlatform.getFont(Platform.FACE_PROPORTIONAL, Prefs.HELP_FONT_STYLE, Prefs.HELP_FONT_SIZE);
            this.gMain = new Main(p, this);
            if (!this.LoadGameData())
            {
                // The first LOCALES entry that is a prefix of the platform locale wins. With no
                // match, giLocale and giStrings keep their default 0, which selects the first
                // string block.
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
            // Locale 0 draws help and credits from images. Other locales build them from strings
            // with gFontHelp, so loadOneStringset fills the help and credit arrays only in that
            // case.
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

        /// <summary>
        /// Switches screens in two steps: exit work for the game or load screen, then entry work
        /// for the new one. It returns true on every path. Level select returns before the shared
        /// reset of giMenuItemSelected to 0, keeping the slot it just computed.
        /// </summary>
        public bool setScreen(int screen)
        {
            int prevScreen = this.giScreen;
            // Leaving gameplay or loading silences the door throb and both game tracks, which
            // would otherwise keep playing under the menus, and restarts looping title music.
            if (prevScreen == Prefs.SCREEN_GAME || prevScreen == Prefs.SCREEN_LOAD)
            {
                if (this.gMain.gbIsThrobbing)
                {
                    this.stopSound(Prefs.SFX_DOORTHROB);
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
            switch (screen)
            {
                case Prefs.SCREEN_INTRO:
                    this.giScreenTimer = 0;
                    this.giScreenFade = 0;
                    // The intro sequence restarts from the first splash image.
                    this.gImgIntroScreen = this.gImgCheekyPresents;
                    break;
                    
                case Prefs.SCREEN_TITLE:
                    this.giScreenTimer = 0;
                    break;
                    
                case Prefs.SCREEN_MAIN_MENU:
                    this.giScreenTimer = 0;
                    // Picks one of the gaSFX_ID_Title ids with the platform random over its
                    // length. Clearing the pause flag matters because a pause press on the main
                    // menu saves and exits.
                    this.playSound(this.gaSFX_ID_Title[this.gPlatform.random(this.gaSFX_ID_Title.Length)]);
                    this.gbKeyPause = false;
                    break;
                    
                case Prefs.SCREEN_OPTIONS_MENU:
                    this.giLocaleTmp = this.giLocale;
                    break;
                    
                // Title music stops, a throb loop resumes if the level was throbbing, Main leaves
                // pause, and process runs one game frame at once. That immediate frame is why
                // giScreen is assigned above before this switch.
                case Prefs.SCREEN_GAME:
                    if (this.gbMusic)
                    {
                        this.gPlatform.stopSound(this.gMusicTitle);
                    }
                    if (this.gMain.gbIsThrobbing)
                    {
                        this.loopSound(Prefs.SFX_DOORTHROB);
                    }
                    this.gMain.unpause();
                    this.process();
                    break;
                    
                case Prefs.SCREEN_PAUSE_MENU:
                    this.gMain.pause();
                    break;
                    
                case Prefs.SCREEN_CREDITS:
                    this.giScreenTimer = 0;
                    break;
                    
                // Opens on the page holding the current level when coming from pause, otherwise
                // the page holding the highest level. With five TVs per page and level 7, the slot
                // is 7 % 5 = 2 and the page starts at 5.
                case Prefs.SCREEN_SELECT_LEVEL:
                    if (prevScreen == Prefs.SCREEN_PAUSE_MENU)
                    {
                        this.giMenuItemSelected = this.gMain.gCurrentLevel % Prefs.LEVEL_SCREEN_NUM_TVS;
                        this.gLevelTmp = this.gMain.gCurrentLevel - this.giMenuItemSelected;
                        this.giScreenNext = Prefs.SCREEN_PAUSE_MENU;
                    }
                    else
                    {
                        this.giMenuItemSelected = this.gMain.gHighestLevel % Prefs.LEVEL_SCREEN_NUM_TVS;
                        this.gLevelTmp = this.gMain.gHighestLevel - this.giMenuItemSelected;
                        this.giScreenNext = Prefs.SCREEN_MAIN_MENU;
                    }
                    return true;
            }
            this.giMenuItemSelected = 0;
            return true;
        }

        /// <summary>
        /// Intro slideshow. Each image holds for NUM_INTRO_SCREEN_FRAMES frames. Then giScreenFade
        /// rises by INTRO_SCREEN_FADE_PER_FRAME per frame until it passes 255, when the timer and
        /// fade reset and the new image holds. Select skips straight to the title.
        /// </summary>
        private void processIntroScreen()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                this.setScreen(Prefs.SCREEN_TITLE);
                return;
            }
            if (this.giScreenTimer == Prefs.NUM_INTRO_SCREEN_FRAMES)
            {
                // The first fade frame swaps images: the shown one becomes the outgoing image and
                // the next in the chain becomes incoming. The chain runs from the menu background
                // or gImgCheekyPresents, to gImgTalbelor, to gImgPushSplash. After the last image
                // the title screen follows.
                if (this.giScreenFade == 0)
                {
                    this.giScreenFade += Prefs.INTRO_SCREEN_FADE_PER_FRAME;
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
                        this.setScreen(Prefs.SCREEN_TITLE);
                    }
                    return;
                }
                this.giScreenFade += Prefs.INTRO_SCREEN_FADE_PER_FRAME;
                // Once the fade passes 255 both counters reset. The next frame then counts the new
                // image's hold time from 0, and paintIntroScreen stops cross-fading.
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

        /// <summary>
        /// The title screen has no wait of its own. Its first frame moves to the main menu and
        /// drops any select press; paintTitleScreen draws nothing.
        /// </summary>
        private void processTitleScreen()
        {
            this.gbKeySelect = false;
            this.setScreen(Prefs.SCREEN_MAIN_MENU);
        }

        /// <summary>
        /// Credits leave for the main menu on select or after NUM_CREDITS_SCREEN_FRAMES frames. The
        /// timer is incremented before the check, so the timeout fires on exactly that frame count.
        /// </summary>
        private void processCreditsScreen()
        {
            this.giScreenTimer++;
            if (this.gbKeySelect || this.giScreenTimer == Prefs.NUM_CREDITS_SCREEN_FRAMES)
            {
                this.giScreenTimer = 0;
                this.gbKeySelect = false;
                this.setScreen(Prefs.SCREEN_MAIN_MENU);
            }
        }

        /// <summary>
        /// Select starts a finger-down animation and ignores other input until it ends, after which
        /// the level is launched. Otherwise the arrows move one slot per press within the unlocked
        /// levels, crossing pages at the edges.
        /// </summary>
        private void processLevelSelectScreen()
        {
            if (this.giFingerFrameCount > 0)
            {
                this.giFingerFrameCount++;
                // After LEVEL_SCREEN_POINTER_FINGERDOWN_FRAMES frames the pointer returns to frame
                // 0 and the chosen level is spawned. setState precedes setScreen because entering
                // the game runs one process frame immediately.
                if (this.giFingerFrameCount == Prefs.LEVEL_SCREEN_POINTER_FINGERDOWN_FRAMES)
                {
                    this.giFingerFrameCount = 0;
                    this.gbKeySelect = false;
                    this.gPlatform.setSpriteFrame(this.gSpritePointer, 0);
                    this.gMain.gCurrentLevel = this.gLevelTmp + this.giMenuItemSelected;
                    this.gMain.setState(Main.STATE_SPAWN_LEVEL);
                    this.setScreen(Prefs.SCREEN_GAME);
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
                    // Moving forward is allowed only while the selected level is below
                    // gHighestLevel, so the cursor stops on the highest unlocked one. From slot 4
                    // it wraps to slot 0 of the next page; with five TVs, level 4 moves to page 5,
                    // slot 0.
                    if (this.giMenuItemSelected + this.gLevelTmp < this.gMain.gHighestLevel)
                    {
                        if (this.giMenuItemSelected < 4)
                        {
                            this.giMenuItemSelected++;
                        }
                        else
                        {
                            this.giMenuItemSelected = 0;
                            this.gLevelTmp += Prefs.LEVEL_SCREEN_NUM_TVS;
                        }
                    }
                }
                if (this.gbKeyUp || this.gbKeyLeft)
                {
                    // Moving back from slot 0 goes to slot 4 of the previous page, but only when
                    // gLevelTmp is at least 4, so the first page does not page backward.
                    if (this.giMenuItemSelected > 0)
                    {
                        this.giMenuItemSelected--;
                    }
                    else if (this.gLevelTmp >= 4)
                    {
                        this.giMenuItemSelected = 4;
                        this.gLevelTmp -= Prefs.LEVEL_SCREEN_NUM_TVS;
                    }
                }
                if (this.gbKeyPgUp && this.gLevelTmp >= 4)
                {
                    this.giMenuItemSelected = 0;
                    this.gLevelTmp -= Prefs.LEVEL_SCREEN_NUM_TVS;
                }
                // Page down works only if the next page's first level is unlocked, and both page
                // keys select slot 0. For example, on page 5 with highest level 9 the test 10 <= 9
                // fails and the page stays.
                if (this.gbKeyPgDn && this.gLevelTmp + Prefs.LEVEL_SCREEN_NUM_TVS <= this.gMain.gHighestLevel)
                {
                    this.giMenuItemSelected = 0;
                    this.gLevelTmp += Prefs.LEVEL_SCREEN_NUM_TVS;
                }
                // All movement flags clear each frame, so a held key moves once until keyChanged
                // reports a new press.
                this.gbKeyLeft = this.gbKeyRight = this.gbKeyUp = this.gbKeyDown = this.gbKeyPgUp = this.gbKeyPgDn = this.gbKeyRestart = false;
                if (this.gbKeyPause)
                {
                    this.gbKeyPause = false;
                    this.setScreen(this.giScreenNext);
                }
                else
                {
                    // With no static playing, a random(LEVEL_SCREEN_STATIC_OCCURANCE) result of 1
                    // starts static on one TV of this page. loop caps the pick at
                    // LEVEL_SCREEN_NUM_TVS so it stays on the page. On page 5 with highest level
                    // 7, loop is 2 and the level is gLevelTmp plus random(2).
                    if (this.giTVStaticAnim == -1 && this.gPlatform.random(Prefs.LEVEL_SCREEN_STATIC_OCCURANCE) == 1)
                    {
                        int loop = this.gMain.gHighestLevel - this.gLevelTmp;
                        if (loop > Prefs.LEVEL_SCREEN_NUM_TVS)
                        {
                            loop = Prefs.LEVEL_SCREEN_NUM_TVS;
                        }
                        this.playSound(Prefs.SFX_TV_STATIC);
                        this.giTVStaticAnim = this.gLevelTmp + this.gPlatform.random(loop);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cursor, then on select matches the chosen label against the locale's strings.
        /// Matching is by string value, so if two labels read the same the first tested branch
        /// wins. An unmatched label, or a pause press, saves settings and stops the platform.
        /// </summary>
        private void processMainMenu()
        {
            this.giMenuItemSelected = this.processMenu(gaStringsMainMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                string str = gaStringsMainMenu[this.giMenuItemSelected];
                this.gbKeySelect = false;
                this.giMenuItemSelected = 0;
                if (str == Text.gaszStrings[this.giStrings + Text.STR_START_GAME])
                {
                    // Start game goes through the SCREEN_BUYME screen, whose select then spawns a
                    // level or opens level select.
                    this.setScreen(Prefs.SCREEN_BUYME);
                    return;
                }
                else
                {
                    if (str == Text.gaszStrings[this.giStrings + Text.STR_OPTIONS])
                    {
                        this.giScreenNext = Prefs.SCREEN_MAIN_MENU;
                        this.setScreen(Prefs.SCREEN_OPTIONS_MENU);
                        return;
                    }
                    else
                    {
                        if (str == Text.gaszStrings[this.giStrings + Text.STR_HELP])
                        {
                            this.giScreenNext = Prefs.SCREEN_MAIN_MENU;
                            this.setScreen(Prefs.SCREEN_HELP_FIRST);
                            return;
                        }
                        else
                        {
                            if (str == Text.gaszStrings[this.giStrings + Text.STR_CREDITS])
                            {
                                this.giScreenNext = Prefs.SCREEN_MAIN_MENU;
                                this.setScreen(Prefs.SCREEN_CREDITS);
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
                    // After NUM_MAIN_MENU_IDLE_FRAMES frames without select or pause, the intro
                    // slideshow replays; arrow presses do not reset this timer. Otherwise the
                    // bitmap font's sine animation advances one step.
                    this.giScreenTimer++;
                    if (this.giScreenTimer == Prefs.NUM_MAIN_MENU_IDLE_FRAMES)
                    {
                        this.giScreenTimer = 0;
                        this.giScreenFade = 0;
                        this.setScreen(Prefs.SCREEN_INTRO);
                        return;
                    }
                    this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
                    return;
                }
            }
        }

        /// <summary>
        /// mb records the music setting before any toggle. After select, title music is then
        /// started or stopped only when the setting actually changed. The third row, exit, applies
        /// a pending locale change and saves settings.
        /// </summary>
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
                        // A changed locale recomputes giStrings and the bitmap choices. It then
                        // sends the load screen straight to STAGE_LOAD_LANGUAGE, so only strings
                        // and the menu font are rebuilt, with giScreenNext shown afterward.
                        if (this.giLocaleTmp != this.giLocale)
                        {
                            this.giLocale = this.giLocaleTmp;
                            this.giStrings = Text.NUM_STRS * this.giLocale;
                            this.giScreenAfterLoad = this.giScreenNext;
                            this.giLoadStage = STAGE_LOAD_LANGUAGE;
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
                            this.setScreen(Prefs.SCREEN_LOAD);
                        }
                        else
                        {
                            this.setScreen(this.giScreenNext);
                        }
                        // Settings are saved when options are exited in either branch. Toggling
                        // music or SFX does not save here by itself.
                        this.SaveGameData();
                    }
                }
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

        /// <summary>
        /// The pause key resumes the game. A selected row that matches none of the four tested
        /// labels opens the quit confirmation. Options and help record the pause menu as their
        /// return screen.
        /// </summary>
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
                    this.setScreen(Prefs.SCREEN_GAME);
                    return;
                }
                else
                {
                    if (str == Text.gaszStrings[this.giStrings + Text.STR_SELECT_LEVEL])
                    {
                        this.setScreen(Prefs.SCREEN_SELECT_LEVEL);
                        return;
                    }
                    else
                    {
                        if (str == Text.gaszStrings[this.giStrings + Text.STR_OPTIONS])
                        {
                            this.giScreenNext = Prefs.SCREEN_PAUSE_MENU;
                            this.setScreen(Prefs.SCREEN_OPTIONS_MENU);
                            return;
                        }
                        else if (str == Text.gaszStrings[this.giStrings + Text.STR_HELP])
                        {
                            this.giScreenNext = Prefs.SCREEN_PAUSE_MENU;
                            this.setScreen(Prefs.SCREEN_HELP_FIRST);
                            return;
                        }
                        else
                        {
                            this.setScreen(Prefs.SCREEN_QUIT_GAME);
                            return;
                        }
                    }
                }
            }
            else if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.setScreen(Prefs.SCREEN_GAME);
            }
            else
            {
                this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
            }
        }

        /// <summary>
        /// Row 0 is the yes row: Main quits the game and the title screen follows, which passes
        /// straight on to the main menu. Any other row, or the pause key, returns to the pause menu
        /// with the cursor reset.
        /// </summary>
        private void processQuitGameMenu()
        {
            this.giMenuItemSelected = this.processMenu(gaStringsYesNoMenu.Length, this.giMenuItemSelected);
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                if (this.giMenuItemSelected == 0)
                {
                    this.gMain.quitGame();
                    this.setScreen(Prefs.SCREEN_TITLE);
                    return;
                }
                else
                {
                    this.giMenuItemSelected = 0;
                    this.setScreen(Prefs.SCREEN_PAUSE_MENU);
                    return;
                }
            }
            else if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.giMenuItemSelected = 0;
                this.setScreen(Prefs.SCREEN_PAUSE_MENU);
                return;
            }
            else
            {
                this.gPlatform.updateBitmapFontSineString(this.gBMPFontMenu);
                return;
            }
        }

        /// <summary>
        /// Handles help pages, screens SCREEN_HELP_FIRST through 15; other screen values reaching
        /// process's default case do nothing here. Select below screen 14 moves to the next page,
        /// and from 14 or 15 it goes back to giScreenNext.
        /// </summary>
        private void processHelpScreen()
        {
            if (this.giScreen < Prefs.SCREEN_HELP_FIRST || this.giScreen > 15)
            {
                return;
            }
            else
            {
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

        /// <summary>
        /// Stops both game tracks when music is on and has been loaded, then sets gMain.gEvdenia to
        /// Evdenia.STATE_DEAD.
        /// </summary>
        public void loseLife()
        {
            if (this.gbMusic && this.gMusicGamePlaying != null)
            {
                this.gPlatform.stopSound(this.gMusicGame1);
                this.gPlatform.stopSound(this.gMusicGame2);
            }
            this.gMain.gEvdenia.setState(Evdenia.STATE_DEAD);
        }

        /// <summary>
        /// Pause takes priority over everything else in the frame and also clears select, so the
        /// same press does not pick a pause menu item. Restart runs loseLife before the frame's
        /// main update.
        /// </summary>
        private void processGame()
        {
            if (this.gbKeyPause)
            {
                this.gbKeyPause = false;
                this.gbKeySelect = false;
                this.setScreen(Prefs.SCREEN_PAUSE_MENU);
                return;
            }
            if (this.gbKeyRestart)
            {
                this.gbKeyRestart = false;
                this.loseLife();
            }
            this.gMain.main();
        }

        /// <summary>
        /// Select starts play. With gHighestLevel 0 the level is spawned directly; otherwise level
        /// select opens.
        /// </summary>
        private void processBuyMe()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                if (this.gMain.gHighestLevel == 0)
                {
                    this.gMain.setState(Main.STATE_SPAWN_LEVEL);
                    this.setScreen(Prefs.SCREEN_GAME);
                    return;
                }
                this.setScreen(Prefs.SCREEN_SELECT_LEVEL);
            }
        }

        private void processGameComplete()
        {
            if (this.gbKeySelect)
            {
                this.gbKeySelect = false;
                this.setScreen(Prefs.SCREEN_MAIN_MENU);
            }
        }

        /// <summary>
        /// Runs one frame of the current screen. Screens without a case, in practice the help
        /// pages, go to processHelpScreen, and SCREEN_HIGHSCORE does nothing.
        /// </summary>
        public void process()
        {
            switch (this.giScreen)
            {
                case Prefs.SCREEN_LOAD:
                    this.processLoadingScreen();
                    break;
                    
                case Prefs.SCREEN_INTRO:
                    this.processIntroScreen();
                    break;
                    
                case Prefs.SCREEN_TITLE:
                    this.processTitleScreen();
                    break;
                    
                case Prefs.SCREEN_OPTIONS_MENU:
                    this.processOptionsMenu();
                    break;
                    
                case Prefs.SCREEN_MAIN_MENU:
                    this.processMainMenu();
                    break;
                    
                case Prefs.SCREEN_PAUSE_MENU:
                    this.processPauseMenu();
                    break;
                    
                case Prefs.SCREEN_QUIT_GAME:
                    this.processQuitGameMenu();
                    break;
                    
                case Prefs.SCREEN_SELECT_LEVEL:
                    this.processLevelSelectScreen();
                    break;
                    
                case Prefs.SCREEN_CREDITS:
                    this.processCreditsScreen();
                    break;
                    
                case Prefs.SCREEN_GAME:
                    this.processGame();
                    break;
                    
                case Prefs.SCREEN_GAME_COMPLETE:
                    this.processGameComplete();
                    break;
                    
                case Prefs.SCREEN_BUYME:
                    this.processBuyMe();
                    break;
                    
                case Prefs.SCREEN_HIGHSCORE:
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

        /// <summary>
        /// Falls back to a black full-screen rectangle when Main or its menu background is not yet
        /// available, as during early loading.
        /// </summary>
        private void paintMenuBackground()
        {
            if (this.gMain != null && this.gMain.gImgMenuBackground != null)
            {
                this.gPlatform.drawImage(this.gMain.gImgMenuBackground, 0, 0);
                return;
            }
            this.gPlatform.setColor(0);
            this.gPlatform.fillRect(0, 0, Prefs.SCREEN_WIDTH, Prefs.SCREEN_HEIGHT);
        }

        /// <summary>
        /// The progress bar is 228 pixels wide and filled in proportion to giLoadStage. Multiplying
        /// before dividing keeps integer precision: stage 6 fills 228 * 6 / 13 = 105 pixels.
        /// </summary>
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
            this.gPlatform.setColor(Prefs.LOADING_BAR_COLOUR);
            this.gPlatform.drawRect(Prefs.LOADING_BAR_X, Prefs.LOADING_BAR_Y, 228, Prefs.LOADING_BAR_HEIGHT);
            this.gPlatform.fillRect(Prefs.LOADING_BAR_X, Prefs.LOADING_BAR_Y, 228 * this.giLoadStage / TOTAL_LOAD_STAGES, Prefs.LOADING_BAR_HEIGHT);
        }

        /// <summary>
        /// During a fade the incoming image is drawn with giScreenFade as the extra argument and
        /// the outgoing one with 256 minus it, so at fade 64 they get 64 and 192.
        /// </summary>
        private void paintIntroScreen()
        {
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
        /// Moves the cursor one row per press with wrap-around and clears both vertical flags. With
        /// 4 rows, up from row 0 gives -1, which wraps to 3. With no vertical key set, the index is
        /// returned unchanged.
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

        /// <summary>
        /// Draws the three option rows. The first two get the locale's on or off word appended,
        /// counted by index, and exit is drawn bare because the loop runs to index + 1. Bitmap rows
        /// are 40 pixels apart, font rows are font height plus MENU_GAP_Y apart.
        /// </summary>
        private void paintOptionsMenu()
        {
            string[] sValues = new string[2];
            int index = 0;
            sValues[index++] = this.gbMusic ? Text.gaszStrings[this.giStrings + Text.STR_ON] : Text.gaszStrings[this.giStrings + Text.STR_OFF];
            sValues[index++] = this.gbSFX ? Text.gaszStrings[this.giStrings + Text.STR_ON] : Text.gaszStrings[this.giStrings + Text.STR_OFF];
            this.paintMenuBackground();
            if (this.gbBitmapFont)
            {
                int y = Prefs.MENU_START_Y;
                this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, Text.gaszStrings[this.giStrings + Text.STR_OPTIONS], Prefs.SCREEN_WIDTH_HALF, Prefs.MENU_TITLE_Y, Platform.TOP | Platform.HCENTER, false);
                for (int i = 0; i < index + 1; i++)
                {
                    string str = gaStringsOptionsMenu[i];
                    if (i < index)
                    {
                        str = str + " " + sValues[i];
                    }
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, str, Prefs.SCREEN_WIDTH_HALF, y, Platform.TOP | Platform.HCENTER, i == this.giMenuItemSelected, i == this.giMenuItemSelected);
                    y += 40;
                }
            }
            else
            {
                int y = Prefs.MENU_START_Y;
                int len = this.gPlatform.getFontHeight(this.gFontMenu);
                this.gPlatform.setFont(this.gFontMenu);
                this.gPlatform.drawString(Text.gaszStrings[this.giStrings + Text.STR_OPTIONS], Prefs.SCREEN_WIDTH_HALF, Prefs.MENU_TITLE_Y, Platform.TOP | Platform.HCENTER, Prefs.MENU_FONT_COLOUR, false);
                for (int i = 0; i < index + 1; i++)
                {
                    string str = gaStringsOptionsMenu[i];
                    if (i < index)
                    {
                        str = str + " " + sValues[i];
                    }
                    this.gPlatform.drawString(str, Prefs.SCREEN_WIDTH_HALF, y, Platform.TOP | Platform.HCENTER, (i == this.giMenuItemSelected) ? Prefs.MENU_FONT_COLOUR_HILITE : Prefs.MENU_FONT_COLOUR, false);
                    y += len + Prefs.MENU_GAP_Y;
                }
            }
        }

        /// <summary>
        /// Each TV on the page shows the static animation if it is the target, otherwise the
        /// level's thumbnail frame when unlocked; locked levels leave the background. Static
        /// advances one frame per paint and ends when its frame wraps to 0. The pointer is drawn
        /// last, over the selected TV.
        /// </summary>
        private void paintLevelSelectScreen()
        {
            this.gPlatform.drawImage(this.gImgLevelSelect, 0, 0);
            for (int i = 0; i < Prefs.LEVEL_SCREEN_NUM_TVS; i++)
            {
                if (this.gLevelTmp + i == this.giTVStaticAnim)
                {
                    this.gPlatform.setSpritePosition(this.gSpriteStatic, this.LEVEL_TV_X[i], this.LEVEL_TV_Y[i]);
                    this.gPlatform.paintSprite(this.gSpriteStatic);
                    this.gPlatform.nextSpriteFrame(this.gSpriteStatic);
                    if (this.gPlatform.getSpriteFrame(this.gSpriteStatic) == 0)
                    {
                        this.giTVStaticAnim = -1;
                    }
                }
                else
                {
                    if (this.gLevelTmp + i <= this.gMain.gHighestLevel)
                    {
                        this.gPlatform.setSpriteFrame(this.gSpriteLevelThumb, this.gLevelTmp + i);
                        this.gPlatform.setSpritePosition(this.gSpriteLevelThumb, this.LEVEL_TV_X[i], this.LEVEL_TV_Y[i]);
                        this.gPlatform.paintSprite(this.gSpriteLevelThumb);
                    }
                }
            }
            this.gPlatform.setSpritePosition(this.gSpritePointer,
                this.LEVEL_TV_X[this.giMenuItemSelected] + Prefs.LEVEL_SCREEN_POINTER_OFFSET_X,
                this.LEVEL_TV_Y[this.giMenuItemSelected] + Prefs.LEVEL_SCREEN_POINTER_OFFSET_Y);
            this.gPlatform.paintSprite(this.gSpritePointer);
        }

        /// <summary>
        /// Shared menu painter, where a null title skips the heading. The selected row is passed as
        /// both highlight flags to the bitmap font, or drawn in MENU_FONT_COLOUR_HILITE with the
        /// system font.
        /// </summary>
        private void paintMenu(string title, string[] aMenu)
        {
            this.paintMenuBackground();
            int i;
            if (this.gbBitmapFont)
            {
                int y = Prefs.MENU_START_Y;
                if (title != null)
                {
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, title, Prefs.SCREEN_WIDTH_HALF, Prefs.MENU_TITLE_Y, Platform.TOP | Platform.HCENTER, false);
                }
                for (i = 0; i < aMenu.Length; i++)
                {
                    this.gPlatform.drawBitmapFontString(this.gBMPFontMenu, aMenu[i], Prefs.SCREEN_WIDTH_HALF, y, Platform.TOP | Platform.HCENTER, i == this.giMenuItemSelected, i == this.giMenuItemSelected);
                    y += 40;
                }
            }
            else
            {
                int y = Prefs.MENU_START_Y;
                int fontHeight = this.gPlatform.getFontHeight(this.gFontMenu);
                this.gPlatform.setFont(this.gFontMenu);
                if (title != null)
                {
                    this.gPlatform.drawString(title, Prefs.SCREEN_WIDTH_HALF, Prefs.MENU_TITLE_Y, Platform.TOP | Platform.HCENTER, Prefs.MENU_FONT_COLOUR, false);
                }
                for (i = 0; i < aMenu.Length; i++)
                {
                    this.gPlatform.drawString(aMenu[i], Prefs.SCREEN_WIDTH_HALF, y, Platform.TOP | Platform.HCENTER, (i == this.giMenuItemSelected) ? Prefs.MENU_FONT_COLOUR_HILITE : Prefs.MENU_FONT_COLOUR, false);
                    y += fontHeight + Prefs.MENU_GAP_Y;
                }
            }
        }

        /// <summary>
        /// Paints help pages below screen 15, either as the stored image for that page or as all
        /// help lines centred vertically.
        /// </summary>
        private void paintHelpScreen()
        {
            if (this.giScreen >= Prefs.SCREEN_HELP_FIRST && this.giScreen < 15)
            {
                if (this.gbBitmapHelp)
                {
                    this.gPlatform.drawImage(this.gImgHelp[this.giScreen - Prefs.SCREEN_HELP_FIRST], 0, 0);
                    return;
                }
                else
                {
                    this.gPlatform.setFont(this.gFontHelp);
                    this.paintMenuBackground();
                    int fontHeight = this.gPlatform.getFontHeight(this.gFontHelp) + Prefs.HELP_GAP_Y;
                    // Shift binds looser than subtraction, so this is (SCREEN_HEIGHT - block
                    // height) / 2. A height of 320, line height 20 and 10 lines give (320 - 200)
                    // >> 1 = 60.
                    int y = Prefs.SCREEN_HEIGHT - fontHeight * this.gaStringsHelp.Length >> 1;
                    for (int i = 0; i < this.gaStringsHelp.Length; i++)
                    {
                        this.gPlatform.drawString(this.gaStringsHelp[i], Prefs.SCREEN_WIDTH_HALF, y + fontHeight * i, Platform.TOP | Platform.HCENTER, Prefs.HELP_FONT_COLOUR, true);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the help screen's two paths: one image when gbBitmapCredits is set, otherwise
        /// the credit lines centred vertically with gFontHelp.
        /// </summary>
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
            int fontHeight = this.gPlatform.getFontHeight(this.gFontHelp) + Prefs.HELP_GAP_Y;
            int y = Prefs.SCREEN_HEIGHT - fontHeight * aMenu.Length >> 1;
            for (int i = 0; i < aMenu.Length; i++)
            {
                this.gPlatform.drawString(aMenu[i], Prefs.SCREEN_WIDTH_HALF, y + fontHeight * i, Platform.TOP | Platform.HCENTER, Prefs.HELP_FONT_COLOUR, true);
            }
        }

        /// <summary>
        /// Paints the current screen. During loading the screen is only cleared until giLoadStage
        /// passes 1, and then the progress bar is drawn.
        /// </summary>
        public void paint()
        {
            switch (this.giScreen)
            {
                case Prefs.SCREEN_LOAD:
                    if (this.giLoadStage > 1)
                    {
                        this.paintLoadingScreen();
                    }
                    else
                    {
                        this.gPlatform.cls(0);
                    }
                    break;
                    
                case Prefs.SCREEN_INTRO:
                    this.paintIntroScreen();
                    break;
                    
                case Prefs.SCREEN_TITLE:
                    this.paintTitleScreen();
                    break;
                    
                case Prefs.SCREEN_OPTIONS_MENU:
                    this.paintOptionsMenu();
                    break;
                    
                case Prefs.SCREEN_MAIN_MENU:
                    this.paintMenu(null, gaStringsMainMenu);
                    break;
                    
                case Prefs.SCREEN_PAUSE_MENU:
                    this.paintMenu(Text.gaszStrings[this.giStrings + Text.STR_PAUSED], gaStringsPauseMenu);
                    break;
                    
                case Prefs.SCREEN_QUIT_GAME:
                    this.paintMenu(Text.gaszStrings[this.giStrings + Text.STR_QUIT_CURR_GAME], gaStringsYesNoMenu);
                    break;
                    
                case Prefs.SCREEN_SELECT_LEVEL:
                    this.paintLevelSelectScreen();
                    break;
                    
                case Prefs.SCREEN_CREDITS:
                    this.paintCreditsScreen();
                    break;
                    
                case Prefs.SCREEN_GAME:
                    this.paintMainGame();
                    break;
                    
                case Prefs.SCREEN_GAME_COMPLETE:
                    this.gPlatform.drawImage(this.gMain.gImgGameComplete, 0, 0);
                    break;
                    
                case Prefs.SCREEN_BUYME:
                    this.gPlatform.drawImage(this.gMain.gImgBuyMe, 0, 0);
                    break;
                    
                case Prefs.SCREEN_HIGHSCORE:
                    break;
                    
                default:
                    this.paintHelpScreen();
                    break;
            }
        }

        /// <summary>
        /// Records key state for the next process call. Each direction clears its opposite so both
        /// cannot be active at once. Select and pause clear all four arrows, so a navigation press
        /// cannot act together with them.
        /// </summary>
        public void keyChanged(int keyCode, bool bOnOff)
        {
            switch (keyCode)
            {
                case Platform.KEY_LEFT:
                    this.gbKeyLeft = bOnOff;
                    this.gbKeyRight = false;
                    break;
                    
                case Platform.KEY_RIGHT:
                    this.gbKeyRight = bOnOff;
                    this.gbKeyLeft = false;
                    break;
                    
                case Platform.KEY_UP:
                    this.gbKeyUp = bOnOff;
                    this.gbKeyDown = false;
                    break;
                    
                case Platform.KEY_DOWN:
                    this.gbKeyDown = bOnOff;
                    this.gbKeyUp = false;
                    break;
                    
                case Platform.KEY_PGUP:
                    this.gbKeyPgUp = bOnOff;
                    this.gbKeyPgDn = false;
                    break;
                    
                case Platform.KEY_PGDN:
                    this.gbKeyPgDn = bOnOff;
                    this.gbKeyPgUp = false;
                    break;
                    
                case Platform.KEY_SELECT:
                    this.gbKeySelect = bOnOff;
                    this.gbKeyLeft = false;
                    this.gbKeyRight = false;
                    this.gbKeyUp = false;
                    this.gbKeyDown = false;
                    break;
                    
                case Platform.KEY_PAUSE:
                    this.gbKeyPause = bOnOff;
                    this.gbKeyLeft = false;
                    this.gbKeyRight = false;
                    this.gbKeyUp = false;
                    this.gbKeyDown = false;
                    break;
                    
                case Platform.KEY_RESTART:
                    this.gbKeyRestart = bOnOff;
                    break;
            }
        }

        /// <summary>
        /// Handles a platform pause request by setting the pause flag only when Main allows
        /// pausing. The next process call then treats it like a pause key press on the current
        /// screen.
        /// </summary>
        public void pause()
        {
            if (this.gMain != null)
            {
                this.gbKeyPause = this.gMain.canPause();
            }
        }

        /// <summary>
        /// Saves settings and level progress, then stops whichever music objects exist.
        /// </summary>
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
        /// Sound ids map to gaSFX by their low byte minus one, so id 3 plays gaSFX[2]. Id -1 is
        /// skipped, and nothing plays while SFX are off. loopSound and stopSound use the same
        /// mapping.
        /// </summary>
        public void playSound(int i)
        {
            if (this.gbSFX && i != -1)
            {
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
            if (this.gbSFX && i != -1)
            {
                this.gPlatform.stopSound(this.gaSFX[(i & 255) - 1]);
            }
        }

        /// <summary>
        /// Performs one load step per frame. Stages below STAGE_LOAD_MUSIC belong to Main.load,
        /// which returns the next stage, or -1 to stop the platform. Later stages load music, sound
        /// effects and strings here.
        /// </summary>
        private void processLoadingScreen()
        {
            this.gPlatform.debugMsg("giLoadStage: " + this.giLoadStage);
            if (this.giLoadStage < STAGE_LOAD_MUSIC)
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
                switch (this.giLoadStage)
                {
                    // All three music objects come from separate getResourceSound(0) calls on the
                    // freshly opened music resource. Gameplay starts on gMusicGame1.
                    case STAGE_LOAD_MUSIC:
                        this.gPlatform.openResource("music.lump", true);
                        this.gMusicTitle = this.gPlatform.getResourceSound(0);
                        this.gPlatform.debugMsg("processLoadingScreen: gMusicTitle=" + this.gMusicTitle);
                        this.gMusicGame2 = this.gPlatform.getResourceSound(0);
                        this.gMusicGame1 = this.gPlatform.getResourceSound(0);
                        this.gMusicGamePlaying = this.gMusicGame1;
                        this.gPlatform.debugMsg("processLoadingScreen: gMusicGame=" + this.gMusicGamePlaying);
                        this.gPlatform.closeResource();
                        this.giLoadStage = this.giLoadStage + 1;
                        break;
                        
                    // Each frame handles one sound. An id above SFX_LOAD reads the next sound from
                    // the open resource. A lower id reuses the object already in gaSFX[id - 1], so
                    // it must refer to an earlier slot; -1 leaves the slot empty.
                    case STAGE_LOAD_SFX:
                        switch (this.giLoadSFX)
                        {
                            case 0:
                                this.gPlatform.openResource("sfx.lump", true);
                                break;
                            case Prefs.SFX_TOTAL_SFX + 1:
                                this.gPlatform.closeResource();
                                this.giLoadStage = this.giLoadStage + 1;
                                break;
                            default:
                                t = this.giLoadSFX - 1;
                                if (Main.gaSFX_ID[t] != -1)
                                {
                                    if (Main.gaSFX_ID[t] > Prefs.SFX_LOAD)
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
                        
                    // Builds the menu string arrays for giStrings and recreates the bitmap menu
                    // font with its sine animation. A language change enters the loader here.
                    case STAGE_LOAD_LANGUAGE:
                        this.loadOneStringset();
                        this.gBMPFontMenu = this.gPlatform.createBitmapFont(this.FONT_CHARMAP, this.FONT_SPRITE_WIDTHS, Prefs.FONT_SPRITE_WIDTH_SPACE, Prefs.FONT_SPRITE_WIDTH, Prefs.FONT_SPRITE_HEIGHT, this.gImgFont);
                        this.gPlatform.setBitmapFontSineProperties(this.gBMPFontMenu, Prefs.SINE_WAVE_0, Prefs.SINE_WAVE_2, Prefs.SINE_WAVE_DELAY_FRAMES);
                        this.giLoadStage = this.giLoadStage + 1;
                        break;
                }
            }
            // A forced paint shows the full progress bar before leaving, and giScreenAfterLoad is
            // the intro screen on first start or the options caller after a language reload.
            if (this.giLoadStage == TOTAL_LOAD_STAGES)
            {
                this.gPlatform.forcePaint();
                this.setScreen(this.giScreenAfterLoad);
            }
        }

        /// <summary>
        /// Rebuilds every menu label array from the current giStrings block. Help and credit lines
        /// are loaded only for the text path; with bitmap pages those arrays stay null after the
        /// reset below.
        /// </summary>
        private void loadOneStringset()
        {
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
            // Option rows are in the fixed order music, SFX, exit. paintOptionsMenu pairs the
            // first two with their on/off values by position, and processOptionsMenu treats any
            // other row as exit.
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

        /// <summary>
        /// Reads the five-byte record written by SaveGameData: SFX, music and vibrate flags, then
        /// locale and highest level. A null array means no saved data, so it returns false and the
        /// defaults stay.
        /// </summary>
        private bool LoadGameData()
        {
            int idx = 0;
            int nBytes = 5;
            byte[] aData = this.gPlatform.loadGameData(nBytes);
            if (aData == null)
            {
                return false;
            }
            this.gbSFX = aData[idx++] == 1;
            this.gbMusic = aData[idx++] == 1;
            this.gbVibrate = aData[idx++] == 1;
            this.giLocale = aData[idx++];
            this.gMain.gHighestLevel = (aData[idx] > 0) ? aData[idx] : 0;
            return true;
        }

        /// <summary>
        /// Writes the same five-byte layout LoadGameData reads. Locale and highest level are cast
        /// to byte, so values above 255 keep only their low 8 bits. Returns the platform's save
        /// result.
        /// </summary>
        private bool SaveGameData()
        {
            int idx = 0;
            int nBytes = 5;
            byte[] aData = new byte[nBytes];
            if (aData == null)
            {
                return false;
            }
            aData[idx++] = (byte)(this.gbSFX ? 1 : 0);
            aData[idx++] = (byte)(this.gbMusic ? 1 : 0);
            aData[idx++] = (byte)(this.gbVibrate ? 1 : 0);
            aData[idx++] = (byte)this.giLocale;
            aData[idx] = (byte)this.gMain.gHighestLevel;
            return this.gPlatform.saveGameData(aData);
        }
    }
}
