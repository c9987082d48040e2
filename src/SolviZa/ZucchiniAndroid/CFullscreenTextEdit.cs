/*
 * Shows a fullscreen Android dialog for editing a string, with the soft keyboard up and the cursor
 * after the existing text. OK copies the edited text into Text and marks the dialog confirmed.
 * Cancel marks it canceled and leaves Text as it was. Both buttons close the dialog, and callers
 * read the outcome from State and GetText.
 */
using System;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniAndroid
{
	internal class CFullscreenTextEdit : CDialogBase, ITextDialog
	{
		#region Private members

		private Button OkButton;
		private Button CancelButton;
		private Android.App.Dialog Dialog;

		private string Text;

		#endregion

		public CFullscreenTextEdit(string text_)
		{
			Text = text_;

			Dialog = new Android.App.Dialog(
				Microsoft.Xna.Framework.Game.Activity.Window.Context,
				Android.Resource.Style.ThemeNoTitleBarFullScreen);
			// Asks for the soft keyboard to be shown as soon as the dialog opens.
			Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

			Dialog.SetContentView(Resource.Layout.CTextEdit);
			Dialog.Show();

			TextView dialogText = Dialog.FindViewById<TextView>(Resource.Id.CTextEdit_Text);
			// The cast requires the layout's text view to be an EditText. Selecting at Text.Length
			// puts the cursor after the last character.
			dialogText.Text = Text;
			
			((EditText)dialogText).SetSelection(Text.Length);

			OkButton = Dialog.FindViewById<Button>(Resource.Id.CTextEdit_OkButton);
			CancelButton = Dialog.FindViewById<Button>(Resource.Id.CTextEdit_CancelButton);

			RigEvents(true);
		}

		public override void Dispose()
		{
			RigEvents(false);
			base.Dispose();
		}

		/// <summary>
		/// Returns the original text until OK is pressed, and keeps it after a cancel.
		/// </summary>
		public string GetText()
		{
			return Text;
		}

		private void RigEvents(bool add)
		{
			if (add)
			{
				OkButton.Click += OkClicked;
				CancelButton.Click += CancelClicked;
			}
			else
			{
				OkButton.Click -= OkClicked;
				CancelButton.Click -= CancelClicked;
			}
		}

		private void OkClicked(object sender, EventArgs e)
		{
			// The new text is taken before State is set, so code polling State sees the outcome
			// alongside the new text.
			TextView dialogText = Dialog.FindViewById<TextView>(Resource.Id.CTextEdit_Text);
			Text = dialogText.Text;
			HandleOk();
			Dialog.Dismiss();
		}

		private void CancelClicked(object sender, EventArgs e)
		{
			// Text is left unchanged, so GetText still returns the starting string.
			HandleCancel();
			Dialog.Dismiss();
		}
	}
}
