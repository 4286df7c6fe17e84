namespace CyroRo
{
	/// <summary>
	/// The names Main reads its map sizes, display sizes and level object codes by. Sizes stand
	/// in Prefs and Enemy under their own names; the object codes are the object bytes of the
	/// level file, with 0 an empty cell.
	/// </summary>
	public class CONST
	{
		public const int TILE_WIDTH						= Prefs.MAP_TILE_WIDTH;
		public const int TILE_HEIGHT					= Prefs.MAP_TILE_HEIGHT;
		public const int WIDTH_CELLS					= Prefs.MAP_WIDTH;
		public const int HEIGHT_CELLS					= Prefs.MAP_HEIGHT;
		public const int LEVEL_LENGTH					= Prefs.MAP_LEVEL_TILES;
		public const int TILE_SPEED						= Prefs.LS_BARS_INC;

		public const int DISPLAY_CENTRE_X				= Prefs.SCREEN_WIDTH_HALF;
		public const int GAME_HEIGHT					= Prefs.SCREEN_HEIGHT;

		public const int ENEMY_VERNIMB					= Enemy.ENEMY_VERNIMB;
		public const int ENEMY_DROID					= Enemy.ENEMY_DROID;

		//level object codes
		public const int EVDENIA						= 1;
		public const int CHEST							= 2;
		public const int VERNIMB1						= 3;
		public const int VERNIMB2						= 4;
		public const int VERNIMB3						= 5;
		public const int SIRCOOLER						= 6;
		public const int VERNIMB1_HAT					= 7;
		public const int VERNIMB2_HAT					= 8;
		public const int DROID							= 9;
		public const int DROID2							= 10;
		public const int DROID3							= 11;
		public const int DROID_BOX						= 12;
		public const int BOX_DROID						= 13;
	}
}
