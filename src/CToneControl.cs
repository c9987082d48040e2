using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
    internal class CToneControl : IDisposable
    {
        private CUpDownButton ToneGroupButton;
        private CUpDownButton CountButton;
        private CButton PlayButton;
        private CButton StopButton;
        private bool Playing = false;
        private bool AdjustingUi = false;

        /// <summary>
        /// Static member to make sure only one tone control is playing at once - because if one control is playing and the user starts another one going, the first control might not know and will not stop playing on it's own.
        /// </summary>
        private static List<CToneControl> AllToneControls = new List<CToneControl>(3);

        public bool Visible
        {
            get { return ToneGroupButton.Visible; }
            set
            {
                // Hiding while playing stops the shared tone, so no sound outlives the visible
                // control.
                if(Playing && !value)
                {
                    Globals.SoundManager.StopTone();
                    Playing = false;
                }
                ToneGroupButton.Visible = value;
                CountButton.Visible = value;
                // The play and stop buttons share one position, so exactly one of them shows while
                // visible.
                PlayButton.Visible = value && !Playing;
                StopButton.Visible = value && Playing;
            }
        }

        public TToneGroup ToneGroup
        {
            get { return (TToneGroup)ToneGroupButton.SelectedIndex; }
            set
            {
                // The flag suppresses the Changed handlers, so setting values in code does not
                // start auto-play.
                AdjustingUi = true;
                ToneGroupButton.SelectedIndex = (int)value;
                AdjustingUi = false;
            }
        }

        public int Count
        {
            get { return CountButton.SelectedIndex; }
            set
            {
                AdjustingUi = true;
                CountButton.SelectedIndex = value;
                AdjustingUi = false;
            }
        }

        /// <summary>
        /// Create a tone control at the given position. All the components of this control will be offset from the base position - so they should all move as a group nicely.
        /// </summary>
        /// <param name="basePosition"></param>
        /// <param name="zBase"></param>
        public CToneControl(Vector2 basePosition, int zBase)
        {
            ToneGroupButton = new CUpDownButton(TUpDownButtonStyle.Wide, SoundConstants.ToneGroupNames, true, basePosition, zBase);
            Vector2 position = new Vector2(basePosition.X + 200, basePosition.Y);
            CountButton = new CUpDownButton(TUpDownButtonStyle.Thin, TimerSettingsConstants.ToneCountTexts, false, position, zBase);
            position = basePosition + TimerSettingsConstants.TonePlayButtonOffset;
            PlayButton = new CButton(TTexture.Settings_Play1, TTexture.Settings_Play2, position, zBase);
            StopButton = new CButton(TTexture.Settings_Stop1, TTexture.Settings_Stop2, position, zBase);
            RigEvents(true);
            // Registered after the buttons are built, so PlaySound from other controls never
            // reaches a half-built control.
            AllToneControls.Add(this);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            // Removed first, so other controls stop calling StopPlaying on this one while it is
            // torn down.
            AllToneControls.Remove(this);

            RigEvents(false);
            Utilities.SafeDispose(ref ToneGroupButton);
            Utilities.SafeDispose(ref CountButton);
            Utilities.SafeDispose(ref PlayButton);
            Utilities.SafeDispose(ref StopButton);
        }

        /// <summary>
        /// Add or remove event listeners
        /// </summary>
        /// <param name="add"></param>
        public void RigEvents(bool add)
        {
            if(add)
            {
                ToneGroupButton.Changed += ToneGroupButton_Changed;
                CountButton.Changing += CountButton_Changing;
                CountButton.Changed += CountButton_Changed;
                PlayButton.Clicked += PlayButton_Clicked;
                StopButton.Clicked += StopButton_Clicked;
            }
            else
            {
                ToneGroupButton.Changed -= ToneGroupButton_Changed;
                CountButton.Changing -= CountButton_Changing;
                CountButton.Changed -= CountButton_Changed;
                PlayButton.Clicked -= PlayButton_Clicked;
                StopButton.Clicked -= StopButton_Clicked;
            }
        }

        /// <summary>
        /// Update periodically to see if the tone has ended
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if(!Playing)
            {
                return;
            }

            // Polled each frame because no end-of-tone event is available here.
            if(!Globals.SoundManager.CheckTonePlaying(ToneGroup, Count))
            {
                SetPlaying(false);
                // SetPlaying already refreshes Visible, so this second refresh changes nothing.
                Visible = Visible; //we want to make the play button appear and stop hide the stop button since it is done now
            }
        }

        /// <summary>
        /// Play the selected tone - it will overwrite any tone which is currently playing
        /// </summary>
        private void PlaySound()
        {
            // This control is in the list too, so it is stopped as well before the new tone
            // starts.
            foreach(CToneControl tone in AllToneControls)
            {
                tone.StopPlaying();
            }

            // Group Off or count 0 means silence; the stop above still applies.
            if(ToneGroup == TToneGroup.Off || Count == 0)
            {
                return;
            }

            SetPlaying(true);
            Globals.SoundManager.PlayTone(ToneGroup, Count);
        }

        /// <summary>
        /// Updates the internal state of whether the tone is playing or not, and refreshes Visible so the play/stop buttons match.
        /// </summary>
        /// <param name="newValue"></param>
        private void SetPlaying(bool newValue)
        {
            Playing = newValue;
            Visible = Visible; //if the value changed, we want to show or hide the play/stop appropriately
        }

        /// <summary>
        /// Called when the tone group button has been changed - we might need to adjust the count button so it doesn't show an invalid count
        /// </summary>
        /// <param name="sender"></param>
        void ToneGroupButton_Changed(object sender)
        {
            if(AdjustingUi)
            {
                return;
            }

            AdjustingUi = true;
            // Index 0 of the tone group is treated as None, whose only valid count is 0.
            bool noCount = ToneGroupButton.SelectedIndex == 0;
            if(noCount)
            {
                CountButton.SelectedIndex = 0;
            }
            else
            {
                if(CountButton.SelectedIndex == 0)
                {
                    // A real group needs at least one strike, so count 0 is bumped to 1.
                    CountButton.SelectedIndex = 1;
                }
            }
            // Restored before PlaySound so later user changes are handled again.
            AdjustingUi = false;

            //auto play the tone, if it makes sense to do so
            if(!noCount || Playing)
            {
                PlaySound();
            }
        }

        /// <summary>
        /// Called when the count is changing, so we can prevent it from entering an invalid state if ToneGroup is currently none
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        void CountButton_Changing(CUpDownButton sender, int oldIndex, ref int newIndex)
        {
            if(ToneGroupButton.SelectedIndex == 0)
            {
                // Forces count 0 while the group is None.
                newIndex = 0;
                return;
            }

            if(newIndex == 0)
            {
                // With a group selected, a change to 0 is refused by keeping the old index.
                newIndex = oldIndex;
            }
        }

        /// <summary>
        /// Called when the count value changes, so we can automatically play a new tone with the new settings
        /// </summary>
        /// <param name="sender"></param>
        void CountButton_Changed(object sender)
        {
            if(AdjustingUi)
            {
                return;
            }

            PlaySound();
        }

        void PlayButton_Clicked(object sender)
        {
            PlaySound();
        }

        void StopButton_Clicked(object sender)
        {
            // This does not clear Playing; Update notices the tone has ended and restores the
            // buttons.
            Globals.SoundManager.StopTone();
        }

        public void StopPlaying()
        {
            Globals.SoundManager.StopTone();
            SetPlaying(false);
        }
    } // class
}
