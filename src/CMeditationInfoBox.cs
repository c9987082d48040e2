/*
 * Shows the active timer's preparation time, meditation time and sitting count in a panel attached
 * to the timer box, with up and down buttons that change the saved count. The panel slides between
 * an extended and a retracted offset. Each Update advances any running slide, then extends the
 * panel while the timer is stopped and retracts it otherwise. A four-state machine and
 * AnimationTime drive the slide, and RefreshPosition places every child from the anchor sprite's
 * position. Reversing mid-slide mirrors the elapsed time, so the box turns around where it is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SolviZa.ZucchiniTablet
{
	/// <summary>
	/// Shows  information on the timer's current state (preparation, meditation) and also edits
	/// </summary>
	internal class CMeditationInfoBox :IDisposable
	{
		#region Fields

		/// <summary>
		/// The anchor: every position is an offset from this sprite's position. It is not disposed
		/// here.
		/// </summary>
		private CSprite TimerBoxSprite;
		/// <summary>
		/// Only its Stopped flag is read, once per Update; it is not disposed here.
		/// </summary>
		private CMeditationTimer Timer;
		private CSprite Backing;
		private CTextSprite PrepTime;
		private CTextSprite MeditationTime;
		private CTextSprite SittingsTitle;
		private CTextSprite SittingsValue;
		private CMovableButton UpButton;
		private CMovableButton DownButton;
		/// <summary>
		/// Starts at Extended, the enum's first member, which matches the constructor placing the
		/// backing at the extended offset.
		/// </summary>
		private TState State;
		/// <summary>
		/// Time into the current slide; it can pass the slide length, and after
		/// InverseAnimationTime it can be negative.
		/// </summary>
		private TimeSpan AnimationTime;

		#endregion
		#region Properties

		private int SittingsCount
		{
			get { return Globals.SettingsFile.TimerSittingCount; }
			set
			{
				// Unchanged or out-of-range values are ignored rather than clamped, so Down at 1
				// and Up at 9 do nothing.
				if (value == SittingsCount) { return; }
				if (value < 1 || value > 9) { return; }

				Globals.SettingsFile.TimerSittingCount = value;

				// The label is rewritten from the stored value only when the count actually
				// changes.
				SittingsValue.Text = Globals.SettingsFile.TimerSittingCount.ToString();
			}
		}

		#endregion
		#region Construction

		//---------------------------------------------------------------------------------------------
		public CMeditationInfoBox(CMeditationTimer timer_, CSprite timerBoxSprite_, int zBase)
		{
			Timer = timer_;
			TimerBoxSprite = timerBoxSprite_;

			//Create the background
			Vector2 boxPosition = TimerBoxSprite.Position + MeditationConstants.InfoBoxExtendedOffset;
			Backing = new CSprite(TTexture.Meditation_TimerInfoBacking, boxPosition, zBase);

			//Create the texts
			boxPosition = Backing.Position + MeditationConstants.PrepInfoOffset;
			PrepTime = new CTextSprite(TFont.Medium, "", boxPosition, zBase + 1);

			boxPosition = Backing.Position + MeditationConstants.MeditationInfoOffset;
			MeditationTime = new CTextSprite(TFont.Medium, "", boxPosition, zBase + 1);

			boxPosition = Backing.Position + MeditationConstants.SittingsTitleOffset;
			SittingsTitle = new CTextSprite(TFont.Large, "Meditation Sittings", boxPosition, zBase + 1);

			boxPosition = Backing.Position + MeditationConstants.SittingsValueOffset;
			SittingsValue = new CTextSprite(TFont.Medium, "", boxPosition, zBase + 1);

			//Up/down buttons
			boxPosition = Backing.Position + MeditationConstants.SittingsUpButtonOffset;
			UpButton = new CMovableButton(TTexture.Meditation_Up1, TTexture.Meditation_Up2, boxPosition, zBase + 1);

			boxPosition = Backing.Position + MeditationConstants.SittingsDownButtonOffset;
			DownButton = new CMovableButton(TTexture.Meditation_Down1, TTexture.Meditation_Down2, boxPosition, zBase + 1);

			// RefreshTexts reads the active timer's settings from Globals, so Globals must be
			// initialized before this constructor runs.
			RefreshTexts();
			RigEvents(true);
		}
		//---------------------------------------------------------------------------------------------
		public void Dispose()
		{
			RigEvents(false);

			Utilities.SafeDispose(ref Backing);
			Utilities.SafeDispose(ref PrepTime);
			Utilities.SafeDispose(ref MeditationTime);
			Utilities.SafeDispose(ref SittingsTitle);
			Utilities.SafeDispose(ref SittingsValue);
			Utilities.SafeDispose(ref UpButton);
			Utilities.SafeDispose(ref DownButton);
		}
		//---------------------------------------------------------------------------------------------
		private void RigEvents(bool add)
		{
			if (add)
			{
				UpButton.Clicked += UpButton_Clicked;
				DownButton.Clicked += DownButton_Clicked;
			}
			else
			{
				UpButton.Clicked -= UpButton_Clicked;
				DownButton.Clicked -= DownButton_Clicked;
			}
		}
		//---------------------------------------------------------------------------------------------
		public void SetVisible(bool visible)
		{
			Backing.Visible = visible;
			PrepTime.Visible = visible;
			MeditationTime.Visible = visible;
			SittingsTitle.Visible = visible;
			SittingsValue.Visible = visible;
			UpButton.Visible = visible;
			DownButton.Visible = visible;
		}

		#endregion
		#region Per-frame methods

		//---------------------------------------------------------------------------------------------
		public void Update(GameTime gameTime)
		{
			// This switch only advances a slide already in progress; whether to move is decided
			// afterwards from the timer.
			switch (State)
			{
				case TState.Extending:
					//No animation & not timing -> finished
					if (!UpdateAnimation(gameTime))
					{
						// UpdateAnimation has already placed the box at the end offset, with the
						// percent clamped to 1, so switching state needs no further move.
						State = TState.Extended;
					}
					break;

				case TState.Retracting:
					//No animation & not timing -> finished
					if (!UpdateAnimation(gameTime))
					{
						State = TState.Retracted;
					}
					break;

				case TState.Extended:
				case TState.Retracted:
					break;

				default:
					throw new Exception("Unexpected info box state:  " + State.ToString());
			}

			//Whenever the timer is stopped, pull in the info box
			if (Timer.Stopped)
			{
				// Called every frame. Extend and Retract return at once when already in or heading
				// to that state, so only a change in the timer starts or flips a slide. The new
				// state is first animated on the next Update.
				Extend();
			}
			else
			{
				Retract();
			}
		}
		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// Updates the animation timer and returns true if there is more animating
		/// </summary>
		private bool UpdateAnimation(GameTime gameTime)
		{
			// Time accumulates from frame deltas, so the slide takes the same time whatever the
			// frame rate.
			AnimationTime = AnimationTime + gameTime.ElapsedGameTime;
			RefreshPosition();
			
			// Returns false once the percent reaches 1, after RefreshPosition has drawn the end
			// point.
			return CalculateAnimationPercent() < 1;
		}
		//---------------------------------------------------------------------------------------------
		private void Retract()
		{
			switch (State)
			{
				case TState.Extended:
					//New animation
					AnimationTime = TimeSpan.Zero;
					break;

				// Reversing mid-slide keeps the box in place: InverseAnimationTime turns the time
				// elapsed into the time remaining.
				case TState.Extending:
					//Animation's flipped
					InverseAnimationTime();
					break;

				case TState.Retracted:
				case TState.Retracting:
					//Already here
					return;

				default:
					throw new Exception("Unexpected info box state:  " + State.ToString());
			}

			// Reached only from Extended or Extending; the other states returned above.
			State = TState.Retracting;
		}
		//---------------------------------------------------------------------------------------------
		private void Extend()
		{
			switch (State)
			{
				case TState.Retracted:
					//New animation
					AnimationTime = TimeSpan.Zero;
					break;

				case TState.Retracting:
					//Animation's flipped
					InverseAnimationTime();
					break;

				case TState.Extended:
				case TState.Extending:
					//Already here
					return;

				default:
					throw new Exception("Unexpected info box state:  " + State.ToString());
			}

			// Reached only from Retracted or Retracting; the other states returned above.
			State = TState.Extending;
		}
		//---------------------------------------------------------------------------------------------
		private void InverseAnimationTime()
		{
			// InfoBoxAnimationMs (500 ms) is the full slide length, as in CalculateAnimationPercent.
			// AnimationTime can exceed it before the state changes,
			// so the result may be negative; the TimeSpan then holds a negative value and the
			// percent starts below 0.
			double invertedTimeMs = MeditationConstants.InfoBoxAnimationMs - AnimationTime.TotalMilliseconds;
			// For example, 200 ms into a 500 ms slide becomes 300 ms, so the reverse slide starts
			// at 60% and continues from the same spot. The cast to int drops fractional
			// milliseconds.
			AnimationTime = new TimeSpan(0, 0, 0, 0, (int)invertedTimeMs);
		}
		//---------------------------------------------------------------------------------------------
		public void RefreshPosition()
		{
			// Every child is placed relative to TimerBoxSprite's current position, so calling this
			// after the anchor moves keeps the box attached. The two resting states use fixed
			// offsets.
			Vector2 boxOffset;

			switch (State)
			{
				case TState.Extended:
					boxOffset = MeditationConstants.InfoBoxExtendedOffset;
					break;

				case TState.Retracted:
					boxOffset = MeditationConstants.InfoBoxRetractedOffset;
					break;

				case TState.Extending:
					// The argument order sets the direction: Extending goes from the retracted to
					// the extended offset, and Retracting the reverse.
					boxOffset = LerpAnimationOffset(MeditationConstants.InfoBoxRetractedOffset, MeditationConstants.InfoBoxExtendedOffset);
					break;
				
				case TState.Retracting:
					boxOffset = LerpAnimationOffset(MeditationConstants.InfoBoxExtendedOffset, MeditationConstants.InfoBoxRetractedOffset);
					break;

				default:
					throw new Exception("Unexpected infobox state: " + State.ToString());
			}

			//Update all the positions
			Backing.Position = TimerBoxSprite.Position + boxOffset;
			PrepTime.Position = Backing.Position + MeditationConstants.PrepInfoOffset;
			MeditationTime.Position = Backing.Position + MeditationConstants.MeditationInfoOffset;
			SittingsTitle.Position = Backing.Position + MeditationConstants.SittingsTitleOffset;
			SittingsValue.Position = Backing.Position + MeditationConstants.SittingsValueOffset;
			UpButton.Position = Backing.Position + MeditationConstants.SittingsUpButtonOffset;
			DownButton.Position = Backing.Position + MeditationConstants.SittingsDownButtonOffset;
		}
		//---------------------------------------------------------------------------------------------
		private Vector2 LerpAnimationOffset(Vector2 startOffset, Vector2 endOffset)
		{
			float percent = CalculateAnimationPercent();

			// MathHelper.Lerp does not clamp, so a negative percent places the box beyond the
			// start offset.
			float x = MathHelper.Lerp(startOffset.X, endOffset.X, percent);
			float y = MathHelper.Lerp(startOffset.Y,endOffset.Y,percent);

			return new Vector2(x, y);
		}
		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// Returns a value betwen 0-1
		/// </summary>
		private float CalculateAnimationPercent()
		{
			// Only the upper end is clamped: 750 ms over a 500 ms slide gives 1.5, which becomes
			// 1.
			float rtn = (float)(AnimationTime.TotalMilliseconds / MeditationConstants.InfoBoxAnimationMs);
			if (rtn > 1) { rtn = 1; }

			return rtn;
		}
		//---------------------------------------------------------------------------------------------
		public void RefreshTexts()
		{
			// Reads the active timer at call time; the texts change only when this method runs
			// again.
			int timer = Globals.SettingsFile.ActiveTimerIndex;
			CTimerSettingsFileData timerSettings = Globals.SettingsFile.GetTimerSettings(timer);

			//Prep info
			string rawTime = FormatTime(timerSettings.PreparationSeconds);
			// FormatTime splits seconds into minutes and seconds, so 75 seconds reads 01:15s.
			PrepTime.Text = "Preparation Time: " + rawTime + "s";

			//Meditation info
			rawTime = FormatTime(timerSettings.MeditationMinutes);
			// The same split applied to minutes gives hours and minutes: 90 minutes reads 01:30m.
			MeditationTime.Text = "Meditation Time: " + rawTime + "m";

			//Sittings
			SittingsValue.Text = Globals.SettingsFile.TimerSittingCount.ToString();
		}
		//---------------------------------------------------------------------------------------------
		private string FormatTime(int time)
		{
			int mins = time / 60;
			int secs = time % 60;

			// Both fields are padded to two digits but not capped, so 6000 gives 100:00.
			return string.Format("{0:00}:{1:00}", mins, secs);
		}

		#endregion
		#region Triggers

		//---------------------------------------------------------------------------------------------
		private void UpButton_Clicked(object sender)
		{
			// Both buttons go through the SittingsCount setter, which saves to the settings file
			// and updates the label.
			SittingsCount = SittingsCount + 1;
		}
		//---------------------------------------------------------------------------------------------
		private void DownButton_Clicked(object sender)
		{
			SittingsCount = SittingsCount - 1;
		}

		#endregion
		#region Nested classes

		/// <summary>
		/// Extending and Retracting animate between the two offsets; Update moves each to its
		/// resting state once the percent reaches 1.
		/// </summary>
		private enum TState
		{
			Extended,
			Extending,
			Retracted,
			Retracting
		}

		#endregion
	}
}
