/*
 * Runs the settings screen: a backdrop, a Save button with a fading overlay, and three settings
 * pages (background, music, timer) kept in a CUiNavigator and switched by one tab button each.
 * Save writes every page into Globals.SettingsFile, saves the file, and raises RefreshBackground,
 * plus EssentialSettingsChange when the timer page reports essential changes. Leaving the screen
 * with unsaved edits, or a save request from the timer page, opens a save/discard dialog;
 * ScreenAfterDialog records where to go next, and Update finishes the move after saving or
 * reverting the pages.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ZucchiniCore;


namespace SolviZa.ZucchiniTablet
{

    class CSettingsScreen : CScreen
    {

        enum TPageType
        {
            Background,
            Music,
            Timer,
        }

        #region Fields

        private CSprite Backdrop;

        /// <summary>
        /// Owns the three pages keyed by TPageType; RigEvents, Update, Show and Save fetch the
        /// timer and background pages from it by key and cast them.
        /// </summary>
        private CUiNavigator<TPageType, ISettingsPage> PageNavigator;

        private CButton SaveButton;
        private CFadeSprite SaveOverlay;

        /// <summary>
        /// One tab button per page type; PageButtonClicked maps the sender back to its key.
        /// </summary>
        Dictionary<TPageType, CButton> PageButtons;

        // Dialog stuff

        private CDialogBase Dialog;
        /// <summary>
        /// Screen to continue with once the save dialog closes; TScreenType.Settings here means the
        /// dialog came from the timer page rather than from a screen change.
        /// </summary>
        private TScreenType ScreenAfterDialog;

        #endregion

        /// <summary>
        /// Outgoing event .. new background saved.
        /// </summary>
        public BasicEvent RefreshBackground;

        /// <summary>
        /// Outgoing event .. Essential settings changed,  renefresh meditationa screen
        /// </summary>
        public BasicEvent EssentialSettingsChange;

        #region Construction and Deconstruction

        public CSettingsScreen() : base(TScreenType.Settings)
        {
            Vector2 pos = SettingsScreenConstants.BackdropPosition;
            Backdrop = new CSprite(TTexture.General_PageBackdrop, pos, (int)TSettingsZLayer.Backdrop);

            // Common Elements
            
            Vector2 buttonPos = pos + SettingsScreenConstants.SaveButtonOffset;
            SaveButton = new CButton(TTexture.Settings_Save1, TTexture.Settings_Save2, buttonPos, (int)TSettingsZLayer.UiBase);
            SaveOverlay = new CFadeSprite(TTexture.Settings_SaveOverlay, buttonPos, 3, 100, 250);
            // The overlay sits on the save button and starts hidden; SaveButton_Clicked shows it.
            SaveOverlay.Hide();

            // Set up Navigation
            var pageTypes = Enum.GetValues(typeof (TPageType));
            // Timer is passed to the navigator as its starting key.
            PageNavigator = new CUiNavigator<TPageType, ISettingsPage>(TPageType.Timer);
            PageButtons = new Dictionary<TPageType, CButton>(pageTypes.Length);
            // Each page is created hidden; RefreshVisible afterwards lets the navigator decide
            // which one to show.
            foreach (TPageType pageType in pageTypes)
            {
                // Generate page and position
                ISettingsPage page;
                CButton button;
                switch (pageType)
                {
                    case TPageType.Background:
                        page = new CBackgroundSettingsPage(pos, (int)TSettingsZLayer.UiBase);
                        buttonPos = pos + SettingsScreenConstants.BackgroundButtonOffset;
                        button = new CButton(TTexture.Settings_Backgrounds1, TTexture.Settings_Backgrounds2, buttonPos, (int)TSettingsZLayer.UiBase);
                        break;

                    case TPageType.Music:
                        page = new CMusicSettingsPage(pos, (int)TSettingsZLayer.UiBase);
                        buttonPos = pos + SettingsScreenConstants.MusicButtonOffset;
                        button = new CButton(TTexture.Settings_Sounds1, TTexture.Settings_Sounds2, buttonPos, (int)TSettingsZLayer.UiBase);
                        break;

                    case TPageType.Timer:
                        // The timer page manager takes only the position, unlike the other two
                        // pages.
                        page = new CTimerSettingsPageManager(pos);
                        buttonPos = pos + SettingsScreenConstants.TimerButtonOffset;
                        button = new CButton(TTexture.Settings_Timers1, TTexture.Settings_Timers2, buttonPos, (int)TSettingsZLayer.UiBase);
                        break;

                    default:
                        // Reached only if TPageType gains a member without a case here.
                        throw new Exception("Unexpected page type: " + pageType);
                }

                PageNavigator.Add(pageType, page);
                PageButtons.Add(pageType, button);

                page.SetVisible(false);
            }
            PageNavigator.RefreshVisible();

            // Must follow the loop, since RigEvents looks up the background and timer pages and
            // the buttons that the loop created.
            RigEvents(true);
        }

        public override void Dispose()
        {
            // Handlers are removed while the navigator and buttons still exist, before they are
            // disposed.
            RigEvents(false);

            Utilities.DisposeDictionary(PageButtons);
            Utilities.SafeDispose(ref PageNavigator);

            Utilities.SafeDispose(ref SaveButton);
            Utilities.SafeDispose(ref Backdrop);
            Utilities.SafeDispose(ref Dialog);
            Utilities.SafeDispose(ref SaveOverlay);
            base.Dispose();
        }

        private void RigEvents(bool add)
        {
            CBackgroundSettingsPage bgPage = (CBackgroundSettingsPage)PageNavigator[TPageType.Background];
            CTimerSettingsPageManager timerPage = (CTimerSettingsPageManager)PageNavigator[TPageType.Timer];

            if (add)
            {
                foreach (CButton button in PageButtons.Values)
                {
                    button.Clicked += PageButtonClicked;
                }
                SaveButton.Clicked += SaveButton_Clicked;

                timerPage.RequestSaveNag += TimerSettings_RequestSaveNag;
                timerPage.ActiveTimerChanged += TimerSettings_ActiveTimerChanged;
                bgPage.RequestBackgroundPreview += BackgroundSettings_RequestPreview;

            }
            else
            {
                foreach (CButton button in PageButtons.Values)
                {
                    button.Clicked -= PageButtonClicked;
                }
                SaveButton.Clicked -= SaveButton_Clicked;

                timerPage.RequestSaveNag -= TimerSettings_RequestSaveNag;
                timerPage.ActiveTimerChanged -= TimerSettings_ActiveTimerChanged;

                bgPage.RequestBackgroundPreview -= BackgroundSettings_RequestPreview;
            }
        }

        #endregion

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            SaveOverlay.Update(gameTime);

            // Update sound snippet button.
            CTimerSettingsPageManager timerPage = (CTimerSettingsPageManager)PageNavigator[TPageType.Timer];
            // Runs every frame, even while a dialog is open, because this call comes before the
            // dialog check.
            timerPage.Update(gameTime);

            // opened save-nag? wait for user to finish to continue.
            if (Dialog != null)
            {

                switch (Dialog.State)
                {
                    case TDialogState.Open:
                        // While the user has not answered, the rest of this Update is skipped.
                        return;
                    case TDialogState.Confirmed:
                        // Save settings to file
                        Save();
                        break;
                    case TDialogState.Canceled:
                        // Discarding reverts every page to the stored settings instead of saving.
                        foreach (ISettingsPage page in PageNavigator)
                        {
                            page.RefreshFromSettings();
                        }
                        break;
                    default:
                        // Any state other than Open, Confirmed or Canceled is treated as an error.
                        throw new Exception("Unexpected dialog state: " + Dialog.State);
                }
                Utilities.SafeDispose(ref Dialog);

                // A nag raised by the timer page resumes the step it interrupted; the cast assumes
                // the timer page is the active one, as it was when it raised the nag. Any other
                // target is the screen whose change was held back.
                if (ScreenAfterDialog == TScreenType.Settings)
                {
                    CTimerSettingsPageManager activePage = (CTimerSettingsPageManager)PageNavigator.ActiveNavigable;
                    activePage.ContinueFromSaveNag();
                }
                else
                {
                    InvokeScreenChange(ScreenAfterDialog, null);
                }
            }
        }

        /// <summary>
        /// Making sure tone is silenced before other screens start transitions
        /// </summary>
        public override void StartTransitionOut()
        {
            base.StartTransitionOut();
            Globals.SoundManager.StopTone();
            Globals.SoundManager.StopMusic();
        }

        #region Show/Hide

        public override void Hide()
        {
            SetVisible(false);
        }

        public override void Show(object specialCommands)
        {
            // Only the timer page is reloaded from settings when the screen opens.
            CTimerSettingsPageManager timerPage = (CTimerSettingsPageManager)PageNavigator[TPageType.Timer]; 

            // Refresh Timer tab

             timerPage.RefreshFromSettings();
             SetVisible(true);
        }

        private void SetVisible(bool visible)
        {
            Backdrop.Visible = visible;
            SaveButton.Visible = visible;
            PageNavigator.SetVisible(visible);

            if (!visible)
            {
                // The save overlay is only hidden here, never shown; it reappears only through the
                // Save button.
                SaveOverlay.Hide();
            }

            foreach (CButton button in PageButtons.Values)
            {
                button.Visible = visible;
            }
        }
        
        #endregion

        #region Events

        private void PageButtonClicked(object caller)
        {
            TPageType newPage;
            // The sender is compared by reference with each stored tab button; any other sender
            // throws.
            if (caller == PageButtons[TPageType.Timer])
            {
                newPage = TPageType.Timer;
            }
            else if (caller == PageButtons[TPageType.Music])
            {
                newPage = TPageType.Music;
            }
            else if (caller == PageButtons[TPageType.Background])
            {
                newPage = TPageType.Background;
            }
            else
            {
                throw new Exception("Unknown settings page button!");
            }

            PageNavigator.ActiveId = newPage;
        }

        private void SaveButton_Clicked(object caller)
        {
            // The overlay is shown only for this path; a save from a confirmed nag runs without
            // it.
            SaveOverlay.Show();
            Save();
        }

        /// <summary>
        /// When timer page needs permission to switch selected timer, because
        /// of unsaved settings.
        /// </summary>
        private void TimerSettings_RequestSaveNag(object caller)
        {
            ShowSaveNag(TScreenType.Settings);
        }

        /// <summary>
        /// When essential settings have been changed ..
        /// </summary>
        private void TimerSettings_ActiveTimerChanged(object caller)
        {
            // Forwarded as EssentialSettingsChange; the null check skips it when nobody has
            // subscribed.
            if (EssentialSettingsChange != null)
            {
                EssentialSettingsChange(this);
            }
        }

        /// <summary>
        /// Opens save dialog
        /// </summary>
        /// <param name="postNagScreen"> Where to move after nag dialog is used </param>
        private void ShowSaveNag(TScreenType postNagScreen)
        {
            ScreenAfterDialog = postNagScreen;
            Dialog = Globals.Platform.ShowSimpleDialog("You have unsaved changes to settings.", "", TDialogStyle.SaveDiscard);
        }

        /// <summary>
        /// Saves settings to file
        /// </summary>
        private void Save()
        {
            CTimerSettingsPageManager timerPage = (CTimerSettingsPageManager)PageNavigator[TPageType.Timer];
            // Checked before any page writes into the settings, so it reflects the state prior to
            // this save.
            bool essentialSettingsChanged = timerPage.CheckEssentialSettingsChanged();

            foreach (ISettingsPage page in PageNavigator)
            {
                page.SaveToSettings();
            }
            
            Globals.SettingsFile.Save();
             
            // RefreshBackground is raised on every save, whether or not the background page
            // changed.
            if (RefreshBackground != null)
            {
                RefreshBackground(this);
            }

            if (essentialSettingsChanged && EssentialSettingsChange != null)
            {
                EssentialSettingsChange(this);
            }
        }

        private void BackgroundSettings_RequestPreview(object caller, TTexture texture)
        {
            InvokeScreenChange(TScreenType.BackgroundPreview, texture);
        }

        #endregion

        public override void RequestScreenChange(TScreenType newScreen)
        {
            // Requests for this same screen are ignored.
            if (newScreen == ScreenType)
            {
                return; // well, just to make sure
            }

            // Something else is already waiting!
            if (Dialog != null)
            {
                // If a dialog is already pending, the new request is dropped rather than queued.
                return;
            }

            // Check for unsaved settings
            bool unsavedChanges = false;
            foreach (ISettingsPage page in PageNavigator)
            {
                // Once a page reports changes the || short-circuits, so later pages are not asked.
                unsavedChanges = unsavedChanges || page.CheckSettingsChanged();
            }

            // Open save-nag?
            if (unsavedChanges)
            {
                // The change is deferred: Update performs it after the dialog is answered.
                ShowSaveNag(newScreen);
            }
            else
            {
                base.RequestScreenChange(newScreen);
            }
        }
    }
}
