/*
 * Builds one page of journal log entries stacked vertically, each bound to a log index starting at
 * baseIndex. It forwards their edit, mail and delete requests to the page's own delegates, with
 * the page as caller. Visibility and Refresh apply to every entry together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SolviZa.ZucchiniTablet
{
	internal class CJournalLogPage : IDisposable
	{
		#region Fields

		/// <summary>
		/// Fixed at LogEntriesPerPage; the constructor fills every slot.
		/// </summary>
		private CJournalLogButton[] Buttons = new CJournalLogButton[JournalLogConstants.LogEntriesPerPage];

		/// <summary>
		/// Each is called with this page as caller and the entry's log index. They are plain
		/// delegate fields that the owner assigns or combines.
		/// </summary>
		public JournalEntryEvent EditRequest;
		public JournalEntryEvent MailRequest;
		public JournalEntryEvent DeleteRequest;

		#endregion
		#region Properties

		public bool Visible 
		{
			// Reads only the first entry, which requires at least one entry per page; the setter
			// keeps all entries in step.
			get { return Buttons[0].Visible; }
			set
			{
				foreach (CJournalLogButton child in Buttons)
				{
					child.Visible = value;
				}
			}
		}

		#endregion
		#region Construction

		//---------------------------------------------------------------------------------------------
		public CJournalLogPage(Vector2 topLeft, int baseIndex)
		{
			// The height of this texture sets the row spacing, so every row is placed as if it
			// were that tall.
			Texture2D entryTexture = Globals.TextureManager[TTexture.JournalLog_EntryDark1];
			int height = entryTexture.Height;
			
			//Create the entries
			for (int i = 0; i < JournalLogConstants.LogEntriesPerPage; i++)
			{
				// Odd rows have light true; the button receives !light, so the value passed
				// alternates true, false, true, starting with true for row 0.
				bool light = i % 2 == 1;
				Vector2 position = topLeft + new Vector2(0, i * height);

				// Each entry gets baseIndex + i: with 10 entries per page, a page built with
				// baseIndex 20 covers indexes 20 to 29.
				Buttons[i] = new CJournalLogButton(!light, position, baseIndex + i);

				RigEvents(Buttons[i], true);
			}
		}
		//---------------------------------------------------------------------------------------------
		public void Dispose()
		{
			// Each entry's handlers are removed before that entry is disposed.
			for (int i = 0; i < JournalLogConstants.LogEntriesPerPage; i++)
			{
				RigEvents(Buttons[i], false);
				Utilities.SafeDispose(ref Buttons[i]);
			}
		}
		//---------------------------------------------------------------------------------------------
		private void RigEvents(CJournalLogButton button, bool add)
		{
			if (add)
			{
				button.EditRequest += Button_EditRequest;
				button.DeleteRequest += Button_DeleteRequest;
				button.MailRequest += Button_MailRequest;
			}
			else
			{
				button.EditRequest -= Button_EditRequest;
				button.DeleteRequest -= Button_DeleteRequest;
				button.MailRequest -= Button_MailRequest;
			}
		}

		#endregion
		#region Misc methods

		//---------------------------------------------------------------------------------------------
		public void Refresh()
		{
			for (int i = 0; i < JournalLogConstants.LogEntriesPerPage; i++)
			{
				Buttons[i].Refresh();
			}
		}

		#endregion
		#region Triggers

		//---------------------------------------------------------------------------------------------
		private void Button_EditRequest(object caller, int logIndex)
		{
			// Forwards the log index unchanged but replaces the caller with this page; nothing
			// happens if no handler is set.
			if (EditRequest != null) { EditRequest(this, logIndex); }
		}
		//---------------------------------------------------------------------------------------------
		private void Button_MailRequest(object caller, int logIndex)
		{
			if (MailRequest != null) { MailRequest(this, logIndex); }
		}
		//---------------------------------------------------------------------------------------------
		private void Button_DeleteRequest(object caller, int logIndex)
		{
			if (DeleteRequest != null) { DeleteRequest(this, logIndex); }
		}

		#endregion
	}
}
