using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet {
	
	/// <summary>
	/// Encapsulates the behavior of the zen timer within Meditation Garden
	/// </summary>
	/// <remarks>
	/// The zen timer has two states - "restored" and "minimized". The
	/// minimized state is useful if you intend to spend a lot of time
	/// at the garden and don't want the timer cluttering up the screen.
	/// This feature also explains the existence of RestoreButton and
	/// ScreenTouchArea as you can click anywhere to restore the garden.
	/// </remarks>
	class CMeditationTimerBox : IDisposable {
		
		/// <summary>
		/// Backing is the anchor for the whole box: every child position is derived from
		/// Backing.Position, and its Visible flag doubles as the box's Visible.
		/// </summary>
		CSprite				Backing;
		CMovableButton		MinimizeButton;
		
		CTimerUi			TimerUi;
		CTimerSelectionControl	TimerSelectionControl;
		CMeditationInfoBox	InfoBox;
		
		CButton				RestoreButton;
		CTouchEventArea		ScreenTouchArea;
		
		/// <summary>
		/// Starts as Restored (the enum's first value), matching the Backing being placed at
		/// RestoredTimerBoxPos.
		/// </summary>
		private TState		State;
		
		/// <summary>How long we've been "animating" for</summary>
		/// <remarks>The timer box has a minimize/restore animation
		/// which we use to completely hide/show the zen timer</remarks>
		private TimeSpan	AnimationTime;
		
		/// <summary>The parent object needs to be able to Hide/Show all parts as one</summary>
		public bool Visible {
			// Reads only the backing; RefreshVisible always sets every child to the same value, so
			// this stands for the whole group.
			get { return Backing.Visible; }
			set { RefreshVisible(value); }
		}
		
		public CMeditationTimerBox(CMeditationTimer timer) {
			Backing = new CSprite(
				TTexture.Meditation_TimerBacking, MeditationConstants.RestoredTimerBoxPos, (int)TMeditationZLayer.TimerBacking
			);
			
			MinimizeButton = new CMovableButton(
				TTexture.Meditation_Minimize1, TTexture.Meditation_Minimize2,
				Backing.Position + MeditationConstants.MinimizeButtonOffset, (int)TMeditationZLayer.TimerUi_Begin
			);
			
			RestoreButton = new CButton(
				TTexture.Meditation_Restore1, TTexture.Meditation_Restore2,
				MeditationConstants.RestoreButtonPos, (int)TMeditationZLayer.RestoreButton
			);
			
			// Touch area spans the screen above the bottom bar (768 wide, 924 high), so taps on
			// the navigation bar at y 937 do not restore the timer.
			Rectangle allowedArea = new Rectangle(0, 0, 768, 924);
			ScreenTouchArea = new CTouchEventArea(allowedArea);

			// Same depth as MinimizeButton so the timer controls sit with it above the backing at
			// 13.
			var depth = (int)TMeditationZLayer.TimerUi_Begin;
			TimerUi = new CTimerUi(Backing.Position, depth, timer);
			TimerSelectionControl = new CTimerSelectionControl(Backing.Position, depth, timer);
			InfoBox = new CMeditationInfoBox(timer, Backing, (int)TMeditationZLayer.TimerInfo);
			
			// Children are created visible or not independently; this syncs them to the backing
			// and enables the touch area only when minimized.
			RefreshVisible(Visible);
			// Must follow construction of every child, because RigEvents dereferences each one.
			RigEvents(true);
		}
		
		/// <summary>
		/// Handlers are detached first, while the children still exist; SafeDispose clears each
		/// field by ref.
		/// </summary>
		public void Dispose() {
			RigEvents(false);
			Utilities.SafeDispose(ref Backing);
			Utilities.SafeDispose(ref MinimizeButton);
			Utilities.SafeDispose(ref RestoreButton);
			Utilities.SafeDispose(ref TimerUi);
			Utilities.SafeDispose(ref TimerSelectionControl);
			Utilities.SafeDispose(ref InfoBox);
			Utilities.SafeDispose(ref ScreenTouchArea);
		}
		
		void RigEvents(bool add) {
			if (add) {
				MinimizeButton.Clicked += MinimizeButton_Clicked;
				RestoreButton.Clicked += RestoreItem_Clicked;
				ScreenTouchArea.Clicked += RestoreItem_Clicked;
				TimerSelectionControl.TimerChanged += TimerSelectionControl_TimerChanged;
			}
			else {
				MinimizeButton.Clicked -= MinimizeButton_Clicked;
				RestoreButton.Clicked -= RestoreItem_Clicked;
				ScreenTouchArea.Clicked -= RestoreItem_Clicked;
				TimerSelectionControl.TimerChanged -= TimerSelectionControl_TimerChanged;
			}
		}
		
		/// <summary>
		/// Children update every frame regardless of state, so the timer keeps running while the
		/// box is minimized or moving.
		/// </summary>
		public void Update(GameTime gameTime) {
			TimerUi.Update(gameTime);
			TimerSelectionControl.Update(gameTime);
			InfoBox.Update(gameTime);
			
			switch (State) {
				case TState.MinimizeAnimation: {
					// UpdateAnimation returns false on the frame that reaches the end position;
					// only then does the state settle.
					if (!UpdateAnimation(
						gameTime, MeditationConstants.RestoredTimerBoxPos, MeditationConstants.MinimizedTimerBoxPos
					)) {
						State = TState.Minimized;
					}
					break;
				}
				case TState.RestoreAnimation: {
					if (!UpdateAnimation(
						gameTime, MeditationConstants.MinimizedTimerBoxPos, MeditationConstants.RestoredTimerBoxPos
					)) {
						State = TState.Restored;
					}
					break;
				}
				case TState.Restored: {
					break;
				}
				case TState.Minimized: {
					break;
				}
				default: {
					// Guards against a state added to TState without a case here.
					throw new Exception("Unexpected timer box state: " + State);
				}
			}
		}
		
		/// <summary>
		/// AnimationTime accumulates across frames and is reset by the caller, so this must be
		/// called once per frame only while animating.
		/// </summary>
		private bool UpdateAnimation(GameTime gameTime, Vector2 startPos, Vector2 endPos) {
			AnimationTime += gameTime.ElapsedGameTime;
			// Fraction of the animation done; with 500 ms total, 250 ms elapsed gives 0.5 and Y
			// lerps from 369 to about 696 when minimizing.
			float delta = (float)(AnimationTime.TotalMilliseconds / MeditationConstants.TimerBoxAnimationMs);
			if (delta >= 1f) {
				// last update: snap to the resting position to clean
				// up any rounding errors
				delta = 1f;
			}
			// ... otherwise, simple lerp between starting / ending at X axis
			float offsetX = MathHelper.Lerp(startPos.X, endPos.X, delta);
			// ... and linear at the Y axis
			float offsetY = MathHelper.Lerp(startPos.Y, endPos.Y, delta);
			
			Backing.Position = new Vector2(offsetX, offsetY);
			// Children are moved after the backing so they follow it on the same frame.
			RefreshPositions();
			
			// return true if we want to keep animating, false if we're done
			return (delta != 1f);
		}
		
		/// <summary>
		/// Convenience method to handle the visibility of all child controls
		/// </summary>
		/// <param name="visible">Controls whether ALL controls are visible</param>
		private void RefreshVisible(bool visible) {
			Backing.Visible = visible;
			MinimizeButton.Visible = visible;
			
			// MinimizeAnimation counts as minimized so the restore button and screen tap work
			// while the box is still sliding away.
			bool minimized = (State == TState.MinimizeAnimation || State == TState.Minimized);
			// The restore button appears only when the box is both visible and minimized.
			RestoreButton.Visible = (visible ? minimized : false);
			// Screen taps restore only when the restore button would; otherwise every tap on the
			// garden would be swallowed.
			ScreenTouchArea.Enabled = RestoreButton.Visible;

			TimerUi.Visible = visible;
			TimerSelectionControl.Visible = visible;
			InfoBox.SetVisible(visible);
			if (visible) {
				// Texts are refreshed on show so they reflect changes made while hidden.
				TimerSelectionControl.RefreshTitle();
				InfoBox.RefreshTexts();
			}
		}

		/// <summary>
		/// Convenience method to keep all child controls within the timer backing bounds
		/// </summary>
		private void RefreshPositions() {
			MinimizeButton.Position = Backing.Position + MeditationConstants.MinimizeButtonOffset;
			TimerUi.RefreshPosition(Backing.Position);
			TimerSelectionControl.RefreshPosition(Backing.Position);
			InfoBox.RefreshPosition();
		}

		public void Restore() {
			if (State == TState.Restored || State == TState.RestoreAnimation) {
				// already moving/moved
				return;
			}
			
			// A fully minimized box animates the whole way back from zero.
			if (State == TState.Minimized) {
				// from rest to restored - always animate whole display
				AnimationTime = TimeSpan.Zero;
			}
			else {
				// optimization: only animate the remaining part of minimize
				double remainingTimeMs = MeditationConstants.TimerBoxAnimationMs - AnimationTime.TotalMilliseconds;
				// Truncated to whole milliseconds, which can shift the start by under 1 ms.
				AnimationTime = new TimeSpan(0, 0, 0, 0, (int)remainingTimeMs);
			}
			State = TState.RestoreAnimation;
			// Called with the current visibility so only the restore button and touch area change
			// with the new state.
			RefreshVisible(Visible);
		}
		
		void MinimizeButton_Clicked(object sender) {
			// Ignores clicks during either animation or when already minimized, so AnimationTime
			// is never reset mid-slide.
			if (State != TState.Restored) {
				return;
			}
			
			State = TState.MinimizeAnimation;
			AnimationTime = TimeSpan.Zero;
			RefreshVisible(Visible);
		}
		
		void RestoreItem_Clicked(object sender) {
			// A box that is minimized or still minimizing responds to the restore button or a
			// screen tap.
			if (State != TState.Minimized && State != TState.MinimizeAnimation) {
				return;
			}
			// Only the screen tap plays the click here; the restore button is assumed to sound its
			// own.
			if (sender == ScreenTouchArea) {
				Globals.SoundManager.PlaySoundEffect(TSoundEffect.Click);
			}
			Restore();
		}

		/// <summary>
		/// The info box texts depend on the selected timer, so they are refreshed on each change.
		/// </summary>
		void TimerSelectionControl_TimerChanged(object sender) {
			InfoBox.RefreshTexts();
		}
		
		/// <summary>Stores current state of this object</summary>
		private enum TState {
			/// <summary>Timer box is displayed in fully restored format</summary>
			Restored,
			/// <summary>Timer box is restoring from minimized</summary>
			RestoreAnimation,
			/// <summary>Timer box is fully minimized</summary>
			Minimized,
			/// <summary>Timer box is minimizing</summary>
			MinimizeAnimation
		}
		
	}
	
}
