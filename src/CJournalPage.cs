/*
 * Screen for viewing, editing, emailing, saving and deleting one journal entry from
 * Globals.SettingsFile.JournalEntries. Show loads either a new blank entry (EntryIndex -1) or a
 * stored one into the overlay's subject and body, then picks a start state. Update works as a
 * small state machine. In Active it refreshes the overlay and button states. In each dialog state
 * it polls the single pending Dialog every frame until that dialog is confirmed or canceled, then
 * disposes it and moves on. Saving writes the overlay text back into the entry list and saves the
 * settings file. Leaving goes through the journal log screen.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
    class CJournalPage : CScreen 
    {
        /// <summary>
        /// Inactive is set by Hide and makes Update do nothing. Active is normal editing. Every
        /// other state waits on Dialog.
        /// </summary>
        enum TState
        {
            Inactive,
            Active,
            Email,
            SaveNag,
            DeleteNag,
            BadEmailAddressNag
        }

        CSprite Background;
        CTextSprite DateTime;
        CJournalPageOverlay Overlay;
        CButton CloseButton;
        CDisableMaskButton SaveButton;
        CDisableMaskButton EmailButton;
        CDisableMaskButton DeleteButton;

        /// <summary>
        /// The entry being edited: a new unsaved one, or the one read from JournalEntries at
        /// EntryIndex.
        /// </summary>
        CJournalEntryFileData EditEntry;
        /// <summary>
        /// -1 means the entry is not in JournalEntries yet. Otherwise this is its index there, and
        /// Save, Delete and the button checks all use it.
        /// </summary>
        int EntryIndex = -1;

        TState State = TState.Active;
        /// <summary>
        /// Set while a prompt is open and cleared through SafeDispose once it is answered.
        /// RequestScreenChange refuses to leave while it is non-null.
        /// </summary>
        IDialog Dialog;
        /// <summary>
        /// Where to go once the save prompt is answered. JournalLog is handled through Close, while
        /// other screens go through InvokeScreenChange.
        /// </summary>
        TScreenType PostSaveScreen;

        public CJournalPage() : base(TScreenType.JournalPage)
        {
            Background = new CSprite(TTexture.JournalPage_Background, Vector2.Zero, (int)TJournalPageZLayer.Page);

            DateTime = new CTextSprite(TFont.Medium, "", JournalPageConstants.DateTimePosition, (int)TJournalPageZLayer.Ui);
            DateTime.Color = Color.Black;

            Overlay = new CJournalPageOverlay();

            CloseButton = new CButton(TTexture.General_Close1, TTexture.General_Close2,
                JournalPageConstants.CloseButtonPosition, (int)TJournalPageZLayer.Ui);
            SaveButton = new CDisableMaskButton(TTexture.JournalPage_Save1, TTexture.JournalPage_Save2,
                TTexture.JournalPage_DisableMask1, TTexture.JournalPage_DisableMask2, JournalPageConstants.SaveButtonPosition, (int)TJournalPageZLayer.Ui);
            EmailButton = new CDisableMaskButton(TTexture.JournalPage_Email1, TTexture.JournalPage_Email2,
                TTexture.JournalPage_DisableMask1, TTexture.JournalPage_DisableMask2, JournalPageConstants.EmailButtonPosition, (int)TJournalPageZLayer.Ui);
            DeleteButton = new CDisableMaskButton(TTexture.JournalPage_Delete1, TTexture.JournalPage_Delete2,
                TTexture.JournalPage_DisableMask1, TTexture.JournalPage_DisableMask2, JournalPageConstants.DeleteButtonPosition, (int)TJournalPageZLayer.Ui);

            // Runs after every button exists; Dispose unhooks the same handlers before disposing
            // the buttons.
            RigButtonEvents(true);
        }

        public override void Dispose()
        {
            RigButtonEvents(false);

            Utilities.SafeDispose(ref Background);
            Utilities.SafeDispose(ref DateTime);
            Utilities.SafeDispose(ref Overlay);
            Utilities.SafeDispose(ref CloseButton);
            Utilities.SafeDispose(ref SaveButton);
            Utilities.SafeDispose(ref EmailButton);
            Utilities.SafeDispose(ref DeleteButton);
        }

        void RigButtonEvents(bool add)
        {
            if (add)
            {
                CloseButton.Clicked += CloseButton_Clicked;
                SaveButton.Clicked += SaveButton_Clicked;
                EmailButton.Clicked += EmailButton_Clicked;
                DeleteButton.Clicked += DeleteButton_Clicked;
            }
            else
            {
                CloseButton.Clicked -= CloseButton_Clicked;
                SaveButton.Clicked -= SaveButton_Clicked;
                EmailButton.Clicked -= EmailButton_Clicked;
                DeleteButton.Clicked -= DeleteButton_Clicked;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Only Active lets the overlay take input and recomputes button states; while a dialog
            // is pending, only that dialog is polled.
            switch (State)
            {
                case TState.Active:
                    Overlay.Update(gameTime);
                    RefreshBottomButtonStates();
                    break;

                case TState.Email:
                    HandleEmail();
                    break;

                case TState.SaveNag:
                    HandleSaveNag();
                    break;

                case TState.DeleteNag:
                    HandleDeleteNag();
                    break;

                case TState.BadEmailAddressNag:
                    HandleBadEmailAddressNag();
                    break;

                case TState.Inactive:
                    break;

                default:
                    throw new Exception("Unexpected page state: " + State);
            }
        }

        /// <summary>
        /// Polls the recipient dialog. An empty address on confirm returns to the page as Cancel
        /// does, and nothing is sent.
        /// </summary>
        void HandleEmail()
        {
            switch (Dialog.State)
            {
                case TDialogState.Canceled:
                    State = TState.Active;
                    Utilities.SafeDispose(ref Dialog);
                    break;

                case TDialogState.Confirmed:
                    string address = ((ITextDialog)Dialog).GetText();
                    Utilities.SafeDispose(ref Dialog);

                    // The dialog is already disposed here, so an empty address just returns to
                    // editing without touching the stored recipient.
                    if (address == "")
                    {
                        State = TState.Active;
                        break;
                    }

                    // The address is stored before validation, so after an invalid address
                    // StartEmail reopens the prompt pre-filled with what was typed.
                    Globals.SettingsFile.LastEmailRecipient = address;
                    Globals.SettingsFile.Save();

                    string emailValidator = @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
		            @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$";

		            if (System.Text.RegularExpressions.Regex.IsMatch(address, emailValidator, 
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        // Sends the overlay's current text, which may differ from what has been
                        // saved.
                        Globals.Platform.SendEmail(Overlay.Subject, Overlay.Body, address);
                        State = TState.Active;
                    }
                    else
                    {
                        // Replaces Dialog with a message box; HandleBadEmailAddressNag reopens the
                        // address prompt once it is dismissed.
                        Dialog = Globals.Platform.ShowSimpleDialog("", address + " is not a vaild email address.", TDialogStyle.Ok);
                        State = TState.BadEmailAddressNag;
                    }
                    break;

                case TDialogState.Open:
                    break;

                default:
                    throw new Exception("Unexpected dialog state: " + Dialog.State);
            }
        }

        void HandleBadEmailAddressNag()
        {
            // Either button leads back to the address prompt, so the only way out of emailing is
            // Cancel or an empty address there.
            switch (Dialog.State)
            {
                case TDialogState.Confirmed:
                case TDialogState.Canceled:
                    Utilities.SafeDispose(ref Dialog);
                    StartEmail();
                    break;

                case TDialogState.Open:
                    break;

                default:
                    throw new Exception("Unexpected dialog state: " + Dialog.State);
            }
        }

        void HandleSaveNag()
        {
            // No discards the edits but still goes to the requested screen. Yes saves first. For
            // the journal log, Save(true) does the Close itself, with ShowAddedEntry for a new
            // entry or Normal for an existing one.
            switch (Dialog.State)
            {
                case TDialogState.Canceled:
                    State = TState.Active;
                    if (PostSaveScreen == TScreenType.JournalLog)
                        Close(TJournalLogShowCommand.Normal);
                    else
                        InvokeScreenChange(PostSaveScreen);

                    Utilities.SafeDispose(ref Dialog);
                    break;

                case TDialogState.Confirmed:
                    State = TState.Active;
                    if (PostSaveScreen == TScreenType.JournalLog)
                        Save(true);
                    else
                    {
                        Save(false);
                        InvokeScreenChange(PostSaveScreen);
                    }
                    Utilities.SafeDispose(ref Dialog);
                    break;

                case TDialogState.Open:
                    break;

                default:
                    throw new Exception("Unexpected dialog state: " + Dialog.State);
            }
        }

        void HandleDeleteNag()
        {
            switch (Dialog.State)
            {
                case TDialogState.Canceled:
                    State = TState.Active;
                    Utilities.SafeDispose(ref Dialog);
                    break;

                case TDialogState.Confirmed:
                    State = TState.Active;
                    // The entry is removed from the list and the file before the page leaves, and
                    // the log is told DontShowEmptyPage.
                    Globals.SettingsFile.JournalEntries.RemoveAt(EntryIndex);
                    Globals.SettingsFile.Save();
                    Close(TJournalLogShowCommand.DontShowEmptyPage);
                    Utilities.SafeDispose(ref Dialog);
                    break;

                case TDialogState.Open:
                    break;

                default:
                    throw new Exception("Unexpected dialog state: " + Dialog.State);
            }
        }

        void RefreshBottomButtonStates()
        {
            // Email needs a non-empty subject or body.
            bool emailValid = Overlay.Subject != "" || Overlay.Body != "";
            EmailButton.Enabled = emailValid;

            // SaveButton.Enabled doubles as the unsaved-changes flag read by CloseButton_Clicked
            // and RequestScreenChange. A new entry counts as changed once anything is typed. A
            // stored entry counts as changed when the text differs from what is stored; for
            // example, a stored body "B" edited to "C" enables Save.
            if (EntryIndex == -1)
                SaveButton.Enabled = emailValid;
            else
            {
                CJournalEntryFileData entry = Globals.SettingsFile.JournalEntries[EntryIndex];
                SaveButton.Enabled = ((Overlay.Subject != entry.Subject) || (Overlay.Body != entry.Body));

            }

            // Only stored entries can be deleted.
            DeleteButton.Enabled = !(EntryIndex == -1);
        }

        public override bool CheckTransitionSupport()
        {
            return false;
        }

        public override void Hide()
        {
            // Inactive stops Update from driving the overlay or polling dialogs while hidden.
            State = TState.Inactive;
            ChangeVisibility(false);
        }

        public override void Show(object specialCommands)
        {
            // With no commands, the page reappears with its current entry, index and overlay text,
            // and returns to Active.
            if (specialCommands == null)
            {
                State = TState.Active;
                ChangeVisibility(true);
                return;
            }

            TJournalPageShowCommands showCommands = (TJournalPageShowCommands)specialCommands;
            EntryIndex = showCommands.JournalEntryIndex;
            if (EntryIndex == -1)
                EditEntry = new CJournalEntryFileData()
                    {
                        Date = System.DateTime.Now, 
                        MeditationMinutes = showCommands.MeditationMinutes,
                        Subject = "", 
                        Body = ""
                    };
            else
                EditEntry = Globals.SettingsFile.JournalEntries[EntryIndex];

            // "g" is the general short date and time pattern of the current culture.
            DateTime.Text = EditEntry.Date.ToString("g");

            // The session length is shown only for a positive minute count; for example, 95
            // minutes gives "1hr 35min".
            if (EditEntry.MeditationMinutes > 0)
            {
                int hours = EditEntry.MeditationMinutes / 60;
                int minutes = EditEntry.MeditationMinutes % 60;

                DateTime.Text = DateTime.Text + "     Session Length: " + hours + "hr " + minutes + "min";
            }

            Overlay.Subject = EditEntry.Subject;
            Overlay.Body = EditEntry.Body;

            // Email and Delete open their dialogs right away, so the page appears with that prompt
            // already pending.
            switch (showCommands.StartState)
            {
                case TJournalPageStartState.Active:
                    State = TState.Active;
                    break;
                case TJournalPageStartState.Email:
                    StartEmail();
                    break;
                case TJournalPageStartState.Delete:
                    ShowDeleteNag();
                    break;
                default:
                    throw new Exception("Unexpected start state: " + showCommands.StartState);
            }

            ChangeVisibility(true);
        }

        void ChangeVisibility(bool visible)
        {
            Background.Visible = visible;
            DateTime.Visible = visible;
            Overlay.Visible = visible;
            CloseButton.Visible = visible;

            SaveButton.Visible = visible;
            EmailButton.Visible = visible;
            DeleteButton.Visible = visible;
        }

        void CloseButton_Clicked(object caller)
        {
            // Closing with unsaved changes asks first; otherwise it returns to the journal log
            // straight away.
            if (SaveButton.Enabled)
                ShowSaveNag(TScreenType.JournalLog);
            else
                Close(TJournalLogShowCommand.Normal);
        }

        void Close(TJournalLogShowCommand journalLogCommand)
        {
            InvokeScreenChange(TScreenType.JournalLog, journalLogCommand);
        }

        void ShowSaveNag(TScreenType postSaveScreen_)
        {
            Dialog = Globals.Platform.ShowSimpleDialog("Save changes to this journal entry?", "", TDialogStyle.YesNo);
            State = TState.SaveNag;
            PostSaveScreen = postSaveScreen_;
        }

        void SaveButton_Clicked(object caller)
        {
            Save(true);
        }

        void Save(bool returnToJournalLog)
        {
            EditEntry.Subject = Overlay.Subject;
            EditEntry.Body = Overlay.Body;

            // A new entry is appended; a stored entry is replaced at its index. The settings file
            // is saved in both cases.
            if (EntryIndex == -1)
            {
                Globals.SettingsFile.JournalEntries.Add(EditEntry);
                // From now on the page edits the added entry, so saving again replaces it.
                EntryIndex = Globals.SettingsFile.JournalEntries.Count - 1;
                // ShowAddedEntry tells the journal log about the entry just added; the switch
                // happens before the file save below.
                if (returnToJournalLog)
                    Close(TJournalLogShowCommand.ShowAddedEntry);
            }
            else
            {
                Globals.SettingsFile.JournalEntries[EntryIndex] = EditEntry;
                if (returnToJournalLog)
                    Close(TJournalLogShowCommand.Normal);
            }
            Globals.SettingsFile.Save();
        }

        void EmailButton_Clicked(object caller)
        {
            StartEmail();
        }

        void StartEmail()
        {
            // Pre-fills the prompt with the last stored recipient.
            string recipient = Globals.SettingsFile.LastEmailRecipient;
            Dialog = Globals.Platform.ShowTextDialog("Enter recipient's email address.", "", recipient);
            State = TState.Email;
        }

        void DeleteButton_Clicked(object caller)
        {
            ShowDeleteNag();
        }

        void ShowDeleteNag()
        {
            Dialog = Globals.Platform.ShowSimpleDialog("Delete this journal entry?", "", TDialogStyle.YesNo);
            State = TState.DeleteNag;
        }

        public override void RequestScreenChange(TScreenType newScreen)
        {
            // Requests for this same screen, or any request made while a dialog is open, are
            // ignored.
            if (newScreen == ScreenType)
                return;

            if (Dialog != null)
                return;

            // Unsaved changes turn the request into a save prompt; the change then happens in
            // HandleSaveNag.
            if (SaveButton.Enabled)
            {
                ShowSaveNag(newScreen);
                return;
            }
            base.RequestScreenChange(newScreen);
        }
    }
}
