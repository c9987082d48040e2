using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet {
	
	/// <summary>
	/// Constants that apply across screens
	/// </summary>
	static class GeneralConstants {
		
		/// <summary>
		/// The default animation length (the most common value)
		/// </summary>
		public const
		double				TransitionMs = 500;
		
		/// <summary>
		/// The number of zen timers
		/// </summary>
		public const
		int					TimerCount = 3;
		
		/// <summary>
		/// Two seconds per 8-bar session
		/// </summary>
		public const
		int					MusicLayerStaggerMs = 2000;

		/// <summary>
		/// 1.5sec seems about right
		/// </summary>
		public const
		int					BackNoticeTimeMs = 1500;
		
		/// <summary>
		/// Fudge value to center text offset from background center
		/// </summary>
		public const
		int					AmazonYOffset = 0;
		
		/// <summary>
		/// The first journal entry used when app is first launched
		/// </summary>
		/// <remarks>
		/// If it was allowed, something like a CJournalEntry would be a better fit here but
		/// monotouch sucks at deserializing, so we're restricted to data objects (for now).
		/// </remarks>
		public static readonly
		CJournalEntryFileData FirstEntry = new CJournalEntryFileData{
			Date = DateTime.Now,
			Subject = "Welcome to Meditation Garden",
			Body =
				"     Thank you for supporting this app. Meditation Garden was created with the sincere wish that it will aid the deepening of your meditation practice. To get started, press the Meditation button below. A pleasant gong will sound, and you can begin your meditation.\n\n" +
				"     Scientific research studies that support the benefits of meditation appear almost daily in the news. Integrating daily meditation practice into a person's life has been found to help many individuals to lead happier, more peaceful, and healthier lives. To help guide you to better understand meditation and the features of this app, please touch the ? mark on the menu bar below."
		};

		/// <summary>
		/// Centered horizontally on the 768-wide screen (768 / 2 = 384), just below the touch
		/// area's 924 limit.
		/// </summary>
		public static readonly
		Vector2				BackNoticeCenter = new Vector2(384, 935);

	}
	
	/// <summary>
	/// Constants for journal log header/footer acting as central control
	/// </summary>
	static class JournalLogConstants {

		/// <summary>
		/// The number of entries to show on a single page
		/// </summary>
		public const
		int					LogEntriesPerPage = 10;
		
		/// <summary>
		/// Left and right page buttons share Y 785 so they line up with the page title at 807.
		/// </summary>
		public static readonly
		Vector2				PageLeftButtonOffset = new Vector2(125, 785);
		
		public static readonly
		Vector2				PageRightButtonOffset = new Vector2(478, 785);
		
		// Fudge values to center text
		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				PageTitleOffset = new Vector2(325, 807-0);

		/// <summary>
		/// Stats rows are spaced 20 pixels apart (660, 680, 700); titles sit at X 50 and values at
		/// X 250, matching StatsTitleX and StatsValueX.
		/// </summary>
		public const
		int					BackdropY = 10;

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				TotalTimeTitleOffset = new Vector2(StatsTitleX, 660-GeneralConstants.AmazonYOffset);

		public const
		int					StatsTitleX = 50;

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				TotalTimeValueOffset = new Vector2(StatsValueX, 660-GeneralConstants.AmazonYOffset);

		public const
		int					StatsValueX = 250;

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				LastTimeTitleOffset = new Vector2(StatsTitleX, 680-GeneralConstants.AmazonYOffset);

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				LastTimeValueOffset = new Vector2(StatsValueX, 680-GeneralConstants.AmazonYOffset);

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				SessionCountTitleOffset = new Vector2(StatsTitleX, 700-GeneralConstants.AmazonYOffset);

		// See the "AmazonYOffset" constant documentation for more information
		public static readonly
		Vector2				SessionCountValueOffset = new Vector2(StatsValueX, 700-GeneralConstants.AmazonYOffset);
		
		/// <summary>
		/// Clear buttons share X 400 (StatsButtonX) and sit 50 pixels apart beside the stats rows.
		/// </summary>
		public static readonly
		Vector2				ClearAllButtonOffset = new Vector2(StatsButtonX, 650);
		
		public static readonly
		Vector2				ClearLastButtonOffset = new Vector2(StatsButtonX, 700);

		public const
		int					StatsButtonX = 400;

		// The subject is offset 10 pixels and is up to 470 pixels wide before it's truncated
		public static readonly
		Vector2				EntryTextOffset = new Vector2(10, 16);

		/// <summary>
		/// Starts at EntryTextOffset.X of 10, so the subject runs to X 480.
		/// </summary>
		public const
		int					EntrySubjectWidth = 470;

	}
	
	/// <summary>
	/// Constants for the journal entry page
	/// </summary>
	/// <remarks>Shared by the CJournalWritePage and the CJournalReadPage</remarks>
	static class JournalPageConstants {
		
		/// <summary>
		/// The left edge of the date/time, journal entry title and journal entry body
		/// </summary>
		public const
		int					TextX = 150;
		
		/// <summary>
		/// Text spans X 150 to 680, leaving room for the close button at X 700.
		/// </summary>
		public const
		int					TextWidth = 530;
		
		public static readonly
		Vector2				DateTimePosition = new Vector2(TextX, 30);
		
		public static readonly
		Vector2				CloseButtonPosition = new Vector2(700, 0);
		
		/// <summary>
		/// The vertical top edge of the journal entry subject
		/// </summary>
		public const
		int					SubjectY = 80;

		public const
		int					SubjectHeight = 50;

		/// <summary>
		/// Touch rectangles grow by this on every side; the subject one is 140,70 at 550 by 70.
		/// </summary>
		public const
		int					TouchMargin = 10;
		
		public static readonly
		Vector2				SubjectPosition = new Vector2(TextX, SubjectY);
		
		/// <summary>
		/// The area that the subject text may be touched/tapped/clicked in
		/// </summary>
		/// <remarks>Based on the subject constants, plus a 10 pixel margin.</remarks>
		public static readonly
		Rectangle			SubjectTouchRect = new Rectangle(
			TextX - TouchMargin, SubjectY - TouchMargin,
			TextWidth + 2 * TouchMargin, SubjectHeight + 2 * TouchMargin
		);
		
		/// <summary>
		/// The vertical top edge of the journal entry body
		/// </summary>
		public const
		int					BodyY = 175;
		
		/// <summary>
		/// Body spans Y 175 to 825, above the bottom buttons at 880; its touch rectangle is 140,165
		/// at 550 by 670.
		/// </summary>
		public const
		int					BodyHeight = 650;
		
		public static readonly
		Vector2				BodyPosition = new Vector2(TextX, BodyY);
		
		/// <summary>
		/// The area that the body text may be touched/tapped/clicked in
		/// </summary>
		/// <remarks>Based on the body constants, plus a 10 pixel margin.</remarks>
		public static readonly
		Rectangle			BodyTouchRect = new Rectangle(
			TextX - TouchMargin, BodyY - TouchMargin,
			TextWidth + 2 * TouchMargin, BodyHeight + 2 * TouchMargin
		);

		/// <summary>
		/// The Y edge of the bottom three buttons
		/// </summary>
		public const
		int					BottomButtonY = 880;
		
		/// <summary>
		/// Three bottom buttons are 251 pixels apart (25, 276, 527).
		/// </summary>
		public static readonly
		Vector2				SaveButtonPosition = new Vector2(25, BottomButtonY);
		
		public static readonly
		Vector2				EmailButtonPosition = new Vector2(276, BottomButtonY);
		
		public static readonly
		Vector2				DeleteButtonPosition = new Vector2(527, BottomButtonY);

	}
	
	/// <summary>
	/// Constants shared across the settings screens and the master settings screen
	/// </summary>
	static class SettingsScreenConstants {
		
		public static readonly
		Vector2				BackdropPosition = new Vector2(55, 50);
		
		/// <summary>
		/// Settings buttons are 150 pixels apart starting at X 30.
		/// </summary>
		public const
		int					ButtonY = 790;	// pretty close to the existing/modified defaults anyway
		
		public static readonly
		Vector2				SaveButtonOffset = new Vector2(30, ButtonY);
		
		public static readonly
		Vector2				TimerButtonOffset = new Vector2(180, ButtonY);
		
		public static readonly
		Vector2				BackgroundButtonOffset = new Vector2(330, ButtonY);
		
		public static readonly
		Vector2				MusicButtonOffset = new Vector2(480, ButtonY);
		
	}
	
	/// <summary>
	/// Constants for the timer settings screen
	/// </summary>
	static class TimerSettingsConstants {
		
		/// <summary>
		/// Upper limits for the preparation and meditation selectors.
		/// </summary>
		public const
		int					MaxPreparationMinutes = 60;

		public const
		int					MaxMeditationHours = 24;
		
		/// <summary>How much to increment the interval time controls by (when using specific intervals)</summary>
		public const
		int					IntervalMinuteStep = 5;
		
		/// <summary>How much to increment the random interval count (selector is minutes)</summary>
		public const
		int					IntervalRandomStep = 3;
		
		/// <summary>The X size of the wide up/down buttons</summary>
		public const
		int					WideButtonX = 240;

		/// <summary>The X size of the standard buttons</summary>
		public const
		int					ThinButtonX = 200;

		/// <summary>
		/// Negative Y places these buttons above the anchor they are offset from.
		/// </summary>
		public static readonly
		Vector2				LeftButtonOffset = new Vector2(216, -10);
		
		public static readonly
		Vector2				RightButtonOffset = new Vector2(396, -10);
		
		public static readonly
		Vector2				TitleOffset = new Vector2(263, -60);

		/// <summary>
		/// The offset from the backdrop (backing) position where the "Timer Settings" title is drawn
		/// </summary>
		public static readonly
		Vector2				HeaderOffset = new Vector2(69, 68);
		
		/// <summary>The X offset from the TopLeft vertex of the screen backing</summary>
		public const
		int					TextX = 50;
		
		/// <summary>
		/// Rows are 93 pixels apart (328, 421, 514, 607, 700); each button sits 30 pixels above its
		/// text row.
		/// </summary>
		public static readonly
		Vector2				IntervalsTextOffset = new Vector2(TextX, 328);
		
		public static readonly
		Vector2				JournalAlertsTextOffset = new Vector2(TextX, 421);
		
		public static readonly
		Vector2				StartToneTextOffset = new Vector2(TextX, 514);
		
		public static readonly
		Vector2				IntervalToneTextOffset = new Vector2(TextX, 607);
		
		public static readonly
		Vector2				EndToneTextOffset = new Vector2(TextX, 700);
		
		public static readonly
		Vector2				PreparationTimeOffset = new Vector2(290, 10);
		
		public static readonly
		Vector2				MeditationTimeOffset = new Vector2(290, 125);
		
		public static readonly
		Vector2				IntervalButtonOffset = new Vector2(WideButtonX, 298);
		
		/// <summary>
		/// Order matches the selector index, so reordering changes what a stored selection means.
		/// </summary>
		public static readonly
		string[]			IntervalStyleValues = new string[] { "Timed Intervals", "Random Intervals" };
		
		public static readonly
		Vector2				JournalAlertsButtonOffset = new Vector2(WideButtonX, 391);
		
		public static readonly
		string[]			JournalAlertValues = new string[] { "Off", "Every Interval", "Session End" };
		
		public static readonly
		Vector2				StartToneButtonOffset = new Vector2(WideButtonX, 484);
		
		public static readonly
		Vector2				IntervalToneButtonOffset = new Vector2(WideButtonX, 577);
		
		public static readonly
		Vector2				EndToneButtonOffset = new Vector2(WideButtonX, 670);

		// The Y column looks wrong because it's aligned right.
		public static readonly
		Vector2				TonePlayButtonOffset = new Vector2(330, 25);
		
		/// <summary>
		/// Index 0 is "Off", so a tone count maps directly to its position.
		/// </summary>
		public static readonly
		string[]			ToneCountTexts = new string[] { "Off", "1x", "2x", "3x" };
		
		
		/// <summary>
		/// The offset of the ad area
		/// </summary>
		/// <remarks>
		/// This point is the LeftBottom vertex of the square ad-space
		/// </remarks>
		public static readonly Vector2	AdOffset = new Vector2(35, 300);
		
		
		/// <summary>
		/// The offset of the "Buy Meditation Garden" button
		/// </summary>
		/// <remarks>
		/// This point is the RightBottom vertex of the remove-ad area
		/// </remarks>
		public static readonly Vector2	BuyButtonOffset = new Vector2(450, 310);

	}
	
	/// <summary>
	/// Constants for the music settings screen
	/// </summary>
	static class MusicSettingsConstants {
		
		/// <summary>
		/// Static readonly fields can read the consts declared below because consts are
		/// compile-time values, so the order here does not matter.
		/// </summary>
		public static readonly
		Vector2				PrepTextOffset = new Vector2(TextXOffset, 130);
		
		public static readonly
		Vector2				PrepMusicButtonOffset = new Vector2(MusicButtonXOffset, 100);
		
		public static readonly
		Vector2				PrepPlayButtonOffset = new Vector2(PlayButtonXOffset, 125);
		
		public static readonly
		Vector2				MeditationTextOffset = new Vector2(TextXOffset, 230);
		
		public static readonly
		Vector2				MeditationMusicButtonOffset = new Vector2(MusicButtonXOffset, 200);
		
		public static readonly
		Vector2				MeditationPlayButtonOffset = new Vector2(PlayButtonXOffset, 225);
		
		public const
		int					TextXOffset = 60;

		/// <summary>
		/// 240 + 60 = 300, keeping the music button in the same column as the wide buttons after
		/// shifting by the text offset.
		/// </summary>
		public const
		int					MusicButtonXOffset = TimerSettingsConstants.WideButtonX + TextXOffset;

		public const
		int					PlayButtonXOffset = 510;
		
		public const
		int					StopButtonXOffset = 550;

		public const
		string				PrepText = "Preparation Audio";

		public const
		string				MeditationText = "Meditation Audio";
		
		/// <summary>
		/// "Silence" is index 0; the rest keep their selector order, so adding a track goes at the
		/// end.
		/// </summary>
		public static readonly
		string[]			MusicTexts = new string[] {
			"Silence",
			"Bubbling Brook", "Paint Pots", "Soft Rain", "Rainy Day", "Winter Wind", "Ocean Rain"
		};

	}
	
	/// <summary>
	/// Constants for the background settings screen
	/// </summary>
	static class BackgroundSettingsConstants {
		
		/// <summary>
		/// A 4 by 4 grid of 128 by 170 thumbnails with 15 and 12 pixel margins is 557 by 716 pixels
		/// including inner margins.
		/// </summary>
		public static readonly Vector2	GridOffset = new Vector2(50, 65);
		
		public const int				ThumbnailWidth = 128;
		public const int				ThumbnailHeight = 170;

		public const int				GridColumnCount = 4;
		public const int				GridRowCount = 4;
		
		public const int				GridXMargin = 15;
		public const int				GridYMargin = 12;

	}

	/// <summary>
	/// Constants for the fullscreen ad presentation screen
	/// </summary>
	static class AdConstants {
		
		public static readonly Vector2	AdPosition = new Vector2(35, 50);
		
		public static readonly Vector2	ButtonPosition = new Vector2(450, 70);
		
	}
	
	/// <summary>
	/// Constants for the activity bar at the bottom of the screen
	/// </summary>
	static class NavigationConstants {
		
		/// <summary>
		/// Bar starts at Y 937, below the 924-high restore touch area; the buttons at 906 overlap
		/// its top edge.
		/// </summary>
		public static readonly
		Vector2				BarPosition = new Vector2(0, 937);
		
		public static readonly
		Vector2				HelpPosition = new Vector2(20, 960);

		const
		int					ButtonY = 906;

		/// <summary>
		/// Navigation buttons are 192 pixels apart (92, 284, 476).
		/// </summary>
		public static readonly
		Vector2				MeditationPosition = new Vector2(92, ButtonY);
		
		public static readonly
		Vector2				JournalPosition = new Vector2(284, ButtonY);
		
		public static readonly
		Vector2				SettingsPosition = new Vector2(476, ButtonY);
		
	}
	
	/// <summary>
	/// Constants for the documentation screen
	/// </summary>
	static class HelpConstants {

		public const int DocTextWidth = 550;

		public static readonly
		Vector2				BackdropPosition = new Vector2(55, 50);
		
		public static readonly
		Vector2				CloseOffset = new Vector2(-3, 10);
		
		/// <summary>
		/// Help choices are 182 pixels apart across and 200 down.
		/// </summary>
		public static readonly
		Vector2				HowToUseOffset = new Vector2(60, 150);
		
		public static readonly
		Vector2				TrueMeditationOffset = new Vector2(242, 150);
		
		public static readonly
		Vector2				FaqOffset = new Vector2(424, 150);
		
		public static readonly
		Vector2				WebsiteOffset = new Vector2(60, 350);
		
		public static readonly
		Vector2				RateOffset = new Vector2(60, 550);
		
		public static readonly
		Vector2				VersionOffset = new Vector2(629, 840);

		// Configuration for the paged-documentation screen
		public static readonly
		Vector2				DocBackingOffset = new Vector2(35, 50);

		public static readonly
		Vector2				DocTitleCenterOffset = new Vector2(295, 10);
		
		public static readonly
		Vector2				DocBodyOffset = new Vector2(20, 50);
		
		/// <summary>
		/// 640 - 200 places the button 200 pixels left of X 640.
		/// </summary>
		public static readonly
		Vector2				DocButtonOffset = new Vector2(640 - 200, 750);
		
		public static readonly
		Dictionary<THelpDocPage, THelpDocPageInfo> PageInfos;

		/// <summary>
		/// Builds a lookup for every THelpDocPage except Unknown, so Unknown is never a key here.
		/// </summary>
		static HelpConstants() {

			Array docPageValues = Enum.GetValues(typeof(THelpDocPage));

			PageInfos = new Dictionary<THelpDocPage, THelpDocPageInfo>(docPageValues.Length);
			foreach (THelpDocPage docPage in docPageValues) {
				THelpDocPageInfo docPageInfo;
				// Each paged doc points to its partner: Next for the first page and Previous for
				// the second; single pages use None with Unknown.
				switch (docPage) {
					case THelpDocPage.HowToUse1: {
						docPageInfo = new THelpDocPageInfo(docPage, TTexture.Help_HowToUseDoc1, THelpDocNavigationStyle.Next, THelpDocPage.HowToUse2);
						break;
					}
					case THelpDocPage.HowToUse2: {
						docPageInfo = new THelpDocPageInfo(docPage, TTexture.Help_HowToUseDoc2, THelpDocNavigationStyle.Previous, THelpDocPage.HowToUse1);
						break;
					}
					case THelpDocPage.TrueMeditation: {
						docPageInfo = new THelpDocPageInfo(docPage, TTexture.Help_TrueMeditationDoc, THelpDocNavigationStyle.None, THelpDocPage.Unknown);
						break;
					}
					case THelpDocPage.Faq1: {
						docPageInfo = new THelpDocPageInfo(docPage, TTexture.Help_FaqDoc1, THelpDocNavigationStyle.Next, THelpDocPage.Faq2);
						break;
					}
					case THelpDocPage.Faq2: {
						docPageInfo = new THelpDocPageInfo(docPage, TTexture.Help_FaqDoc2, THelpDocNavigationStyle.Previous, THelpDocPage.Faq1);
						break;
					}
					case THelpDocPage.Unknown: {
						// Unknown only marks "no linked page" and gets no entry.
						continue;
					}
					default: {
						// Any new THelpDocPage value fails here at type initialization until it is
						// given a case.
						throw new Exception("Unexpected doc page: " + docPage);
					}
				}
				
				PageInfos.Add(docPage, docPageInfo);
			}
		}

	}
	
	/// <summary>
	/// Constants for the zen timers, etc
	/// </summary>
	static class MeditationConstants {

		/// <summary>
		/// How long the timer box min/restore animation takes
		/// </summary>
		public const
		double				TimerBoxAnimationMs = GeneralConstants.TransitionMs;

		/// <summary>Duration of the info box animation in milliseconds</summary>
		public const
		double				InfoBoxAnimationMs = GeneralConstants.TransitionMs;

		/// <summary>
		/// Fade-in and fade-out time of the journal alert
		/// </summary>
		public const
		double JournalAlertFadeMs = GeneralConstants.TransitionMs;
		
		/// <summary>
		/// The amount of time to display the journal alert unless clicked
		/// </summary>
		public const
		double JournalAlertVisibleMs = 30 * 1000;
		
		/// <summary>
		/// The minimum interval length when using random intervals
		/// </summary>
		public const
		double RandomIntervalMinMs = 120*1000;

		/// <summary>
		/// How close a session end can occur to a random interval bell before we toss the random interval
		/// </summary>
		public const
		double RandomIntervalEndMarginMs = 60*1000;

		/// <summary>
		/// Minimizing slides only on Y from 369 to 1024, the bottom of a 1024-high screen, so the
		/// box leaves view.
		/// </summary>
		public static readonly
		Vector2				RestoredTimerBoxPos = new Vector2(55, 369);
		
		public static readonly
		Vector2				MinimizedTimerBoxPos = new Vector2(55, 1024);

		/// <summary>
		/// Negative Y makes the minimize button overhang the top of the backing by 20 pixels.
		/// </summary>
		public static readonly
		Vector2				MinimizeButtonOffset = new Vector2(620, -20);
		
		/// <summary>
		/// Right side of the bottom bar, opposite HelpPosition at X 20.
		/// </summary>
		public static readonly
		Vector2				RestoreButtonPos = new Vector2(691, 960);
		
		public static readonly
		Vector2				TimeCenterOffset = new Vector2(330, 120);
		
		public static readonly
		Vector2				PlayPauseOffset = new Vector2(92, 190);
		
		public static readonly
		Vector2				StopOffset = new Vector2(352, 190);

		public static readonly
		Vector2				TitleOffset = new Vector2(263, -80);

		public static readonly
		Vector2				LeftButtonOffset = new Vector2(216, -35);

		public static readonly
		Vector2				RightButtonOffset = new Vector2(396, -35);
		
		public static readonly
		Vector2				JournalAlertPosition = new Vector2(172, 750);
		
		public static readonly
		Vector2				JournalAlertCloseOffset = new Vector2(375, -10);
		
		/// <summary>
		/// The info box toggles between Y 160 and 70 relative to its anchor, a 90 pixel travel.
		/// </summary>
		public static readonly
		Vector2				InfoBoxExtendedOffset = new Vector2(66, 160);
		
		public static readonly
		Vector2				InfoBoxRetractedOffset = new Vector2(66, 70);
		
		public static readonly
		Vector2				PrepInfoOffset = new Vector2(25, 120);
		
		public static readonly
		Vector2				MeditationInfoOffset = new Vector2(275, 120);
		
		public static readonly
		Vector2				SittingsTitleOffset = new Vector2(95, 150);
		
		public static readonly
		Vector2				SittingsUpButtonOffset = new Vector2(313, 145);
		
		public static readonly
		Vector2				SittingsValueOffset = new Vector2(380, 155);
		
		public static readonly
		Vector2				SittingsDownButtonOffset = new Vector2(413, 145);
		
		/// <summary>
		/// 560 + 30 = 590, pushed 30 pixels right of X 560.
		/// </summary>
		public static readonly
		Vector2				BuyButtonPos = new Vector2(560 + 30, 20);
		
	}
}
