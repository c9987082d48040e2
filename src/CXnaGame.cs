using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// This is the main type for your game.
   /// </summary>
   public class CXnaGame : Game
   {
      private GraphicsDeviceManager Graphics;
      private CMainGame MainGame;
      private Exception UnhandledException;
      private CDialogBase ErrorDialog;
      private CLoading LoadingScreen;
      private IPlatform Platform;

      public CXnaGame(IPlatform platform_)
      {
         this.Platform = platform_;
         Graphics = new GraphicsDeviceManager(this);
         Content.RootDirectory = "Content";
         Graphics.IsFullScreen = true;
         // Portrait only; the layout constants assume that orientation.
         Graphics.SupportedOrientations = DisplayOrientation.Portrait;
         // Variable time step: animations scale by ElapsedGameTime rather than a fixed tick.
         this.IsFixedTimeStep = false;
      }

      /// <summary>
      /// Allows the game to perform any initialization it needs to before starting to run.
      /// This is where it can query for any required services and load any non-graphic
      /// related content.  Calling base.Initialize will enumerate through any components
      /// and initialize them as well.
      /// </summary>
      protected override void Initialize()
      {
         base.Initialize();
      }

      /// <summary>
      /// LoadContent will be called once per game and is the place to load
      /// all of your content.
      /// </summary>
      protected override void LoadContent()
      {
         try
         {
            Globals.Init(Content, Graphics.GraphicsDevice, Platform);
            LoadingScreen = new CLoading();
         }
         catch(Exception ex)
         {
            ShowError("Content Error!", ex);
         }
      }

      /// <summary>
      /// UnloadContent will be called once per game and is the place to unload
      /// all content.
      /// </summary>
      protected override void UnloadContent()
      {
         Utilities.SafeDispose(ref MainGame);
         Globals.Uninit();
         base.UnloadContent();
      }

      /// <summary>
      /// Allows the game to run logic such as updating the world,
      /// checking for collisions, gathering input, and playing audio.
      /// </summary>
      /// <param name="gameTime">Provides a snapshot of timing values.</param>
      protected override void Update(GameTime gameTime)
      {
         #region If we're in the error state until the user taps ok then reset to our default color and then redraw, show error
         // Once an error occurs, normal updating stops while the dialog is up; when it closes, the
         // stored exception is rethrown.
         if (UnhandledException != null)
         {
            if (ErrorDialog.State != TDialogState.Open)
            {
               throw UnhandledException;
            }

            base.Update(gameTime);
            return;
         }

         #endregion // If we're in the error state until the user taps ok then reset to our default color and then redraw, show error

         try
         {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
               // Back goes to the main game first; the app exits only when nothing handles it.
               if (MainGame == null || !MainGame.HandleBackButton())
               {
                  // Exit the game when back is pressed.
                  Exit();
               }
            }

            // Handle managers.
            if (Globals.Initialized)
            {
               Globals.ResumeManager.Update(gameTime);
            }

            // Update the currently active screen.
            if (LoadingScreen != null)
            {
               LoadingScreen.Update(gameTime);
               // The main game is built only after loading completes, then the loading screen is
               // released.
               if (LoadingScreen.Complete)
               {                  
                  MainGame = new CMainGame();
                  Utilities.SafeDispose(ref LoadingScreen);
               }
            }                
            else if (MainGame != null)
            {
               MainGame.Update(gameTime);
            }
            
            base.Update(gameTime);
         }
         catch(Exception ex)
         {
            ShowError("Update Error!", ex);
         }
      }
  
      private void ShowError(string title, Exception ex)
      {
         // Setting this field makes Update and Draw skip the main game from the next frame on.
         UnhandledException = ex;

         // Put out an Error dialog if there is an unhandled exception
         string msg = ex.Message;
         ErrorDialog = Platform.ShowSimpleDialog(
            title,
            msg,
            TDialogStyle.Ok);
      }
    
      /// <summary>
      /// This is called when the game should draw itself.
      /// </summary>
      /// <param name="gameTime">Provides a snapshot of timing values.</param>
      protected override void Draw(GameTime gameTime)
      {
         if (UnhandledException != null)
         {
            base.Draw(gameTime);
            return;
         }

         try
         {
            // Nothing is drawn until a screen exists, since LoadContent may have failed.
            if (LoadingScreen != null || MainGame != null)
            {
               Globals.DrawManager.Draw();
               if (LoadingScreen != null)
               {
                  LoadingScreen.Draw();
               }
            }

            base.Draw(gameTime);
         }
         catch (Exception ex)
         {
            ShowError("Draw Error!", ex);
         }
      }
   }
}
