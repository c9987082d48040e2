/*
 * Builds one row of the journal list: an entry button, mail and delete buttons at its right end,
 * and a text line showing the date and subject. Refresh reads the journal entry at LogIndex from
 * Globals.SettingsFile. A row past the end of the list gets empty text and hides its mail and
 * delete buttons. A click on any of the three buttons raises the matching request event with the
 * row's LogIndex. Dispose removes the click handlers before it disposes the buttons.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   class CJournalLogButton : IDisposable
   {
      private readonly int LogIndex;

      private CButton EntryButton;
      private CButton MailButton;
      private CButton DeleteButton;
      private CTextSprite TextSprite;
      private bool ValidEntry;

      public bool Visible
      {
         get
         {
            return this._Visible;
         }
         set
         {
            // The early return skips RefreshVisible, so a change in ValidEntry must go through
            // Refresh, which calls RefreshVisible itself.
            if (this._Visible == value)
            {
               return;
            }
            this._Visible = value;
            this.RefreshVisible();
         }
      }
      /// <summary>
      /// Starts true, so the Refresh in the constructor shows the row.
      /// </summary>
      private bool _Visible = true;

      /// <summary>
      /// Each handler receives this row and its LogIndex; a handler left unassigned is skipped.
      /// </summary>
      public JournalEntryEvent EditRequest;
      public JournalEntryEvent MailRequest;
      public JournalEntryEvent DeleteRequest;
      
      public CJournalLogButton(bool darkStyle, Vector2 position,
         int logIndex_)
      {
         this.LogIndex = logIndex_;

         // Calculate the edit button part of hit rect
         var entryTexture = darkStyle ? TTexture.JournalLog_EntryDark1 : TTexture.JournalLog_EntryLight1;
         var pressedTexture = darkStyle ? TTexture.JournalLog_EntryDark2 : TTexture.JournalLog_EntryLight2;
         // The delete and mail textures are read here only for their sizes, because the buttons
         // take texture ids.
         var deleteTexture = Globals.TextureManager[TTexture.JournalLog_Delete1];
         var mailTexture = Globals.TextureManager[TTexture.JournalLog_Maily1];
         var entryTextureData = Globals.TextureManager[entryTexture];
         // The delete button sits flush with the right edge of the entry texture, and the mail
         // button sits just to its left.
         var deletePosition = new Vector2(
            position.X + entryTextureData.Width - deleteTexture.Width, position.Y);
         var mailPosition = new Vector2(
            deletePosition.X - mailTexture.Width, position.Y);
         // The entry hit area stops where the mail button starts. For example, with X 0, entry
         // width 400, delete width 50 and mail width 60, delete is at 350, mail at 290, and
         // hitWidth is 290.
         var hitWidth = (int)(mailPosition.X - position.X);
         var hitRect = new Rectangle((int)position.X, (int)position.Y,
            hitWidth, entryTextureData.Height);

         this.EntryButton = new CButton(
            entryTexture, pressedTexture, position, (int)TJournalLogZLayer.GeneralUi, hitRect);

         this.MailButton = new CButton(
            TTexture.JournalLog_Maily1,
            TTexture.JournalLog_Maily2, mailPosition, (int)TJournalLogZLayer.ButtonUi);

         this.DeleteButton = new CButton(
            TTexture.JournalLog_Delete1,
            TTexture.JournalLog_Delete2, deletePosition, (int)TJournalLogZLayer.ButtonUi);

         // The same handler serves all three buttons, and ButtonClicked tells them apart by the
         // sender.
         this.RigEvents(this.EntryButton, true);
         this.RigEvents(this.MailButton, true);
         this.RigEvents(this.DeleteButton, true);

         var textOffset = position + JournalLogConstants.EntryTextOffset;
         this.TextSprite = new CTextSprite(TFont.Small,
            "", textOffset, (int)TJournalLogZLayer.ButtonUi);
         this.TextSprite.MaxWidthPx = JournalLogConstants.EntrySubjectWidth;
         this.TextSprite.MaxHeightPx = 0;
         this.TextSprite.Ellipsis = true;

         this.Refresh();
      }

      public void Dispose()
      {
         // Handlers are removed first, while the button fields still point at the buttons.
         this.RigEvents(this.EntryButton, false);
         this.RigEvents(this.MailButton, false);
         this.RigEvents(this.DeleteButton, false);

         Utilities.SafeDispose(ref this.EntryButton);
         Utilities.SafeDispose(ref this.MailButton);
         Utilities.SafeDispose(ref this.DeleteButton);
         Utilities.SafeDispose(ref this.TextSprite);
      }

      private void RigEvents(CButton button, bool add)
      {
         if (add)
         {
            button.Clicked += this.ButtonClicked;
         }
         else
         {
            button.Clicked -= this.ButtonClicked;
         }
      }

      private void ButtonClicked(object caller)
      {
         // The sender is compared by reference; a sender that matches none of the three buttons is
         // ignored.
         if (caller == this.EntryButton)
         {
            if (this.EditRequest != null)
            {
               this.EditRequest(this, this.LogIndex);
            }
            return;
         }

         if (caller == this.MailButton)
         {
            if (this.MailRequest != null)
            {
               this.MailRequest(this, this.LogIndex);
            }
            return;
         }

         if (caller == this.DeleteButton)
         {
            if (this.DeleteRequest != null)
            {
               this.DeleteRequest(this, this.LogIndex);
            }
            return;
         }
      }

      private void RefreshVisible()
      {
         this.EntryButton.Visible = this.Visible;
         // Mail and delete appear only for an existing entry, so an empty row shows just the entry
         // button and blank text.
         this.MailButton.Visible = this.Visible && this.ValidEntry;
         this.DeleteButton.Visible = this.Visible && this.ValidEntry;
         this.TextSprite.Visible = this.Visible;
      }

      public void Refresh()
      {
         // An index at or past the entry count means the row has no entry.
         this.ValidEntry = (this.LogIndex < Globals.SettingsFile.JournalEntries.Count);
         if (this.ValidEntry)
         {
            // Display date, then the subject
            var entry = Globals.SettingsFile.JournalEntries[this.LogIndex];
            // The pattern gives the month without a leading zero, a two-digit day and year, and
            // 12-hour time with the AM/PM designator right after the minutes, all in the current
            // culture.
            string dateStr = entry.Date.ToString("M/dd/yy h:mmtt");
            this.TextSprite.Text = dateStr + " " + entry.Subject;
         }
         else
         {
            this.TextSprite.Text = "";
         }
         // Runs even when Visible has not changed, because ValidEntry may have changed.
         this.RefreshVisible();
      }
   }
}
