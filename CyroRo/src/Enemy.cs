/*
 * Drives one map enemy. The constructor builds its sprite and picks size, collision radius and a
 * sound by sprite kind; the two wall-following types also get a start direction from the walls
 * around their tile. Each frame, update() calls updateNormal(), which first tests the player's
 * centre against the enemy's centre. Only when the enemy sits exactly on a tile boundary does it
 * call chooseDirection(), which moves gxTile/gyTile to the destination tile and picks the next one
 * by movement type; between boundaries the enemy keeps stepping. setState() swaps images, and a
 * hit plays a sound and costs a life.
 */
namespace CyroRo
{
  using System;
  using PlatformLib;
  
  public class
  Enemy
  {
    /// <summary>
    /// Movement types, passed as type and kept in gType. chooseDirection() switches on these. With
    /// any other value the constructor sets the enemy still, and chooseDirection() has no case for
    /// it, so it never moves.
    /// </summary>
    public const int	ENEMY_HOMING    = 1;
    public const int	ENEMY_VERTICAL  = 2;
    public const int	ENEMY_HORIZONTAL= 3;
    public const int	ENEMY_CLOCKWISE = 4;
    public const int	ENEMY_ANTICW    = 5;
    
    /// <summary>
    /// Sprite kinds, passed as spriteType. The constructor tests only for ENEMY_VERNIMB, so any
    /// other value gets the droid size, radius and sound set.
    /// </summary>
    public const int	ENEMY_VERNIMB   = 100;
    public const int	ENEMY_DROID     = 200;
    
    /// <summary>
    /// STATE_NORMAL is the only state in which update() moves the enemy or tests it against the
    /// player. STATE_DEAD hides the sprite and stops its frame animation.
    /// </summary>
    public const int	STATE_NORMAL    = 0;
    public const int	STATE_HIT_PLAYER= 1;
    public const int	STATE_DEAD      = 2;
    
    /// <summary>
    /// Directions are single-bit values with 0 for standing still, but every use compares them by
    /// equality; they are never combined.
    /// </summary>
    private const int	WALK_DIRECTION_STILL = 0;
    private const int   WALK_DIRECTION_LEFT  = 1;
    private const int   WALK_DIRECTION_RIGHT = 2;
    private const int   WALK_DIRECTION_UP    = 4;
    private const int   WALK_DIRECTION_DOWN  = 8;

    private int	        gState;
    private int         gType; 
    /// <summary>
    /// Pixel position before the kind's sprite offset is added. The enemy picks a new step only
    /// when both values are exact multiples of the tile size.
    /// </summary>
    private int	        gx;
    private int	        gy;
    /// <summary>
    /// The tile the current step started from. chooseDirection() sets it to the destination tile on
    /// arrival, before testing neighbours.
    /// </summary>
    private int	        gxTile;
    private int	        gyTile;
    /// <summary>
    /// The tile being walked to. While still it equals gxTile/gyTile; while walking it is one tile
    /// away in gDirection.
    /// </summary>
    private int	        gxDestTile;
    private int	        gyDestTile;
    private int	        gDirection;
    /// <summary>
    /// Frame order given only to Vernimb sprites. updateNormal() keeps a Vernimb from moving or
    /// hitting until the platform reports sprite frame 2 or later.
    /// </summary>
    private int[]       gaFrameSeq = {
                          0, 0, 1, 2, 3, 4
                        };
    private Platform	gPlatform;
    private Game	gGame;
    private Main	gMain;
    private object	gSprite;
    private object	gImgEnemyWalkDown;
    private object	gImgEnemyWalkLeft;
    private object	gImgEnemyWalkRight;
    private object	gImgEnemyWalkUp;
    /// <summary>
    /// One sound chosen at construction from the kind's list. It may be played while the enemy
    /// pauses before a move.
    /// </summary>
    private int	        gSFX;
    private int[]      gaSFX_Droid = {
                             Prefs.SFX_ROBO2,
                             Prefs.SFX_ROBO4,
                             Prefs.SFX_ROBO7,
                             Prefs.SFX_ROBO9,
                             Prefs.SFX_SWEEP
                         };
    /// <summary>
    /// Played when a droid hits the player. A Vernimb hit instead picks again from gaSFX_Vernimb.
    /// </summary>
    private int[]       gaSFX_DroidHit = {
                             Prefs.SFX_ROBO6,
                             Prefs.SFX_ROBO74,
                             Prefs.SFX_ROBO75
                         };
    private int[]       gaSFX_Vernimb = {
                             Prefs.SFX_GROAN1,
                             Prefs.SFX_GROAN4,
                             Prefs.SFX_GRUNT2,
                             Prefs.SFX_GRUNT3,
                             Prefs.SFX_TEEEGA
                         };
    /// <summary>
    /// One of these is picked at random when paintExplode() leaves its wobble phase.
    /// </summary>
    private int[]       gaSFX_Explode = {
                             Prefs.SFX_LASERZAP1,
                             Prefs.SFX_LASERZAP2
                         };
    private int	        gSpriteType;
    private int	        gSpriteWidth;
    private int	        gSpriteHeight;
    private int	        gSpriteOffsetX;
    private int	        gSpriteOffsetY;
    /// <summary>
    /// A player centre counts as a hit only when both the x and the y distance to the enemy's
    /// centre are strictly below this value. That makes a square test, not a circle.
    /// </summary>
    private int	        gCollisionRadius;
    /// <summary>
    /// Counts frames spent standing still before a move. It is reset to 0 when a pause ends and
    /// when a walk is blocked. The idle sound can only start while it is 0.
    /// </summary>
    private int         pauseTimer;
    /// <summary>
    /// Direction a wall-following enemy takes once its pause ends. As an int field it starts at 0,
    /// the value for still.
    /// </summary>
    private int         gNextDir;
    /// <summary>
    /// Number of wobble frames drawn so far by paintExplode().
    /// </summary>
    private int         gExplodeFrame;
    /// <summary>
    /// Vertical spread per row in the split phase of paintExplode(). It grows by 2 each call,
    /// starting from 0.
    /// </summary>
    private int         gExplodeDY;

    /// <summary>
    /// The tile coordinates are turned into pixels by multiplying by the tile size. The enemy
    /// therefore starts tile-aligned and reaches chooseDirection() on its first normal update.
    /// </summary>
    public 
    Enemy( Platform p, Game g, Main m, int spriteType, int type, int xTile, int yTile, 
           object imgDown, object imgLeft, object imgRight, object imgUp )
    {
      int offset;

      this.gPlatform = p;
      this.gGame = g;
      this.gMain = m;
      this.gSpriteType = spriteType;
      this.gType = type;
      this.gxTile = xTile;
      this.gyTile = yTile;
      // The destination starts equal to the current tile. The first chooseDirection() therefore
      // commits the same tile and chooses from there.
      this.gxDestTile = xTile;
      this.gyDestTile = yTile;
      this.gImgEnemyWalkDown = imgDown;
      this.gImgEnemyWalkLeft = imgLeft;
      this.gImgEnemyWalkRight = imgRight;
      this.gImgEnemyWalkUp = imgUp;

      // Vernimb is a 64 x 72
      if( spriteType == ENEMY_VERNIMB )
      {
        this.gSpriteWidth = Prefs.ENEMY_SPRITE_WIDTH;
        this.gSpriteHeight = Prefs.ENEMY_SPRITE_HEIGHT;
        this.gSpriteOffsetX = Prefs.ENEMY_SPRITE_OFFSET_X;
        this.gSpriteOffsetY = Prefs.ENEMY_SPRITE_OFFSET_Y;
        this.gCollisionRadius = Prefs.ENEMY_COLLISION_RADIUS;
      }
      else
      {
        this.gSpriteWidth = Prefs.DROID_SPRITE_WIDTH;
        this.gSpriteHeight = Prefs.DROID_SPRITE_HEIGHT;
        this.gSpriteOffsetX = Prefs.DROID_SPRITE_OFFSET_X;
        this.gSpriteOffsetY = Prefs.DROID_SPRITE_OFFSET_Y;
        this.gCollisionRadius = Prefs.DROID_COLLISION_RADIUS;
      }

      // The sprite starts on the walk-down image. setState(STATE_NORMAL) below sets that image
      // again and sets frame 0.
      this.gSprite = gPlatform.createSprite( imgDown, this.gSpriteWidth, this.gSpriteHeight );
      
      if( spriteType == ENEMY_VERNIMB )
      {
        this.gSFX = this.gaSFX_Vernimb[gPlatform.random(this.gaSFX_Vernimb.Length)];
        
        // Droids are given no frame sequence and keep the platform's default frame order.
        gPlatform.setSpriteFrameSequence( this.gSprite, this.gaFrameSeq );
      }
      else
        this.gSFX = this.gaSFX_Droid[gPlatform.random(this.gaSFX_Droid.Length)];

      // This call must come after createSprite, because setState changes the sprite's image and
      // frame.
      this.setState( STATE_NORMAL );
      this.setSpriteXY( xTile * Prefs.MAP_TILE_WIDTH, yTile * Prefs.MAP_TILE_HEIGHT );

      // Row-major map index: offset = y * MAP_WIDTH + x, so ±1 is the tile left or right and
      // ±MAP_WIDTH the tile above or below. For example, with MAP_WIDTH 20, tile (3, 2) is 43 and
      // the tile above it is 23.
      offset = this.gyTile * Prefs.MAP_WIDTH + this.gxTile;

      switch( type )
      {
        // Neighbours are tested in the order left, up, right. The first one that checkTile rejects
        // decides the direction; if all pass, the enemy goes LEFT. Left rejected gives UP. Left
        // open and up rejected gives RIGHT. Left and up open with right rejected gives UP.
        case ENEMY_CLOCKWISE:
          if( !this.gMain.checkTile(offset - 1) )
            this.gDirection = WALK_DIRECTION_UP;
          else if( !this.gMain.checkTile(offset - Prefs.MAP_WIDTH) )
            this.gDirection = WALK_DIRECTION_RIGHT;
          else if( !this.gMain.checkTile(offset + 1) )
            this.gDirection = WALK_DIRECTION_UP;
          else
            this.gDirection = WALK_DIRECTION_LEFT;
          break;

        // Neighbours are tested in the order right, below, left. Right rejected gives UP. Right
        // open and below rejected gives LEFT. Right and below open with left rejected gives DOWN.
        // If all pass, the enemy goes RIGHT.
        case ENEMY_ANTICW:
          if( !this.gMain.checkTile(offset + 1) )
            this.gDirection = WALK_DIRECTION_UP;
          else if( !this.gMain.checkTile(offset + Prefs.MAP_WIDTH) )
            this.gDirection = WALK_DIRECTION_LEFT;
          else if( !this.gMain.checkTile(offset - 1) )
            this.gDirection = WALK_DIRECTION_DOWN;
          else
            this.gDirection = WALK_DIRECTION_RIGHT;
          break;

        // Homing and patrol enemies start still, so their first chooseDirection() runs the pause
        // count before any step.
        default:
          this.gDirection = WALK_DIRECTION_STILL;
          break;
      }
    }

    /// <summary>
    /// Records the state and sets the matching sprite look. Each STATE_HIT_PLAYER call plays a hit
    /// sound and calls loseLife() once. checkCollision() enters it only from STATE_NORMAL, so one
    /// touch costs one life. The hit image follows gDirection; a still enemy (direction 0) keeps
    /// whatever image it had.
    /// </summary>
    public void
    setState( int state )
    {
      this.gState = state;

      switch( state )
      {
        case STATE_NORMAL:
          this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkDown, this.gSpriteWidth, this.gSpriteHeight );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          break;

        case STATE_HIT_PLAYER:
          switch( this.gDirection )
          {
            case WALK_DIRECTION_LEFT:
              this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkLeft, this.gSpriteWidth, this.gSpriteHeight );
              break;

            case WALK_DIRECTION_RIGHT:
              this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkRight, this.gSpriteWidth, this.gSpriteHeight );
              break;

            case WALK_DIRECTION_UP:
              this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkUp, this.gSpriteWidth, this.gSpriteHeight );
              break;

            case WALK_DIRECTION_DOWN:
              this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkDown, this.gSpriteWidth, this.gSpriteHeight );
              break;
          }
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          if( this.gSpriteType == ENEMY_DROID )
          {
            this.gGame.playSound( this.gaSFX_DroidHit[gPlatform.random(this.gaSFX_DroidHit.Length)] );
          }
          else
          {
            this.gGame.playSound( this.gaSFX_Vernimb[gPlatform.random(this.gaSFX_Vernimb.Length)] );
          }
          this.gGame.loseLife();
          break;

        case STATE_DEAD:
          this.gPlatform.setSpriteVisible( this.gSprite, false );
          this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkDown, this.gSpriteWidth, this.gSpriteHeight );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          // Only the position fields are zeroed. The sprite is hidden rather than moved.
          this.gx = this.gy = 0;
          break;
      }
    }

    public int
    getState()
    {
      return this.gState;
    }

    public object
    getSprite()
    {
      return this.gSprite;
    }

    /// <summary>
    /// gx/gy keep map pixel space; only the drawn position adds the kind's sprite offset.
    /// </summary>
    public void
    setSpriteXY( int x, int y )
    {
      this.gx = x;
      this.gy = y;
      this.gPlatform.setSpritePosition( this.gSprite, this.gSpriteOffsetX + this.gx, this.gSpriteOffsetY + this.gy );
    }

    public int
    getMapX()
    {
      return this.gxTile;
    }

    public int
    getMapY()
    {
      return this.gyTile;
    }

    public int
    getDestMapX()
    {
      return this.gxDestTile;
    }

    public int
    getDestMapY()
    {
      return this.gyDestTile;
    }

    /// <summary>
    /// Returns false without testing when the enemy is not in STATE_NORMAL or the player is
    /// invincible. For example, with radius 16, enemy centre (100, 60) and player centre (110, 70):
    /// both distances are 10 &lt; 16, so it is a hit. At (116, 60) the x distance equals 16, so it
    /// misses. A hit also switches state, which plays the sound and takes the life.
    /// </summary>
    private Boolean
    checkCollision( int playerTileX, int playerTileY )
    {
      Boolean	bResult = false;
      int	    Dx;
      int	    Dy;
      int       EvdeniaX;
      int       EvdeniaY;

      if( (this.gState == STATE_NORMAL) && (this.gMain.gEvdenia.isInvincible() == false) )
      {
        // Shifting right by 1 halves the size, giving the centre as top-left plus offset plus half
        // the width or height.
        Dx = this.gx + this.gSpriteOffsetX + (this.gSpriteWidth >> 1);
        Dy = this.gy + this.gSpriteOffsetY + (this.gSpriteHeight >> 1);
        EvdeniaX = this.gMain.gEvdenia.getSpriteCentreX();
        EvdeniaY = this.gMain.gEvdenia.getSpriteCentreY();

        if( gPlatform.abs(Dx - EvdeniaX) < this.gCollisionRadius &&
            gPlatform.abs(Dy - EvdeniaY) < this.gCollisionRadius )
        {
          this.setState( STATE_HIT_PLAYER );
          bResult = true;
        }
      }

      return bResult;
    }

    /// <summary>
    /// Runs only when the enemy is exactly on a tile. It commits the destination as the current
    /// tile, sets gDirection by movement type, and then moves the destination one tile that way. A
    /// neighbour counts as open only when checkTile passes and both findChest and findEnemy return
    /// null for it.
    /// </summary>
    private void
    chooseDirection()
    {
      int offset;
      int playerTileX;
      int playerTileY;
      
      playerTileX = gMain.gEvdenia.getMapX();
      playerTileY = gMain.gEvdenia.getMapY();

      gxTile = this.gxDestTile;
      gyTile = this.gyDestTile;
      offset = this.gyTile * Prefs.MAP_WIDTH + this.gxTile;


      switch ( this.gType )
      {
        // Homing. While still, the enemy counts pause frames until ENEMY_RELEASED_PAUSE_FRAMES. It
        // then tries a horizontal step toward the player, followed by a vertical one. A vertical
        // choice overwrites a horizontal one, so when both axes differ and both tiles are open it
        // moves vertically. If neither is open it stays still, and the pause starts again from 0
        // on the next call.
        case ENEMY_HOMING:
          if( this.gDirection == WALK_DIRECTION_STILL )
          {
            // The idle sound is left to chance and tried only on the first frame of each pause.
            if( this.pauseTimer == 0 && gPlatform.random(Prefs.ENEMY_RELEASED_SFX_RND) == 1 )
            {
              this.gGame.playSound( this.gSFX );
            }

            if( ++this.pauseTimer < Prefs.ENEMY_RELEASED_PAUSE_FRAMES )
              break;
          }

          // A homing enemy that is already walking skips the pause and picks again on every tile.
          this.pauseTimer = 0;
          this.gDirection = WALK_DIRECTION_STILL;

          if( playerTileX < this.gxTile )
          {
            // Left
            if( gMain.checkTile( offset - 1 ) &&
                gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
            {
              this.gDirection = WALK_DIRECTION_LEFT;
            }
          }
          else if( playerTileX > this.gxTile )
          {
            // Right
            if( gMain.checkTile( offset + 1 ) &&
                gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
            {
              this.gDirection = WALK_DIRECTION_RIGHT;
            }
          }

          if( playerTileY < this.gyTile )
          {
            // UP
            if( gMain.checkTile( offset - Prefs.MAP_WIDTH ) &&
                gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
            {
              this.gDirection = WALK_DIRECTION_UP;
            }
          }
          else if( playerTileY > this.gyTile )
          {
            // Down
            if( gMain.checkTile( offset + Prefs.MAP_WIDTH ) &&
                gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
            {
              this.gDirection = WALK_DIRECTION_DOWN;
            }
          }
          break;

        // Patrols keep walking while the next tile in their direction is open, and stop with the
        // timer reset when it is blocked. After the pause, horizontal patrols try right then left,
        // and vertical ones try down then up. A patrol blocked going right or down therefore turns
        // back, unless the way ahead has cleared.
        case ENEMY_VERTICAL:
        case ENEMY_HORIZONTAL:
          switch( this.gDirection )
          {
            case WALK_DIRECTION_STILL:
              if( this.pauseTimer == 0 && gPlatform.random(Prefs.ENEMY_RELEASED_SFX_RND) == 1 )
              {
                this.gGame.playSound( this.gSFX );
              }

              // This test uses ==, so it relies on the timer restarting at 0 on every stop. If
              // neither way is open here, the timer is already 0 and the next call begins a new
              // pause.
              if( ++this.pauseTimer == Prefs.ENEMY_RELEASED_PAUSE_FRAMES )
              {
                this.pauseTimer = 0;
                switch( this.gType )
                {
                  case ENEMY_HORIZONTAL:
                    // Check left/right
                    if( gMain.checkTile(offset + 1) &&
                        gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                        gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
                    {
                      this.gDirection = WALK_DIRECTION_RIGHT;
                    }
                    else if( gMain.checkTile(offset - 1) &&
                             gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                             gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
                    {
                      this.gDirection = WALK_DIRECTION_LEFT;
                    }
                    break;

                  case ENEMY_VERTICAL:
                    //Check up/down
                    if( gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                        gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                        gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
                    {
                      this.gDirection = WALK_DIRECTION_DOWN;
                    }
                    else if( gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                             gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                             gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
                    {
                      this.gDirection = WALK_DIRECTION_UP;
                    }
                    break;
                }
              }
              break;

            case WALK_DIRECTION_LEFT:
              if( !(gMain.checkTile(offset - 1) &&
                    gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                    gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null) )
              {
                this.gDirection = WALK_DIRECTION_STILL;
                this.pauseTimer = 0;
              }
              break;
            case WALK_DIRECTION_RIGHT:
              if( !(gMain.checkTile(offset + 1) &&
                    gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                    gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null) )
              {
                this.gDirection = WALK_DIRECTION_STILL;
                this.pauseTimer = 0;
              }
              break;
            case WALK_DIRECTION_UP:
              if( !(gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                    gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                    gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null) )
              {
                this.gDirection = WALK_DIRECTION_STILL;
                this.pauseTimer = 0;
              }
              break;
            case WALK_DIRECTION_DOWN:
              if( !(gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                    gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                    gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null) )
              {
                this.gDirection = WALK_DIRECTION_STILL;
                this.pauseTimer = 0;
              }
              break;
          }
          break;

        // Wall follower. A blocked forward step turns it: left goes up, right goes down, up goes
        // right, down goes left. If that tile is also shut, the enemy pauses and stores the
        // reverse direction in gNextDir. For example, walking LEFT with left shut and up open
        // gives UP. With both shut it pauses, then tries RIGHT.
        case ENEMY_CLOCKWISE:
          if( this.gDirection == WALK_DIRECTION_STILL )
          {
            if( this.pauseTimer == 0 && gPlatform.random(Prefs.ENEMY_RELEASED_SFX_RND) == 1 )
            {
              this.gGame.playSound( this.gSFX );
            }

            if( ++this.pauseTimer == Prefs.ENEMY_RELEASED_PAUSE_FRAMES )
            {
              this.pauseTimer = 0;
              // The resumed direction goes straight through the switch below, so it is tested at
              // once. If it is blocked, another pause begins and the reverse of it is stored.
              this.gDirection = this.gNextDir;
            }
            else
              break;
          }

          switch( this.gDirection )
          {
            case WALK_DIRECTION_LEFT:
              if( gMain.checkTile(offset - 1) &&
                  gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                  gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_LEFT;
              }
              else if( gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                       gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                       gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
              {
                this.gDirection = WALK_DIRECTION_UP;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_RIGHT;
              }
              break;

            case WALK_DIRECTION_RIGHT:
              if( gMain.checkTile(offset + 1) &&
                  gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                  gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_RIGHT;
              }
              else if( gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                       gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                       gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
              {
                this.gDirection = WALK_DIRECTION_DOWN;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_LEFT;
              }
              break;

            case WALK_DIRECTION_UP:
              if( gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                  gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                  gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
              {
                this.gDirection = WALK_DIRECTION_UP;
              }
              else if( gMain.checkTile(offset + 1) &&
                       gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                       gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_RIGHT;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_DOWN;
              }
              break;

            case WALK_DIRECTION_DOWN:
              if( gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                  gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                  gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
              {
                this.gDirection = WALK_DIRECTION_DOWN;
              }
              else if( gMain.checkTile(offset - 1) &&
                       gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                       gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_LEFT;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_UP;
              }
              break;
          }
          break;
        // Same scheme as ENEMY_CLOCKWISE, but the turns go the other way: left goes down, right
        // goes up, up goes left, down goes right. A double block again pauses and stores the
        // reverse direction.
        case ENEMY_ANTICW:
          if( this.gDirection == WALK_DIRECTION_STILL )
          {
            if( this.pauseTimer == 0 && gPlatform.random(Prefs.ENEMY_RELEASED_SFX_RND) == 1 )
            {
              this.gGame.playSound( this.gSFX );
            }

            if( ++this.pauseTimer == Prefs.ENEMY_RELEASED_PAUSE_FRAMES )
            {
              this.pauseTimer = 0;
              this.gDirection = this.gNextDir;
            }
            else
              break;
          }

          switch( this.gDirection )
          {
            case WALK_DIRECTION_LEFT:
              if( gMain.checkTile(offset - 1) &&
                  gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                  gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_LEFT;
              }
              else if( gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                       gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                       gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
              {
                this.gDirection = WALK_DIRECTION_DOWN;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_RIGHT;
              }
              break;

            case WALK_DIRECTION_RIGHT:
              if( gMain.checkTile(offset + 1) &&
                  gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                  gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_RIGHT;
              }
              else if( gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                       gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                       gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
              {
                this.gDirection = WALK_DIRECTION_UP;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_LEFT;
              }
              break;

            case WALK_DIRECTION_UP:
              if( gMain.checkTile(offset - Prefs.MAP_WIDTH) &&
                  gMain.findChest(this.gxTile, this.gyTile - 1) == null &&
                  gMain.findEnemy(this, this.gxTile, this.gyTile - 1) == null )
              {
                this.gDirection = WALK_DIRECTION_UP;
              }
              else if( gMain.checkTile(offset - 1) &&
                       gMain.findChest(this.gxTile - 1, this.gyTile) == null &&
                       gMain.findEnemy(this, this.gxTile - 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_LEFT;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_DOWN;
              }
              break;

            case WALK_DIRECTION_DOWN:
              if( gMain.checkTile(offset + Prefs.MAP_WIDTH) &&
                  gMain.findChest(this.gxTile, this.gyTile + 1) == null &&
                  gMain.findEnemy(this, this.gxTile, this.gyTile + 1) == null )
              {
                this.gDirection = WALK_DIRECTION_DOWN;
              }
              else if( gMain.checkTile(offset + 1) &&
                       gMain.findChest(this.gxTile + 1, this.gyTile) == null &&
                       gMain.findEnemy(this, this.gxTile + 1, this.gyTile) == null )
              {
                this.gDirection = WALK_DIRECTION_RIGHT;
              }
              else
              {
                this.pauseTimer = 0;
                this.gDirection = WALK_DIRECTION_STILL;
                this.gNextDir = WALK_DIRECTION_UP;
              }
              break;
          }
          break;
      }

      // Advances the destination one tile; a still enemy keeps it equal to the current tile.
      // updateNormal() steps by ENEMY_WALK_SPEED, which must divide the tile width and height.
      // Otherwise gx/gy never land on a tile multiple again and this method stops being reached.
      switch( this.gDirection )
      {
        case WALK_DIRECTION_LEFT:
          this.gxDestTile--;
          break;

        case WALK_DIRECTION_RIGHT:
          this.gxDestTile++;
          break;

        case WALK_DIRECTION_UP:
          this.gyDestTile--;
          break;

        case WALK_DIRECTION_DOWN:
          this.gyDestTile++;
          break;
      }
    }

    public void
    paint()
    {
    }

    /// <summary>
    /// Draws the death effect straight from the walk-down image, one call per frame. For the first
    /// ENEMY_EXPLODE_WOBBLE_FRAMES calls it draws the image at a random jitter around the sprite.
    /// After that it draws the image row by row outward from the middle, each row pushed from the
    /// centre by i * gExplodeDY, so the picture stretches apart a little more on each call.
    /// </summary>
    public void
    paintExplode()
    {
      int x;
      int y;
      int midy;

      // The sprite's drawn position, which already includes the kind's sprite offset.
      x = this.gPlatform.getSpriteX(this.gSprite);
      y = this.gPlatform.getSpriteY(this.gSprite);

      // gExplodeFrame is 0 only on the first call, so the wobble sound plays once.
      if( this.gExplodeFrame == 0 )
      {
        this.gGame.playSound( Prefs.SFX_WIBBLE );
      }

      if( this.gExplodeFrame < Prefs.ENEMY_EXPLODE_WOBBLE_FRAMES )
      {
        this.gPlatform.drawRegion( gImgEnemyWalkDown, 0, 0, this.gSpriteWidth, this.gSpriteHeight, 0, 
                                   x - 4 + gPlatform.random(Prefs.ENEMY_EXPLODE_X_MAX), y - 4 + gPlatform.random(Prefs.ENEMY_EXPLODE_Y_MAX) );
        this.gExplodeFrame++;
      }
      else
      {
        midy = this.gSpriteHeight / 2;

        // gExplodeDY is 0 only on the first split-phase call, so one explode sound plays.
        if( this.gExplodeDY == 0 )
        {
          this.gGame.playSound( this.gaSFX_Explode[gPlatform.random(this.gaSFX_Explode.Length)] );
        }

        // Starts at i = 2. For a height of 72 (midy 36), upper source rows 34 down to 1 and lower
        // rows 37 up to 70 are drawn; rows 0, 35, 36 and 71 are left out.
        for( int i=2; i<midy; i++ )
        {
          int dy;

          // For example, i = 10 with gExplodeDY 4 draws the upper row 40 px above y and the lower
          // row 39 px below it.
          dy = i * this.gExplodeDY;
          this.gPlatform.drawRegion( gImgEnemyWalkDown, 0, midy - i, this.gSpriteWidth, 1, 0, x, y - dy );
          this.gPlatform.drawRegion( gImgEnemyWalkDown, 0, midy + i - 1, this.gSpriteWidth, 1, 0, x, y + dy - 1 );
        }

        this.gExplodeDY += 2;
      }
    }

    /// <summary>
    /// Does nothing while dead, and for a Vernimb until its sprite reaches frame 2. A hit returns
    /// before moving, so the enemy stays where it touched the player. Otherwise it chooses a
    /// direction on a tile boundary, sets the facing image, and steps ENEMY_WALK_SPEED pixels.
    /// </summary>
    private void
    updateNormal()
    {
      int playerTileX;
      int playerTileY;

      playerTileX = gMain.gEvdenia.getMapX();
      playerTileY = gMain.gEvdenia.getMapY();

      if( this.gState != STATE_DEAD )
      {
        if( this.gSpriteType != ENEMY_VERNIMB || gPlatform.getSpriteFrame(this.gSprite) >= 2 )
        {
          if( checkCollision( playerTileX, playerTileY ) == false )
          {
            if( (this.gx % Prefs.MAP_TILE_WIDTH) == 0 && (this.gy % Prefs.MAP_TILE_HEIGHT) == 0)
            {
              this.chooseDirection();
            }

            if( this.gState == STATE_NORMAL )
            {
              switch( this.gDirection )
              {
                case WALK_DIRECTION_STILL:
                default:
                  this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkDown, this.gSpriteWidth, this.gSpriteHeight );
                  break;
                case WALK_DIRECTION_LEFT:
                  this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkLeft, this.gSpriteWidth, this.gSpriteHeight );
                  this.gx -= Prefs.ENEMY_WALK_SPEED;
                  break;

                case WALK_DIRECTION_RIGHT:
                  this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkRight, this.gSpriteWidth, this.gSpriteHeight );
                  this.gx += Prefs.ENEMY_WALK_SPEED;
                  break;

                case WALK_DIRECTION_UP:
                  this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkUp, this.gSpriteWidth, this.gSpriteHeight );
                  this.gy -= Prefs.ENEMY_WALK_SPEED;
                  break;

                case WALK_DIRECTION_DOWN:
                  this.gPlatform.setSpriteImage( this.gSprite, this.gImgEnemyWalkDown, this.gSpriteWidth, this.gSpriteHeight );
                  this.gy += Prefs.ENEMY_WALK_SPEED;
                  break;
              }
            }
            // The sprite is repositioned even while still, using the same offset rule as
            // setSpriteXY().
            this.gPlatform.setSpritePosition( this.gSprite, this.gSpriteOffsetX + this.gx, this.gSpriteOffsetY + this.gy );
          }
        }
      }
    }

    /// <summary>
    /// A hit enemy neither moves nor tests again but keeps animating; a dead one also stops its
    /// frames.
    /// </summary>
    public void
    update()
    {
      switch(this.gState)
      {
        case STATE_NORMAL:
          this.updateNormal();
          break;

        case STATE_HIT_PLAYER:
          break;
      }

      if( this.gState != STATE_DEAD )
      {
        this.gPlatform.nextSpriteFrame( this.gSprite );
      }
    }
  }
}
