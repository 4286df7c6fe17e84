/*
 * Maps a game's math, drawing, resource, sound and save calls onto XNA. The math calls pass
 * straight to a private FixedMath. Sprites and bitmap fonts are handed out as Object handles, and
 * every call on one casts it back before delegating. Drawing goes through the shared SpriteBatch,
 * and solid shapes stretch a one-pixel white texture tinted by the current colour. Resources come
 * from the resource folder, either named directly or as a line-per-name list opened by
 * openResource and consumed in order by getResourceImage, getResourceSound and skipResource.
 * Sounds are slot numbers into a table of cue names played through the XACT sound bank, which
 * update pumps and stop releases.
 */
namespace PlatformLib
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Audio;
    using System.IO;
    using Microsoft.Xna.Framework.Storage;

    public class Platform
    {
        /// <summary>
        /// Fixed-point 1.0 for the math calls, equal to 1 &lt;&lt; SCALE_SHIFT, so 1536 means 1.5.
        /// </summary>
        public const int DEFAULTMATHSCALE = 1024; // 1 << 10;

        public const int SCALE_SHIFT = 10;
        public const int PI = 3217; //(3.14159) * (1 << SCALE_SHIFT); // 180	deg
        public const int PI_1DOT5 = 4826; //(4.71238898) * (1 << SCALE_SHIFT); // 270 deg

        public const int KEY_UP = 1;
        public const int KEY_DOWN = 2;

        public const int KEY_LEFT = 3;
        public const int KEY_RIGHT = 4;

        public const int KEY_SELECT = 5;

        public const int KEY_PAUSE = 6;
        public const int KEY_PGUP = 7;
        public const int KEY_PGDN = 8;
        public const int KEY_RESTART = 9;

        public const int MIDI = 0;
        public const int WAVE = 1;
        public const int TONE = 2;
        public const int BEEP = 3;
        public const int AMR = 4;
        public const int MMF = 5;
        public const int MP3 = 6;
        public const int DOTTED = 1;
        public const int SOLID = 0;

        /// <summary>
        /// Anchor bits may be ORed together. BitmapFont.drawString tests BOTTOM before VCENTER and
        /// HCENTER before RIGHT, so when both bits of a pair are set, the first one wins; TOP and
        /// LEFT need no shift.
        /// </summary>
        public const int TOP = 16;
        public const int BOTTOM = 32;
        public const int LEFT = 4;
        public const int RIGHT = 8;
        public const int HCENTER = 1;
        public const int VCENTER = 2;

        public const int FACE_PROPORTIONAL = 1;
        public const int STYLE_PLAIN = 1;
        public const int STYLE_BOLD = 2;
        public const int STYLE_ITALIC = 4;
        public const int STYLE_UNDERLINED = 8;
        public const int SIZE_SMALL = 0;
        public const int SIZE_MEDIUM = 1;
        public const int SIZE_LARGE = 2;

        /// <summary>
        /// Ids for setProperty and the getProperty calls. The stored bool ones are mouse, protect,
        /// double screen and quick AA line, and PROP_PATH is the only string one.
        /// </summary>
        public const int PROP_USE_MOUSE = 1;
        public const int PROP_PROTECT = 2;
        public const int PROP_PATH = 3;
        public const int PROP_DOUBLE_SCREEN = 4;
        public const int PROP_QUICK_AALINE = 5;
        public const int PROP_MOUSE_CLICK_MS = 6;
        public const int PROP_SFX_PREFETCH_ONCE = 7;
        public const int PROP_FULL_SCREEN = 8;
        public const int PROP_SCREEN_X = 9;
        public const int PROP_SCREEN_Y = 10;
        public const int PROP_SOUND_UPDATE_FRAME = 11;

        /// <summary>
        /// Backs every math wrapper below, so their results use its 1024 scale and its
        /// 6434-per-turn angles.
        /// </summary>
        private FixedMath gFixedMath;
        /// <summary>
        /// Reader over the resource list in lump mode; null after closeResource or after a failed
        /// open.
        /// </summary>
        private StreamReader gStream = null;
        /// <summary>
        /// Path of the current resource, set by openResource in single mode or by the last list
        /// line read in lump mode. getResourceImage and getResourceRAW load from it.
        /// </summary>
        private string m_szFile;
        private string gszPath;
        /// <summary>
        /// Bytes read by the last getResourceRAW. getResourceBytes returns them and closeResource
        /// drops them.
        /// </summary>
        private byte[] res;
        /// <summary>
        /// Copy of the last data loaded or saved.
        /// </summary>
        private byte[] m_aByte;
        private long m_sleepTime;
        private long m_frameDuration;
        private int m_translateX;
        private int m_translateY;
        private bool m_bRunning = true;
        private bool gbFrameLock = true;
        /// <summary>
        /// Whether the last openResource opened a list; getResourceImage reads the next line only
        /// when this is true.
        /// </summary>
        private bool gbLump = true;
        int gMouseX = 0;
        int gMouseY = 0;
        /// <summary>
        /// Milliseconds per frame, as set by setFPS; 40 corresponds to 25 fps.
        /// </summary>
        int gFPSms = 40;
        public int[] buffer;
        /// <summary>
        /// Screen pixel count, recomputed by both size setters, so it stays 0 until both width and
        /// height are non-zero.
        /// </summary>
        int BUFLEN;
        int gScreenWidth;
        int gScreenHeight;
        bool gbDebug;
        bool gbSkipFrame;
        bool gbDoPaint = true;
        bool gbMouse;
        bool gbProtect;
        bool gbPixelBuffer;
        bool gbDoubleScreen;
        bool gbQuickAALine = true;
        GraphicsDevice gDC;
        SpriteBatch gSB;
        /// <summary>
        /// A white pixel stretched and tinted with the colour set by setColor for the rectangles.
        /// </summary>
        Texture2D gPixel;
        /// <summary>
        /// Tint used by fillRect and drawRect, set by setColor.
        /// </summary>
        Color gColor;

        private ContentManager content;

        String gszApp;

        /// <summary>
        /// These are static, so every Platform shares one set of audio objects, a later constructor
        /// replaces them, and stop disposes all three.
        /// </summary>
        private static AudioEngine engine;
        private static WaveBank wavebank;
        private static SoundBank soundbank;

        /// <summary>
        /// One playable sound: the cue name read from the resource list and the last Cue fetched
        /// for it.
        /// </summary>
        private struct PSound
        {
            public String str;
            public Cue cue;
        };

        /// <summary>
        /// Next free slot in gaSound; the slot number serves as the sound's handle.
        /// </summary>
        int gnSound = 0;

        /// <summary>
        /// Holds 100 sounds. Asking for a 101st indexes past the array inside getResourceSound's
        /// try, so that call returns null.
        /// </summary>
        private PSound[] gaSound = new PSound[100];

        /// <summary>
        /// Builds the tint pixel, the content loader and the math helper, then the audio objects.
        /// The wave and sound banks take the engine as an argument, so the engine must be created
        /// first. All three files are opened from the resource folder.
        /// </summary>
        public Platform(GameServiceContainer sc, GraphicsDevice dc, SpriteBatch sb, string szApp)
        {
            gDC = dc;
            gSB = sb;
            gszApp = szApp;
            gPixel = new Texture2D(dc, 1, 1);
            gPixel.SetData(new Color[] { Color.White });

            // Asset names passed to Load carry the resource folder prefix that openResource or
            // getResourceImage adds.
            content = new ContentManager(sc);

            gFixedMath = new FixedMath();

            engine = new AudioEngine("resource\\Sounds.xgs");
            wavebank = new WaveBank(engine, "resource\\Wave Bank.xwb");
            soundbank = new SoundBank(engine, "resource\\Sound Bank.xsb");
        }

        public int abs(int value)
        {
            return gFixedMath.abs(value);
        }

        public short abs(short value)
        {
            return gFixedMath.abs(value);
        }
        public byte abs(byte value)
        {
            return gFixedMath.abs(value);
        }
        public int rand()
        {
            return gFixedMath.rand();
        }
        public int random(int num)
        {
            return gFixedMath.random(num);
        }
        private void srand(int seed)
        {
            gFixedMath.srand(seed);
        }
        public int sin(int angle)
        {
            return gFixedMath.sin(angle);
        }
        public int cos(int angle)
        {
            return gFixedMath.cos(angle);
        }
        public int tan(int angle)
        {
            return gFixedMath.tan(angle);
        }
        public int atan(int value)
        {
            return gFixedMath.atan(value);
        }
        public int sqrt(int value)
        {
            return gFixedMath.sqrt(value);
        }

        public int angleToTableIndex(int angle)
        {
            return gFixedMath.angleToTableIndex(angle);
        }

        public int getAngleXY(int posX, int posY)
        {
            return gFixedMath.getAngleXY(posX, posY);
        }

        /// <summary>
        /// Each accessor below casts the handle back to CheekySprite, so passing any other object
        /// throws InvalidCastException.
        /// </summary>
        public Object createSprite(Object i, int w, int h)
        {
            return new CheekySprite(this, i, w, h);
        }
        public void setSpriteImage(Object s, Object i, int w, int h)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.setImage(i, w, h);
        }
        public int getSpriteX(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            return sprite.getX();
        }
        public int getSpriteY(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            return sprite.getY();
        }
        public int getSpriteFrame(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            return sprite.getFrame();
        }
        public int getSpriteNumFrames(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            return sprite.getNumFrames();
        }
        public void setSpriteFrame(Object s, int i)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.setFrame(i);
        }
        public void setSpritePosition(Object s, int x, int y)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.setPosition(x, y);
        }
        public void setSpriteVisible(Object s, bool b)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.setVisible(b);
        }
        public void setSpriteFrameSequence(Object s, int[] seq)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.setFrameSequence(seq);
        }
        public void nextSpriteFrame(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.nextFrame();
        }
        public void prevSpriteFrame(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.prevFrame();
        }
        public void paintSprite(Object s)
        {
            CheekySprite sprite = (CheekySprite)s;
            sprite.paint();
        }

        /// <summary>
        /// Returns a font handle for the drawBitmapFont calls, which cast it back the same way; the
        /// font is given this Platform so it can call abs and build its sprite.
        /// </summary>
        public Object createBitmapFont(char[] aCharMap, int[] aCharWidth, int CharSpacing, int spriteWidth, int spriteHeight, Object imgFont)
        {
            return new BitmapFont(this, aCharMap, aCharWidth, CharSpacing, spriteWidth, spriteHeight, imgFont);
        }
        public void setBitmapFontCharMap(Object bf, char[] aCharMap)
        {
            BitmapFont f = (BitmapFont)bf;
            f.setCharMap(aCharMap);
        }
        public void setBitmapFontCharWidths(Object bf, int[] aCharWidth)
        {
            BitmapFont f = (BitmapFont)bf;
            f.setCharWidths(aCharWidth);
        }
        public void setBitmapFontCharSpacing(Object bf, int width)
        {
            BitmapFont f = (BitmapFont)bf;
            f.setCharSpacing(width);
        }
        public void setBitmapFontSineProperties(Object bf, int dy, int maxY, int nDelayFrames)
        {
            BitmapFont f = (BitmapFont)bf;
            f.setSineProperties(dy, maxY, nDelayFrames);
        }
        public void drawBitmapFontString(Object bf, string s, int x, int y, int anchor, bool bBold)
        {
            BitmapFont f = (BitmapFont)bf;
            f.drawString(s, x, y, anchor, bBold);
        }
        public void drawBitmapFontSineString(Object bf, string s, int x, int y, int anchor, bool bBold)
        {
            BitmapFont f = (BitmapFont)bf;
            f.drawSineString(s, x, y, anchor, bBold);
        }
        /// <summary>
        /// Call once per frame to advance the wave that drawBitmapFontSineString draws.
        /// </summary>
        public void updateBitmapFontSineString(Object bf)
        {
            BitmapFont f = (BitmapFont)bf;
            f.updateSineString();
        }
        public void drawBitmapFontString(Object bf, string s, int x, int y, int anchor, bool bBold, bool bWibble)
        {
            BitmapFont f = (BitmapFont)bf;
            f.drawString(s, x, y, anchor, bBold, bWibble);
        }
        /// <summary>
        /// Images are the Texture2D objects returned by getResourceImage, passed around as Object.
        /// </summary>
        public int getImageHeight(Object i)
        {
            return ((Texture2D)i).Height;
        }
        public int getImageWidth(Object i)
        {
            return ((Texture2D)i).Width;
        }


        /// <summary>
        /// Copies a width by height area of the source at xSrc, ySrc to xDest, yDest without
        /// scaling or tint. Like every draw through gSB, it requires the host to have begun the
        /// SpriteBatch.
        /// </summary>
        public void drawRegion(Object src, int xSrc, int ySrc, int width, int height, int transform, int xDest, int yDest)
        {
            gSB.Draw((Texture2D)src, new Rectangle(xDest, yDest, width, height), new Rectangle(xSrc, ySrc, width, height), Color.White);
        }
        public void drawRegion(Object src, int xSrc, int ySrc, int width, int height, int transform, int xDest, int yDest, int alpha)
        {
            // alpha becomes the alpha byte of a white tint, so 255 draws the image as it is.
            gSB.Draw((Texture2D)src, new Rectangle(xDest, yDest, width, height), new Rectangle(xSrc, ySrc, width, height), new Color((byte)255, (byte)255, (byte)255, (byte)alpha));
        }
        /// <summary>
        /// Draws the whole image with its top-left corner at x, y.
        /// </summary>
        public void drawImage(Object src, int x, int y)
        {
            gSB.Draw((Texture2D)src, new Vector2(x, y), Color.White);
        }
        public void drawImage(Object src, int x, int y, int alpha)
        {
            gSB.Draw((Texture2D)src, new Vector2(x, y), new Color((byte)255, (byte)255, (byte)255, (byte)alpha));
        }
        public void enableDebug(bool bDebug)
        {
            gbDebug = bDebug;
        }
        /// <summary>
        /// Writes to the console only after enableDebug(true).
        /// </summary>
        public void debugMsg(String msg)
        {
            if (gbDebug == true)
            {
                Console.WriteLine(msg);
            }
        }
        /// <summary>
        /// Prints the message, the exception text and the stack trace, again only when debugging is
        /// on.
        /// </summary>
        public void debugMsgException(String msg, Exception e)
        {
            if (gbDebug == true)
            {
                Console.WriteLine(msg + ": " + e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }
        public void setScreenWidth(int width)
        {
            gScreenWidth = width;
            BUFLEN = gScreenWidth * gScreenHeight;
        }
        public void setScreenHeight(int height)
        {
            gScreenHeight = height;
            BUFLEN = gScreenWidth * gScreenHeight;
        }
        public void setPixelBuffer(bool bOnOff)
        {
            gbPixelBuffer = bOnOff;
        }
        public void setSkipFrame(bool bSkip)
        {
            gbSkipFrame = bSkip;
        }
        public void clearPixelBuffer(int color)
        {
        }
        /// <summary>
        /// The colour is 0xRRGGBB, so for c = 0x336699 this gives R=0x33, G=0x66, B=0x99.
        /// </summary>
        public void cls(int c)
        {
            // The three-byte Color constructor gives full alpha, and the clear fills the whole
            // render target.
            gDC.Clear(new Color((byte)((c >> 16) & 0xff), (byte)((c >> 8) & 0xff), (byte)(c & 0xff)));
        }
        /// <summary>
        /// Only the four bool properties are stored and any other id is ignored, so PROP_PATH has
        /// to go through the string overload.
        /// </summary>
        public void setProperty(int prop, bool value)
        {
            switch (prop)
            {
                case (PROP_USE_MOUSE):
                    gbMouse = value;
                    break;
                case (PROP_PROTECT):
                    gbProtect = value;
                    break;
                case (PROP_DOUBLE_SCREEN):
                    gbDoubleScreen = value;
                    break;
                case (PROP_QUICK_AALINE):
                    gbQuickAALine = value;
                    break;
                default:
                    break;
            }
        }
        public void setProperty(int prop, int value)
        {
        }
        public int getPropertyInt(int prop)
        {
            return -1;
        }
        /// <summary>
        /// Any id not stored by setProperty reads as false.
        /// </summary>
        public bool getPropertyBool(int prop)
        {
            switch (prop)
            {
                case (PROP_USE_MOUSE):
                    return gbMouse;
                case (PROP_PROTECT):
                    return gbProtect;
                case (PROP_DOUBLE_SCREEN):
                    return gbDoubleScreen;
                case (PROP_QUICK_AALINE):
                    return gbQuickAALine;
                default:
                    return false;
            }
        }
        /// <summary>
        /// PROP_PATH is the only id kept; any other is ignored.
        /// </summary>
        public void setProperty(int prop, String value)
        {
            switch (prop)
            {
                case (PROP_PATH):
                    gszPath = value;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns null for every id except PROP_PATH, and for PROP_PATH until it has been set.
        /// </summary>
        public String getPropertyString(int prop)
        {
            switch (prop)
            {
                case (PROP_PATH):
                    return gszPath;
                default:
                    return null;
            }
        }
        public void setFPS(int fps)
        {
            // Uses integer division: 30 fps gives 33 ms, 60 gives 16, and 0 throws
            // DivideByZeroException.
            gFPSms = 1000 / fps;
        }
        /// <summary>
        /// Stores the pointer position; getMouseX and getMouseY return the last values given.
        /// </summary>
        public void setMouse(int x, int y) {
            gMouseX = x;
            gMouseY = y;
        }
        public int getMouseX() {
            return gMouseX;
        }
        public int getMouseY() {
            return gMouseY;
        }
        protected void mousePressed()
        {
        }
        protected void mouseReleased()
        {
        }

        /// <summary>
        /// In lump mode the file is a list with one resource name per line, read in order by the
        /// getResource* and skip calls. Otherwise the name itself is the resource for
        /// getResourceImage or getResourceRAW. Either way the name is looked up in the "resource"
        /// folder.
        /// </summary>
        public bool openResource(String szResFile, bool bLump)
        {
            gbLump = bLump;
            // Both modes look the name up under the resource folder, for example levels.txt
            // becomes resource\levels.txt.
            szResFile = Path.Combine("resource", szResFile);
            if (bLump) {
                // Cleared first so that a failed open leaves null here and the method returns
                // false.
                gStream = null;
                try
                {
                    gStream = new StreamReader(szResFile);
                }
                catch (Exception e)
                {
                    debugMsgException("openResource: ", e);
                }
                if (gStream == null) {
                    return false;
                }
            } else {
                // Single mode only records the path; nothing is read until getResourceImage or
                // getResourceRAW is called.
                m_szFile = szResFile;
            }
            return true;
        }
        /// <summary>
        /// Closes the reader only when one is open, and always drops the raw bytes.
        /// </summary>
        public void closeResource()
        {
            if (gStream != null) {
                try
                {
                    gStream.Close();
                }
                catch (Exception e)
                {
                    debugMsgException("closeResource - gStream.close();", e);
                }
                gStream = null;

            }
            res = null;
        }
        /// <summary>
        /// In lump mode, each call consumes the next list line, and the null line at the end of the
        /// list returns null. The name is prefixed with the resource folder and loaded through the
        /// content manager, which takes an asset name without a file extension.
        /// </summary>
        public Object getResourceImage()
        {
            if (gbLump) {
                try
                {
                    m_szFile = gStream.ReadLine();
                }
                catch (Exception e)
                {
                    debugMsgException("getResourceImage - readLine", e);
                }
                if (m_szFile == null) {
                    return null;
                }
                m_szFile = "resource\\" + m_szFile;
            }
            return content.Load<Texture2D>(m_szFile);
        }

        /// <summary>
        /// Reads the whole file at m_szFile into res and returns its length. The path comes from
        /// openResource in single mode or from skipResource in lump mode. The bytes are then
        /// fetched with getResourceBytes.
        /// </summary>
        public int getResourceRAW()
        {
            Stream stream = File.OpenRead(m_szFile);
            int length = (int)stream.Length;
            res = new byte[length];
            stream.Read(res, 0, length);
            stream.Close();
            return length;
        }

        public int getActualFPS()
        {
            return (1000 / (int)(m_sleepTime + m_frameDuration));
        }
        /// <summary>
        /// DateTime ticks are 100 ns, so shifting right by 13 divides by 8192 and one unit is about
        /// 0.82 ms.
        /// </summary>
        public long getTimer()
        {
            return DateTime.Now.Ticks >> 13;
        }
        public Object createBeep(int freq, long duration)
        {
            return null;
        }

        /// <summary>
        /// Stores the next list line as a cue name in the next free slot and returns that slot
        /// number boxed as an object, which the play and stop calls unbox. A read failure, such as
        /// having no open list or no free slot, returns null and leaves gnSound unchanged.
        /// </summary>
        public Object getResourceSound(int type)
        {
            try
            {
                gaSound[gnSound].str = gStream.ReadLine();
            }
            catch (Exception e)
            {
                debugMsgException("getResourceImage - readLine", e);
                return null;
            }
            gnSound++;
            return gnSound - 1;
        }

        /// <summary>
        /// Consumes one list line without loading it, keeping its path so that getResourceRAW can
        /// read that file. Returns false at the end of the list.
        /// </summary>
        public bool skipResource()
        {
            try
            {
                m_szFile = gStream.ReadLine();
            }
            catch (Exception e)
            {
                debugMsgException("getResourceImage - readLine", e);
            }
            if (m_szFile == null)
            {
                return false;
            }
            m_szFile = Path.Combine("resource", m_szFile);
            return true;
        }

        public byte[] getResourceBytes()
        {
            return res;
        }
        public int getResource()
        {
            return 0;
        }
        public String getResourceText()
        {
            return null;
        }
        /// <summary>
        /// Fetches a fresh Cue by the slot's name on every call and stores it in the slot, so
        /// stopSound reaches only the most recent playback of that sound.
        /// </summary>
        public void playMusic(Object sound, bool bLoop)
        {
            int s = (int)sound;
            gaSound[s].cue = soundbank.GetCue(gaSound[s].str);
            gaSound[s].cue.Play();
        }
        /// <summary>
        /// Same as playMusic: a new cue is fetched and played on every call.
        /// </summary>
        public void playSound(Object sound, bool bLoop)
        {
            int s = (int)sound;
            gaSound[s].cue = soundbank.GetCue(gaSound[s].str);
            gaSound[s].cue.Play();
        }
        /// <summary>
        /// Stops the sound immediately only if it has been played. Any exception from Stop is
        /// swallowed, and the result is always true.
        /// </summary>
        public bool stopSound(Object sound)
        {
            int s = (int)sound;
            try
            {
                if (gaSound[s].cue != null)
                {
                    gaSound[s].cue.Stop(AudioStopOptions.Immediate);
                }
            } catch (Exception) {
            }
            return true;
        }
        public bool setSoundVolume(Object sound, int percent)
        {
            return false;
        }

        /// <summary>
        /// Shows the storage device guide, opens the container named by the app name given to the
        /// constructor and reads the first nByte bytes of game.sav. A missing file returns null. If
        /// the file is shorter than nByte, the missing bytes come back as 255, because ReadByte's
        /// -1 end marker is cast to byte.
        /// </summary>
        public byte[] loadGameData(int nByte)
        {
            {
                // Get the selected storage device and open the title storage.
                StorageDevice device = StorageDevice.ShowStorageDeviceGuide(PlayerIndex.One);
                StorageContainer container = device.OpenContainer(gszApp);

                Stream stream;
                try
                {
                    // Open the file.
                    stream = File.OpenRead(Path.Combine(container.Path, "game.sav"));
                }
                catch (FileNotFoundException)
                {
                    // Return if no file exists.
                    container.Dispose();
                    return null;
                }
                int i;
                if (stream != null) {
                    m_aByte = new byte[nByte];
                    for (i = 0; i < nByte; i++) {
                        m_aByte[i] = (byte)stream.ReadByte();
                    }
                    stream.Close();
                }
                container.Dispose();
                return m_aByte;
            }
        }

        /// <summary>
        /// Writes the bytes one at a time to game.sav in the same container that loadGameData
        /// reads, keeps a copy in m_aByte and reports true.
        /// </summary>
        public bool saveGameData(byte[] aByte)
        {
            {
                // Get the selected storage device and open the title storage.
                StorageDevice device = StorageDevice.ShowStorageDeviceGuide(PlayerIndex.One);
                StorageContainer container = device.OpenContainer(gszApp);

                Stream stream;
                try
                {
                    // Open the output file.
                    stream = File.OpenWrite(Path.Combine(container.Path, "game.sav"));
                }
                catch (FileNotFoundException)
                {
                    // Create the output file if it does not exist.
                    stream = File.Create(Path.Combine(container.Path, "game.sav"));
                }
                if (stream != null) {
                    m_aByte = new byte[aByte.Length];
                    for (int i = 0; i < aByte.Length; i++) {
                        m_aByte[i] = aByte[i];
                        stream.WriteByte(aByte[i]);
                    }
                    stream.Close();
                }
                container.Dispose();
            }
            return true;
        }
        public void startVibrate(int freqPercent, int ms)
        {
        }
        public void stopVibrate()
        {
        }

        public void paintPixelBuffer()
        {
        }
        public void forcePaint()
        {
        }
        public void repaint()
        {
        }
        /// <summary>
        /// Only stores the flag.
        /// </summary>
        public void frameLock(bool bLock)
        {
            gbFrameLock = bLock;
        }
        public void setScreenClip(bool bClip)
        {
        }
        /// <summary>
        /// The colour is 0xRRGGBB, as for cls.
        /// </summary>
        public void setColor(int rgb)
        {
            // For example, 0xFF8000 gives R 255, G 128, B 0 and full alpha.
            gColor = new Color((byte)((rgb >> 16) & 0xff), (byte)((rgb >> 8) & 0xff), (byte)(rgb & 0xff));
        }
        public void setStrokeStyle(int style)
        {
        }
        public void fillRect(int x, int y, int w, int h)
        {
            // Stretches the single white pixel over the rectangle and tints it, so the fill takes
            // exactly gColor.
            gSB.Draw(gPixel, new Rectangle(x, y, w, h), gColor);
        }
        /// <summary>
        /// A one-pixel outline around the w by h rectangle at x, y.
        /// </summary>
        public void drawRect(int x, int y, int w, int h)
        {
            // Draws the top and bottom rows, then the left and right columns, so corners are
            // painted twice. For x=0, y=0, w=10 and h=5, the bottom row is at y=4 and the right
            // column at x=9.
            fillRect(x, y, w, 1);
            fillRect(x, y + h - 1, w, 1);
            fillRect(x, y, 1, h);
            fillRect(x + w - 1, y, 1, h);
        }
        public void setFont(object f)
        {
        }
        public void aaCircle(int orgX, int orgY, int radius, int thickness, int RGB)
        {
        }
        public void drawPixel(int x, int y, int p)
        {
        }
        public void drawBits(int[] bits, int x, int y, int w, int h)
        {
        }
        public void drawLine(int xSrc, int ySrc, int xDest, int yDest)
        {
        }
        public void aaLine(int x1, int y1, int x2, int y2, int thickness, int RGB)
        {
        }
        /// <summary>
        /// Offsets add up across calls, so translate(-x, -y) undoes translate(x, y); they are kept
        /// for getTranslateX and getTranslateY.
        /// </summary>
        public void translate(int x, int y)
        {
            m_translateX += x;
            m_translateY += y;
        }
        public int getTranslateX()
        {
            return m_translateX;
        }
        public int getTranslateY()
        {
            return m_translateY;
        }
        public int getStringWidth(string s)
        {
            return 0;
        }
        public int getStringWidth(object f, string s)
        {
            return 0;
        }
        public void drawString(string S, int x, int y, int anchor, int color, bool bShadow)
        {
        }
        public object getFont(int spacing, int style, int size)
        {
            return null;
        }
        public int getFontHeight(object f)
        {
            return 0;
        }
        public void update()
        {
            // Must run every frame so the XACT engine advances the cues started by playSound and
            // playMusic.
            engine.Update();
        }
        public void stop()
        {
            // Marks the platform as stopped, then disposes the banks before the engine they were
            // built on, the reverse of the constructor's order.
            m_bRunning = false;
            soundbank.Dispose();
            wavebank.Dispose();
            engine.Dispose();
        }
        /// <summary>
        /// False once stop() has run, so the host can end the program.
        /// </summary>
        public bool isRunning()
        {
            return m_bRunning;
        }
        public String getPlatformLocale()
        {
            return "en";
        }
    }
}
