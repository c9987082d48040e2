/*
 * Shows a journal page's subject and body as text over the page and lets the user edit either one
 * in a full-screen text dialog. Tapping a text area records which field is being edited and opens
 * the dialog with the current text. Update then polls the dialog on each frame; once the dialog is
 * no longer open, a confirmed result is copied into the matching sprite, the dialog is disposed
 * and the state returns to Viewing. Edits complete only if the owner keeps calling Update.
 */
using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   class CJournalPageOverlay : IDisposable
   {
      /// <summary>
      /// Viewing means that no editor is open. The two editing states choose which sprite gets the
      /// dialog's text.
      /// </summary>
      private enum TState
      {
         Viewing = 0,
         EditingSubject,
         EditingBody,
      }
      private TState State;

      public bool Visible
      {
         get
         {
            return this._Visible;
         }
         set
         {
            // Applied on every set, with no equality check. Disabling the touch areas keeps a
            // hidden overlay from starting an edit.
            this._Visible = value;

            this.OverlaySprite.Visible = value;

            this.SubjectSprite.Visible = value;
            this.SubjectTouchArea.Enabled = value;

            this.BodySprite.Visible = value;
            this.BodyTouchArea.Enabled = value;
         }
      }
      private bool _Visible = true;

      /// <summary>
      /// Reads and writes the sprite's Text directly, so the sprite holds the only copy of the
      /// subject.
      /// </summary>
      public string Subject
      {
         get
         {
            return this.SubjectSprite.Text;
         }
         set
         {
            this.SubjectSprite.Text = value;
         }
      }

      public string Body
      {
         get
         {
            return this.BodySprite.Text;
         }
         set
         {
            this.BodySprite.Text = value;
         }
      }

      private CSprite OverlaySprite;
      private CTextSprite SubjectSprite;
      private CTouchEventArea SubjectTouchArea;
      private CTextSprite BodySprite;
      private CTouchEventArea BodyTouchArea;

      /// <summary>
      /// Set by TouchArea_Clicked and released by FinalizeEdit, so it is non-null only while State
      /// is an editing state.
      /// </summary>
      private ITextDialog Editor;

      public CJournalPageOverlay()
      {
         // Base overlay sprite
         this.OverlaySprite = new CSprite(
            TTexture.JournalPage_Overlay, Vector2.Zero, 
            (int)TJournalPageZLayer.Overlay);

         // Subject text
         this.SubjectSprite = new CTextSprite(TFont.Medium,
            "", JournalPageConstants.SubjectPosition,
            (int)TJournalPageZLayer.Ui);
         this.SubjectSprite.Color = Color.Black;
         this.SubjectSprite.MaxWidthPx = JournalPageConstants.TextWidth;
         this.SubjectSprite.MaxHeightPx = JournalPageConstants.SubjectHeight;
         this.SubjectSprite.Ellipsis = true;

         // Subject touch area
         this.SubjectTouchArea = new CTouchEventArea(
            JournalPageConstants.SubjectTouchRect);

         // Body text
         this.BodySprite = new CTextSprite(TFont.Medium,
            "", JournalPageConstants.BodyPosition,
            (int)TJournalPageZLayer.Ui);
         this.BodySprite.Color = Color.Black;
         this.BodySprite.MaxWidthPx = JournalPageConstants.TextWidth;
         this.BodySprite.MaxHeightPx = JournalPageConstants.BodyHeight;
         this.BodySprite.Ellipsis = true;

         // Body touch area
         this.BodyTouchArea = new CTouchEventArea(
            JournalPageConstants.BodyTouchRect);

         // Rigged last, after both touch areas exist.
         this.RigEvents(true);
      }

      public void Dispose()
      {
         // Handlers are removed before the touch areas are disposed.
         this.RigEvents(false);
         Utilities.SafeDispose(ref this.OverlaySprite);
         Utilities.SafeDispose(ref this.SubjectSprite);
         Utilities.SafeDispose(ref this.SubjectTouchArea);
         Utilities.SafeDispose(ref this.BodySprite);
         Utilities.SafeDispose(ref this.BodyTouchArea);
      }

      private void RigEvents(bool add)
      {
         if (add)
         {
            this.SubjectTouchArea.Clicked += TouchArea_Clicked;
            this.BodyTouchArea.Clicked += TouchArea_Clicked;
         }
         else
         {
            this.SubjectTouchArea.Clicked -= TouchArea_Clicked;
            this.BodyTouchArea.Clicked -= TouchArea_Clicked;
         }
      }

      public void Update(GameTime gameTime)
      {
         // Both editing states go to FinalizeEdit, which picks the target sprite by State.
         switch (this.State)
         {
            case TState.EditingSubject:
               this.FinalizeEdit();
               break;
            case TState.EditingBody:
               this.FinalizeEdit();
               break;
            default:
               break;
         }
      }

      private void FinalizeEdit()
      {
         // If not done yet
         if (this.Editor.State == TDialogState.Open)
         {
            // Returns while the dialog is open and checks again on the next Update.
            return;
         }

         // A finished state other than Confirmed leaves the sprite text unchanged, but the editor
         // is still disposed below.
         if (this.Editor.State == TDialogState.Confirmed)
         {
            switch (this.State)
            {
               case TState.EditingBody:
                  this.BodySprite.Text = this.Editor.GetText();
                  break;
               case TState.EditingSubject:
                  this.SubjectSprite.Text = this.Editor.GetText();
                  break;
               default:
                  // Update calls FinalizeEdit only from the two editing states, so this branch is
                  // reached only by some other caller.
                  throw new Exception("Unexpected overlay state: " + this.State.ToString());
            }
         }

         Utilities.SafeDispose(ref this.Editor);
         // Returning to Viewing stops Update from polling the disposed editor.
         this.State = TState.Viewing;
      }

      private void TouchArea_Clicked(object sender)
      {
         string text;
         if (sender == this.SubjectTouchArea)
         {
            this.State = TState.EditingSubject;
            text = this.SubjectSprite.Text;
         }
         else if (sender == this.BodyTouchArea)
         {
            this.State = TState.EditingBody;
            text = this.BodySprite.Text;
         }
         else
         {
            throw new Exception("Unexpected touch event!");
         }

         // The dialog opens with the field's current text. Its result is collected later by Update
         // rather than through a callback.
         this.Editor = Globals.Platform.ShowFullScreenTextDialog(text);
      }
   }
}
