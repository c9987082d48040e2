/*
 * A navigation bar: a backing sprite under three CNavigationButtons for meditation, journal and
 * settings, plus a plain help button. Clicks do not change screens here. Each raises
 * RequestScreenChange with the target TScreenType, and the owner decides what happens. The owner
 * passes the current screen to RefreshActive, which highlights the button that screen belongs to.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    class CNavigationBar : IDisposable
    {
        CSprite Backing;

        CNavigationButton MeditationButton;
        CNavigationButton SettingsButton;
        CNavigationButton JournalButton;
        CButton HelpButton;

        /// <summary>
        /// Public delegate field, called with this bar and the requested screen. While it is null,
        /// clicks do nothing.
        /// </summary>
        public NavigationEvent RequestScreenChange;

        /// <summary>
        /// Reading gives the backing's visibility. Setting applies the value to the backing and all
        /// four buttons together.
        /// </summary>
        public bool Visible
        {
            get
            {
                return Backing.Visible;
            }
            set
            {
                Backing.Visible = value;
                HelpButton.Visible = value;
                MeditationButton.Visible = value;
                JournalButton.Visible = value;
                SettingsButton.Visible = value;
            }
        }

        public CNavigationBar()
        {
            const TTexture backing_texture = TTexture.Navigation_BackingBar;
            // The backing sits on the navigation base layer, and all buttons go one layer above it
            // so they draw on top.
            const int z = (int)TZLayer.Navigation_Begin;

            Backing = new CSprite(backing_texture, NavigationConstants.BarPosition, z);

            MeditationButton = new CNavigationButton(CNavigationButton.TStyle.Meditation, NavigationConstants.MeditationPosition, z + 1);
            HelpButton = new CButton(TTexture.Navigation_Help1, TTexture.Navigation_Help2, NavigationConstants.HelpPosition, z + 1);
            JournalButton = new CNavigationButton(CNavigationButton.TStyle.Journal, NavigationConstants.JournalPosition, z + 1);
            SettingsButton = new CNavigationButton(CNavigationButton.TStyle.Settings, NavigationConstants.SettingsPosition, z + 1);
           
            RigEvents(true);
        }

        public void Dispose()
        {
            RigEvents(false);

            Utilities.SafeDispose(ref Backing);
            Utilities.SafeDispose(ref HelpButton);

            Utilities.SafeDispose(ref MeditationButton);
            Utilities.SafeDispose(ref SettingsButton);
            Utilities.SafeDispose(ref JournalButton);
        }

        void RigEvents(bool add)
        {
            if (add)
            {
                HelpButton.Clicked += HelpButton_Clicked;
                MeditationButton.Clicked += MeditationButton_Clicked;
                JournalButton.Clicked += JournalButton_Clicked;
                SettingsButton.Clicked += SettingsButton_Clicked;
            }
            else
            {
                HelpButton.Clicked -= HelpButton_Clicked;
                MeditationButton.Clicked -= MeditationButton_Clicked;
                JournalButton.Clicked -= JournalButton_Clicked;
                SettingsButton.Clicked -= SettingsButton_Clicked;
            }
        }

        public void RefreshActive(TScreenType newScreen)
        {
            MeditationButton.Bright = (newScreen == TScreenType.Meditation);
            // Settings also stays lit on the background preview, which returns to Settings when
            // closed. Example: JournalPage lights only JournalButton, and Help lights none.
            SettingsButton.Bright = (newScreen == TScreenType.Settings) || (newScreen == TScreenType.BackgroundPreview);
            JournalButton.Bright = (newScreen == TScreenType.JournalLog) || (newScreen == TScreenType.JournalPage);
        }

        void InvokeRequestScreenChange(TScreenType newScreen)
        {
            // Nobody subscribed yet, so the click is dropped.
            if (RequestScreenChange != null)
            {
                RequestScreenChange(this, newScreen);
            }
        }

        void HelpButton_Clicked(object sender)
        {
            InvokeRequestScreenChange(TScreenType.Help);
        }

        void MeditationButton_Clicked(object sender)
        {
            InvokeRequestScreenChange(TScreenType.Meditation);
        }

        void JournalButton_Clicked(object sender)
        {
            // The journal button always opens the log, even when a journal page was the last one
            // shown.
            InvokeRequestScreenChange(TScreenType.JournalLog);
        }

        void SettingsButton_Clicked(object sender)
        {
            InvokeRequestScreenChange(TScreenType.Settings);
        }

    }
}
