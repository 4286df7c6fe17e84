/*
 * Holds the game's fixed settings as constants in one class: feature switches, screen and sprite
 * sizes, frame counts, map geometry, screen-state ids and sound ids. Other classes read them
 * directly, as SirCooler does for tile sizes, its sprite and shadow offsets, its collision
 * distance and its explode sounds. Several values are derived from others, mostly from FPS, the
 * screen size or a sprite size, so editing a base value moves its dependents too, while
 * hand-written halves and paired values must be kept in step by hand. Being const, each value is
 * copied at build time into the code that reads it.
 */
namespace CyroRo
{
	/// <summary>
	/// Has no fields or instances; every member is a public const read as Prefs.NAME.
	/// </summary>
	public class Prefs
	{
		/////////////////////////////////////////////////////////////////////////////
		// Game/Platform preferences.
		////////////////////////////////////////////////////////////////////////////
		
		public const bool DEBUG 						= false;
		public const bool DEMO							= true;
		public const bool PROTECT 						= false;
		public const bool SHOW_FPS 						= false;
		public const bool ALLOW_LEVEL_SKIP 				= false; //allows you to skip levels in DEBUG mode
		public const bool EXCLUDE_MENU_EXIT 			= true;
		public const bool PLAY_MUSIC_IN_GAME 			= true;
		public const bool PAINT_BORDER					= false;
		public const bool LEVEL_TRANSITIONS 			= true;
		
		public const bool BITMAP_TITLE					= true;
		public const bool BITMAP_BUYME					= true;
		public const bool BITMAP_GAME_COMPLETE			= true;
		public const bool BITMAP_CREDITS				= true;
		public const bool BITMAP_LEVEL_SELECT			= true;
		public const bool BITMAP_CHEEKY_PRESENTS		= true;
		public const bool BITMAP_TALBELOR					= true;
		public const bool BITMAP_PUSHSPLASH				= true;
		public const bool INTRO_SEQUENCE				= true;
		
		public const bool BITMAP_FONT_FOR_ALL_LANGS		= true;
		public const bool BITMAP_FONT					= true;
		
		public const bool BITMAP_HELP					= true;
		
		public const bool BITMAP_INGAME_TOP				= false;
		public const bool BITMAP_INGAME_BOTTOM			= false;
		
		//Destory the key events on screen transitions... if you don't do this
		//some phones will crash when creating a new screen (PUSH CPX200).
		public const bool DESTROY_ALL_KEYEVENTS 		= true;
		
		//some phones (E620) have the softkeys reversed, so all left softkeys are hanled
		//as the right ones, and visa-versa.
		public const bool REVERSE_SOFTKEYS 				= false;
		
		//use icons when available (K300)
		public const bool SOFTKEY_ICONS					= false;
		
		public const bool WRAP_MENU						= true;
		
		//paint the hiscore on the main menu
		public const bool PAINT_HISCORE					= true;
		
		public const bool LUMP_GFX						= true;
		public const bool LUMP_SFX						= true;
		public const bool LUMP_MUSIC					= true;
		public const bool LUMP_TXT						= true;
		
		public const bool LUMP_LEVEL					= false;
		public const bool LUMP_TILES					= false;
		
		/// <summary>
		/// The frame counts further down are written as FPS times a number of seconds, so with FPS
		/// 25 NUM_HIGHSCORE_SCREEN_FRAMES is 25 * 8 = 200 frames, and changing FPS rescales all of
		/// them together.
		/// </summary>
		public const int FPS 							= 25;
		public const int NUM_LOAD_STAGES = 10;
		public const int NUM_LEVELS = 5;
		public const int START_LEVEL = 0;

		/// <summary>
		/// 528 by 480 is exactly the map area: MAP_WIDTH 11 times MAP_TILE_WIDTH 48 is 528, and
		/// MAP_HEIGHT 10 times MAP_TILE_HEIGHT 48 is 480, so these are kept in step with the map
		/// constants by hand.
		/// </summary>
		public const int SCREEN_WIDTH	 				= 528;
		public const int SCREEN_HEIGHT 					= 480;

		/// <summary>
		/// Integer division, exact here because both sizes are even: 528 / 2 = 264 and 480 / 2 =
		/// 240.
		/// </summary>
		public const int SCREEN_WIDTH_HALF 				= SCREEN_WIDTH / 2;
		public const int SCREEN_HEIGHT_HALF 			= SCREEN_HEIGHT / 2;
		
		public const int SCREEN_X 						= 0;
		public const int SCREEN_Y						= 0;
		
		public const int INGAME_BITMAP_TOP_X			= 0;
		public const int INGAME_BITMAP_TOP_Y			= 0;
		public const int INGAME_BITMAP_BOTTOM_X			= 0;
		public const int INGAME_BITMAP_BOTTOM_Y			= 0;
		
		public const int MUSIC_FORMAT					= 0;
		public const int MUSIC_VOLUME 					= 25;
		
		public const int SFX_FORMAT						= 1;

		public const int MENU_FONT_SIZE 				= 2;
		public const int HELP_FONT_SIZE 				= 2;
		
		public const int MENU_FONT_STYLE 				= 2;
		public const int HELP_FONT_STYLE 				= 2;
		
		public const int MENU_FONT_COLOUR				= 0xFFFFFF;
		public const int MENU_FONT_COLOUR_HILITE		= 0xF000F0;
		public const int MENU_FILL_COLOUR_HILITE		= 0xFF0000;
		
		public const int HELP_FONT_COLOUR				= 0xFFFFFF;
		
		public const int MENU_TITLE_Y					= 10;
		public const int MENU_START_Y 					= 250;
		
		public const int LEVEL_SELECT_DIGITS_Y			= 186;
		
		public const int MENU_GAP_Y					 	= 8;
		public const int HELP_GAP_Y 					= 4;
		
		public const int NUM_LEVEL_DIGITS 				= 2;
		
		public const int BORDER_COLOUR 					= 0x000000;
		
		public const int TITLE_FILL_COLOUR 				= 0x000000;
		public const int HELP_FILL_COLOUR 				= 0x000000;
		public const int CREDITS_FILL_COLOUR 			= 0x000000;
		
		public const int HISCORE_COLOUR 				= 0xF0F0F0;
		public const int HISCORE_COLOUR_HILITE 			= 0xFFFFFF;
		
		public const int SOFTKEY_SPRITE_START 			= 0;
		public const int SOFTKEY_SPRITE_PAUSE 			= 0;
		public const int SOFTKEY_SPRITE_OK 				= 0;
		public const int SOFTKEY_SPRITE_CANCEL 			= 0;
		
		public const int SOFTKEY_SPRITE_LEFT_X 			= 0;
		public const int SOFTKEY_SPRITE_RIGHT_X 		= 0;
		public const int SOFTKEY_SPRITE_Y 				= 0;
		public const int SOFTKEY_SPRITE_HEIGHT 			= 0;
		public const int SOFTKEY_SPRITE_WIDTH 			= 0;
		
		public const int NUM_HELP_PAGES 				= 2;
		public const int NUM_HIGHSCORES 				= 5;
		
		/// <summary>
		/// Both come to 25 * 8 = 200 frames.
		/// </summary>
		public const int NUM_HIGHSCORE_SCREEN_FRAMES 	= FPS * 8;
		public const int NUM_CREDITS_SCREEN_FRAMES		= FPS * 8;
		
		/// <summary>
		/// 25 * 3 = 75 frames.
		/// </summary>
		public const int NUM_INTRO_SCREEN_FRAMES 		= FPS * 3;
		
		//auto demo mode
		public const int NUM_MAIN_MENU_IDLE_FRAMES 		= FPS * 8;		
		
		//fade the main menu/title screen in
		public const int INTRO_SCREEN_FADE_PER_FRAME	= 4;
		
		//level screen
		public const int LEVEL_SCREEN_NUM_TVS 			= 5;
		
		/// <summary>
		/// The five x values pair by number with the five y values below, matching
		/// LEVEL_SCREEN_NUM_TVS. TVs 1 to 3 share y 100 and TVs 4 and 5 share y 265, with x 118 and
		/// 276 falling between the upper ones. Adding a TV means a new X and Y pair and raising the
		/// count.
		/// </summary>
		public const int LEVEL_SCREEN_TV_1_X 			= 46;
		public const int LEVEL_SCREEN_TV_2_X 			= 202;
		public const int LEVEL_SCREEN_TV_3_X 			= 356;
		public const int LEVEL_SCREEN_TV_4_X 			= 118;
		public const int LEVEL_SCREEN_TV_5_X 			= 276;

		public const int LEVEL_SCREEN_TV_1_Y 			= 100;
		public const int LEVEL_SCREEN_TV_2_Y 			= 100;
		public const int LEVEL_SCREEN_TV_3_Y 			= 100;
		public const int LEVEL_SCREEN_TV_4_Y 			= 265;
		public const int LEVEL_SCREEN_TV_5_Y 			= 265;
		
		public const int LEVEL_SCREEN_TV_SPRITE_WIDTH 	= 121;
		public const int LEVEL_SCREEN_TV_SPRITE_HEIGHT	= 110;
		
		public const int LEVEL_SCREEN_POINTER_OFFSET_X	= -50;
		public const int LEVEL_SCREEN_POINTER_OFFSET_Y	= 90;
		
		public const int LEVEL_SCREEN_STATIC_OCCURANCE 	= 100;
		
		public const int LEVEL_SCREEN_POINTER_FINGERDOWN_FRAMES = 12;
		
		public const int WIBBLE_TEXT_FRAMES				= 25;
		//////////////////////////////////////////////////////////////////////////////////////////////
		
		//Sin wave text table
		public const int SINE_WAVE_0 = 2;
		public const int SINE_WAVE_1 = 4;
		public const int SINE_WAVE_2 = 6;
		
		public const int SINE_WAVE_DELAY_FRAMES = 1;
		
		//////////////////////////////////////////////////////////////////////////////////////////////

		public const int FONT_SPRITE_WIDTH				= 32;
		public const int FONT_SPRITE_HEIGHT				= 32;
		public const int FONT_SPRITE_WIDTH_A			= 26;
		public const int FONT_SPRITE_WIDTH_B			= 27;
		public const int FONT_SPRITE_WIDTH_C			= 28;
		public const int FONT_SPRITE_WIDTH_D			= 28;
		public const int FONT_SPRITE_WIDTH_E 			= 26;
		public const int FONT_SPRITE_WIDTH_F			= 27;
		public const int FONT_SPRITE_WIDTH_G			= 27;
		public const int FONT_SPRITE_WIDTH_H			= 29;
		public const int FONT_SPRITE_WIDTH_I			= 17;
		public const int FONT_SPRITE_WIDTH_J			= 30;
		public const int FONT_SPRITE_WIDTH_K			= 26;
		public const int FONT_SPRITE_WIDTH_L			= 25;
		public const int FONT_SPRITE_WIDTH_M 			= 28;
		public const int FONT_SPRITE_WIDTH_N 			= 29;
		public const int FONT_SPRITE_WIDTH_O			= 29;
		public const int FONT_SPRITE_WIDTH_P 			= 24;
		public const int FONT_SPRITE_WIDTH_Q			= 26;
		public const int FONT_SPRITE_WIDTH_R 			= 29;
		public const int FONT_SPRITE_WIDTH_S			= 28;
		public const int FONT_SPRITE_WIDTH_T 			= 26;
		public const int FONT_SPRITE_WIDTH_U 			= 25;
		public const int FONT_SPRITE_WIDTH_V 			= 27;
		public const int FONT_SPRITE_WIDTH_W 			= 29;
		public const int FONT_SPRITE_WIDTH_X 			= 26;
		public const int FONT_SPRITE_WIDTH_Y 			= 27;
		public const int FONT_SPRITE_WIDTH_Z 			= 28;
		public const int FONT_SPRITE_WIDTH_DOT 			= 15;
		public const int FONT_SPRITE_WIDTH_DASH 		= 24;
		public const int FONT_SPRITE_WIDTH_EXCLAIM 		= 17;
		public const int FONT_SPRITE_WIDTH_QUESTION 	= 26;
		public const int FONT_SPRITE_WIDTH_SPACE		= 16;
		
		/// <summary>
		/// Digit cells are 22 wide, with digit widths from 14 for 1 up to 22 for 4, which fills the
		/// whole cell.
		/// </summary>
		public const int DIGIT_SPRITE_WIDTH				= 22;
		public const int DIGIT_SPRITE_HEIGHT			= 32;
		
		public const int DIGIT_WIDTH_0 					= 20;
		public const int DIGIT_WIDTH_1 					= 14;
		public const int DIGIT_WIDTH_2 					= 20;
		public const int DIGIT_WIDTH_3 					= 20;
		public const int DIGIT_WIDTH_4 					= 22;
		public const int DIGIT_WIDTH_5 					= 21;
		public const int DIGIT_WIDTH_6 					= 20;
		public const int DIGIT_WIDTH_7 					= 20;
		public const int DIGIT_WIDTH_8 					= 20;
		public const int DIGIT_WIDTH_9 					= 20;
		
		public const int LEVEL_DIGITS_X					= 32;
		public const int LEVEL_DIGITS_Y					= 9;
		
		////////////////////////////////////////////////////////////////////////////
		// Game preferences.
		////////////////////////////////////////////////////////////////////////////
		public const bool ENEMIES_CAN_ROAM 				= true;
		
		public const bool RESET_LEVEL_ON_DEATH			= true;
		
		public const int MAX_ENEMIES 					= 6;
		public const int MAX_CHESTS 					= 10;
		public const int MAX_SIRCOOLERS					= 5;
		
		public const int MAX_SPRITES 					= 30;
		
		//Evdenia
		public const int EVDENIA_WALK_SPEED				= 6;
		
		/// <summary>
		/// The same width as one map tile, MAP_TILE_WIDTH 48.
		/// </summary>
		public const int EVDENIA_SPRITE_WIDTH 			= 48;
		public const int EVDENIA_SPRITE_HEIGHT 			= 55;
		
		public const int EVDENIA_SPRITE_OFFSET_X		= 0;
		public const int EVDENIA_SPRITE_OFFSET_Y		= -8;

		public const int EVDENIA_SPRITE_UPDATE_TRIGGER_X= 0;
		public const int EVDENIA_SPRITE_UPDATE_TRIGGER_Y= 0;
		public const int EVDENIA_SPRITE_STAND_FRAME		= 0;
		
		public const int EVDENIA_DEATH_FRAMES 			= 20;
		
		public const int EVDENIA_TELEPORT_FRAMES		= 10;
		public const int EVDENIA_TELEPORT_SPRITE_WIDTH 	= 48;
		public const int EVDENIA_TELEPORT_SPRITE_HEIGHT = 74;
		public const int EVDENIA_TELEPORT_ANIM_DELAY 	= 3;
		
		public const int EVDENIA_COLLECT_SPRITE_WIDTH 	= 48;
		public const int EVDENIA_COLLECT_SPRITE_HEIGHT 	= 66;
		
		public const int EVDENIA_COLLECT_ANIM_DELAY 	= 2;
		
		public const int NUM_LIVES 					= 3;
		
		public const int NUM_PUSHPAUSEFRAMES = 4;
		public const int NUM_KEYDELAYFRAMES = 1;

		//enemies
		public const int ENEMY_WALK_SPEED 				= 2;
		
		public const int ENEMY_SPRITE_WIDTH				= 64;
		public const int ENEMY_SPRITE_HEIGHT			= 72;
		
		public const int ENEMY_SPRITE_OFFSET_X			= -8;
		public const int ENEMY_SPRITE_OFFSET_Y			= -20;
		
		public const int ENEMY_COLLISION_RADIUS			= 34;
		
		/// <summary>
		/// 25 + 25 / 2 = 25 + 12 = 37 frames, since integer division rounds the half second down.
		/// </summary>
		public const int ENEMY_EXPLODE_WOBBLE_FRAMES 	= FPS + (FPS / 2);
		
		public const int ENEMY_EXPLODE_X_MAX 			= 8;
		public const int ENEMY_EXPLODE_Y_MAX 			= 8;
		
		public const int ENEMY_SIGHT_X					= 5;
		public const int ENEMY_SIGHT_Y 					= 5;
		
		/// <summary>
		/// Evaluated left to right as (25 * 4) / 5 = 20 frames. The multiply has to come first,
		/// because 4 / 5 on its own is 0 in integer arithmetic.
		/// </summary>
		public const int ENEMY_RELEASED_PAUSE_FRAMES	= FPS * 4 / 5;
		public const int ENEMY_RELEASED_SFX_RND			= 5;
		
		//droid
		public const int DROID_SPRITE_WIDTH 			= 48;
		public const int DROID_SPRITE_HEIGHT			= 60;
		
		public const int DROID_SPRITE_OFFSET_X 			= 0;
		public const int DROID_SPRITE_OFFSET_Y 			= -12;
		
		public const int DROID_COLLISION_RADIUS			= 26;
		
		//sircool
		public const int SIRCOOLER_SPRITE_WIDTH			= 64;
		public const int SIRCOOLER_SPRITE_HEIGHT		= 64;
		
		/// <summary>
		/// Written as literals, so they must stay half of 64. SirCooler subtracts them from its
		/// centre to find the sprite corner. In paintExplode the height half bounds the loop, so
		/// rows 30 down to 1 and 33 up to 62 are copied one pixel high, each pushed i * gExplodeDY
		/// away from the middle.
		/// </summary>
		public const int SIRCOOLER_SPRITE_WIDTH_HALF	= 32;
		public const int SIRCOOLER_SPRITE_HEIGHT_HALF	= 32;
		
		/// <summary>
		/// SirCooler adds this once to lift the sprite 16 pixels above its centred position. In
		/// updateNormal it is added a second time when the SirCooler moved this call and findChest
		/// finds a chest at its map square, so it rises another 16 pixels in a hop. The shadow
		/// stays at the unlifted position.
		/// </summary>
		public const int SIRCOOLER_SPRITE_OFFSET_Y		= -16;
		
		/// <summary>
		/// SirCooler compares this on each axis separately, with a strict less-than against the
		/// distance from its centre to the player's sprite centre. The hit area is therefore a
		/// square 87 pixels across: a player 43 pixels off on both axes is hit, but 44 off on
		/// either axis is not.
		/// </summary>
		public const int SIRCOOLER_COLLISION_RADIUS		= 44;
		
		public const int SIRCOOLER_MOVE_SPEED_X			= 1;
		public const int SIRCOOLER_MOVE_SPEED_Y			= 1;
		/// <summary>
		/// updateNormal increments its timer and steps only when the timer exceeds this value, then
		/// resets it to 0. With 0 it steps on every call; with 2 it would step on every third call
		/// (the timer reaches 1, then 2, then 3 &gt; 2).
		/// </summary>
		public const int SIRCOOLER_MOVE_WAIT_FRAMES		= 0;

		public const int SIRCOOLER_SHADOW_SPRITE_WIDTH	= 44;
		public const int SIRCOOLER_SHADOW_SPRITE_HEIGHT	= 16;
		                                                
		public const int SIRCOOLER_SPRITE_CHEST_OFFSET_Y= -16;
		
		/// <summary>
		/// The shadow's corner is the sprite's unlifted top-left plus (10, 48). With the sprite
		/// corner at (88, 120) the shadow sits at (98, 168), so its top edge lines up with the
		/// SirCooler's centre y.
		/// </summary>
		public const int SIRCOOLER_SHADOW_SPRITE_OFFSET_X	= 10;
		public const int SIRCOOLER_SHADOW_SPRITE_OFFSET_Y	= 48;
		
		//chest
		public const int NUM_CHEST_SPRITE_FRAMES		= 6;
		public const int CHEST_ANIM_DELAY				= 2;
		public const int CHEST_OPEN_ANIM_DELAY			= 2;
		public const int CHEST_OPEN_DELAY				= 8;
		
		public const int CHEST_SPRITE_WIDTH 			= 48;
		public const int CHEST_SPRITE_HEIGHT 			= 58;
		
		public const int CHEST_SPRITE_OFFSET_X 			= 0;
		public const int CHEST_SPRITE_OFFSET_Y 			= -10;
		
		//babies
		public const int BABY_SPRITE_WIDTH 				= 32;
		public const int BABY_SPRITE_HEIGHT 			= 34;
		
		//baby type (different sounds and movements)
		public const int NUM_BABY_TYPES 				= 6;
		
		public const int MAX_BABY_COLLECT_SPEED 		= 4;
		
		public const int BABY_REVEAL_FRAME 				= 11;
		
		public const int BABY_ROTATE_ANGLE 				= 201; //should be odd
		public const int BABY_ROTATE_DIMINISH_RATE 		= 2;
		public const int BABY_ROTATE_DIMINISH_DELAY_FRAMES = 2; //how much to spin around a babys axis during collection
		
		public const int BABY_COLLECT_Y_OFFSET			= -33;
		
		//Sparkle-tactic
		public const int NUM_SPARKLE_FRAMES				= 5;
		public const int SPARKLE_SPRITE_WIDTH			= 32;
		public const int SPARKLE_SPRITE_HEIGHT			= 24;
		
		/// <summary>
		/// Derived, so they follow the sprite size: 32 / 2 = 16 and 24 / 2 = 12.
		/// </summary>
		public const int SPARKLE_SPRITE_WIDTH_HALF		= SPARKLE_SPRITE_WIDTH / 2;
		public const int SPARKLE_SPRITE_HEIGHT_HALF		= SPARKLE_SPRITE_HEIGHT / 2;
		

		//Map
		public const int MAP_WIDTH 						= 11;
		public const int MAP_HEIGHT 					= 10;
		
		/// <summary>
		/// Pixels map to tiles by integer division, as in getMapX. Any x from 96 to 143 gives
		/// column 2.
		/// </summary>
		public const int MAP_TILE_WIDTH					= 48;
		public const int MAP_TILE_HEIGHT				= 48;
		
		/// <summary>
		/// Literals that must stay half of 48. SirCooler adds them to place itself at a tile's
		/// centre and to find the tile its leading edge would enter.
		/// </summary>
		public const int MAP_TILE_WIDTH_HALF			= 24;
		public const int MAP_TILE_HEIGHT_HALF			= 24;
		
		/// <summary>
		/// Equal to the row length, so adding it to a row-by-row tile index lands one row lower in
		/// the same column.
		/// </summary>
		public const int LS_TILE_INC					= MAP_WIDTH;
		public const int LS_BARS_INC					= 4;
		
		/// <summary>
		/// Hole tiles are the twelve tile values from 16 to 27 inclusive, ending just below
		/// MAP_FIRST_BLOCKING_TILE at 28.
		/// </summary>
		public const int MAP_FIRST_HOLE_TILE			= 16;
		public const int MAP_LAST_HOLE_TILE				= 27;
		
		//chest holes
		public const int MAP_CHEST_HOLE_TILE_DELAY		= 3;
		public const int NUM_MAP_CHEST_HOLE_TILES		= 4;
		
		//this tile and everything above it is a blocking tile (tiles are imagined like
		//this: ## -+- --)
		public const int MAP_FIRST_BLOCKING_TILE		= 28;

		//Level (for loading in levels)
		public const int MAP_LEVEL_TILES				= 110;
		
		
		//load screen stuff
		public const int LOADING_BAR_HEIGHT 			= 25;
		public const int LOADING_BAR_COLOUR 			= 0x00CC00;
		
		/// <summary>
		/// With LOADING_BAR_HEIGHT 25, a bar at y 405 ends at y 430, inside the 480-pixel screen
		/// height.
		/// </summary>
		public const int LOADING_BAR_X 					= 150;
		public const int LOADING_BAR_Y 					= 405;

		public const bool USE_QUICK_AALINE				= true;
		
		//to improve performance, some games don't need to re-paint the GameTitle screens,
		//set this to false.
		public const bool PAINT_TITLE					= false;
		
		
		////////////////////////////////////////////////////////////////////////////
		//					       Optional Preferences								
		////////////////////////////////////////////////////////////////////////////

		public const bool OPT_LANG 						= false;
		
		public const bool OPT_MUSIC 					= true;
		public const bool OPT_MUSIC_ON 					= true;
		
		public const bool OPT_SFX 						= true;
		public const bool OPT_SFX_ON 					= true;
		
		public const bool OPT_VIBRATE 					= false;
		public const bool OPT_VIBRATE_ON 				= false;
		
		public const bool OPT_MUSIC_SFX_EXCLUSIVE 		= false;
		
		public const bool MENU_FONT_SHADOWS 			= false;
		public const bool HELP_FONT_SHADOWS 			= true;
		
		//Game state identifiers.
		
		//game hasn't finished loading.
		public const int SCREEN_LOAD 						= 0;
		
		//fake demo screen.
		public const int SCREEN_BUYME						= 1;

		//Title screen
		public const int SCREEN_TITLE 						= 2;
		
		//The main menu screen (with lots of stuff on it)
		public const int SCREEN_MAIN_MENU 					= 3;
		
		//The in-game pause screen.
		public const int SCREEN_PAUSE_MENU 					= 4;
		
		//Display quit confirmation.
		public const int SCREEN_QUIT_GAME 					= 5;
		
		//Game options menu.
		public const int SCREEN_OPTIONS_MENU 				= 6;
		
		//Credits.
		public const int SCREEN_CREDITS 					= 7;
		
		//Hi scores.
		public const int SCREEN_HIGHSCORE 					= 8;
		
		//Normal game play.
		public const int SCREEN_GAME 						= 9;
		
		//Level selection. (new)
		public const int SCREEN_SELECT_LEVEL 				= 10;
		
		//game completed
		public const int SCREEN_GAME_COMPLETE				= 11;
		
		//new screen between game play... (new)
		public const int SCREEN_INTRO 						= 12;
		
		//"How to play"...
		public const int SCREEN_HELP_FIRST 					= 13;
		
		//
		//Sound effect identifiers.
		//
		//Note that you must have the same sounds in the same order in all of your
		//"toneB.dat" files for all possible phone manufacturers you are targeting,
		//because these defines are used to index the right toneB.dat file for the
		//user's phone.
		//

		public const int SFX_TOTAL_SFX	= 35;
		
		/// <summary>
		/// Below every real sound id, which start at 256.
		/// </summary>
		public const int SFX_NOT_USED 				= -1;
		
		/// <summary>
		/// The ids step by one from 256 (SFX_LOAD) to 291 (SFX_ZCRATE), so subtracting 256 gives
		/// positions 0 to 35.
		/// </summary>
		public const int SFX_LOAD						= 256;
		public const int SFX_AAAHDAT					= 257;
		public const int SFX_BEEE						= 258;
		public const int SFX_EVDENIA					= 259;
		public const int SFX_BLOBIIIT					= 260;
		public const int SFX_BONUS						= 261;
		public const int SFX_BOO						= 262;
		public const int SFX_DOORTHROB					= 263;
		public const int SFX_EEEHOO						= 264;
		public const int SFX_GROAN1						= 265;
		public const int SFX_GROAN4						= 266;
		public const int SFX_GRUNT2						= 267;
		public const int SFX_GRUNT3						= 268;
		public const int SFX_HEEHEE						= 269;
		public const int SFX_HEEHEEEEE					= 270;
		public const int SFX_HEHEHA						= 271;
		/// <summary>
		/// SirCooler keeps these two in gaSFX_Explode. On the first explode frame it plays the one
		/// picked by random(Length).
		/// </summary>
		public const int SFX_LASERZAP1					= 272;
		public const int SFX_LASERZAP2					= 273;
		public const int SFX_NOOO						= 274;
		public const int SFX_NOOOOOO					= 275;
		public const int SFX_OHNO						= 276;
		public const int SFX_ROBO2						= 277;
		public const int SFX_ROBO4						= 278;
		public const int SFX_ROBO6						= 279;
		public const int SFX_ROBO7						= 280;
		public const int SFX_ROBO74						= 281;
		public const int SFX_ROBO75						= 282;
		public const int SFX_ROBO9						= 283;
		public const int SFX_SWEEP						= 284;
		public const int SFX_TEEEGA						= 285;
		public const int SFX_TRANSITION					= 286;
		public const int SFX_TV_STATIC					= 287;
		public const int SFX_WHEYHEY					= 288;
		public const int SFX_WIBBLE						= 289;			
		public const int SFX_YEEHOOO					= 290;
		public const int SFX_ZCRATE						= 291;
		
		public const string PATH						= "http://www.arcade-home.example/dash/dash.html";
	}
}
