/*
 * Shows a journal prompt, made of a box sprite and a close button, as a four-state machine
 * advanced in Update: it fades in, stays visible for a fixed time, then fades out and hides. The
 * touch handlers only set flags, and Update consumes them on the next frame. A tap on the box
 * raises JournalRequest. StateTime measures time spent in the current state, and it is remapped
 * when a fade reverses so that opacity carries on from where it was instead of jumping.
 */
using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// Shows the alert that prompts users to visit the journal page.
   /// </summary>
   class CJournalAlert : IDisposable
   {
      #region Member Fields

      private CSprite Box;
      private CTouchEventArea BoxTouchArea;
      private CFadableButton CloseButton;

      /// <summary>
      /// The alert starts Visible, so from its first Update it dwells for JournalAlertVisibleMs and
      /// then fades out, unless Hide or the close button acts first.
      /// </summary>
      private TState State = TState.Visible;
      /// <summary>
      /// The lifetime of the current state.
      /// </summary>
      private TimeSpan StateTime;

      /// <summary>
      /// These flags are set by the touch handlers and consumed in the next Update, so clicks take
      /// effect in the update loop rather than inside input handling.
      /// </summary>
      private bool CloseClicked;
      private bool BoxClicked;

      /// <summary>
      /// Called to ask screen owner to go to the journal.
      /// </summary>
      public BasicEvent JournalRequest;

      #endregion // Member Fields

      #region Construction

      public CJournalAlert(int zBase)
      {
         Vector2 position = MeditationConstants.JournalAlertPosition;
         this.Box = new CSprite(TTexture.Meditation_JournalAlert, position, zBase);

         // The box touch rectangle matches the texture's size at the box position.
         Rectangle rect = new Rectangle((int)position.X, (int)position.Y, Box.Width, Box.Height);
         this.BoxTouchArea = new CTouchEventArea(rect);

         // The close button is placed relative to the box's top-left corner and drawn one layer
         // above it.
         position += MeditationConstants.JournalAlertCloseOffset;
         this.CloseButton = new CFadableButton(
            TTexture.General_Close1,
            TTexture.General_Close2,
            position,
            zBase + 1);

         RigEvents(true);
      }

      public void Dispose()
      {
         RigEvents(false);
         Utilities.SafeDispose(ref Box);
         Utilities.SafeDispose(ref CloseButton);
      }

      private void RigEvents(bool add)
      {
         if (add)
         {
            CloseButton.Clicked += CloseButton_Clicked;
            BoxTouchArea.Clicked += BoxTouchArea_Clicked;
         }
         else
         {
            CloseButton.Clicked -= CloseButton_Clicked;
            BoxTouchArea.Clicked -= BoxTouchArea_Clicked;
         }
      }

      #endregion // Construction

      #region Public

      /// <summary>
      /// Hides at once without fading and disables the box touch area, so taps cannot request the
      /// journal while the alert is hidden.
      /// </summary>
      public void Hide()
      {
         Box.Visible = false;
         CloseButton.Visible = false;
         BoxTouchArea.Enabled = false;
         State = TState.Invisible;
      }

      public void Show()
      {
         switch (State)
         {
            case TState.Visible:
            case TState.FadingIn:
               return;

            case TState.Invisible:
               // Coming from hidden, the fade-in starts at opacity 0 with zero elapsed time.
               SetOpacity(0);
               StateTime = TimeSpan.Zero;
               break;

            case TState.FadingOut:
               StateTime = CalculateSwappedAnimationTime();
               break;
               
            default:
               throw new Exception("Unexpected alert state: " + State.ToString());
         }

         Box.Visible = true;
         CloseButton.Visible = true;
         State = TState.FadingIn;
      }

      /// <summary>
      /// Remaps elapsed time so the reversed fade starts at the current opacity. For example, with
      /// a 500 ms fade, reversing after 200 ms of fade-out gives 300 ms; fade-out had reached
      /// opacity 1 - 0.4 = 0.6, and fade-in resumes at 300/500 = 0.6. The result is truncated to
      /// whole milliseconds.
      /// </summary>
      private TimeSpan CalculateSwappedAnimationTime()
      {
         // If we were fading the other way, make a smooth transition to unfading.
         double ms = MeditationConstants.JournalAlertFadeMs - StateTime.TotalMilliseconds;
         return new TimeSpan(0, 0, 0, 0, (int)ms);
      }

      public void Update(GameTime gameTime)
      {
         // Start fading.
         if (CloseClicked)
         {
            // If close and a box tap arrive in the same frame, close wins: BoxClicked is cleared,
            // so no journal request is raised.
            StartFadeOut();
            CloseClicked = false;
            BoxClicked = false;
         }

         // Go to journal.
         if (BoxClicked)
         {
            Globals.SoundManager.PlaySoundEffect(TSoundEffect.Click);
            if (JournalRequest != null)
            {
               JournalRequest(this);
            }

            BoxClicked = false;
         }
         
         // Animate.
         StateTime += gameTime.ElapsedGameTime;
         switch (State)
         {
            case TState.Visible:
               if (StateTime.TotalMilliseconds >= MeditationConstants.JournalAlertVisibleMs)
               {
                  StartFadeOut();
               }
               break;

            case TState.FadingIn:
               if (!UpdateFade(0, 1))
               {
                  // Box taps become active only once the fade-in has fully finished; during a
                  // fade-out they stay active until Hide runs.
                  BoxTouchArea.Enabled = true;
                  State = TState.Visible;
               }
               break;

            case TState.FadingOut:
               if (!UpdateFade(1, 0))
               {
                  Hide();
               }
               break;

            case TState.Invisible:
               break;

            default:
               throw new Exception("Unexpected alert state" + State.ToString());
         }         
      }

      /// <returns> true while box is fading.</returns>
      private bool UpdateFade(float startOpacity, float endOpacity)
      {
         // t is clamped to 1 so the last frame lands exactly on endOpacity and returns false,
         // letting the caller change state only after the final opacity is set.
         double t = StateTime.TotalMilliseconds / MeditationConstants.JournalAlertFadeMs;
         if (t > 1)
         {
            t = 1;
         }

         float opacity = MathHelper.Lerp(startOpacity, endOpacity, (float)t);
         SetOpacity(opacity);
         return t < 1;
      }

      private void SetOpacity(float opacity)
      {
         Box.Opacity = opacity;
         CloseButton.Opacity = opacity;
      }

      #endregion // Public

      #region Private

      private enum TState
      {
         Invisible, Visible, FadingOut, FadingIn
      }

      private void StartFadeOut()
      {
         switch (State)
         {
            case TState.Invisible:
            case TState.FadingOut:
               return;

            case TState.Visible:
               // Leaving Visible starts the fade-out at full opacity with zero elapsed time.
               StateTime = TimeSpan.Zero;
               break;

            case TState.FadingIn:
               // Reversing a fade-in partway through remaps time so that opacity continues from
               // its current value.
               StateTime = CalculateSwappedAnimationTime();
               break;

            default:
               throw new Exception("Unexpected alert state: " + State.ToString());
         }

         State = TState.FadingOut;
      }

      #region Event Handlers

      private void CloseButton_Clicked(Object sender)
      {
         CloseClicked = true;
      }

      private void BoxTouchArea_Clicked(Object sender)
      {
         BoxClicked = true;
      }

      #endregion // Event Handlers

      #endregion // Private

   }
}
