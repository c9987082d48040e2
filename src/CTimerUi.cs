/*
 * Shows a CMeditationTimer's remaining time with play, pause and stop buttons, and passes button
 * clicks on to the timer. Play and pause share one position, and RefreshVisible shows one of them,
 * chosen from Timer.Playing; every click and visibility change goes through it. Update rewrites
 * the time text each frame and re-runs that choice once the timer reports itself stopped while
 * Pause is showing.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
    class CTimerUi : IDisposable
    {
        private readonly CMeditationTimer Timer;

        // Time text
        private CTextSprite TimerText;

        // Buttons
        private CMovableButton PlayButton;
        private CMovableButton PauseButton;
        private CMovableButton StopButton;

        /// <summary>
        /// TimerText's visibility stands for the whole control; setting it recomputes every
        /// element.
        /// </summary>
        public bool Visible
        {
            get { return TimerText.Visible; }
            set { RefreshVisible(value); } 
        }

        public CTimerUi(Vector2 basePosition, int zBase, CMeditationTimer timer_)
        {
            Timer = timer_;

            Vector2 position = basePosition + MeditationConstants.TimeCenterOffset;
            TimerText = new CTextSprite(TFont.Huge, "00:00:00", position, zBase);
            TimerText.Alignment = TImageAlignment.Center;
            TimerText.Color = Color.White;

            position = basePosition + MeditationConstants.PlayPauseOffset;
            PlayButton = new CMovableButton(TTexture.Meditation_Play1, TTexture.Meditation_Play2, position, zBase);
            PauseButton = new CMovableButton(TTexture.Meditation_Pause1, TTexture.Meditation_Pause2, position, zBase);
            // Starts hidden so only Play shows until the first RefreshVisible.
            PauseButton.Visible = false;

            position = basePosition + MeditationConstants.StopOffset;
            StopButton = new CMovableButton(TTexture.Meditation_Stop1, TTexture.Meditation_Stop2, position, zBase);

            RigEvents(true);
        }

        public void Dispose()
        {
            RigEvents(false);
            
            Utilities.SafeDispose(ref TimerText);
            Utilities.SafeDispose(ref PlayButton);
            Utilities.SafeDispose(ref PauseButton);
            Utilities.SafeDispose(ref StopButton);
        }

        private void RigEvents(bool add)
        {
            if (add)
            {
                PlayButton.Clicked += PlayButton_Clicked;
                PauseButton.Clicked += PauseButton_Clicked;
                StopButton.Clicked += StopButton_Clicked;
            }
            else
            {
                PlayButton.Clicked -= PlayButton_Clicked;
                PauseButton.Clicked -= PauseButton_Clicked;
                StopButton.Clicked -= StopButton_Clicked;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Escaped colons form a TimeSpan custom format: 1 h 5 min 3 s reads "01:05:03"; whole
            // days are not shown.
            TimerText.Text = Timer.RemainingTime.ToString("hh\\:mm\\:ss");

            // The timer stops by itself when the last sitting ends.
            if (Timer.Stopped && PauseButton.Visible)
            {
                // Re-applies the current visibility so the play/pause choice is read again from
                // Timer.Playing.
                RefreshVisible(Visible);
            }
        }

        public void RefreshPosition(Vector2 boxPosition)
        {
            TimerText.Position = boxPosition + MeditationConstants.TimeCenterOffset;
            PlayButton.Position = boxPosition + MeditationConstants.PlayPauseOffset;
            // Pause always sits exactly on Play.
            PauseButton.Position = PlayButton.Position;
            StopButton.Position = boxPosition + MeditationConstants.StopOffset;
        }

        private void RefreshVisible(bool visible)
        {
            TimerText.Visible = visible;
            PlayButton.Visible = visible && !Timer.Playing;
            PauseButton.Visible = visible && Timer.Playing;
            StopButton.Visible = visible;
        }

        #region Button Events

        private void PlayButton_Clicked(object sender)
        {
            // Each handler refreshes after calling the timer so the shown button follows the new
            // Playing state.
            Timer.Play();
            RefreshVisible(Visible);
        }

        private void PauseButton_Clicked(object sender)
        {
            Timer.Pause();
            RefreshVisible(Visible);
        }

        private void StopButton_Clicked(object sender)
        {
            Timer.Stop(true);
            RefreshVisible(Visible);
        }

        #endregion

    }
}
