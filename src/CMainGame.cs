/*
 * Runs the main game: it creates one instance of each screen type up front, hides them all and
 * shows Meditation first. A screen change starts at the navigation bar, goes to the active
 * screen's RequestScreenChange, comes back as that screen's ScreenChange event, and ends in
 * Screen_ScreenChange. There the change either happens at once or waits for the transition overlay
 * to raise Obscured. Touch input is not updated during a transition. Settings events replace the
 * background or reset the meditation screen, and HandleBackButton needs two presses within a
 * timeout.
 */
using System;
using SolviZa.ZucchiniTablet;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
   class CMainGame : IDisposable
   {
      private CSprite Background;

      private Dictionary<TScreenType, CScreen> Screens;
      /// <summary>
      /// Both start at Meditation, so the first Help visit would return to Meditation.
      /// </summary>
      private TScreenType ActiveScreen = TScreenType.Meditation;
      private TScreenType LastScreen = TScreenType.Meditation;

      private CNavigationBar NavigationBar;

      private CTransitionOverlay TransitionOverlay;
      private bool Transitioning = false;
      /// <summary>
      /// Stored when a transition begins and used when the overlay raises Obscured.
      /// </summary>
      private TScreenType PostTransitionScreen;
      private object PostTransitionSpecialCommands;

      private CSprite BackNotice;
      /// <summary>
      /// Reset to zero when the notice appears and increased by elapsed game time while it stays
      /// visible.
      /// </summary>
      private TimeSpan BackNoticeTime;

      public CMainGame()
      {
         var backgroundTexture = BackgroundHelper.GetBackgroundTexture(
            Globals.SettingsFile.BackgroundIndex);
         this.Background = new CSprite(backgroundTexture, Vector2.Zero, (int)TZLayer.Background);

         this.NavigationBar = new CNavigationBar();

         this.TransitionOverlay = new CTransitionOverlay();

         this.BackNotice = new CSprite(TTexture.General_PressAgain, GeneralConstants.BackNoticeCenter, (int)TZLayer.BackNotice);
         this.BackNotice.Alignment = TImageAlignment.Center;
         this.BackNotice.Visible = false;

         // Create all screens
         var screenTypeValues = Enum.GetValues(typeof(TScreenType));
         this.Screens = new Dictionary<TScreenType, CScreen>(screenTypeValues.Length);
         foreach (TScreenType loopScreenType in screenTypeValues)
         {
            CScreen screen;
            switch (loopScreenType)
            {
               case TScreenType.JournalLog:
                  screen = new CJournalLog();
                  break;
               case TScreenType.JournalPage:
                  screen = new CJournalPage();
                  break;
               case TScreenType.Settings:
                  screen = new CSettingsScreen();
                  break;
               case TScreenType.BackgroundPreview:
                  screen = new CBackgroundPreviewScreen();
                  break;
               case TScreenType.Meditation:
                  screen = new CMeditationScreen();
                  break;
               case TScreenType.Help:
                  screen = new CHelpScreen();
                  break;
               default:
                  throw new Exception("Unexpected screen: " + loopScreenType.ToString());
            }
            // Each screen is hidden as it is created, so only the screen shown next is visible.
            screen.Hide();
            this.Screens.Add(loopScreenType, screen);
         }
         // Start the active screen
         this.Screens[this.ActiveScreen].Show(null);

         // ActiveScreen is still Meditation here, so the else branch runs. Help is never
         // highlighted in the navigation bar; the previous screen is highlighted instead.
         if (this.ActiveScreen == TScreenType.Help)
         {
            this.NavigationBar.RefreshActive(this.LastScreen);
         }
         else
         {
            this.NavigationBar.RefreshActive(this.ActiveScreen);
         }

         // Final steps
         this.RigEvents(true);
      }

      public void Dispose()
      {
         // Handlers come off before the screens are disposed, because RigEvents reads the Settings
         // screen from the dictionary.
         this.RigEvents(false);
         Utilities.SafeDispose(ref this.Background);

         Utilities.DisposeDictionary(this.Screens);

         Utilities.SafeDispose(ref this.NavigationBar);

         Utilities.SafeDispose(ref this.TransitionOverlay);

         Utilities.SafeDispose(ref this.BackNotice);
      }

      private void RigEvents(bool add)
      {
         // The cast holds because the constructor puts a CSettingsScreen under Settings.
         var settingsScreen = (CSettingsScreen)this.Screens[TScreenType.Settings];
         if (add)
         {
            foreach (var screen in this.Screens.Values)
            {
               screen.ScreenChange += this.Screen_ScreenChange;
            }
            settingsScreen.RefreshBackground += this.SettingsScreen_RefreshBackground;
            settingsScreen.EssentialSettingsChange += this.SettingsScreen_EssentialSettingsChange;
            this.NavigationBar.RequestScreenChange += this.NavigationBar_RequestScreenChange;
            this.TransitionOverlay.Obscured += this.TransitionOverlay_Obscured;
         }
         else
         {
            foreach (var screen in this.Screens.Values)
            {
               screen.ScreenChange -= this.Screen_ScreenChange;
            }
            settingsScreen.RefreshBackground -= this.SettingsScreen_RefreshBackground;
            settingsScreen.EssentialSettingsChange -= this.SettingsScreen_EssentialSettingsChange;
            this.NavigationBar.RequestScreenChange -= this.NavigationBar_RequestScreenChange;
            this.TransitionOverlay.Obscured -= this.TransitionOverlay_Obscured;
         }
      }

      public void Update(GameTime gameTime)
      {
         // The overlay is updated on every frame. Transitioning clears itself on the first frame
         // the overlay stops animating.
         this.TransitionOverlay.Update(gameTime);

         if (this.Transitioning)
         {
            if (!this.TransitionOverlay.Animating)
            {
               this.Transitioning = false;
            }
         }
         else
         {
            // TouchManager is updated only when no transition is running.
            Globals.TouchManager.Update(gameTime);
         }

         Globals.SoundManager.Update(gameTime);

         // Only need to update active screen
         this.Screens[this.ActiveScreen].Update(gameTime);

         if (this.BackNotice.Visible)
         {
            this.BackNoticeTime += gameTime.ElapsedGameTime;
            // Hides the notice once the accumulated visible time reaches BackNoticeTimeMs.
            if (this.BackNoticeTime.TotalMilliseconds >= GeneralConstants.BackNoticeTimeMs)
            {
               this.BackNotice.Visible = false;
            }
         }
      }

      private void ChangeScreen(TScreenType newScreen, object specialCommands)
      {
         // LastScreen takes the screen being left before ActiveScreen moves on.
         this.LastScreen = this.ActiveScreen;
         this.Screens[this.ActiveScreen].Hide();
         this.ActiveScreen = newScreen;

         // Help screen gets special command
         if (newScreen == TScreenType.Help)
         {
            // Help always receives the previous screen type as its special command, replacing
            // whatever was passed in.
            specialCommands = this.LastScreen;
         }

         this.Screens[this.ActiveScreen].Show(specialCommands);
      }

      private void Screen_ScreenChange(CScreen caller, TScreenType newScreen, object specialCommands)
      {
         // Help leaves the navigation bar on the screen that was active before, just as the
         // constructor does.
         if (newScreen != TScreenType.Help)
         {
            this.NavigationBar.RefreshActive(newScreen);
         }

         // Called on the outgoing screen in both paths, before the choice between transition and
         // immediate change.
         this.Screens[this.ActiveScreen].StartTransitionOut();

         // If both screens support transitions, do a transition
         if (this.Screens[this.ActiveScreen].CheckTransitionSupport() && this.Screens[newScreen].CheckTransitionSupport())
         {
            this.PostTransitionScreen = newScreen;
            this.PostTransitionSpecialCommands = specialCommands;
            // The overlay gets the current background texture.
            this.TransitionOverlay.Begin(this.Background.Texture);
            this.Transitioning = true;
         }
         // Otherwise, just change immediately
         else
         {
            // With no transition, the screen is hidden and shown within this call.
            this.ChangeScreen(newScreen, specialCommands);
         }
      }

      private void SettingsScreen_RefreshBackground(object caller)
      {
         var backgroundTexture = BackgroundHelper.GetBackgroundTexture(
            Globals.SettingsFile.BackgroundIndex);
         // Replaces the texture on the existing sprite, so the new background shows without
         // rebuilding anything.
         this.Background.Texture = backgroundTexture;
      }

      /// <summary>
      /// An essential settings change resets the meditation screen, whichever screen is active.
      /// </summary>
      private void SettingsScreen_EssentialSettingsChange(object caller)
      {
         ((CMeditationScreen)this.Screens[TScreenType.Meditation]).Reset();
      }

      private void NavigationBar_RequestScreenChange(object sender, TScreenType newScreen)
      {
         // The active screen decides whether the request becomes a ScreenChange. The CScreen
         // default ignores a request for its own type.
         this.Screens[this.ActiveScreen].RequestScreenChange(newScreen);
      }

      private void TransitionOverlay_Obscured(object sender)
      {
         // The swap happens when the overlay raises Obscured, not when the transition begins or
         // ends.
         this.ChangeScreen(this.PostTransitionScreen,
            this.PostTransitionSpecialCommands);
      }

      public bool HandleBackButton()
      {
         // If the notice is already visible, it's safe to let the back button happen
         if (this.BackNotice.Visible)
         {
            // Returning false lets the back press go through to the caller.
            return false;
         }

         // Otherwise, swallow this press and show the notice; a second
         // press while the notice is visible gets through
         this.BackNotice.Visible = true;
         this.BackNoticeTime = TimeSpan.Zero;

         // Returning true swallows the press. After BackNoticeTimeMs the notice hides in Update,
         // and the next press is swallowed again.
         return true;
      }
   }
}
