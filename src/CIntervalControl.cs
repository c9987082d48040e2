/*
 * Edits a meditation interval setting with three up/down buttons. One button picks the style; a
 * minutes button and a count button sit at the same spot, and RefreshVisibleStyle shows only the
 * one that matches the style. Both value buttons are capped by the sitting length read from the
 * shared CTimeControl: while a button is changing, whenever the sitting time changes, and after a
 * value is set through a property. Changing one value button converts its value into the other
 * button's units. The UpdatingValues flag makes the handlers skip work caused by this class's own
 * assignments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
	internal class CIntervalControl : IDisposable
	{
		#region Fields

		private CUpDownButton StyleButton;
		private CUpDownButton TimeButton;
		private CUpDownButton RandomButton;
		/// <summary>
		/// Not owned here: Dispose unhooks its Changed event but does not dispose it.
		/// </summary>
		private CTimeControl MeditationTimeControl;

		/// <summary>
		/// Set while this class writes SelectedIndex itself. The Changing and Changed handlers
		/// return early while it is true, so clamping or syncing one button does not feed back into
		/// the other.
		/// </summary>
		private bool UpdatingValues;

		#endregion
		#region Properties

		public TIntervalStyle Style
		{
			// The cast relies on the entries of IntervalStyleValues being in the same order as
			// TIntervalStyle.
			get { return (TIntervalStyle)StyleButton.SelectedIndex; }
			set { StyleButton.SelectedIndex = (int)value; }
		}
		//---------------------------------------------------------------------------------------------
		public int TimedIntervalMinutes
		{
			// Index 0 is the "Off" entry, so 0 minutes means off; index i stands for i times the
			// step.
			get { return TimeButton.SelectedIndex * TimerSettingsConstants.IntervalMinuteStep; }
			set
			{
				// Integer division truncates: with a step of 5, setting 17 selects index 3, and
				// the getter then returns 15. The result is then capped by EnforceMaxValues.
				TimeButton.SelectedIndex = value / TimerSettingsConstants.IntervalMinuteStep;
				EnforceMaxValues();
			}
		}
		//---------------------------------------------------------------------------------------------
		public int RandomIntervalCount
		{
			// The index is the count itself, with index 0 being the "Off" entry.
			get { return RandomButton.SelectedIndex; }
			set 
			{
				RandomButton.SelectedIndex = value;
				EnforceMaxValues();
			}
		}

		//---------------------------------------------------------------------------------------------
		public bool Visible
		{
			// The style button's visibility stands for the whole control; the value buttons follow
			// it through RefreshVisibleStyle.
			get { return StyleButton.Visible; }
			set
			{
				StyleButton.Visible = value;
				RefreshVisibleStyle();
			}
		}

		#endregion
		#region Construction

		//---------------------------------------------------------------------------------------------
		public CIntervalControl(Vector2 position, CTimeControl meditationTimeControl_, int zBase)
		{
			MeditationTimeControl = meditationTimeControl_;

			//Style
			StyleButton = new CUpDownButton(TUpDownButtonStyle.Wide, TimerSettingsConstants.IntervalStyleValues, true, position, zBase);

			//Timed index
			int totalMinutes = TimerSettingsConstants.MaxMeditationHours * 60;
			int increment = TimerSettingsConstants.IntervalMinuteStep;
			// The capacity equals the final count: "Off" plus one entry per step below the total.
			// With 2 hours and a step of 5 that is 1 + 23 = 24 entries, and 120 min itself is
			// excluded.
			List<string> minutesList = new List<string>(totalMinutes / increment);

			minutesList.Add("Off");
			// Entry i reads i times the step in minutes, which matches how TimedIntervalMinutes
			// converts indexes.
			for (int minute = increment; minute < totalMinutes; minute += increment)
			{
				minutesList.Add(minute + " min");
			}

			// Only the time button is shifted; the random button reuses this position, since at
			// most one of the two is shown.
			position.X += 200f;
			TimeButton = new CUpDownButton(TUpDownButtonStyle.Thin, minutesList, false, position, zBase);

			//Random
			increment = TimerSettingsConstants.IntervalRandomStep;
			List<string> randomList = new List<string>(totalMinutes / increment);

			randomList.Add("Off");
			// minute / increment is the entry's index, so entry i reads "ix" and
			// RandomIntervalCount equals the index. With a step of 10 the entries run Off, 1x, 2x,
			// and so on.
			for (int minute = increment; minute < totalMinutes; minute += increment)
			{
				int count = minute / increment;
				randomList.Add(count + "x");
			}

			RandomButton = new CUpDownButton(TUpDownButtonStyle.Thin, randomList, false, position, zBase);


			// Events are hooked before the initial clamp; EnforceMaxValues raises UpdatingValues,
			// so the handlers skip those writes.
			RigEvents(true);

			RefreshVisibleStyle();
			EnforceMaxValues();
		}
		//---------------------------------------------------------------------------------------------
		public void Dispose()
		{
			// Unhooking from MeditationTimeControl stops its Changed event from reaching this
			// control after disposal.
			RigEvents(false);

			Utilities.SafeDispose(ref StyleButton);
			Utilities.SafeDispose(ref TimeButton);
			Utilities.SafeDispose(ref RandomButton);
		}
		//---------------------------------------------------------------------------------------------
		private void RigEvents(bool add)
		{
			// The add and remove lists must stay in step so that Dispose detaches every handler
			// attached here.
			if (add)
			{
				StyleButton.Changed += StyleButton_Changed;
				TimeButton.Changing += TimeButton_Changing;
				TimeButton.Changed += TimeButton_Changed;
				RandomButton.Changing += RandomButton_Changing;
				RandomButton.Changed += RandomButton_Changed;
				MeditationTimeControl.Changed += MeditationTimeControl_Changed;
			}
			else
			{
				StyleButton.Changed -= StyleButton_Changed;
				TimeButton.Changing -= TimeButton_Changing;
				TimeButton.Changed -= TimeButton_Changed;
				RandomButton.Changing -= RandomButton_Changing;
				RandomButton.Changed -= RandomButton_Changed;
				MeditationTimeControl.Changed -= MeditationTimeControl_Changed;
			}
		}

		#endregion
		#region Misc methods

		//---------------------------------------------------------------------------------------------
		private void RefreshVisibleStyle()
		{
			// Both value buttons are hidden when the control is hidden. Otherwise only the one
			// matching the style shows, and a style that is neither Timed nor Random hides both.
			TimeButton.Visible = Visible && Style == TIntervalStyle.Timed;
			RandomButton.Visible = Visible && Style == TIntervalStyle.Random;
		}
		//---------------------------------------------------------------------------------------------
		private void EnforceMaxValues()
		{
			// The flag keeps the clamping writes below from triggering the handlers' own clamping
			// and syncing.
			UpdatingValues = true;
			
			//Get the max minute value
			int maxMinuteIndex = GetMaxMinuteIndex();
			// Only lowers values; a value already under the cap is left alone.
			if (TimeButton.SelectedIndex > maxMinuteIndex) { TimeButton.SelectedIndex = maxMinuteIndex; }

			//Get max randome value
			int maxRandomIndex = GetMaxRandomIndex();
			if (RandomButton.SelectedIndex > maxRandomIndex) { RandomButton.SelectedIndex = maxRandomIndex; }

			UpdatingValues = false;
		}
		//---------------------------------------------------------------------------------------------
		private int GetMaxMinuteIndex()
		{
			// Float division keeps the remainder so an exact multiple can be told apart. With a
			// step of 5, Time 20 gives 4.0 and the cap drops to index 3 (15 min), while Time 22
			// gives 4.4 and the cap is index 4 (20 min). The interval thus stays strictly shorter
			// than the sitting; Time 0 gives -1.
			float time = (float)MeditationTimeControl.Time / TimerSettingsConstants.IntervalMinuteStep; //Minute index is every 5

			int timeInt = (int)time;
			if (time == timeInt) 
			{
				//Evenly divisable by 5, go one less
				timeInt -= 1;
			}

			return timeInt;
		}
		//---------------------------------------------------------------------------------------------
		private int GetMaxRandomIndex()
		{
			// Integer division with no step back, so an exact multiple is allowed: with a step of
			// 10, Time 30 allows up to 3x and Time 25 allows 2x.
			return MeditationTimeControl.Time / TimerSettingsConstants.IntervalRandomStep;
		}

		#endregion
		#region Triggers

		//---------------------------------------------------------------------------------------------
		private void StyleButton_Changed(object caller)
		{
			// Reassigns the selected index through the Style setter, then shows the value button
			// that matches the new style.
			Style = (TIntervalStyle)StyleButton.SelectedIndex;
			RefreshVisibleStyle();
		}
		//---------------------------------------------------------------------------------------------
		private void MeditationTimeControl_Changed(object caller)
		{
			// A shorter sitting may lower either cap, so both buttons are re-clamped.
			EnforceMaxValues();
		}
		//---------------------------------------------------------------------------------------------
		private void TimeButton_Changing(CUpDownButton caller, int oldIndex, ref int newIndex)
		{
			// Skipped for this class's own writes, which EnforceMaxValues already caps.
			if (UpdatingValues) { return; }

			int maxMinuteIndex = GetMaxMinuteIndex();
			// newIndex is passed by ref, so lowering it here changes what the button ends up
			// selecting.
			if (newIndex > maxMinuteIndex) { newIndex = maxMinuteIndex; }
			
		}
		//---------------------------------------------------------------------------------------------
		private void RandomButton_Changing(CUpDownButton caller, int oldIndex, ref int newIndex)
		{
			if (UpdatingValues) { return; }

			int maxRandomIndex = GetMaxRandomIndex();
			if (newIndex > maxRandomIndex) { newIndex = maxRandomIndex; }
		}
		//---------------------------------------------------------------------------------------------
		private void TimeButton_Changed(object caller)
		{
			if (UpdatingValues) { return; }

			// Raised so that the RandomButton handlers return early for this write instead of
			// syncing back into TimeButton.
			UpdatingValues = true;

			// Converts via minutes and drops any remainder: with a minute step of 5 and a random
			// step of 10, index 3 is 15 minutes and becomes 1x.
			int currentMinutes = TimeButton.SelectedIndex * TimerSettingsConstants.IntervalMinuteStep;
			int equivalentIntervals = currentMinutes / TimerSettingsConstants.IntervalRandomStep;
			RandomButton.SelectedIndex = equivalentIntervals;

			UpdatingValues = false;
		}
		//---------------------------------------------------------------------------------------------
		private void RandomButton_Changed(object caller)
		{
			if (UpdatingValues) { return; }

			UpdatingValues = true;

			// Converts the other way: with the same steps, 2x is 20 minutes and selects index 4.
			int currentIntervals = RandomButton.SelectedIndex * TimerSettingsConstants.IntervalRandomStep;
			int equivalentMinutes = currentIntervals / TimerSettingsConstants.IntervalMinuteStep;
			TimeButton.SelectedIndex = equivalentMinutes;
			// Kept shorter than the sitting, as the TimedIntervalMinutes setter keeps it.
			EnforceMaxValues();

			UpdatingValues = false;
		}

		#endregion
	}
}
