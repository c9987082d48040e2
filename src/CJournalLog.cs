/*
 * Presents the journal screen: a centered backdrop with meditation totals read from
 * Globals.SettingsFile, two clear buttons, and a pager over the journal entries split into
 * CJournalLogPage objects. RefreshPages sizes the page list from the entry count, and
 * RefreshActivePage shows one page and sets its title; the left and right buttons only move
 * ActivePageIndex. Edit, mail and delete requests from a page leave for the journal page screen
 * with a start state. Clearing goes through a yes/no dialog stored in Dialog together with a
 * TDialogConfirmAction, and Update applies the chosen change once the dialog leaves the Open
 * state, then disposes the dialog.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{

    class CJournalLog : CScreen
    {

        /// <summary>
        /// Remembers which clear operation the open confirmation dialog stands for;
        /// ShowConfirmDialog sets it and Update reads it when the dialog reports Confirmed.
        /// </summary>
        private enum TDialogConfirmAction
        {
            ClearAllTime,
            ClearLastTime
        }

        private CSprite Backdrop;
        // 1 page = 10 entries
        private int ActivePageIndex;
        /// <summary>
        /// Holds one page per block of LogEntriesPerPage entries plus one trailing page; after
        /// RefreshPages it is never empty, which ChangeVisibility relies on when it indexes the
        /// active page.
        /// </summary>
        private List<CJournalLogPage> LogPages = new List<CJournalLogPage>();

        private readonly Vector2 Position;
        /// <summary>
        /// Offset of every log page from the backdrop position; all pages share the same spot and
        /// only the active one is shown.
        /// </summary>
        private readonly Vector2 PageOffset = new Vector2(33, 168);

        private CButton PageLeftButton;
        private CButton PageRightButton;
        private CTextSprite PageTitleText;

        private CTextSprite TotalTimeTitle;
        private CTextSprite TotalTimeValue;
        private CTextSprite LastTimeTitle;
        private CTextSprite LastTimeValue;
        private CTextSprite SessionCountTitle;
        private CTextSprite SessionCountValue;

        private CButton ClearAllTime;
        private CButton ClearLastTime;

        /// <summary>
        /// Non-null while a confirmation is pending; Update disposes it once it is answered, and
        /// RequestScreenChange refuses to leave while it exists.
        /// </summary>
        private CDialogBase Dialog;
        private TDialogConfirmAction DialogConfirmAction;

        public CJournalLog() : base(TScreenType.JournalLog)
        {

            Texture2D backdropXnaTexture = Globals.TextureManager[TTexture.JournalLog_Background];
            // Centers the backdrop horizontally on x = 384: a 700-pixel-wide texture gives bdX =
            // 384 - 350 = 34. Every other element is placed as an offset from this Position.
            int bdX = 384 - backdropXnaTexture.Width / 2;
            Position = new Vector2(bdX, JournalLogConstants.BackdropY);

            Backdrop = new CSprite(TTexture.JournalLog_Background, Position, (int)TJournalLogZLayer.Backdrop);

            Vector2 buttonPos = Position + JournalLogConstants.PageLeftButtonOffset;
            PageLeftButton = new CButton(TTexture.General_Left1, TTexture.General_Left2, buttonPos, (int)TJournalLogZLayer.GeneralUi);
            buttonPos = Position + JournalLogConstants.PageRightButtonOffset;
            PageRightButton = new CButton(TTexture.General_Right1, TTexture.General_Right2, buttonPos, (int)TJournalLogZLayer.GeneralUi);

            Vector2 pageTitlePos = Position + JournalLogConstants.PageTitleOffset;
            PageTitleText = new CTextSprite(TFont.Medium, "", pageTitlePos, (int)TJournalLogZLayer.GeneralUi);
            PageTitleText.Alignment = TImageAlignment.Center;

            Vector2 totalTimeTitlePos = Position + JournalLogConstants.TotalTimeTitleOffset;
            TotalTimeTitle = new CTextSprite(TFont.Small, "Total Meditation Time", totalTimeTitlePos, (int)TJournalLogZLayer.GeneralUi);
            Vector2 totalTimeValuePos = Position + JournalLogConstants.TotalTimeValueOffset;
            TotalTimeValue = new CTextSprite(TFont.Small, "", totalTimeValuePos, (int)TJournalLogZLayer.GeneralUi);

            totalTimeTitlePos = Position + JournalLogConstants.LastTimeTitleOffset;
            LastTimeTitle = new CTextSprite(TFont.Small, "Last Session Time", totalTimeTitlePos, (int)TJournalLogZLayer.GeneralUi);
            totalTimeValuePos = Position + JournalLogConstants.LastTimeValueOffset;
            LastTimeValue = new CTextSprite(TFont.Small, "", totalTimeValuePos, (int)TJournalLogZLayer.GeneralUi);

            totalTimeTitlePos = Position + JournalLogConstants.SessionCountTitleOffset;
            SessionCountTitle = new CTextSprite(TFont.Small, "Total Sessions", totalTimeTitlePos, (int)TJournalLogZLayer.GeneralUi);
            totalTimeValuePos = Position + JournalLogConstants.SessionCountValueOffset;
            SessionCountValue = new CTextSprite(TFont.Small, "0", totalTimeValuePos, (int)TJournalLogZLayer.GeneralUi);

            buttonPos = Position + JournalLogConstants.ClearAllButtonOffset;
            ClearAllTime = new CButton(TTexture.JournalLog_ClearAll1, TTexture.JournalLog_ClearAll2, buttonPos, (int)TJournalLogZLayer.GeneralUi);
            buttonPos = Position + JournalLogConstants.ClearLastButtonOffset;
            ClearLastTime = new CButton(TTexture.JournalLog_ClearLast1, TTexture.JournalLog_ClearLast2, buttonPos, (int)TJournalLogZLayer.GeneralUi);

            // Events are hooked before the first refresh; RefreshStats then hides the clear
            // buttons when there is nothing to clear, and RefreshPages builds the initial pages.
            RigButtonEvents(true);
            RefreshStats();
            RefreshPages();
        }

        public override void Dispose()
        {
            // Each page is unhooked from this screen's handlers before disposal, through
            // DisposePage.
            foreach (CJournalLogPage page in LogPages)
            {
                DisposePage(page);
            }
            LogPages.Clear();

            // Runs while the button fields still hold their buttons, before they are passed to
            // SafeDispose.
            RigButtonEvents(false);

            Utilities.SafeDispose(ref Backdrop);
            Utilities.SafeDispose(ref ClearAllTime);
            Utilities.SafeDispose(ref ClearLastTime);
            Utilities.SafeDispose(ref PageLeftButton);
            Utilities.SafeDispose(ref PageRightButton);
            Utilities.SafeDispose(ref PageTitleText);
            Utilities.SafeDispose(ref TotalTimeTitle);
            Utilities.SafeDispose(ref TotalTimeValue);
            Utilities.SafeDispose(ref LastTimeTitle);
            Utilities.SafeDispose(ref LastTimeValue);
            Utilities.SafeDispose(ref SessionCountTitle);
            Utilities.SafeDispose(ref SessionCountValue);
            Utilities.SafeDispose(ref Dialog);
        }

        public override void Update(GameTime gameTime)
        {
            // Only a dialog that has left the Open state is handled; while it is open nothing
            // happens here.
            if (Dialog != null && Dialog.State != TDialogState.Open)
            {
                // Any result other than Confirmed falls through to disposal without touching the
                // settings.
                switch (Dialog.State)
                {
                    case TDialogState.Confirmed:
                        CSettingsFile settings = Globals.SettingsFile;
                        switch (DialogConfirmAction)
                        {
                            case TDialogConfirmAction.ClearAllTime:
                                // Resets all three counters and saves at once; RefreshStats then
                                // shows 0hr 0min and hides both clear buttons.
                                settings.TotalSessionMinutes = 0;
                                settings.LastSessionMinutes = 0;
                                settings.TotalSessionCount = 0;
                                settings.Save();
                                RefreshStats();
                                break;

                            case TDialogConfirmAction.ClearLastTime:
                                // Backs the last session out of the totals: total 90, last 30,
                                // count 3 becomes total 60, last 0, count 2.
                                settings.TotalSessionMinutes -= settings.LastSessionMinutes;
                                settings.TotalSessionCount--;

                                settings.LastSessionMinutes = 0;

                                // Both counters are clamped after the subtraction, so a count of 0
                                // that drops to -1 ends up back at 0, and a total smaller than the
                                // last session never goes below 0.
                                if (settings.TotalSessionCount < 0)
                                {
                                    settings.TotalSessionCount = 0;
                                }

                                if (settings.TotalSessionMinutes < 0)
                                {
                                    settings.TotalSessionMinutes = 0;
                                }

                                settings.Save();
                                RefreshStats();
                                break;

                            default:
                                // Reached only if TDialogConfirmAction gains a member without a
                                // case here.
                                throw new Exception("Unexpected dialog action: " + DialogConfirmAction);
                        }
                        break;
                }
                // Disposing here clears the pending state, so RequestScreenChange works again and
                // the next clear can open a new dialog.
                Utilities.SafeDispose(ref Dialog);
            }
        }

        /// <summary>
        /// Splits whole minutes into hours and a remainder: 135 becomes "2hr 15min", 45 becomes
        /// "0hr 45min".
        /// </summary>
        private string FormatMinutes(int minutes)
        {
            int hours = minutes / 60;
            minutes = minutes % 60;
            return hours + "hr " + minutes + "min";
        }

        /// <summary>
        /// Unhooks before disposing so the disposed page no longer calls into this screen.
        /// </summary>
        private void DisposePage(CJournalLogPage page)
        {
            RigPageEvents(page, false);
            page.Dispose();
        }

        private void RefreshStats()
        {
            CSettingsFile settings = Globals.SettingsFile;
            
            TotalTimeValue.Text = FormatMinutes(settings.TotalSessionMinutes);

            LastTimeValue.Text = FormatMinutes(settings.LastSessionMinutes);

            SessionCountValue.Text = settings.TotalSessionCount.ToString();

            // Clear All is offered while either total is above zero, Clear Last only while a last
            // session time is recorded. In Show this runs after ChangeVisibility, so these values
            // replace the blanket true set there.
            ClearAllTime.Visible = settings.TotalSessionMinutes > 0 || settings.TotalSessionCount > 0;
            ClearLastTime.Visible = settings.LastSessionMinutes > 0; 
        }

        /// <summary>
        /// Brings LogPages in line with the current entry count by growing or shrinking at the end
        /// only, refreshes every page, then clamps the active index.
        /// </summary>
        private void RefreshPages()
        {
            // Get number of entries and pages
            int entriesCount = Globals.SettingsFile.JournalEntries.Count;
            int entriesPerPage = JournalLogConstants.LogEntriesPerPage;
            // Rounds up to whole pages and adds one more: with 10 per page, 0 entries give 1 page,
            // 10 give (10+9)/10+1 = 2, and 11 give (11+9)/10+1 = 3. There is always at least one
            // page, and always one beyond the last filled block.
            int pagesCount = (entriesCount + entriesPerPage - 1) / entriesPerPage + 1;

            // Adjust page list for new total.
            if (LogPages.Count > pagesCount)
            {
                // Remove extra pages
                do
                {
                    // Pages are removed from the end, so the start index of each remaining page
                    // stays valid.
                    int lastIndex = LogPages.Count - 1;
                    DisposePage(LogPages[lastIndex]);
                    LogPages.RemoveAt(lastIndex);

                } while (LogPages.Count > pagesCount);

            }
            else if (LogPages.Count < pagesCount)
            {
                // We need more pages
                do
                {
                    // Each new page starts where the previous one ends: with two pages already
                    // present, the new one starts at entry 2 * LogEntriesPerPage.
                    int startIndex = LogPages.Count * entriesPerPage;
                    CJournalLogPage newPage = new CJournalLogPage(Position + PageOffset, startIndex);
                    RigPageEvents(newPage, true);
                    LogPages.Add(newPage);

                } while (LogPages.Count < pagesCount);
            }

            // Refresh all pages
            foreach (CJournalLogPage page in LogPages)
            {
                // Pages kept from before are refreshed as well as new ones, each time the list is
                // rebuilt.
                page.Refresh();
            }

            // Adjust active page index if necessary
            if (ActivePageIndex >= LogPages.Count)
            {
                // If pages were removed from under the active index, it moves to the new last
                // page; since the list is never empty, it stays at 0 or above.
                ActivePageIndex = LogPages.Count - 1;
            }

            RefreshActivePage();
        }

        private void RefreshActivePage()
        {
            int i;
            for (i = 0; i < LogPages.Count; i++)
            {
                // Only the page at ActivePageIndex is visible; every other page is hidden, even if
                // it was shown before.
                LogPages[i].Visible = i == ActivePageIndex;
            }

            // Refresh page title
            int startEntryIndex = ActivePageIndex * JournalLogConstants.LogEntriesPerPage + 1;
            // The title always spans a full page, whether or not it is filled: with 10 per page,
            // index 0 gives "Entries 1 - 10" and index 2 gives "Entries 21 - 30".
            int endEntryIndex = startEntryIndex + JournalLogConstants.LogEntriesPerPage - 1;
            PageTitleText.Text = "Entries " + startEntryIndex + " - " + endEntryIndex;
        }

        #region Button Events

        /// <summary>
        /// Adds or removes the same three handlers; it is called with false before a page is
        /// disposed, as DisposePage does.
        /// </summary>
        private void RigPageEvents(CJournalLogPage page, bool add)
        {
            if (add)
            {
                page.EditRequest += Page_EditRequest;
                page.MailRequest += Page_MailRequest;
                page.DeleteRequest += Page_DeleteRequest;
            }
            else
            {
                page.EditRequest -= Page_EditRequest;
                page.MailRequest -= Page_MailRequest;
                page.DeleteRequest -= Page_DeleteRequest;
            }
        }

        private void RigButtonEvents(bool add)
        {
            if (add)
            {
                PageRightButton.Clicked += PageRightButton_Clicked;
                PageLeftButton.Clicked += PageLeftButton_Clicked;

                ClearAllTime.Clicked += ClearAllTime_Clicked;
                ClearLastTime.Clicked += ClearLastTime_Clicked;
            }
            else
            {
                PageRightButton.Clicked -= PageRightButton_Clicked;
                PageLeftButton.Clicked -= PageLeftButton_Clicked;

                ClearAllTime.Clicked -= ClearAllTime_Clicked;
                ClearLastTime.Clicked -= ClearLastTime_Clicked;
            }
        }

        /// <summary>
        /// Shortcut to Show page method
        /// </summary>
        private void ShowPage(int entryIndex, TJournalPageStartState startState)
        {
            TJournalPageShowCommands showCommands = new TJournalPageShowCommands();
            showCommands.JournalEntryIndex = entryIndex;
            showCommands.StartState = startState;

            // Passes the entry index and start state to the journal page screen as its show
            // commands.
            InvokeScreenChange(TScreenType.JournalPage, showCommands);
        }

        private void Page_EditRequest(object caller, int logIndex)
        {
            // An index at or past the end of the entry list, such as a slot on the trailing page,
            // asks for a new entry, which is signalled by passing -1.
            if (logIndex < Globals.SettingsFile.JournalEntries.Count)
            {
                // Edit active log
                ShowPage(logIndex, TJournalPageStartState.Active);
            }
            else
            {
                // Request new log
                ShowPage(-1, TJournalPageStartState.Active);
            }
        }

        private void ShowConfirmDialog(string message, TDialogConfirmAction action)
        {
            // The dialog and its action are stored together; Update reads both once the user
            // answers.
            Dialog = Globals.Platform.ShowSimpleDialog(message, "", TDialogStyle.YesNo);
            DialogConfirmAction = action;
        }

        private void Page_DeleteRequest(object caller, int logIndex)
        {
            ShowPage(logIndex, TJournalPageStartState.Delete);
        }

        private void Page_MailRequest(object caller, int logIndex)
        {
            ShowPage(logIndex, TJournalPageStartState.Email);            
        }

        private void PageRightButton_Clicked(object caller)
        {
            // Stays put on the last page, which after RefreshPages is the trailing page beyond the
            // filled blocks.
            if (ActivePageIndex == LogPages.Count - 1)
            {
                return;
            }
            // Make next page active
            ActivePageIndex++;
            RefreshActivePage();
        }

        private void PageLeftButton_Clicked(object caller)
        {
            if (ActivePageIndex == 0)
            {
                return;
            }
            // Make previous page active
            ActivePageIndex--;
            RefreshActivePage();
        }

        private void ClearAllTime_Clicked(object caller)
        {
            ShowConfirmDialog("Clear the meditation time log?", TDialogConfirmAction.ClearAllTime);
        }

        private void ClearLastTime_Clicked(object caller)
        {
            ShowConfirmDialog("Clear last session?", TDialogConfirmAction.ClearLastTime);            
        }

        #endregion

        #region CScreen Overrides

        public override void Hide()
        {
            ChangeVisibility(false);
        }

        public override void Show(object specialCommands)
        {
            ChangeVisibility(true);
            // Visibility is turned on first; RefreshPages then re-evaluates which page shows, and
            // RefreshStats re-hides any clear button with nothing to clear.
            RefreshPages();
            RefreshStats();

            if (specialCommands == null)
            {
                return;
            }

            // specialCommands is expected to be a boxed TJournalLogShowCommand; any other non-null
            // value fails at this cast.
            TJournalLogShowCommand command = (TJournalLogShowCommand)specialCommands;
            switch (command)
            {
                case TJournalLogShowCommand.Normal:
                    // Nothing
                    break;
                case TJournalLogShowCommand.ShowAddedEntry:
                    // After an entry is added, the view jumps to the page holding the last entry
                    // unless it is already there.
                    MoveToLastPage(false);
                    break;
                case TJournalLogShowCommand.DontShowEmptyPage:
                    // Moves only when the active page lies beyond the page holding the last entry.
                    MoveToLastPage(true);
                    break;
                default:
                    throw new Exception("Unexpected show command: " + command.ToString());
            }

        }

        /// <summary>
        /// Moves display to last page
        /// </summary>
        /// <param name="onlyIfEmpty">Move only if on an empty page, otherwise don't move at all</param>
        private void MoveToLastPage(bool onlyIfEmpty)
        {
            // Get log index of last page
            int lastPageIndex = (Globals.SettingsFile.JournalEntries.Count - 1) / JournalLogConstants.LogEntriesPerPage;

            // lastPageIndex is the page of the last entry: 25 entries at 10 per page give 24/10 =
            // 2, and 0 entries give -1/10 = 0 because integer division truncates toward zero. With
            // onlyIfEmpty set, the method returns whenever the active page is at or before that
            // page, so it moves only from a later page; without it, it also moves from an earlier
            // page.
            if (ActivePageIndex <= lastPageIndex && (onlyIfEmpty || ActivePageIndex == lastPageIndex))
            {
                return; // No need to move to last page
            }

            // Move to last page
            ActivePageIndex = lastPageIndex;
            RefreshActivePage();
        }

        private void ChangeVisibility(bool visible)
        {
            Backdrop.Visible = visible;
            // Only the active page is toggled; the other pages keep the hidden state
            // RefreshActivePage gave them.
            LogPages[ActivePageIndex].Visible = visible;
            PageLeftButton.Visible = visible;
            PageRightButton.Visible = visible;
            PageTitleText.Visible = visible;

            TotalTimeTitle.Visible = visible;
            TotalTimeValue.Visible = visible;
            LastTimeTitle.Visible = visible;
            LastTimeValue.Visible = visible;
            SessionCountTitle.Visible = visible;
            SessionCountValue.Visible = visible;
            // Both clear buttons are forced to the same state here; Show calls RefreshStats
            // afterwards to hide any with nothing to clear.
            ClearAllTime.Visible = visible;
            ClearLastTime.Visible = visible;
        }

        public override void RequestScreenChange(TScreenType newScreen)
        {
            // Screen changes are dropped while a confirmation dialog is pending.
            if (Dialog == null)
            {
                base.RequestScreenChange(newScreen);
            }
        }

        #endregion

    }
}
