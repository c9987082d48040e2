/*
 * Edits a duration stored as two up/down indices, where the value is left * 60 + right * 5. The
 * left button counts minutes or hours, and the right counts seconds or minutes in steps of 5. The
 * Changing handlers clamp requests between a minimum and a maximum and carry or borrow across the
 * two buttons when the right side wraps. Either button's Changed event is forwarded as this
 * control's Changed.
 */
namespace SolviZa.ZucchiniTablet
{
	using System;
	using System.Collections.Generic;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	class CTimeControl : IDisposable
	{
		const int MaxRight = 60;
		const int RightIncrement = 5;

		readonly int MaxLeft;
		readonly int MaxTime;
		readonly int MinTime;

		readonly int MinLeft;
		readonly int MinRight;

		CUpDownButton LeftButton;
		CUpDownButton RightButton;

		public BasicEvent Changed;

		public int Time
		{
			get { return CalculateTime(LeftButton.SelectedIndex, RightButton.SelectedIndex); }
			set
			{
				// The setter splits the value across the two buttons, so 95 gives left 1 and right
				// 35 / 5 = 7; any remainder below 5 is dropped.
				LeftButton.SelectedIndex = value / MaxRight;
				RightButton.SelectedIndex = (value % MaxRight) / RightIncrement;
			}
		}

		public bool Visible
		{
			get { return LeftButton.Visible; }
			set
			{
				LeftButton.Visible = value;
				RightButton.Visible = value;
			}
		}

		public CTimeControl(Vector2 position, bool secondsStyle)
		{
			// Seconds style gives minutes and seconds; otherwise the buttons show hours and
			// minutes, with a 5-minute minimum.
			MaxLeft = secondsStyle ? TimerSettingsConstants.MaxPreparationMinutes : TimerSettingsConstants.MaxMeditationHours;

			MinTime = secondsStyle ? 0 : 5;
			MinLeft = (MinTime / MaxRight);
			// For the 5-minute minimum, MinLeft = 5 / 60 = 0 and MinRight = 5 % 60 / 5 = 1, which
			// is 0h 5m.
			MinRight = (MinTime % MaxRight) / RightIncrement;

			MaxTime = CalculateTime(MaxLeft, 0);

			List<string> leftChoices = new List<string>(MaxLeft);
			for (int i = 0; i <= MaxLeft; i++)
			{
				string item = i.ToString() + (secondsStyle ? "m" : "h");
				leftChoices.Add(item);
			}

			List<string> rightChoices = new List<string>(MaxRight / RightIncrement);
			for (int i = 0; i < MaxRight; i += RightIncrement)
			{
				string item = i.ToString() + (secondsStyle ? "s" : "m");
				rightChoices.Add(item);
			}

			LeftButton = new CUpDownButton(TUpDownButtonStyle.TimeLeft, leftChoices, false, position, (int)TTimerSettingsZLayer.Base);

			Vector2 rightPos = position;
			Texture2D leftTexture = Globals.TextureManager[TTexture.Settings_TimeLeftUp1];
			rightPos.X += leftTexture.Width;

			RightButton = new CUpDownButton(TUpDownButtonStyle.TimeRight, rightChoices, false, rightPos, (int)TTimerSettingsZLayer.Base);

			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);

			Utilities.SafeDispose(ref LeftButton);
			Utilities.SafeDispose(ref RightButton);
		}

		void RigEvents(bool add)
		{
			if (add)
			{
				LeftButton.Changing += new UpDownButtonChangingEvent(LeftButton_Changing);
				LeftButton.Changed += new BasicEvent(Button_Changed);

				RightButton.Changing += new UpDownButtonChangingEvent(RightButton_Changing);
				RightButton.Changed += new BasicEvent(Button_Changed);
			}
			else
			{
				LeftButton.Changing -= new UpDownButtonChangingEvent(LeftButton_Changing);
				LeftButton.Changed -= new BasicEvent(Button_Changed);

				RightButton.Changing -= new UpDownButtonChangingEvent(RightButton_Changing);
				RightButton.Changed -= new BasicEvent(Button_Changed);
			}
		}

		int CalculateTime(int leftIndex, int rightIndex)
		{
			return leftIndex * MaxRight + rightIndex * RightIncrement;
		}

		void LeftButton_Changing(CUpDownButton caller, int oldIndex, ref int newIndex)
		{
			// can't go beyond the min
			int newTime = this.CalculateTime(newIndex, this.RightButton.SelectedIndex);
			// For example, with a minimum of 5 and right at 0, stepping left to 0 gives 0 < 5, so
			// the buttons snap to 0 and 1.
			if (newTime < this.MinTime)
			{
				newIndex = this.MinLeft;
				this.RightButton.SelectedIndex = this.MinRight;
				return;
			}

			// can't go beyond the max
			if (newTime > MaxTime)
			{
				// Reaching the maximum also zeroes the right button, so the total never exceeds
				// MaxTime.
				newIndex = this.MaxLeft;
				this.RightButton.SelectedIndex = 0;
			}
		}

		void RightButton_Changing(CUpDownButton caller, int oldIndex, ref int newIndex)
		{
			if (newIndex > oldIndex)
			{
				// increasing

				if (this.LeftButton.SelectedIndex == MaxLeft)
				{
					// At the top unit the right side wraps to 0 without carrying, which keeps the
					// total at or under MaxTime.
					newIndex = 0;
				}
				else if (newIndex >= (MaxRight / RightIncrement))
				{
					// Stepping past 55 wraps the right button to 0 and carries one into the left
					// button.
					newIndex = 0;
					if (this.LeftButton.SelectedIndex < MaxLeft)
						this.LeftButton.SelectedIndex += 1;
				}
			}
			// decreasing
			else if (newIndex < oldIndex)
			{
				if (this.LeftButton.SelectedIndex <= MinLeft && newIndex < MinRight)
				{
					// Decreasing below the minimum pins both buttons at MinLeft and MinRight.
					this.LeftButton.SelectedIndex = MinLeft;
					newIndex = MinRight;
				}
				else if (newIndex < 0)
				{
					// Stepping below 0 wraps the right button to 55 and borrows one from the left
					// button.
					newIndex = (MaxRight / RightIncrement) - 1;
					this.LeftButton.SelectedIndex -= 1;
				}
			}
		}

		void Button_Changed(object caller)
		{
			if (Changed != null)
				Changed.Invoke(this);
		}
	}
}
