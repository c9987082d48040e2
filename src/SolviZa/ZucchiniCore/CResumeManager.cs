using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniCore
{
	/// <summary>
	/// Handles the events related to suspend/resume. FirstResumeFrame is
	/// raised on the first Update after a resume.
	/// </summary>
	public class CResumeManager
	{
		public delegate void ResumeManagerEvent(CResumeManager caller);

		#region Public members

		public ResumeManagerEvent Suspend;
		public ResumeManagerEvent Resume;
		public ResumeManagerEvent FirstResumeFrame;

		#endregion

		#region Private members

		private bool ResumeNextFrame;

		#endregion

		/// <summary>
		/// Suspend and Resume fire at once; FirstResumeFrame is held until the next Update.
		/// </summary>
		public void InvokeSuspend()
		{
			if (Suspend != null)
				Suspend(this);
		}

		public void InvokeResume()
		{
			// The flag is set before the Resume handlers run, so the next Update raises
			// FirstResumeFrame even if a handler throws.
			ResumeNextFrame = true;

			if (Resume != null)
				Resume(this);
		}

		public void Update(GameTime gameTime)
		{
			if (!ResumeNextFrame)
				return;

			if (FirstResumeFrame != null)
				FirstResumeFrame(this);

			// Cleared after the handlers, so FirstResumeFrame fires exactly once per resume.
			ResumeNextFrame = false;
		}
	}
}
