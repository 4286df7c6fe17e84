using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using PlatformLib;

namespace CyroRo
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	class xnaGlue : Microsoft.Xna.Framework.Game
	{
		private Platform gPlatform;
		private Game gGame;

		SpriteBatch spriteBatch;
		GraphicsDeviceManager graphics;

		private bool gbKeyDown;
		private bool gbKeyUp;
		private bool gbKeyLeft;
		private bool gbKeyRight;
		private bool gbKeySelect;
		private bool gbKeyPause;
		private bool gbKeyPgUp;
		private bool gbKeyPgDn;
		private bool gbKeyRestart;

		public xnaGlue()
		{
			graphics = new GraphicsDeviceManager(this);
			graphics.PreferredBackBufferHeight = Prefs.SCREEN_HEIGHT;
			graphics.PreferredBackBufferWidth = Prefs.SCREEN_WIDTH;
			graphics.PreferMultiSampling = false;

			// TimeSpan ticks are 100 ns, so 400000 ticks is 40 ms per update, 25 updates a second,
			// instead of about 30.
			System.Int64 ticks = 400000;	// default is 333333
			this.IsFixedTimeStep = true;
			this.TargetElapsedTime = new System.TimeSpan(ticks);
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			spriteBatch = new SpriteBatch(graphics.GraphicsDevice);

			// The platform is completely independent, knowing nothing about the game. MonoGame
			// leaves Title null until it is set, where XNA held the assembly's title.
			gPlatform = new Platform(
				Services, graphics.GraphicsDevice, spriteBatch, Window.Title ?? GetType().Assembly.GetName().Name);

			gGame = new Game();
			// init needs the platform, so the platform must be built first.
			gGame.init(gPlatform);

			base.Initialize();
		}

		/// <summary>
		/// LoadContent loads all content for graphic rendering.
		/// </summary>
		protected override void LoadContent()
		{
		}

		/// <summary>
		/// UnloadContent will unload all graphics content.
		/// </summary>
		protected override void UnloadContent()
		{
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// Allows the default game to exit on Xbox 360 and Windows
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
			{
				// Exit only requests shutdown. The rest of this update still runs.
				this.Exit();
			}

			KeyboardState keyboardState = Keyboard.GetState();
			bool bKeyUp = keyboardState.IsKeyDown(Keys.Up);
			bool bKeyDown = keyboardState.IsKeyDown(Keys.Down);
			bool bKeyLeft = keyboardState.IsKeyDown(Keys.Left);
			bool bKeyRight = keyboardState.IsKeyDown(Keys.Right);
			// Several keys form one logical key. Releasing one while another is held sends no
			// release.
			bool bKeySelect = keyboardState.IsKeyDown(Keys.Space) || keyboardState.IsKeyDown(Keys.Enter);
			bool bKeyPause = keyboardState.IsKeyDown(Keys.Escape) || keyboardState.IsKeyDown(Keys.P) || keyboardState.IsKeyDown(Keys.Q);
			bool bKeyPgUp = keyboardState.IsKeyDown(Keys.PageUp);
			bool bKeyPgDn = keyboardState.IsKeyDown(Keys.PageDown);
			bool bKeyRestart = keyboardState.IsKeyDown(Keys.R);

			// Only transitions are reported. Each gbKey field holds the last state sent to the
			// game, and all start false, so a key already held at launch is sent as a press on the
			// first tick.
			if (bKeyUp != gbKeyUp)
			{
				gGame.keyChanged(Platform.KEY_UP, bKeyUp);
				gbKeyUp = bKeyUp;
			}
			if (bKeyDown != gbKeyDown)
			{
				gGame.keyChanged(Platform.KEY_DOWN, bKeyDown);
				gbKeyDown = bKeyDown;
			}
			if (bKeyLeft != gbKeyLeft)
			{
				gGame.keyChanged(Platform.KEY_LEFT, bKeyLeft);
				gbKeyLeft = bKeyLeft;
			}
			if (bKeyRight != gbKeyRight)
			{
				gGame.keyChanged(Platform.KEY_RIGHT, bKeyRight);
				gbKeyRight = bKeyRight;
			}
			if (bKeySelect != gbKeySelect)
			{
				gGame.keyChanged(Platform.KEY_SELECT, bKeySelect);
				gbKeySelect = bKeySelect;
			}
			if (bKeyPause != gbKeyPause)
			{
				gGame.keyChanged(Platform.KEY_PAUSE, bKeyPause);
				gbKeyPause = bKeyPause;
			}
			if (bKeyPgUp != gbKeyPgUp)
			{
				gGame.keyChanged(Platform.KEY_PGUP, bKeyPgUp);
				gbKeyPgUp = bKeyPgUp;
			}
			if (bKeyPgDn != gbKeyPgDn)
			{
				gGame.keyChanged(Platform.KEY_PGDN, bKeyPgDn);
				gbKeyPgDn = bKeyPgDn;
			}
			if (bKeyRestart != gbKeyRestart)
			{
				gGame.keyChanged(Platform.KEY_RESTART, bKeyRestart);
				gbKeyRestart = bKeyRestart;
			}

			// Key changes are delivered before the game processes this tick, and the platform
			// updates after the game. Once the game has stopped the platform, its sounds are
			// disposed, so the program ends instead.
			gGame.process();
			if (!gPlatform.isRunning())
			{
				this.Exit();
				return;
			}
			gPlatform.update();
			

			base.Update(gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			gGame.paint();

			spriteBatch.End();

			base.Draw(gameTime);
		}

		protected override void OnExiting(object sender, ExitingEventArgs args)
		{
			// The game is stopped before the base class handles the exit, unless it has already
			// saved and stopped the platform itself.
			if (gPlatform.isRunning())
			{
				gGame.stop();
			}

			base.OnExiting(sender, args);
		}

	}
}
