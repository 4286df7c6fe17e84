/*
 * Controls the player sprite on the tile map: teleporting in, walking one tile at a time from the
 * arrow keys, pushing chests, and the collect, teleport-out and death animations. update() runs
 * once per frame. Only when the sprite is tile-aligned and in no special state does it wait out
 * gPause, commit any pushed chest, ask Main whether the level is complete, and read keys in
 * processButtons(). A walk then moves the player, and any held chest, by EVDENIA_WALK_SPEED per
 * frame until the next boundary. The timer set by setInvincible() blinks the sprite, and enemies
 * read it before hitting.
 */
namespace CyroRo
{
  using System;
  using PlatformLib;

  public class
  Evdenia
  {
    /// <summary>
    /// Asking for a walk in a direction other than gDirection only turns the player. The state
    /// stays STATE_STANDING with a one-frame pause, so a first press in a new direction does not
    /// move.
    /// </summary>
    public const int	STATE_STANDING      = 0;
    public const int	STATE_WALK_LEFT     = 1;
    public const int	STATE_WALK_RIGHT    = 2;
    public const int	STATE_WALK_UP       = 3;
    public const int	STATE_WALK_DOWN     = 4;
    public const int    STATE_DEAD          = 9;
    public const int    STATE_TELEPORT_IN   = 10;
    public const int    STATE_TELEPORT_OUT  = 11;
    public const int    STATE_COLLECT       = 12;
    
    /// <summary>
    /// Facing direction, kept apart from the state so that standing and turning know which image to
    /// show.
    /// </summary>
    public const int	DIRECTION_LEFT  = 0;
    public const int	DIRECTION_RIGHT = 1;
    public const int	DIRECTION_UP    = 2;
    public const int	DIRECTION_DOWN  = 3;
    
    private int[]       gaSFX_Death = {
                              Prefs.SFX_OHNO,
                              Prefs.SFX_NOOO,
                              Prefs.SFX_NOOOOOO
                          };
    /// <summary>
    /// Frame order used only while standing. Teleport-out, collect and death set it to null.
    /// </summary>
    private int[]       gaAnimSeq       = {2, 0, 1, 0, 2, 3, 4, 3, 2};
    private Platform	gPlatform;
    private Game	gGame;
    private Main	gMain;
    private object	gSprite;
    /// <summary>
    /// The chest pushed during the current one-tile move. processButtons() sets it, and update()
    /// clears it at the next boundary.
    /// </summary>
    private Chest       gChest;
    private int	        gState;
    private int	        gDirection;
    /// <summary>
    /// Invincibility frames left; isInvincible() is true while it is above 0.
    /// </summary>
    private int         gTimer;
    /// <summary>
    /// Aligned frames to wait before reading input again. It is 1 after a turn, and
    /// NUM_PUSHPAUSEFRAMES at start and after starting a push.
    /// </summary>
    private int         gPause;
    private bool        gbDemoMode;
    private int	        gx;
    private int	        gy;
    /// <summary>
    /// Incremented on every aligned frame with a key down, even when the step is then blocked.
    /// </summary>
    private int         gnMoves;
    private int         gAnimTimer;


    /// <summary>
    /// STATE_TELEPORT_IN has no case in setState, so it can be set before the sprite exists. The
    /// teleport sprite's y is shifted so its bottom edge matches the walking sprite's. update()
    /// removes the shift when the teleport-in animation ends.
    /// </summary>
    public
    Evdenia( Platform p, Game g, Main m, Boolean bDemoMode, int mapX, int mapY )
    {
      this.gPlatform = p;
      this.gGame = g;
      this.gMain = m;
      this.gbDemoMode = bDemoMode;
      this.gChest = null;
      this.gDirection = DIRECTION_DOWN;
      this.gTimer = 0;
      this.gPause = Prefs.NUM_PUSHPAUSEFRAMES;
      this.gnMoves = 0;

      this.setState( STATE_TELEPORT_IN );

      this.gSprite = gPlatform.createSprite( this.gMain.gImgEvdeniaTeleport, Prefs.EVDENIA_TELEPORT_SPRITE_WIDTH, Prefs.EVDENIA_TELEPORT_SPRITE_HEIGHT );
      // Teleport-in steps frames backwards; update() keeps calling prevSpriteFrame until the end
      // frame.
      gPlatform.prevSpriteFrame( this.gSprite );
      this.setMapXY( mapX, mapY );
      this.setSpriteXY( this.gx, this.gy + Prefs.EVDENIA_SPRITE_HEIGHT - Prefs.EVDENIA_TELEPORT_SPRITE_HEIGHT );
      gAnimTimer = 0;
    }

    public int
    getState()
    {
      return this.gState;
    }

    public void
    setState( int state )
    {
      this.gState = state;

      switch( state )
      {
        case STATE_TELEPORT_OUT:
          this.gGame.playSound( Prefs.SFX_BONUS );
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaTeleport, Prefs.EVDENIA_TELEPORT_SPRITE_WIDTH, Prefs.EVDENIA_TELEPORT_SPRITE_HEIGHT );
          gPlatform.setSpriteFrameSequence( this.gSprite, null );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          // Uses the collect height because, when entered after STATE_COLLECT, gy already holds
          // the collect offset. For example, base y 100 with heights walk 48, collect 64 and
          // teleport 80 gives y 84 in collect and 68 here. All three sprites end at 148.
          this.setSpriteXY( this.gx, this.gy + Prefs.EVDENIA_COLLECT_SPRITE_HEIGHT - Prefs.EVDENIA_TELEPORT_SPRITE_HEIGHT );
          gAnimTimer = 0;
          gPause = 1;
          gDirection = DIRECTION_DOWN;
          break;

        case STATE_COLLECT:
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaCollect, Prefs.EVDENIA_COLLECT_SPRITE_WIDTH, Prefs.EVDENIA_COLLECT_SPRITE_HEIGHT );
          // Bottom-aligns the collect image with the walking image by raising it by the height
          // difference.
          this.setSpriteXY( this.gx, this.gy + Prefs.EVDENIA_SPRITE_HEIGHT - Prefs.EVDENIA_COLLECT_SPRITE_HEIGHT );
          gPlatform.setSpriteFrameSequence( this.gSprite, null );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          gAnimTimer = 0;
          break;

        case STATE_STANDING:
          switch( this.gDirection )
          {
            case DIRECTION_UP:
              this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkUp, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
              break;
            case DIRECTION_DOWN:
              this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkDown, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
              break;
            case DIRECTION_LEFT:
              this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkLeft, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
              break;
            case DIRECTION_RIGHT:
              this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkRight, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
              break;
          }
          this.gPlatform.setSpriteFrameSequence( this.gSprite, this.gaAnimSeq );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          break;

        // In a new direction this only turns the player and keeps it standing. In the same
        // direction it shows the walk image and plays the push sound if a chest is held.
        case STATE_WALK_LEFT:
          if( this.gDirection != DIRECTION_LEFT )
          {
            this.gDirection = DIRECTION_LEFT;
            this.gState = STATE_STANDING;
            this.gPause = 1;
          }
          else
          {
            this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkLeft, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
            this.gPlatform.setSpriteFrame( this.gSprite, 0 );
            if( this.gChest != null )
            {
              this.gGame.playSound( Prefs.SFX_ZCRATE );
            }
          }
          break;

        case STATE_WALK_RIGHT:
          if( this.gDirection != DIRECTION_RIGHT )
          {
            this.gDirection = DIRECTION_RIGHT;
            this.gState = STATE_STANDING;
            this.gPause = 1;
          }
          else
          {
            this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkRight, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
            this.gPlatform.setSpriteFrame( this.gSprite, 0 );
            if( this.gChest != null )
            {
              this.gGame.playSound( Prefs.SFX_ZCRATE );
            }
          }
          break;

        case STATE_WALK_UP:
          if( this.gDirection != DIRECTION_UP )
          {
            this.gDirection = DIRECTION_UP;
            this.gState = STATE_STANDING;
            this.gPause = 1;
          }
          else
          {
            this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkUp, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
            this.gPlatform.setSpriteFrame( this.gSprite, 0 );
            if( this.gChest != null )
            {
              this.gGame.playSound( Prefs.SFX_ZCRATE );
            }
          }
          break;

        case STATE_WALK_DOWN:
          if( this.gDirection != DIRECTION_DOWN )
          {
            this.gDirection = DIRECTION_DOWN;
            this.gState = STATE_STANDING;
            this.gPause = 1;
          }
          else
          {
            this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaWalkDown, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
            this.gPlatform.setSpriteFrame( this.gSprite, 0 );
            if( this.gChest != null )
            {
              this.gGame.playSound( Prefs.SFX_ZCRATE );
            }
          }
          break;

        case STATE_DEAD:
          this.gGame.playSound( this.gaSFX_Death[gPlatform.random(this.gaSFX_Death.Length)] );
          this.gDirection = DIRECTION_DOWN;
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgEvdeniaDead, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
          gPlatform.setSpriteFrameSequence( this.gSprite, null );
          this.gPlatform.setSpriteFrame( this.gSprite, 0 );
          break;
      }
    }

    public int
    getMapX()
    {
      // Rounds to the nearest tile by adding half a tile before dividing. For example, with width
      // 32, gx 47 gives 63 / 32 = 1 and gx 48 gives 2.
      return (this.gx + Prefs.MAP_TILE_WIDTH_HALF) / Prefs.MAP_TILE_WIDTH;
    }

    public int
    getMapY()
    {
      // Enemies read this while the player is between tiles, so this offset decides when the
      // player counts as standing in the next row.
      return (this.gy + 27) / Prefs.MAP_TILE_HEIGHT;
    }

    public void
    setMapXY( int x, int y )
    {
      this.setSpriteXY( x * Prefs.MAP_TILE_WIDTH, y * Prefs.MAP_TILE_HEIGHT );
    }

    public object
    getSprite()
    {
      return this.gSprite;
    }

    public int
    getSpriteCentreX()
    {
      // These are the centres Enemy.checkCollision compares. Y includes EVDENIA_SPRITE_OFFSET_Y,
      // just as the drawn sprite does; X has no offset.
      return this.gx + Prefs.EVDENIA_SPRITE_WIDTH/2;
    }

    public int
    getSpriteCentreY()
    {
      return Prefs.EVDENIA_SPRITE_OFFSET_Y + this.gy + Prefs.EVDENIA_SPRITE_HEIGHT/2;
    }

    /// <summary>
    /// gx/gy stay in map pixels; only the drawn y adds EVDENIA_SPRITE_OFFSET_Y.
    /// </summary>
    public void
    setSpriteXY( int x, int y )
    {
      this.gx = x;
      this.gy = y;
      this.gPlatform.setSpritePosition( this.gSprite, x, Prefs.EVDENIA_SPRITE_OFFSET_Y + y );
    }

    public void
    setInvincible( int timer )
    {
      this.gTimer = timer;
    }

    public Boolean
    isInvincible()
    {
      return this.gTimer > 0;
    }

    /// <summary>
    /// The player and any held chest move by the same step. Each frame the chest's destination is
    /// set to one tile left of its map tile, and update() commits it at the boundary.
    /// walkRight/Up/Down follow the same pattern.
    /// </summary>
    private void
    walkLeft()
    {
      this.gx -= Prefs.EVDENIA_WALK_SPEED;
      this.setSpriteXY( this.gx, this.gy );
      if( this.gChest != null )
      {
        this.gChest.setDestMapXY( this.gChest.getMapX() - 1, this.gChest.getMapY() );
        this.gChest.setSpriteXY( this.gChest.getSpriteX() - Prefs.EVDENIA_WALK_SPEED, this.gChest.getSpriteY() );
      }
    }

    private void
    walkRight()
    {
      this.gx += Prefs.EVDENIA_WALK_SPEED;
      this.setSpriteXY( this.gx, this.gy );
      if( this.gChest != null )
      {
        this.gChest.setDestMapXY( this.gChest.getMapX() + 1, this.gChest.getMapY() );
        this.gChest.setSpriteXY( this.gChest.getSpriteX() + Prefs.EVDENIA_WALK_SPEED, this.gChest.getSpriteY() );
      }
    }

    private void
    walkUp()
    {
      this.gy -= Prefs.EVDENIA_WALK_SPEED;
      this.setSpriteXY( this.gx, this.gy );
      if( this.gChest != null )
      {
        this.gChest.setDestMapXY( this.gChest.getMapX(), this.gChest.getMapY() - 1 );
        this.gChest.setSpriteXY( this.gChest.getSpriteX(), this.gChest.getSpriteY() - Prefs.EVDENIA_WALK_SPEED );
      }
    }

    private void
    walkDown()
    {
      this.gy += Prefs.EVDENIA_WALK_SPEED;
      this.setSpriteXY( this.gx, this.gy );
      if( this.gChest != null )
      {
        this.gChest.setDestMapXY( this.gChest.getMapX(), this.gChest.getMapY() + 1 );
        this.gChest.setSpriteXY( this.gChest.getSpriteX(), this.gChest.getSpriteY() + Prefs.EVDENIA_WALK_SPEED );
      }
    }

    /// <summary>
    /// Replaces the walk image with the push image and sets the longer pause, which update() waits
    /// out at the end of the push.
    /// </summary>
    private void
    setAnimToPush()
    {
      this.gPause = Prefs.NUM_PUSHPAUSEFRAMES;
      switch( this.gDirection )
      {
        case DIRECTION_UP:
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgCyroRoUp, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
          break;
        case DIRECTION_DOWN:
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgCyroRoDown, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
          break;
        case DIRECTION_LEFT:
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgCyroRoLeft, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
          break;
        case DIRECTION_RIGHT:
          this.gPlatform.setSpriteImage( this.gSprite, this.gMain.gImgCyroRoRight, Prefs.EVDENIA_SPRITE_WIDTH, Prefs.EVDENIA_SPRITE_HEIGHT );
          break;
      }
      this.gPlatform.setSpriteFrame( this.gSprite, 0 );
    }

    /// <summary>
    /// Only one key counts per call, checked in the order left, right, up, down. A chest one tile
    /// ahead is pushed only if the tile two ahead has no chest, no enemy and passes checkTile;
    /// otherwise the player stays put. With no chest ahead, the player steps if the next tile
    /// passes checkTile, and no enemy test is made.
    /// </summary>
    private void
    processButtons()
    {
      int	right;
      int       down;
      int	mapx;
      int	mapy;
      int	tileoffset;
      Chest	chest;
      int       state = 0;

      right = down = 0;

      if( this.gGame.gbKeyLeft )
      {
        right = -1;
        state = STATE_WALK_LEFT;
      }
      else if( this.gGame.gbKeyRight )
      {
        right = 1;
        state = STATE_WALK_RIGHT;
      }
      else if( this.gGame.gbKeyUp )
      {
        down = -1;
        state = STATE_WALK_UP;
      }
      else if( this.gGame.gbKeyDown )
      {
        down = 1;
        state = STATE_WALK_DOWN;
      }
      else
        return;

      if( right != 0 || down != 0 )
      {
        this.gnMoves++;
      }

      mapx = this.getMapX();
      mapy = this.getMapY();
      tileoffset = ( (mapy * Prefs.MAP_WIDTH) + mapx );

      chest = gMain.findChest(mapx + right, mapy + down);

      if( chest != null )
      {
        // The offset sum works because only one of right and down is nonzero. For example, right =
        // 1 gives tileoffset + 2, and down = -1 gives tileoffset - 2 * MAP_WIDTH.
        if( this.gMain.findChest(mapx + right * 2, mapy + down * 2) == null &&
            this.gMain.findEnemy(mapx + right * 2, mapy + down * 2) == null &&
            this.gMain.checkTile(tileoffset + right * 2 + down * 2 * Prefs.MAP_WIDTH) == true )
        {
          // gChest is set before setState so that the walk case plays the push sound.
          this.gChest = chest;
          if( state != this.gState )
          {
            this.setState( state );
            this.setAnimToPush();
          }
        }
      }
      else if( state != this.gState )
      {
        if( this.gMain.checkTile(tileoffset + right + down * Prefs.MAP_WIDTH) == true )
        {
          this.setState( state );
        }
      }
    }

    /// <summary>
    /// Input and chest commits happen only on exact tile boundaries, after gPause frames. Between
    /// boundaries the walk state keeps stepping. Teleport and collect states advance their own
    /// frames and return early, so they skip the blink code.
    /// </summary>
    public void
    update()
    {
      int	tempx;
      int	tempy;

      if( this.gState != STATE_DEAD &&
          this.gState != STATE_TELEPORT_OUT &&
          this.gState != STATE_TELEPORT_IN &&
          this.gState != STATE_COLLECT )
      {
        if( (this.gx % Prefs.MAP_TILE_WIDTH) == 0 && (this.gy % Prefs.MAP_TILE_HEIGHT) == 0)
        {
          // Pause between sprite evdenia blocks
          if( this.gPause > 0 )
          {
            this.gPause--;
            return;
          }

          // The player is reset to standing before keys are read, so every tile needs a fresh key.
          // A released key stops the player on this tile.
          this.setState( STATE_STANDING );

          // Record new tile position if chest was pushed
          if( this.gChest != null )
          {
            // If the chest moved, its destination becomes its tile. If Main.checkChests() then
            // returns true, enemies are killed, babies revealed and the collect animation starts.
            if( this.gChest.isPushed() )
            {
              tempx = this.gChest.getDestMapX();
              tempy = this.gChest.getDestMapY();
              this.gChest.setMapXY( tempx, tempy );

              if( this.gMain.checkChests() == true )
              {
                this.gMain.killEnemies();
                this.gMain.revealEvdeniaBabies();
                this.setState( STATE_COLLECT );
                return;
              }
            }
            this.gChest = null;
          }

          this.processButtons();
        }
      }

      switch( this.gState )
      {
        case STATE_WALK_LEFT:
          this.walkLeft();
          break;

        case STATE_WALK_RIGHT:
          this.walkRight();
          break;

        case STATE_WALK_UP:
          this.walkUp();
          break;

        case STATE_WALK_DOWN:
          this.walkDown();
          break;

        case STATE_DEAD:
          // Restart is requested when the death animation reaches its last frame; frames advance
          // through nextSpriteFrame below.
          if( this.gPlatform.getSpriteFrame(this.gSprite) == Prefs.EVDENIA_DEATH_FRAMES - 1 )
          {
            this.gMain.setState( Main.STATE_RESTART );
            return;
          }
          break;

        // Steps one frame backwards every EVDENIA_TELEPORT_ANIM_DELAY updates. At frame
        // EVDENIA_TELEPORT_FRAMES - 1 it removes the constructor's y shift and starts standing.
        case STATE_TELEPORT_IN:
          this.gAnimTimer++;
          if( this.gAnimTimer == Prefs.EVDENIA_TELEPORT_ANIM_DELAY )
          {
            this.gAnimTimer = 0;
            this.gPlatform.prevSpriteFrame( this.gSprite );
            tempx = this.gPlatform.getSpriteFrame( this.gSprite );
            if( tempx == 8 )
            {
              this.gGame.playSound( Prefs.SFX_BONUS );
            }
            else if( tempx == Prefs.EVDENIA_TELEPORT_FRAMES - 1 )
            {
              this.gy -= Prefs.EVDENIA_SPRITE_HEIGHT - Prefs.EVDENIA_TELEPORT_SPRITE_HEIGHT;
              this.setSpriteXY( this.gx, this.gy );
              this.setState( STATE_STANDING );
            }
          }
          return;

        case STATE_TELEPORT_OUT:
          // While on the last frame, this asks Main for level complete on every update; before
          // that it steps forward every EVDENIA_TELEPORT_ANIM_DELAY updates.
          if( this.gPlatform.getSpriteFrame(this.gSprite) == Prefs.EVDENIA_TELEPORT_FRAMES - 1 )
          {
            this.gMain.setState( Main.STATE_LEVEL_COMPLETE );
          }
          else
          {
            gAnimTimer++;
            if( this.gAnimTimer == Prefs.EVDENIA_TELEPORT_ANIM_DELAY )
            {
              this.gAnimTimer = 0;
              this.gPlatform.nextSpriteFrame( this.gSprite );
            }
          }

          return;
        case STATE_COLLECT:
          this.gAnimTimer++;
          if( this.gAnimTimer == Prefs.EVDENIA_COLLECT_ANIM_DELAY )
          {
            this.gAnimTimer = 0;
            this.gPlatform.nextSpriteFrame( this.gSprite );
          }
          return;

        default:
          break;
      }

      // A standing player's frame is not advanced here.
      if( this.gState != STATE_STANDING )
      {
        this.gPlatform.nextSpriteFrame( this.gSprite );
      }
      
      if( this.gTimer > 0 )
      {
        // Blinks every 2 ticks while invincible. The last tick, with gTimer at 1, shows the sprite
        // again.
        this.gPlatform.setSpriteVisible( this.gSprite, (( this.gTimer & 2 ) > 0 ) || this.gTimer == 1 );
        this.gTimer--;
      }
    }

    public void
    paint()
    {
      if( this.gSprite != null )
      {
        this.gPlatform.paintSprite( this.gSprite );
      }
    }

    /// <summary>
    /// Runs the same end-of-level steps as a completing chest push, without calling checkChests().
    /// </summary>
    public void
    advanceLevel()
    {
      gMain.killEnemies();
      gMain.revealEvdeniaBabies();
      this.setState( Evdenia.STATE_COLLECT );
    }
  }
}
