/*
 * Runs the gameplay side of the game as a state machine. main() is called each tick and dispatches
 * on gState, and paint() draws according to the same state. load() is called over several frames
 * and pulls every image and the map and actor bytes for all levels. Spawning a level reads that
 * level's actor bytes to build Evdenia, chests, babies, enemies and SirCoolers, then plays a
 * two-pass transition before handing over to per-tick updates. Actors are built with a reference
 * to this object, and its public lookup, tile-check and chest methods answer questions about the
 * live level while setState moves the machine on.
 */
using System;
using PlatformLib;
using Microsoft.Xna.Framework;

namespace CyroRo
{
	public class Main
	{
		/// <summary>
		/// Values of gState, each handled by main(); paint() draws only in STATE_LEVEL_START and
		/// STATE_UPDATE and leaves the screen untouched in every other state.
		/// </summary>
		public const int STATE_START_GAME = 1;
		public const int STATE_GAME_OVER = 2;
		public const int STATE_SPAWN_LEVEL = 3;
		public const int STATE_EXIT = 4;
		public const int STATE_LEVEL_COMPLETE = 5;
		public const int STATE_RESTART = 6;
		public const int STATE_UPDATE = 7;
		public const int STATE_LEVEL_START = 8;

		public const int NO_NUMBER = 0;

		private PlatformLib.Platform gPlatform;
		private Game gGame;

		/// <summary>
		/// Transitions that initLevelTrans() picks from at random. LS_PAUSE and LS_WIBBLYTEXT are
		/// not listed because they are phases entered between and after the transition passes.
		/// </summary>
		private int [] gaTrans = {
			LS_SLIDE,
			LS_TILE,
			LS_BARS,
			LS_SQUARES,
		};

		private const int LS_SLIDE = 0;
		private const int LS_TILE = 1;
		private const int LS_BARS = 2;
		private const int LS_SQUARES = 3;
		private const int LS_PAUSE = 4;
		private const int LS_WIBBLYTEXT = 5;

		/// <summary>
		/// Slide directions; NUM_SLIDES is the count handed to random() to pick one.
		/// </summary>
		private const int SLIDE_UP = 0;
		private const int SLIDE_DOWN = 1;
		private const int SLIDE_LEFT = 2;
		private const int SLIDE_RIGHT = 3;
		private const int NUM_SLIDES = 4;

		public Evdenia gEvdenia;
		/// <summary>
		/// Highest level index reached; STATE_START_GAME resumes from it and levelComplete() raises
		/// it.
		/// </summary>
		public int gHighestLevel;
		/// <summary>
		/// Zero-based level index; the on-screen numbers show it plus one.
		/// </summary>
		public int gCurrentLevel;
		/// <summary>
		/// Next stage for load() to run; it only ever counts up.
		/// </summary>
		private int giLoadStage;
		private int gState;
		private int gFPS;
		/// <summary>
		/// Offset of the current level inside gaMapData and gaLevelData, LEVEL_LENGTH *
		/// gCurrentLevel, not a level index.
		/// </summary>
		private int giCurrentLevel;
		/// <summary>
		/// Current LS_ phase of the level start sequence, read by startLevel(), paintTrans() and
		/// paintMap().
		/// </summary>
		private int gLevelStartState;
		/// <summary>
		/// Added to hole tile indices in paintMap() so they cycle through NUM_MAP_CHEST_HOLE_TILES
		/// frames.
		/// </summary>
		private int gChestHoleAnimOffset;
		/// <summary>
		/// 1 during the first transition over gImgTransBk, 2 during the second one over the map;
		/// spawnLevel() resets it to 0 and each initLevelTrans() call adds one.
		/// </summary>
		private int gLevelStartPass;

		/// <summary>
		/// Tile thresholds used by paintMap(), checkTile(), checkTeleportTile() and checkChests();
		/// generateLevel() copies them from Prefs.
		/// </summary>
		private byte gMapFirstBlockTile;
		private byte gMapFirstHoleTile;
		private byte gMapLastHoleTile;

		// the enemies
		private Enemy [] gaEnemy = new Enemy[ Prefs.MAX_ENEMIES ];

		// the bad guys
		private SirCooler [] gaSirCooler = new SirCooler [ Prefs.MAX_SIRCOOLERS ];

		/// <summary>
		/// Countdown in painted frames until gChestHoleAnimOffset next advances.
		/// </summary>
		private int gChestHoleAnimDelay = Prefs.MAP_CHEST_HOLE_TILE_DELAY;
		// the treasure!
		private Chest [] gaChest = new Chest [ Prefs.MAX_CHESTS ];

		// an array of baby evdenias - one for each chest (to make life easier)
		private EvdeniaBaby [] gaEvdeniaBaby = new EvdeniaBaby [ Prefs.MAX_CHESTS ];

		/// <summary>
		/// Number of filled slots in gaEnemy, gaChest and gaSirCooler; spawnLevel() resets them
		/// because generateLevel() only appends.
		/// </summary>
		private int gnEnemy;
		private int gnChest;
		private int gnSirCooler;

		// the map data
		private byte [] gaMapData = new byte[ CONST.LEVEL_LENGTH * Prefs.NUM_LEVELS ];
		/// <summary>
		/// Two parallel arrays holding one byte per cell for every level: gaMapData holds tile
		/// indices for drawing and collision, gaLevelData holds the actor codes that
		/// generateLevel() turns into objects.
		/// </summary>
		private byte [] gaLevelData = new byte[ CONST.LEVEL_LENGTH * Prefs.NUM_LEVELS ];

		// the display for the level
		byte [] gaLevelDigits = new byte[ Prefs.NUM_LEVEL_DIGITS ];
		/// <summary>
		/// Number of valid entries in gaLevelDigits, least significant digit first.
		/// </summary>
		private int gnLevelDigits;

		private bool gbDemoMode;

		/// <summary>
		/// Pixel advance of each digit 0 to 9, so numbers are laid out with proportional spacing.
		/// </summary>
		private static int [] DIGIT_WIDTHS = {
			Prefs.DIGIT_WIDTH_0,
			Prefs.DIGIT_WIDTH_1,
			Prefs.DIGIT_WIDTH_2,
			Prefs.DIGIT_WIDTH_3,
			Prefs.DIGIT_WIDTH_4,
			Prefs.DIGIT_WIDTH_5,
			Prefs.DIGIT_WIDTH_6,
			Prefs.DIGIT_WIDTH_7,
			Prefs.DIGIT_WIDTH_8,
			Prefs.DIGIT_WIDTH_9,
		};
		/**
		 * Sprites and image holders
		 */

		public object gImgMenuBackground;
		public object gImgBuyMe;
		public object gImgGameComplete;
		public object gImgGameBackgroundTop;
		public object gImgGameBackgroundBottom;

		public object gImgEvdeniaWalkUp;
		public object gImgEvdeniaWalkDown;
		public object gImgEvdeniaWalkLeft;
		public object gImgEvdeniaWalkRight;
		public object gImgEvdeniaTeleport;

		public object gImgCyroRoUp;
		public object gImgCyroRoDown;
		public object gImgCyroRoLeft;
		public object gImgCyroRoRight;

		public object gImgEvdeniaCollect;
		public object gImgEvdeniaDead;
		public object gImgChest;
		public object gImgChestOpen;
		public object gImgTiles;
		public object gImgSirCooler;
		public object gImgSirCoolerShadow;

		public object gImgDigits;
		public object gImgDigitsBk;
		public object gDigitSprite;
		/// <summary>
		/// Background drawn during the first transition pass; load() points it at the same image as
		/// gImgBuyMe.
		/// </summary>
		private object gImgTransBk;
		private object gImgBabyCollect;
		private object gImgBabySparkle;

		private object gImgVernimbWalkLeft;
		private object gImgVernimbWalkRight;
		private object gImgVernimbWalkUp;
		private object gImgVernimbWalkDown;
		private object gImgVernimb2WalkLeft;
		private object gImgVernimb2WalkRight;
		private object gImgVernimb2WalkUp;
		private object gImgVernimb2WalkDown;
		private object gImgVernimb3WalkLeft;
		private object gImgVernimb3WalkRight;
		private object gImgVernimb3WalkUp;
		private object gImgVernimb3WalkDown;
		private object gImgDroid1;
		private object gImgDroid2;
		private object gImgBoxDroidWalkLeft;
		private object gImgBoxDroidWalkRight;
		private object gImgBoxDroidWalkUp;
		private object gImgBoxDroidWalkDown;

		/// <summary>
		/// One image per baby type; each chest's baby gets one chosen at random.
		/// </summary>
		private object [] gaImgBabyEvdenias = new object[ Prefs.NUM_BABY_TYPES ];

		/// <summary>
		/// Sprites of Evdenia, chests and enemies, kept ordered by Y for painting; SirCoolers are
		/// not added here and are painted separately.
		/// </summary>
		private object [] gaSpriteList = new object[ Prefs.MAX_SPRITES ];
		private int gnSprites;
		/// <summary>
		/// Index of the next neighbouring pair that updateSpriteList() compares.
		/// </summary>
		private int giSpriteChecker;

		/// <summary>
		/// Frame counter shared by the pause, the wibbly text and the baby reveal; each phase
		/// resets it on entry.
		/// </summary>
		private int giPauseFrames;
		/// <summary>
		/// Progress of the LS_TILE, LS_BARS and LS_SQUARES transitions: a cell count for tiles, a
		/// pixel size for bars and squares.
		/// </summary>
		private int giPaintTile;

		public bool gbIsThrobbing;
		private bool gbLevelChanged;
		/// <summary>
		/// True while the revealed babies are animating; it switches painting to the reveal view
		/// and freezes the hole animation.
		/// </summary>
		private bool gbPaintEvdeniaBabies;

		private int gDigitX = Prefs.LEVEL_DIGITS_X;

		private String gszLevelWibble;

		/// <summary>
		/// Pixel offset of the sliding picture during LS_SLIDE; the slide ends when both reach 0.
		/// </summary>
		private int gSlideX;
		private int gSlideY;
		private int gSlideState;

		public static int [] gaSFX_ID =
		{
			Prefs.SFX_AAAHDAT,
			Prefs.SFX_BEEE,
			Prefs.SFX_EVDENIA,
			Prefs.SFX_BLOBIIIT,
			Prefs.SFX_BONUS,
			Prefs.SFX_BOO,
			Prefs.SFX_DOORTHROB,
			Prefs.SFX_EEEHOO,
			Prefs.SFX_GROAN1,
			Prefs.SFX_GROAN4,
			Prefs.SFX_GRUNT2,
			Prefs.SFX_GRUNT3,
			Prefs.SFX_HEEHEE,
			Prefs.SFX_HEEHEEEEE,
			Prefs.SFX_HEHEHA,
			Prefs.SFX_LASERZAP1,
			Prefs.SFX_LASERZAP2,
			Prefs.SFX_NOOO,
			Prefs.SFX_NOOOOOO,
			Prefs.SFX_OHNO,
			Prefs.SFX_ROBO2,
			Prefs.SFX_ROBO4,
			Prefs.SFX_ROBO6,
			Prefs.SFX_ROBO7,
			Prefs.SFX_ROBO9,
			Prefs.SFX_ROBO74,
			Prefs.SFX_ROBO75,
			Prefs.SFX_SWEEP,
			Prefs.SFX_TEEEGA,
			Prefs.SFX_TRANSITION,
			Prefs.SFX_TV_STATIC,
			Prefs.SFX_WHEYHEY,
			Prefs.SFX_WIBBLE,
			Prefs.SFX_YEEHOOO,
			Prefs.SFX_ZCRATE,
		};

		/// <summary>
		/// Starting in STATE_START_GAME makes the first main() call resume at gHighestLevel, and
		/// giLoadStage 0 makes load() begin with the graphics lump.
		/// </summary>
		public Main( PlatformLib.Platform p, Game g )
		{
			gPlatform = p;
			gGame = g;
			giLoadStage = 0;
			gState = STATE_START_GAME;
		}

		public void setDemoMode( bool bOnOff )
		{
			gbDemoMode = bOnOff;
		}

		/// <summary>
		/// Loads one stage per call and returns the next stage number, so the caller can spread
		/// loading over several frames. It returns -1 if the level file cannot be opened or is
		/// empty.
		/// </summary>
		public int load()
		{
			// Stages 0 to 9 each run once; load() has to be called until it has returned 10 before
			// any level is spawned.
			switch( giLoadStage )
			{
				case 0:
				{
					// Every getResourceImage() call from here to stage 8 takes the next image from
					// this one open lump, so the order of calls across stages must match the order
					// of images in the file; stage 8 closes it.
					gPlatform.openResource( "gfx.demo.lump", true );
					
					gGame.gImgCheekyPresents = gPlatform.getResourceImage();
					gGame.gImgTalbelor = gPlatform.getResourceImage();
					gImgMenuBackground = gPlatform.getResourceImage();

					gImgBuyMe = gPlatform.getResourceImage();
					// The same image also serves as the game complete picture and, from stage 8,
					// as the transition background.
					gImgGameComplete = gImgBuyMe;

					gGame.gImgFont = gPlatform.getResourceImage();

					gImgDigits = gPlatform.getResourceImage();
					// The digit image is cut into frames of DIGIT_SPRITE_WIDTH by
					// DIGIT_SPRITE_HEIGHT, one per digit, selected by setSpriteFrame() with the
					// digit's value.
					gDigitSprite = gPlatform.createSprite( gImgDigits, Prefs.DIGIT_SPRITE_WIDTH, Prefs.DIGIT_SPRITE_HEIGHT );

					for( int i = 0; i < Prefs.NUM_HELP_PAGES; i++ )
					{
						gGame.gImgHelp[ i ] = gPlatform.getResourceImage();
					}

					gGame.gImgCredits = gPlatform.getResourceImage();
				}
				break;

				case 1:
				{
					gGame.gImgLevelSelect = gPlatform.getResourceImage();
					gGame.gImgPushSplash = gPlatform.getResourceImage();

					gImgChest = gPlatform.getResourceImage();
					gImgChestOpen = gPlatform.getResourceImage();
					gImgEvdeniaCollect = gPlatform.getResourceImage();
					gImgEvdeniaDead = gPlatform.getResourceImage();

					gImgCyroRoDown = gPlatform.getResourceImage();
					gImgCyroRoLeft = gPlatform.getResourceImage();
					gImgCyroRoRight = gPlatform.getResourceImage();
					gImgCyroRoUp = gPlatform.getResourceImage();
				}
				break;

				case 2:
				{
					gImgEvdeniaWalkDown = gPlatform.getResourceImage();
					gImgEvdeniaWalkLeft = gPlatform.getResourceImage();
					gImgEvdeniaWalkRight = gPlatform.getResourceImage();
					gImgEvdeniaWalkUp = gPlatform.getResourceImage();
				}
				break;

				case 3:
				{
					gImgEvdeniaTeleport = gPlatform.getResourceImage();
					gImgVernimbWalkDown = gPlatform.getResourceImage();
					gImgVernimbWalkLeft = gPlatform.getResourceImage();
					gImgVernimbWalkRight = gPlatform.getResourceImage();
					gImgVernimbWalkUp = gPlatform.getResourceImage();
				}
				break;

				case 4:
				{
					gImgVernimb3WalkDown = gPlatform.getResourceImage();
					gImgVernimb3WalkLeft = gPlatform.getResourceImage();
					gImgVernimb3WalkRight = gPlatform.getResourceImage();
					gImgVernimb3WalkUp = gPlatform.getResourceImage();
				}
				break;

				case 5:
				{
					gImgVernimb2WalkDown = gPlatform.getResourceImage();
					gImgVernimb2WalkLeft = gPlatform.getResourceImage();
					gImgVernimb2WalkRight = gPlatform.getResourceImage();
					gImgVernimb2WalkUp = gPlatform.getResourceImage();
					gImgSirCooler = gPlatform.getResourceImage();
					gImgSirCoolerShadow = gPlatform.getResourceImage();
				}
				break;

				case 6:
				{
					gImgDroid1 = gPlatform.getResourceImage();
					gImgDroid2 = gPlatform.getResourceImage();
					gImgBoxDroidWalkDown = gPlatform.getResourceImage();
					gImgBoxDroidWalkLeft = gPlatform.getResourceImage();
					gImgBoxDroidWalkRight = gPlatform.getResourceImage();
					gImgBoxDroidWalkUp = gPlatform.getResourceImage();
				}
				break;

				case 7:
				{
					gImgBabyCollect = gPlatform.getResourceImage();

					for( int i = 0; i < gaImgBabyEvdenias.Length; i++ )
					{
						gaImgBabyEvdenias[ i ] = gPlatform.getResourceImage();
					}
				}
				break;

				case 8:
				{
					gImgTiles = gPlatform.getResourceImage();
					gImgBabySparkle = gPlatform.getResourceImage();
					gGame.gImgLevelThumbs = gPlatform.getResourceImage();
					gGame.gSpriteLevelThumb = gPlatform.createSprite( gGame.gImgLevelThumbs, Prefs.LEVEL_SCREEN_TV_SPRITE_WIDTH, Prefs.LEVEL_SCREEN_TV_SPRITE_HEIGHT );
					gGame.gImgPointer = gPlatform.getResourceImage();
					// The pointer sprite takes the full image width and half its height, so the
					// image holds two frames stacked vertically.
					gGame.gSpritePointer = gPlatform.createSprite( gGame.gImgPointer, gPlatform.getImageWidth( gGame.gImgPointer ), gPlatform.getImageHeight( gGame.gImgPointer ) / 2 );
					gGame.gImgStatic = gPlatform.getResourceImage();
					gGame.gSpriteStatic = gPlatform.createSprite( gGame.gImgStatic, Prefs.LEVEL_SCREEN_TV_SPRITE_WIDTH, Prefs.LEVEL_SCREEN_TV_SPRITE_HEIGHT );

					gImgDigitsBk = gPlatform.getResourceImage();
					gImgTransBk = gImgBuyMe;

					gPlatform.closeResource();
				}
				break;

				case 9:
				{
					if( !gPlatform.openResource( "demolevels.bin", false ) )
					{
						return -1;
					}
					// An unreadable or empty level file makes load() return -1 without advancing
					// giLoadStage.
					if( gPlatform.getResourceRAW() < 1 )
					{
						return -1;
					}

					// The file stores two bytes per cell, tile first and actor code second, so it
					// must hold at least 2 * LEVEL_LENGTH * NUM_LEVELS bytes.
					byte [] aLevelFile = gPlatform.getResourceBytes();

					int count = 0;

					// Bytes 0 and 1 go to gaMapData[0] and gaLevelData[0], bytes 2 and 3 to index
					// 1, and so on across all levels.
					for( int i = 0, max = CONST.LEVEL_LENGTH * Prefs.NUM_LEVELS; i < max; i++ )
					{
						gaMapData[ i ] = aLevelFile[ count++ ];
						gaLevelData[ i ] = aLevelFile[ count++ ];
					}

					gPlatform.closeResource();
				}
				break;
			}

			// After stage 9 this returns 10; later calls match no case and just keep counting up.
			giLoadStage++;
			return giLoadStage;
		}

		/// <summary>
		/// Builds the actors of the current level from gaLevelData, appending to the arrays and the
		/// sprite list, so spawnLevel() must reset the counts first.
		/// </summary>
		private void generateLevel()
		{
			gMapFirstBlockTile = Prefs.MAP_FIRST_BLOCKING_TILE;
			gMapFirstHoleTile = Prefs.MAP_FIRST_HOLE_TILE;
			gMapLastHoleTile = Prefs.MAP_LAST_HOLE_TILE;

			gChestHoleAnimOffset = 0;
			gChestHoleAnimDelay = Prefs.MAP_CHEST_HOLE_TILE_DELAY;
		
			byte tile;
			
			// Cell i lies at column i % WIDTH_CELLS and row i / WIDTH_CELLS; if WIDTH_CELLS were
			// 12, cell 27 would be column 3, row 2.
			for( int i = 0; i < CONST.LEVEL_LENGTH; i++ )
			{
				tile = gaLevelData[ giCurrentLevel + i ];

				switch( tile )
				{
					case CONST.EVDENIA:
					{
						// update() and paintInGame() use gEvdenia without a null check, so each
						// level's data needs an EVDENIA code.
						gEvdenia = new Evdenia( gPlatform, gGame, this, gbDemoMode, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS );
						gaSpriteList[ gnSprites++ ] = gEvdenia.getSprite();
					}
					break;

					case CONST.CHEST:
					{
						// A chest and its baby share index gnChest, which update(), paintInGame()
						// and revealEvdeniaBabies() rely on to pair them.
						gaChest[ gnChest ] = new Chest( gPlatform, gImgChest, gImgChestOpen, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS );
						gaSpriteList[ gnSprites++ ] = gaChest[ gnChest ].getSprite();

						// select a baby evdenia
						gaEvdeniaBaby[ gnChest ] = new EvdeniaBaby( gPlatform, gGame, gaImgBabyEvdenias[ gPlatform.random( gaImgBabyEvdenias.Length ) ], gImgBabyCollect, gImgBabySparkle );

						gnChest++;
					}
					break;

					case CONST.VERNIMB1:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_VERNIMB, Enemy.ENEMY_HOMING, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgVernimb3WalkDown, gImgVernimb3WalkLeft, gImgVernimb3WalkRight, gImgVernimb3WalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						// The last enemy placed in scan order picks the track: Vernimbs and
						// SirCoolers choose gMusicGame1, droids gMusicGame2; spawnLevel() has
						// already set gMusicGame1 as the default.
						gGame.gMusicGamePlaying = gGame.gMusicGame1;
					}
					break;

					case CONST.VERNIMB2:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_VERNIMB, Enemy.ENEMY_VERTICAL, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgVernimbWalkDown, gImgVernimbWalkLeft, gImgVernimbWalkRight, gImgVernimbWalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame1;
					}
					break;

					case CONST.VERNIMB3:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_VERNIMB, Enemy.ENEMY_HORIZONTAL, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgVernimbWalkDown, gImgVernimbWalkLeft, gImgVernimbWalkRight, gImgVernimbWalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame1;
					}
					break;

					case CONST.SIRCOOLER:
					{
						// SirCooler sprites are not put in gaSpriteList; paintInGame() paints them
						// after the sorted sprites.
						gaSirCooler[ gnSirCooler ] = new SirCooler( gPlatform, gGame, this, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS );
						gGame.gMusicGamePlaying = gGame.gMusicGame1;
						gnSirCooler++;
					}
					break;

					case CONST.VERNIMB1_HAT:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_VERNIMB, Enemy.ENEMY_CLOCKWISE, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgVernimb2WalkDown, gImgVernimb2WalkLeft, gImgVernimb2WalkRight, gImgVernimb2WalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame1;
					}
					break;

					case CONST.VERNIMB2_HAT:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_VERNIMB, Enemy.ENEMY_ANTICW, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgVernimb2WalkDown, gImgVernimb2WalkLeft, gImgVernimb2WalkRight, gImgVernimb2WalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame1;
					}
					break;

					case CONST.DROID:
					{
						// Droids use one image for all four directions.
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_DROID, Enemy.ENEMY_HOMING, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgDroid1, gImgDroid1, gImgDroid1, gImgDroid1 );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame2;
					}
					break;

					case CONST.DROID2:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_DROID, Enemy.ENEMY_CLOCKWISE, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgDroid2, gImgDroid2, gImgDroid2, gImgDroid2 );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame2;
					}
					break;

					case CONST.DROID3:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_DROID, Enemy.ENEMY_ANTICW, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgDroid2, gImgDroid2, gImgDroid2, gImgDroid2 );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame2;
					}
					break;

					case CONST.DROID_BOX:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_DROID, Enemy.ENEMY_HORIZONTAL, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgBoxDroidWalkDown, gImgBoxDroidWalkLeft, gImgBoxDroidWalkRight, gImgBoxDroidWalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame2;
					}
					break;

					case CONST.BOX_DROID:
					{
						gaEnemy[ gnEnemy ] = new Enemy( gPlatform, gGame, this, CONST.ENEMY_DROID, Enemy.ENEMY_VERTICAL, i % CONST.WIDTH_CELLS, i / CONST.WIDTH_CELLS, gImgBoxDroidWalkDown, gImgBoxDroidWalkLeft, gImgBoxDroidWalkRight, gImgBoxDroidWalkUp );
						gaSpriteList[ gnSprites++ ] = gaEnemy[ gnEnemy ].getSprite();
						gnEnemy++;

						gGame.gMusicGamePlaying = gGame.gMusicGame2;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Orders the whole sprite list by ascending Y with a bubble sort, so sprites lower on
		/// screen are painted later and overlap those above. It always runs gnSprites - 1 full
		/// passes.
		/// </summary>
		private void sortSprites()
		{
			int i, j;

			object temp;

			for( i = 0; i < gnSprites - 1; i++ )
			{
				for( j = 0; j < gnSprites - 1; j++ )
				{
					if( gPlatform.getSpriteY( gaSpriteList[ j ] ) > gPlatform.getSpriteY( gaSpriteList[ j + 1 ] ) )
					{
						temp = gaSpriteList[ j ];
						gaSpriteList[ j ] = gaSpriteList[ j + 1 ];
						gaSpriteList[ j + 1 ] = temp;
					}
				}
			}
		}

		/// <summary>
		/// Spreads that ordering over frames: each call does one compare-and-swap on a neighbouring
		/// pair and moves to the next pair. With 5 sprites it checks (0,1), (1,2), (2,3), (3,4),
		/// then starts again, so a sprite that moves past a neighbour is put back in order within a
		/// few frames.
		/// </summary>
		private void updateSpriteList()
		{
			if( gPlatform.getSpriteY( gaSpriteList[ giSpriteChecker ] ) > gPlatform.getSpriteY( gaSpriteList[ giSpriteChecker + 1 ] ) )
			{
				object temp = gaSpriteList[ giSpriteChecker ];
				gaSpriteList[ giSpriteChecker ] = gaSpriteList[ giSpriteChecker + 1 ];
				gaSpriteList[ giSpriteChecker + 1 ] = temp;
			}

			if( giSpriteChecker < gnSprites - 2 )
			{
				giSpriteChecker++;
			}
			else
			{
				giSpriteChecker = 0;
			}
		}

		/// <summary>
		/// Always allows pausing; pause() and unpause() do nothing here.
		/// </summary>
		public bool canPause()
		{
			return true;
		}

		public void pause()
		{

		}

		public void unpause()
		{

		}

		/// <summary>
		/// Going back to STATE_START_GAME means the next entry resumes from gHighestLevel.
		/// </summary>
		public void quitGame()
		{
			gState = STATE_START_GAME;
			gGame.setScreen( Prefs.SCREEN_MAIN_MENU );
		}

		private void update()
		{
			// Evdenia updates first, so the state read below, including any change made in its own
			// update, decides what else runs this tick.
			gEvdenia.update();

			int state = gEvdenia.getState();

			// Teleporting in and out freeze the actors. While the babies are collected
			// only enemies and SirCoolers stop, while chests and babies keep updating.
			if( state != Evdenia.STATE_TELEPORT_IN && state != Evdenia.STATE_TELEPORT_OUT )
			{
				int i;
				// Counts babies that still report they are animating.
				int chestCount = 0;

				if( state != Evdenia.STATE_COLLECT )
				{
					for( i = 0; i < gnEnemy; i++ )
					{
						gaEnemy[ i ].update();
					}

					for( i = 0; i < gnSirCooler; i++ )
					{
						gaSirCooler[ i ].update();
					}
				}

				for( i = 0; i < gnChest; i++ )
				{
					gaChest[ i ].update();

					// Babies report true while still animating. Once a reveal is under way and
					// none report true, Evdenia teleports out, which ends the level.
					if( gaEvdeniaBaby[ i ].update() )
					{
						chestCount++;
					}
				}

				// revealEvdeniaBabies() turns this on, so teleport-out can only be requested after
				// a reveal has started.
				if( gbPaintEvdeniaBabies )
				{
					giPauseFrames++;

					// The sine text moves only for the first 50 frames of the reveal;
					// paintInGame() keeps drawing it until WIBBLE_TEXT_FRAMES.
					if( giPauseFrames < 50 )
					{
						gPlatform.updateBitmapFontSineString( gGame.gBMPFontMenu );
					}

					if( chestCount == 0 )
					{
						gEvdenia.setState( Evdenia.STATE_TELEPORT_OUT );
					}
				}

				// Recomputed every tick, so the flag stays on only while some baby reports true,
				// and it drops in the same tick that teleport-out is requested.
				gbPaintEvdeniaBabies = chestCount > 0;
			}

			// Sprite ordering goes on even while Evdenia teleports and the actors are frozen.
			updateSpriteList();
		}

		public void setState( int state )
		{
			gState = state;
		}

		/// <summary>
		/// Draws the first transition pass: the tile-sized regions of gImgTransBk, each drawn at
		/// its own grid place, clipped or offset by the current LS_ phase.
		/// </summary>
		private void paintTrans()
		{
			int count = 0;

			int sourceY = 0;
			int sourceX = 0;

			// The pause between passes shows the finished background image in one draw.
			if( gLevelStartState == LS_PAUSE )
			{
				gPlatform.drawImage( gImgTransBk, 0, 0 );
				return;
			}

			for( int k = 0; k < CONST.HEIGHT_CELLS; k++ )
			{
				sourceY = k * CONST.TILE_HEIGHT;

				for(int l = 0; l < CONST.WIDTH_CELLS; l++ )
				{
					sourceX = l * CONST.TILE_WIDTH;

					switch( gLevelStartState )
					{
						//	slide
						case LS_SLIDE:
						{
							gPlatform.drawRegion( gImgTransBk, sourceX, sourceY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, gSlideX + ( l * CONST.TILE_WIDTH ), gSlideY + ( k * CONST.TILE_HEIGHT) );
						}
						break;

						//	tile
						case LS_TILE:
						{
							// Cells are counted in row-major order from 1, and drawing stops after
							// giPaintTile cells; giPaintTile = 2 * WIDTH_CELLS draws exactly the
							// first two rows.
							count++;
	
							if( count > giPaintTile )
							{
								return;
							}

							gPlatform.drawRegion( gImgTransBk, sourceX, sourceY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, ( l * CONST.TILE_WIDTH ), ( k * CONST.TILE_HEIGHT ) );
						}
						break;

						//	bars
						case LS_BARS:
						{
							// Bars draw only the top giPaintTile pixel rows of every tile, so all
							// tiles grow downwards together.
							gPlatform.drawRegion( gImgTransBk, sourceX, sourceY, CONST.TILE_WIDTH, giPaintTile, 0, ( l * CONST.TILE_WIDTH ), ( k * CONST.TILE_HEIGHT ) );
						}
						break;

						//	squares
						case LS_SQUARES:
						{
							// Squares draw a giPaintTile by giPaintTile patch from each tile's
							// top-left corner.
							gPlatform.drawRegion( gImgTransBk, sourceX, sourceY, giPaintTile, giPaintTile, 0, ( l * CONST.TILE_WIDTH ), ( k * CONST.TILE_HEIGHT ) );
						}
						break;
					}
				}
			}
		}

		private void paintMap()
		{
			int i;
			int j;

			// MapCount starts at the level's offset and advances one cell per column, walking the
			// level in row-major order.
			int MapCount = giCurrentLevel;

			int count = 0;

			for( i = 0; i < CONST.HEIGHT_CELLS; i++ )
			{
				for( j = 0; j < CONST.WIDTH_CELLS; MapCount++, j++ )
				{
					int tile = gaMapData[ MapCount ];

					if( tile < 0 )
					{
						tile += 256;
					}

					// Hole tiles get the animation offset added, so they cycle through consecutive
					// tile indices in the sheet.
					if( tile >= gMapFirstHoleTile && tile <= gMapLastHoleTile )
					{
						tile += gChestHoleAnimOffset;
					}

					// The tile sheet has 16 tiles per row: the high nibble picks the row and the
					// low nibble the column. Tile 0x23 is row 2, column 3, drawn from (3 *
					// TILE_WIDTH, 2 * TILE_HEIGHT).
					int frameY = tile >> 4;
					int frameX = tile & 0xf;

					//	multiply by tile dimensions
					frameY *= CONST.TILE_HEIGHT;
					frameX *= CONST.TILE_WIDTH;

					switch( gState )
					{
						case STATE_LEVEL_START:
							// During the second pass the map is revealed in the same style as the
							// first pass. LS_PAUSE has no case because the pause only happens in
							// pass 1, which paint() sends to paintTrans().
							switch( gLevelStartState )
							{
								//	slide
								case LS_SLIDE:
								{
									gPlatform.drawRegion( gImgTiles, frameX, frameY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, gSlideX + ( j * CONST.TILE_WIDTH ), gSlideY + ( i * CONST.TILE_HEIGHT ) );
								}
								break;

								//	tile
								case LS_TILE:
								{
									count++;
	
									if( count > giPaintTile )
									{
										return;
									}

									gPlatform.drawRegion( gImgTiles, frameX, frameY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, ( j * CONST.TILE_WIDTH ), ( i * CONST.TILE_HEIGHT ) );
								}
								break;

								//	bars
								case LS_BARS:
								{
									gPlatform.drawRegion( gImgTiles, frameX, frameY, CONST.TILE_WIDTH, giPaintTile, 0, ( j * CONST.TILE_WIDTH ), ( i * CONST.TILE_HEIGHT ) );
								}
								break;

								case LS_SQUARES:
								{
									gPlatform.drawRegion( gImgTiles, frameX, frameY, giPaintTile, giPaintTile, 0, ( j * CONST.TILE_WIDTH ), ( i * CONST.TILE_HEIGHT ) );
								}
								break;

								case LS_WIBBLYTEXT:
								{
									gPlatform.drawRegion( gImgTiles, frameX, frameY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, ( j * CONST.TILE_WIDTH ), ( i * CONST.TILE_HEIGHT ) );
								}
								break;
							}
						break;

						case STATE_UPDATE:
							gPlatform.drawRegion( gImgTiles, frameX, frameY, CONST.TILE_WIDTH, CONST.TILE_HEIGHT, 0, ( j * CONST.TILE_WIDTH ), ( i * CONST.TILE_HEIGHT ) );
						break;
					}
				}
			}

			// Counts down once per painted frame, so the offset advances once every
			// MAP_CHEST_HOLE_TILE_DELAY + 1 frames, does not advance while the babies are shown,
			// and wraps to 0 at NUM_MAP_CHEST_HOLE_TILES.
			if( gChestHoleAnimDelay == 0 )
			{
				gChestHoleAnimDelay = Prefs.MAP_CHEST_HOLE_TILE_DELAY;

				if( !gbPaintEvdeniaBabies )
				{
					gChestHoleAnimOffset++;
				}

				if( gChestHoleAnimOffset == Prefs.NUM_MAP_CHEST_HOLE_TILES)
				{
					gChestHoleAnimOffset = 0;				
				}
			}
			else
			{
				gChestHoleAnimDelay--;
			}
		}

		private void paintLevel()
		{
			int res;

			// The digit layout is rebuilt only when the level changes, and the flag is cleared
			// here during painting, so it must be set before the next paint.
			if( gbLevelChanged && gState != STATE_GAME_OVER )
			{
				res = 0;
				int num = gCurrentLevel + 1;

				gbLevelChanged = false;
	
				gnLevelDigits = 0;

				// Digits are stored least significant first while their widths are summed. For
				// gCurrentLevel 11, num is 12, the digits are stored as 2 then 1, and res is the
				// width of 2 plus the width of 1.
				do
				{
					gaLevelDigits[ gnLevelDigits ] = ( byte )( num % 10 );
					res += DIGIT_WIDTHS[ gaLevelDigits[ gnLevelDigits ] ];
					num /= 10;
					gnLevelDigits++;
				} while( num > 0 );

				// Subtracting half the total width centres the number on LEVEL_DIGITS_X.
				gDigitX = ( Prefs.LEVEL_DIGITS_X - ( res >> 1 ) );
			}

			gPlatform.drawImage( gImgDigitsBk, 0, 0 );
			int x = gDigitX;

			// Drawn from the most significant digit, with each digit's own width added to x.
			for( int i = gnLevelDigits - 1; i >= 0; i-- )
			{
				gPlatform.setSpriteFrame( gDigitSprite, gaLevelDigits[ i ] );
				gPlatform.setSpritePosition( gDigitSprite, x, Prefs.LEVEL_DIGITS_Y );
				gPlatform.paintSprite( gDigitSprite );
				x += DIGIT_WIDTHS[ gaLevelDigits[ i ] ];
			}
		}

		/// <summary>
		/// Shows level + 1 as exactly two digits: the tens digit ends at the display centre and the
		/// ones digit starts there. Level 4 shows as 05.
		/// </summary>
		public void paintLevelSelectDigits( int level )
		{
			int tens = ( level + 1 ) / 10;
			int ones = ( level + 1 ) % 10;

			gPlatform.setSpriteFrame( gDigitSprite, tens );
			gPlatform.setSpritePosition( gDigitSprite, CONST.DISPLAY_CENTRE_X - DIGIT_WIDTHS[ tens ], Prefs.LEVEL_SELECT_DIGITS_Y );
			gPlatform.paintSprite( gDigitSprite );

			gPlatform.setSpriteFrame( gDigitSprite, ones );
			gPlatform.setSpritePosition( gDigitSprite, CONST.DISPLAY_CENTRE_X, Prefs.LEVEL_SELECT_DIGITS_Y );
			gPlatform.paintSprite( gDigitSprite );
		}

		private void paintInGame()
		{
			// Nothing is drawn before a level has put sprites in the list.
			if( gnSprites == 0 )
			{
				return;
			}

			int i;

			// While the babies are revealed the sorted sprite list is skipped: chests go under
			// Evdenia, babies go on top, and enemies and SirCoolers show only their explosions.
			if( gbPaintEvdeniaBabies )
			{
				for( i = 0; i < gnChest; i++ )
				{
					gaChest[ i ].paint();
				}

				gEvdenia.paint();

				for( i = 0; i < gnChest; i++ )
				{
					gaEvdeniaBaby[ i ].paint();
				}

				for( i = 0; i < gnEnemy; i++ )
				{
					gaEnemy[ i ].paintExplode();
				}

				for( i = 0; i < gnSirCooler; i++ )
				{
					gaSirCooler[ i ].paintExplode();
				}

				if( giPauseFrames < Prefs.WIBBLE_TEXT_FRAMES )
				{
					gPlatform.drawBitmapFontSineString( gGame.gBMPFontMenu, gszLevelWibble, CONST.DISPLAY_CENTRE_X, ( CONST.GAME_HEIGHT >> 1 ) + 24, 1, false );
				}
			}
			else
			{
				// In normal play the Y-sorted list gives the overlap, and SirCoolers are painted
				// after it, above everything in it.
				for( i = 0; i < gnSprites; i++ )
				{
					gPlatform.paintSprite( gaSpriteList[ i ] );
				}

				for( i = 0; i < gnSirCooler; i++ )
				{
					gaSirCooler[ i ].paint();
				}
			}

			// The level number is painted last, over the play area.
			paintLevel();
		}

		public void paint()
		{
			switch( gState )
			{
				case STATE_LEVEL_START:
				{
					// Pass 1 shows the background image transition. Later passes show only the map
					// until the wibbly text phase, when the actors and the start line appear too.
					if( gLevelStartPass == 1 )
					{
						paintTrans();
					}
					else
					{
						paintMap();

						if( gLevelStartState == LS_WIBBLYTEXT )
						{
							paintInGame();
							gPlatform.drawBitmapFontSineString( gGame.gBMPFontMenu, gszLevelWibble, CONST.DISPLAY_CENTRE_X, ( CONST.GAME_HEIGHT >> 1 ) + 24, 1, false );
						}
					}
				}
				break;

				case STATE_UPDATE:
				{
					paintMap();
					paintInGame();
				 }
				break;
			}
		}

		/**
		 *	enemy chest methods
		 */
		public Enemy findEnemy( int mapX, int mapY )
		{
			// An enemy counts at both the cell it stands on and the cell it is moving to, so a
			// moving enemy blocks both. The first match in array order is returned, or null.
			for( int i = 0; i < gnEnemy; i++ )
			{
				Enemy e = gaEnemy[ i ];

				if(  e.getMapX() == mapX
					&& e.getMapY() == mapY )
				{
					return e;
				}

				if( e.getDestMapX() == mapX
					&& e.getDestMapY() == mapY )
				{
					return e;
				}
			}

			return null;
		}

		/// <summary>
		/// Same lookup, skipping e itself, so an enemy can test for others in its way.
		/// </summary>
		public Enemy findEnemy( Enemy e, int mapX, int mapY )
		{
			for( int i = 0; i < gnEnemy; i++ )
			{
				Enemy f = gaEnemy[ i ];

				if( f != e )
				{
					if(  f.getMapX() == mapX
						&& f.getMapY() == mapY )
					{
						return f;
					}

					if( f.getDestMapX() == mapX
						&& f.getDestMapY() == mapY )
					{
						return f;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Marks every enemy of the level dead, whatever its current state.
		/// </summary>
		public void killEnemies()
		{
			for( int i = 0; i < gnEnemy; i++ )
			{
				Enemy e = gaEnemy[ i ];
				e.setState( Enemy.STATE_DEAD );
			}
		}

		/// <summary>
		/// Matches a chest at its current or destination cell, like findEnemy.
		/// </summary>
		public Chest findChest( int mapX, int mapY )
		{
			for( int i = 0; i < gnChest; i++ )
			{
				Chest c = gaChest[ i ];

				if( c.getMapX() == mapX
					&& c.getMapY() == mapY )
				{
					return c;
				}

				if( c.getDestMapX() == mapX
					&& c.getDestMapY() == mapY )
				{
					return c;
				}
			}

			return null;
		}

		public bool checkTile( int iTile )
		{
			// Indices outside one level return false instead of reading another level's bytes.
			if( iTile < 0 || iTile >= CONST.LEVEL_LENGTH )
			{
				return false;
			}

			int count = giCurrentLevel + iTile;
			
			byte tile = gaMapData[ count ];	

			// True for nonzero tiles below the first blocking tile and for any tile in the hole
			// range; tile 0 and blocking tiles outside the hole range give false.
			if( ( tile < gMapFirstBlockTile && tile > 0 )
				|| ( tile >= gMapFirstHoleTile && tile <= gMapLastHoleTile ) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only for tiles in the hole range.
		/// </summary>
		public bool checkTeleportTile( int iTile )
		{
			if( iTile < 0 || iTile >= CONST.LEVEL_LENGTH )
			{
				return false;
			}
			
			int count = giCurrentLevel + iTile;

			byte tile = gaMapData[ count ];	

			if( tile >= gMapFirstHoleTile && tile <= gMapLastHoleTile )
			{
				return true;
			}

			return false;
		}

		public bool checkChests()
		{
			bool allOpen = true;
			bool anyOpen = false;
			int i;

			byte tile;

			Chest c;

			for( i = 0; i < gnChest; i++ )
			{
				c = gaChest[ i ];

				// The chest's cell is found as row * WIDTH_CELLS + column within the level, the
				// same layout generateLevel() used.
				tile = gaMapData[ giCurrentLevel + ( c.getMapY() * CONST.WIDTH_CELLS ) + c.getMapX() ];

				// A chest is open when the map tile beneath it lies in the hole range; the flag is
				// rewritten on every call.
				if( tile < gMapFirstHoleTile || tile > gMapLastHoleTile )
				{
					allOpen = false;
					c.setOpen( false );
				}
				else
				{
					c.setOpen( true );
					anyOpen = true;
				}
			}

			// The throb loop starts when the first chest opens and stops when none are open, so
			// calling this every tick does not restart the sound.
			if( !gbIsThrobbing
				&& anyOpen )
			{
				gbIsThrobbing = true;
				gGame.loopSound( Prefs.SFX_DOORTHROB );
			}
			else if( gbIsThrobbing && !anyOpen )
			{
				gbIsThrobbing = false;
				gGame.stopSound( Prefs.SFX_DOORTHROB );
			}

			// True only when every chest is open; with no chests it is true.
			return allOpen;
		}

		public void revealEvdeniaBabies()
		{
			int i;
			int max = gnChest;

			Chest c;

			// Picks one of NUM_COMPLETE_LINES lines from the block starting at STR_COMPLETE_FIRST,
			// offset by gGame.giStrings.
			gszLevelWibble = Text.gaszStrings[ gGame.giStrings + Text.STR_COMPLETE_FIRST + gPlatform.random( Text.NUM_COMPLETE_LINES ) ];

			// update() counts up from here to time the text.
			giPauseFrames = 0;

			gGame.stopSound( Prefs.SFX_DOORTHROB );
			gbIsThrobbing = false;
					
			for( i = 0; i < max; i++ )
			{
				c = gaChest[ i ];

				// Openings are staggered: chest i waits i * CHEST_OPEN_DELAY, so the third chest
				// waits twice the delay. Its baby starts at the chest's horizontal centre and
				// flies to Evdenia's centre, shifted by BABY_COLLECT_Y_OFFSET.
				c.reveal( i * Prefs.CHEST_OPEN_DELAY );

				gaEvdeniaBaby[ i ].reveal( i * Prefs.CHEST_OPEN_DELAY, c.getSpriteX() + ( CONST.TILE_WIDTH >> 1 ), c.getSpriteY(), gEvdenia.getSpriteCentreX(), gEvdenia.getSpriteCentreY() + Prefs.BABY_COLLECT_Y_OFFSET );
			}

			gbPaintEvdeniaBabies = true;
		}

		/**
		 *	level methods
		 */
		private void initLevelTrans()
		{
			// Each call starts the next pass: spawnLevel() leaves it at 1, and the call after the
			// pause makes it 2.
			gLevelStartPass++;

			gLevelStartState = gaTrans[ gPlatform.random( gaTrans.Length ) ];

			switch( gLevelStartState )
			{
				case LS_SLIDE:
				{
					// A slide starts a full screen away and moves towards 0: SLIDE_UP begins one
					// screen height below, SLIDE_RIGHT one screen width to the left.
					gSlideState = gPlatform.random( NUM_SLIDES );
			
					switch( gSlideState )
					{	
						case SLIDE_UP:
						{	
							gSlideX = 0;
							gSlideY = CONST.HEIGHT_CELLS * CONST.TILE_HEIGHT;
						}
						break;

						case SLIDE_DOWN:
						{	
							gSlideX = 0;
							gSlideY = -( CONST.HEIGHT_CELLS * CONST.TILE_HEIGHT );
						}
						break;

						case SLIDE_LEFT:
						{
							gSlideX = CONST.WIDTH_CELLS * CONST.TILE_WIDTH;
							gSlideY = 0;
						}
						break;

						case SLIDE_RIGHT:
						{
							gSlideX = -( CONST.WIDTH_CELLS * CONST.TILE_WIDTH );
							gSlideY = 0;
						}
						break;
					}
				}
				break;
	
				case LS_TILE:
				case LS_BARS:
				case LS_SQUARES:
				{
					// These three transitions grow giPaintTile from 0 in startLevel().
					giPaintTile = 0;
				}
				break;
			}
		}

		private void spawnLevel()
		{
			// Stops a throb loop left over from the previous level.
			gGame.stopSound( Prefs.SFX_DOORTHROB );
			gbIsThrobbing = false;
			gLevelStartPass = 0;
			initLevelTrans();

			gGame.gMusicGamePlaying = gGame.gMusicGame1;

			// generateLevel() appends to these arrays, so every count is reset first.
			gnChest = 0;
			gnEnemy = 0;
			gnSirCooler = 0;
			gbPaintEvdeniaBabies = false;
			gnSprites = 0;
			giSpriteChecker = 0;

			// Level 3 starts at offset 3 * LEVEL_LENGTH in both level arrays.
			giCurrentLevel = CONST.LEVEL_LENGTH * gCurrentLevel;
  
			generateLevel();

			// One full sort before the first paint; updateSpriteList() keeps the order after that.
			sortSprites();

			// Sets each chest's open flag and the throb sound for the map as loaded.
			checkChests();

			if( gGame.gbMusic )
			{
				gPlatform.playMusic( gGame.gMusicGamePlaying, true );
			}
			
			gGame.playSound( Prefs.SFX_TRANSITION );

			gState = STATE_LEVEL_START;
		}

		private void free()
		{
		}

		private void gameOver()
		{
			gState = STATE_START_GAME;
			gGame.setScreen( Prefs.SCREEN_MAIN_MENU );
		}

		private void levelComplete()
		{
			// Stops the level's track before moving on.
			if( gGame.gbMusic && gGame.gMusicGamePlaying != null )
			{
				gPlatform.stopSound( gGame.gMusicGamePlaying );
			}

			// Makes paintLevel() lay out the new number.
			gbLevelChanged = true;

			gCurrentLevel++;

			// Finishing the last level wraps the index to 0 and shows the credits without spawning
			// a level.
			if( gCurrentLevel == Prefs.NUM_LEVELS )
			{
				gCurrentLevel = 0;

				gGame.setScreen( Prefs.SCREEN_CREDITS );

				return;
			}
			else
			{
				if( gCurrentLevel > gHighestLevel )
				{
					gHighestLevel = gCurrentLevel;
				}
			}

			// The next main() call spawns the new level.
			gState = STATE_SPAWN_LEVEL;
		}

		private void freeLevel()
		{
		}

		/// <summary>
		/// Holds the finished first pass; startLevel() counts 25 ticks before the second pass
		/// begins.
		/// </summary>
		private void startLevelPause()
		{
			giPauseFrames = 0;
			gLevelStartState = LS_PAUSE;
		}

		private void startWibblyText()
		{
			giPauseFrames = 0;
			// Picks one of NUM_START_LINES lines from the block starting at STR_START_FIRST,
			// offset by gGame.giStrings.
			gszLevelWibble = Text.gaszStrings[ gGame.giStrings + Text.STR_START_FIRST + gPlatform.random( Text.NUM_START_LINES ) ];
			gLevelStartState = LS_WIBBLYTEXT;
		}

		private void startLevel()
		{
			switch( gLevelStartState )
			{
				case LS_PAUSE:
				{
					giPauseFrames++;

					if( giPauseFrames == 25 )
					{
						initLevelTrans();
					}
				}
				break;

				case LS_WIBBLYTEXT:
				{
					// Actors are shown during the text but not updated; only their sprite order
					// and the text animation move on.
					updateSpriteList();
					gPlatform.updateBitmapFontSineString( gGame.gBMPFontMenu );

					giPauseFrames++;

					// Gameplay begins after WIBBLE_TEXT_FRAMES ticks of text.
					if( giPauseFrames == Prefs.WIBBLE_TEXT_FRAMES )
					{
						gState = Main.STATE_UPDATE;
					}
				}
				break;

				case LS_TILE:
				{
					// Reveals one row's worth of cells per tick and ends on the tick after the
					// count exceeds LEVEL_LENGTH, so the last drawn frame showed every cell.
					giPaintTile += CONST.WIDTH_CELLS;

					if( giPaintTile > CONST.LEVEL_LENGTH )
					{
						giPaintTile = 0;

						if( gLevelStartPass == 1 )
						{
							startLevelPause();
						}
						else
						{
							startWibblyText();
						}
					}
				}
				break;

				case LS_BARS:
				{
					// Bars grow by TILE_SPEED pixels per tick and finish once taller than a tile.
					giPaintTile += CONST.TILE_SPEED;

					if( giPaintTile > CONST.TILE_HEIGHT )
					{
						giPaintTile = 0;

						if( gLevelStartPass == 1 )
						{
							startLevelPause();
						}
						else
						{
							startWibblyText();
						}
					}
				}
				break;

				case LS_SQUARES:
				{
					giPaintTile += CONST.TILE_SPEED;

					// Squares finish as soon as they exceed either tile dimension.
					if( giPaintTile > CONST.TILE_HEIGHT || giPaintTile > CONST.TILE_WIDTH )
					{
						giPaintTile = 0;
						
						if( gLevelStartPass == 1 )
						{
							startLevelPause();
						}
						else
						{
							startWibblyText();
						}
					}
				}
				break;

				//	slide
				case LS_SLIDE:
				{
					switch( gSlideState )
					{
						case SLIDE_UP:
						{
							// Slides move one tile per tick and stop at 0.
							gSlideY -= CONST.TILE_HEIGHT;

							if( gSlideY < 0 )
							{
								gSlideY = 0;
							}
						}
						break;

						case SLIDE_DOWN:
						{
							gSlideY += CONST.TILE_HEIGHT;

							if( gSlideY >= CONST.HEIGHT_CELLS * CONST.TILE_HEIGHT )
							{
								gSlideY = 0;
							}
						}
						break;

						case SLIDE_LEFT:
						{
							gSlideX -= CONST.TILE_WIDTH;

							if( gSlideX < 0 )
							{
								gSlideX = 0;
							}
						}
						break;

						case SLIDE_RIGHT:
						{
							gSlideX += CONST.TILE_WIDTH;

							if( gSlideX >= CONST.WIDTH_CELLS * CONST.TILE_WIDTH )
							{
								gSlideX = 0;
							}
						}
						break;

					}

					// Both offsets at 0 means the slide has finished; a SLIDE_LEFT slide takes
					// WIDTH_CELLS ticks.
					if( gSlideX == 0 && gSlideY == 0 )
					{
						// After the first pass comes the pause; after the second, the start text.
						if( gLevelStartPass == 1 )
						{
							startLevelPause();
						}
						else
						{
							startWibblyText();
						}
					}
				}
				break;
			}
		}

		public void main()
		{
			switch( gState )
			{
				case STATE_START_GAME:
				{
					// A new game resumes at the highest level reached.
					gCurrentLevel = gHighestLevel;
					gbLevelChanged = true;
					gnLevelDigits = 1;
					gState = STATE_SPAWN_LEVEL;
				}
				break;

				case STATE_SPAWN_LEVEL:
				{
					// Marks the number for re-layout before the level is rebuilt.
					gbLevelChanged = true;
					gnLevelDigits = 1;
					spawnLevel();
				}
				break;

				case STATE_LEVEL_START:
				{
					startLevel();
				}
				break;

				case STATE_EXIT:
				{
					free();
				}
				break;

				case STATE_GAME_OVER:
				{
					gameOver();
				}	
				break;

				case STATE_LEVEL_COMPLETE:
				{
					levelComplete();
				}
				break;

				case STATE_RESTART:
				{
					// gCurrentLevel is unchanged, so the same level is spawned again.
					freeLevel();
					setState( STATE_SPAWN_LEVEL );
				}
				break;

				case STATE_UPDATE:
				{
					update();
				}
				break;
			}
		}
	}
}
