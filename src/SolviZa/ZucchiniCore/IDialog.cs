/*
 * Contracts for dialogs that report a TDialogState. ITextDialog adds GetText to read a dialog's
 * text, and TDialogStyle names the button sets a dialog can offer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniCore
{
	public interface IDialog : IDisposable
	{
		TDialogState State { get; }
	}
	//---------------------------------------------------------------------------------------------
	public interface ITextDialog : IDialog, IDisposable
	{
		string GetText();
	}
	//---------------------------------------------------------------------------------------------
	public enum TDialogState
	{
		Open,
		Confirmed,
		Canceled
	}
	//---------------------------------------------------------------------------------------------
	public enum TDialogStyle
	{
		Ok,
		OkCancel,
		YesNo,
		SaveDiscard
	}
}
