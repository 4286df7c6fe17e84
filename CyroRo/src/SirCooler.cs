using System;
using PlatformLib;

namespace CyroRo
{
	public class SirCooler 
	{	
		
		private const int STATE_NORMAL 		= 0;
		private const int STATE_STUNNED 	= 1; //stunned by falling down a chest
		private const int STATE_HIT_PLAYER 	= 2;
		private const int STATE_DEAD 		= 3;
		
		private int gState;
		
		private int gx;
		private int gy;
		private int gMoveTimer;
		
		private Platform gPlatform;
		private Game gGame;
		private Main gMain;
		private Object gSprite;
		private Object gSpriteShadow;
		private int gExplodeDY;
		
		private int[] gaSFX_Explode = { Prefs.SFX_LASERZAP1,Prefs.SFX_LASERZAP2 };
		
		
		public SirCooler( Platform p, Game g, Main m, int xTile, int yTile )
		{
			gPlatform = p;
			gGame = g;
			gMain = m;
			
			gSprite = gPlatform.createSprite( gMain.gImgSirCooler, Prefs.SIRCOOLER_SPRITE_WIDTH, Prefs.SIRCOOLER_SPRITE_HEIGHT);
			gSpriteShadow = gPlatform.createSprite( gMain.gImgSirCoolerShadow, Prefs.SIRCOOLER_SHADOW_SPRITE_WIDTH, Prefs.SIRCOOLER_SHADOW_SPRITE_HEIGHT );
			
			setState( STATE_NORMAL );
			
			// Position is kept in pixels at the centre of the tile. Tile (2,3) gives (120,168).
			gx = xTile * Prefs.MAP_TILE_WIDTH + Prefs.MAP_TILE_WIDTH_HALF;
			gy = yTile * Prefs.MAP_TILE_HEIGHT + Prefs.MAP_TILE_HEIGHT_HALF;
			
			// The sprite's top-left corner is placed so the sprite is centred on (gx, gy), then
			// raised 16 pixels.
			gPlatform.setSpritePosition( gSprite,
				gx - Prefs.SIRCOOLER_SPRITE_WIDTH_HALF, gy - Prefs.SIRCOOLER_SPRITE_HEIGHT_HALF + Prefs.SIRCOOLER_SPRITE_OFFSET_Y );

		}
		
		
		public void setState( int state )
		{
			gState = state;
			
			switch( state )
			{
				case STATE_NORMAL:
					break;
				// Taking the life happens inside the state change, so each call with this state
				// costs one life.
				case STATE_HIT_PLAYER:
					gGame.loseLife();
					break;
				case STATE_STUNNED:
					break;
				case STATE_DEAD:
					break;		
			}
		}
		
		
		public int getState()
		{
			return gState;
		}
		
		
		public int getMapX()
		{
			// Integer division gives the tile that holds the centre. Pixel 71 is in column 1,
			// pixel 96 in column 2.
			return gx / Prefs.MAP_TILE_WIDTH;
		}
		
		
		public int getMapY()
		{
			return gy / Prefs.MAP_TILE_HEIGHT;
		}
		
		
		private bool checkCollision( int playerSpriteCentreX, int playerSpriteCentreY )
		{
			// Uses a square box, not a circle: both axis distances must be under 44 pixels.
			if( gPlatform.abs( playerSpriteCentreX - gx ) < Prefs.SIRCOOLER_COLLISION_RADIUS &&
				gPlatform.abs( playerSpriteCentreY - gy ) < Prefs.SIRCOOLER_COLLISION_RADIUS )
			{
				return true;
			}
			
			return false;
		}
		
		
		
		
		public void paint()
		{
			// Once the explode has run a frame, gExplodeDY is no longer 0, so the normal sprite
			// and its shadow stop being drawn.
			if( gExplodeDY == 0 )
			{
				gPlatform.paintSprite( gSprite );
				gPlatform.paintSprite( gSpriteShadow );
			}
		}
		
		
		public void paintExplode()
		{
			int x = gPlatform.getSpriteX( gSprite );
			int y = gPlatform.getSpriteY( gSprite );
			
			// gExplodeDY is 0 only before the first call, so the sound plays once.
			if( gExplodeDY == 0 ) //first frame doing explode
			{
				gGame.playSound( gaSFX_Explode[ gPlatform.random( gaSFX_Explode.Length ) ] );
			}
			
			// Each pass draws one-pixel rows, one above and one below the centre, moving them
			// apart by i * gExplodeDY. Rows further from the middle move further, so the sprite
			// splits open vertically.
			for( int i = 2; i < Prefs.SIRCOOLER_SPRITE_HEIGHT_HALF; i ++ )
			{
				int dy = i * gExplodeDY;
				
				gPlatform.drawRegion(
					gMain.gImgSirCooler,
					0,
					Prefs.SIRCOOLER_SPRITE_HEIGHT_HALF - i,
					44,
					1,
					0,
					x, y - dy );
					
				gPlatform.drawRegion(
					gMain.gImgSirCooler,
					0,
					Prefs.SIRCOOLER_SPRITE_HEIGHT_HALF+ i - 1,
					44,
					1,
					0,
					x, y + dy - 1 );
			}
			
			// Goes up by 2 each frame: on the third call row 10 is drawn 40 pixels off.
			gExplodeDY += 2;
		}
		
		
		private void updateNormal()
		{
			int playerSpriteCentreX;
			int playerSpriteCentreY;
			
			playerSpriteCentreX = gMain.gEvdenia.getSpriteCentreX();
			playerSpriteCentreY = gMain.gEvdenia.getSpriteCentreY();
			
			// Contact is tested before moving, and a hit returns at once, so it does not step on
			// the frame it takes a life.
			if( checkCollision( playerSpriteCentreX, playerSpriteCentreY ) )
			{
				//hit Evdenia!
				setState( STATE_HIT_PLAYER );
				return;
			}
				
			int tile = 0;

			++gMoveTimer;
			
			// With SIRCOOLER_MOVE_WAIT_FRAMES at 0 the timer passes 0 on every call, so it tries
			// to step every frame, one pixel per axis at most.
			if( gMoveTimer > Prefs.SIRCOOLER_MOVE_WAIT_FRAMES )
			{
				bool moved = false;
				
				gMoveTimer = 0;
				
				//try and move towards the player in both the x and y axis (if it moves at all)
				
				//left or right?
				if( playerSpriteCentreX < gx )
				{
					// Looks one pixel plus half a tile ahead of the centre in the row it stands
					// on, so it stops with its edge against a blocked tile. With gx = 72 (centre
					// of column 1): (72 - 1 - 24) / 48 = 0, column 0.
					tile= getMapY() * Prefs.MAP_WIDTH + (gx - 1 - Prefs.MAP_TILE_WIDTH_HALF) / Prefs.MAP_TILE_WIDTH;
				
					if( gMain.checkTile( tile ) )
					{
						gx--;
						moved = true;
					}
				}
				else
				if( playerSpriteCentreX > gx )
				{
					// Leading right edge: with gx = 72, (72 + 1 + 24) / 48 = 2, so it tests column
					// 2 before stepping.
					tile = getMapY() * Prefs.MAP_WIDTH + (gx + 1 + Prefs.MAP_TILE_WIDTH_HALF) / Prefs.MAP_TILE_WIDTH;
				
					if( gMain.checkTile( tile ) )
					{
						gx++;
						moved = true;
					}	
				}
					
				//up or down?
				if( playerSpriteCentreY < gy )
				{
					// Row is found from the leading top edge, column from the current centre.
					tile = (gy - 1 - Prefs.MAP_TILE_HEIGHT_HALF) / Prefs.MAP_TILE_HEIGHT * Prefs.MAP_WIDTH + getMapX();
				
					if( gMain.checkTile( tile ) )
					{
						gy--;
						moved = true;
					}			
				}
				else
				if( playerSpriteCentreY > gy )
				{	
					tile = (gy + 1 + Prefs.MAP_TILE_HEIGHT_HALF) / Prefs.MAP_TILE_HEIGHT * Prefs.MAP_WIDTH + getMapX();
				
					if( gMain.checkTile( tile ) )
					{
						gy++;
						moved = true;
					}	
					
				}
				
				//check if SirCool is onto a chest, if so make it look like it is jumping off the ground
				if( moved && gMain.findChest( getMapX(), getMapY() ) == null )
				{
					moved = false;	
				}
				
				int x = gx - Prefs.SIRCOOLER_SPRITE_WIDTH_HALF;
				int y = gy - Prefs.SIRCOOLER_SPRITE_HEIGHT_HALF + Prefs.SIRCOOLER_SPRITE_OFFSET_Y;
				
				// The Y offset is applied twice when lifted: -16 for the base offset and -16 more
				// for the lift.
				gPlatform.setSpritePosition( gSprite, x, y + ( (moved) ? Prefs.SIRCOOLER_SPRITE_OFFSET_Y : 0 ) );	
				gPlatform.setSpritePosition( gSpriteShadow,
					x + Prefs.SIRCOOLER_SHADOW_SPRITE_OFFSET_X,
					y + Prefs.SIRCOOLER_SHADOW_SPRITE_OFFSET_Y );
			}

		}
		
		public void update()
		{		
				
			switch( gState )
			{
				case STATE_NORMAL:
					updateNormal();
					break;
				case STATE_STUNNED: //is stunned after falling down a chest
					break;
				case STATE_HIT_PLAYER:
					break;
			}
			
			// Animation moves on in every state, even when the state logic does nothing.
			gPlatform.nextSpriteFrame( gSprite );
		}
	}
}
