/*
 * Records a dialog's outcome: State keeps TDialogState's default value until a subclass calls
 * HandleOk or HandleCancel, which set it to Confirmed or Canceled.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniCore
{
	public abstract class CDialogBase : IDialog, IDisposable
	{
		private TDialogState _State;
		public TDialogState State
		{
			get { return _State; }
		}
		
		public virtual void Dispose()
		{
			
		}
		
		protected void HandleOk()
		{
			_State = TDialogState.Confirmed;
		}

		protected void HandleCancel()
		{
			_State = TDialogState.Canceled;
		}
	}
}
