/*
 * Tests the engine pieces the screens are built on: touch areas, the draw list, content loading,
 * text layout and sound. Each test except the file-name lookup test runs inside its own CApp,
 * disposed at the end, and reaches the engine through Globals. Touch tests call press, move and
 * release directly with numbered touches. The drawing test reads the draw manager's list. The text
 * and sound tests read private fields through the UnsafeAccessor externs below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Media;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ZucchiniAndroid;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// The parts every screen rests on: touch areas, drawing order, content loading, text layout
	/// and sound.
	/// </summary>
	public class EngineTests
	{
		/// <summary>
		/// UnsafeAccessor binds this extern to the private field ShownText and returns it by
		/// reference, so the test can read the laid-out text with its inserted line breaks, which
		/// Text does not show.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "ShownText")]
		private static extern ref string ShownTextOf(CTextSprite sprite);
		/// <summary>
		/// Reaches the sound's private MediaPlayer field, which the tone test expects to be null
		/// once a finished tone is stopped.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "MediaPlayer")]
		private static extern ref MediaPlayer PlayerOf(CAndroidMp3Sound sound);
		/// <summary>
		/// Reaches the Sound field of the MediaPlayer type used here, so the tone test can see that
		/// a finished player let go of its sound when the tone was played again.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "Sound")]
		private static extern ref SoundEffect SoundOf(MediaPlayer player);

		[Fact]
		public void ATouchAreaClicksOnlyForATouchThatStartsAndEndsInside()
		{
			using (var app = new CApp())
			{
				// The area spans x 10 to 110 and y 10 to 60, so (20, 20) is inside and (200, 20)
				// is outside.
				var area = new CTouchEventArea(new Rectangle(10, 10, 100, 50));
				var events = new List<string>();
				area.Pressed += caller => events.Add("pressed");
				area.MovedOut += caller => events.Add("out");
				area.Clicked += caller => events.Add("clicked");
				CTouchManager touch = Globals.TouchManager;
				var inside = new Vector2(20, 20);
				var outside = new Vector2(200, 20);

				// Touch 1 starts inside and leaves, so Pressed and then MovedOut fire. The release
				// outside gives no click.
				touch.Pressed(1, inside); touch.Moved(1, outside); touch.Released(1, outside);
				Assert.Equal(new[] { "pressed", "out" }, events);
				events.Clear();
				// Touch 2 starts outside, so entering and releasing inside raises nothing: a press
				// has to begin in the area.
				touch.Pressed(2, outside); touch.Moved(2, inside); touch.Released(2, inside);
				Assert.Empty(events);
				// Touch 3 stays inside the whole time. Moving inside adds no event, and the
				// release gives Clicked.
				touch.Pressed(3, inside); touch.Moved(3, inside); touch.Released(3, inside);
				Assert.Equal(new[] { "pressed", "clicked" }, events);
				events.Clear();
				touch.Pressed(4, inside);
				// Disabling the area while touch 4 is held gives MovedOut and no click. The later
				// press by touch 5 on the disabled area adds nothing.
				area.Enabled = false;
				touch.Released(4, inside);
				touch.Pressed(5, inside);
				Assert.Equal(new[] { "pressed", "out" }, events);
				area.Dispose();
			}
		}

		[Fact]
		public void DrawablesDrawInLayerOrderAndKeepTheirOrderWithinALayer()
		{
			using (var app = new CApp())
			{
				var high = new CSprite(TTexture.General_Close1, Vector2.Zero, 500);
				var low = new CSprite(TTexture.General_Close1, Vector2.Zero, 300);
				var highToo = new CSprite(TTexture.General_Close1, Vector2.Zero, 500);
				// The checks below read this same list after a ZLayer change and a Dispose, so it
				// has to be the manager's live list.
				List<CDrawableBase> order = CApp.DrawablesOf(Globals.DrawManager);
				// Layer 300 comes before both layer-500 sprites, and the two at 500 keep the order
				// in which they were made.
				Assert.True(order.IndexOf(low) < order.IndexOf(high) && order.IndexOf(high) < order.IndexOf(highToo));

				// Raising low to 600 moves it past both layer-500 sprites.
				low.ZLayer = 600;
				Assert.True(order.IndexOf(highToo) < order.IndexOf(low));
				low.Dispose();
				Assert.DoesNotContain(low, order);

				// A disabled button's mask goes with it
				int count = order.Count;
				// The count is taken before the button exists. Equal counts after Dispose mean
				// that neither the button nor the mask shown by disabling it stays in the list.
				var masked = new CDisableMaskButton(TTexture.JournalPage_Save1, TTexture.JournalPage_Save2,
					TTexture.JournalPage_DisableMask1, TTexture.JournalPage_DisableMask2, Vector2.Zero, 3);
				masked.Enabled = false;
				masked.Dispose();
				Assert.Equal(count, order.Count);
			}
		}

		[Fact]
		public void TheContentLoaderStepsThroughItsIdsInOrderAndNeverLoadsTheZeroId()
		{
			using (var app = new CApp())
			{
				// AssetCount of 5 counts the ids from Unknown to Huge. Before any LoadNext, every
				// id reports that it is not yet loaded.
				var fonts = new CFontManager(app.Game.Content, "Tablet\\");
				Assert.Equal(5, fonts.AssetCount);
				Assert.StartsWith("Asset not yet loaded!", Assert.Throws<Exception>(() => fonts[TFont.Small]).Message);

				// The first step handles the zero id, Unknown, which is not loaded. Asking for it
				// gives its own message rather than the not-yet-loaded one.
				Assert.True(fonts.LoadNext());
				Assert.Equal("Cannot access \"Unknown\" asset.", Assert.Throws<Exception>(() => fonts[TFont.Unknown]).Message);
				// The second step loads Small but not Medium, so the assets come in one per step,
				// in id order.
				Assert.True(fonts.LoadNext());
				Assert.NotNull(fonts[TFont.Small]);
				Assert.Throws<Exception>(() => fonts[TFont.Medium]);
				// Three more steps finish the five ids. A sixth call returns false once none are
				// left.
				Assert.True(fonts.LoadNext() && fonts.LoadNext() && fonts.LoadNext());
				Assert.False(fonts.LoadNext());
				// Different line spacings show that each id got its own font.
				Assert.True(fonts[TFont.Huge].LineSpacing > fonts[TFont.Small].LineSpacing);
			}
		}

		[Fact]
		public void TextWrapsAtSpacesSplitsLongWordsAndIsCutWithAnEllipsis()
		{
			using (var app = new CApp())
			{
				SpriteFont font = Globals.FontManager[TFont.Small];
				var text = new CTextSprite(TFont.Small, "one two three four five six seven", Vector2.Zero, 1);
				text.MaxWidthPx = 100;
				text.Recalculate();
				// With MaxWidthPx 100, Recalculate breaks the shown text at spaces. Every line
				// measures at most 100 pixels, and joining the lines with single spaces gives back
				// the original text, so each break replaced exactly one space.
				string[] lines = ShownTextOf(text).Split('\n');
				Assert.True(lines.Length > 2);
				Assert.All(lines, line => Assert.True(font.MeasureString(line).X <= 100));
				Assert.Equal("one two three four five six seven", string.Join(" ", lines));

				// A word with no spaces that is wider than 100 pixels is split across lines.
				// Removing the newlines gives back the text with no character lost or added.
				text.Text = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz";
				text.Recalculate();
				Assert.Equal(text.Text, ShownTextOf(text).Replace("\n", ""));

				text.Text = "one two three four five six seven";
				// A height of one line spacing plus 2 pixels fits only one line, so with Ellipsis
				// on, the text is cut to that line and ends in three dots.
				text.MaxHeightPx = font.LineSpacing + 2;
				text.Ellipsis = true;
				text.Recalculate();
				Assert.DoesNotContain("\n", ShownTextOf(text));
				Assert.EndsWith("...", ShownTextOf(text));

				// Fewer than three characters kept
				text.Text = "a\nb";
				text.Recalculate();
				// The result here is the dots alone, with none of the kept text.
				Assert.Equal("...", ShownTextOf(text));
				text.Dispose();
			}
		}

		[Fact]
		public void EveryToneMusicAndSoundEffectHasItsFile()
		{
			// Every group, Off included, gives Unknown for count 0. Groups other than Off map
			// counts 1 to 3 to "Tones_" plus the group name plus the count; for example SmallBowl
			// with 2 gives Tones_SmallBowl2.
			foreach (TToneGroup group in Enum.GetValues(typeof(TToneGroup)))
			{
				Assert.Equal(TLongSound.Unknown, SoundConstants.GetToneFileEnum(group, 0));
				for (int count = 1; count <= 3 && group != TToneGroup.Off; count++)
				{
					Assert.Equal("Tones_" + group + count, SoundConstants.GetToneFileEnum(group, count).ToString());
				}
			}
			// A count of 4 is past the three files a group has, so the lookup throws.
			Assert.Throws<Exception>(() => SoundConstants.GetToneFileEnum(TToneGroup.MetalBowl, 4));
			// Each display name has its spaces removed and "Music_" put in front to give the
			// TLongSound name, so "A B" would give Music_AB. The loop starts at 1 and checks
			// Silence separately below.
			for (int i = 1; i < MusicSettingsConstants.MusicTexts.Length; i++)
			{
				// The settings page's names are in the order of TMusic
				Assert.Equal("Music_" + MusicSettingsConstants.MusicTexts[i].Replace(" ", ""), SoundConstants.GetMusicFileEnum((TMusic)i).ToString());
			}
			Assert.Equal(TLongSound.Unknown, SoundConstants.GetMusicFileEnum(TMusic.Silence));
			Assert.Equal(TWavSound.SoundEffects_Click, SoundConstants.GetSoundEffectFileEnum(TSoundEffect.Click));
			// ToneGroupNames is indexed by the group's int value and holds the spaced display
			// name.
			Assert.Equal("Small Tingsha", SoundConstants.ToneGroupNames[(int)TToneGroup.SmallTingsha]);
		}

		[Fact]
		public void MusicAddsItsSecondLayerAfterTwoSecondsAndComesBackAfterASuspend()
		{
			using (var app = new CApp())
			{
				// Each start of this file adds one printed line, so the counts below tell how many
				// layers started.
				const string Start = "start Content/Tablet/Sounds/Music/PaintPots.mp3";
				CSoundManager sound = Globals.SoundManager;
				sound.PlayMusic(TMusic.PaintPots);
				// 1999 ms of elapsed game time is not enough: only the first layer has started.
				sound.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1999)));
				Assert.Equal(1, app.CountPrinted(Start));
				// One more ms reaches 2000, and the second layer starts the same file.
				sound.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1)));
				Assert.Equal(2, app.CountPrinted(Start));

				// Suspending stops both layers, which gives two stop lines.
				Globals.ResumeManager.InvokeSuspend();
				Assert.Equal(2, app.CountPrinted("stop Content/Tablet/Sounds/Music/PaintPots.mp3"));
				// Resume alone starts nothing. The next ResumeManager.Update restarts the music,
				// and only one more start line appears.
				Globals.ResumeManager.InvokeResume();
				Assert.Equal(2, app.CountPrinted(Start));
				Globals.ResumeManager.Update(new GameTime());
				Assert.Equal(3, app.CountPrinted(Start));

				// Silence stops the music and plays nothing; so does a tone that is Off
				sound.PlayTone(TToneGroup.SmallBowl, 1);
				// Playing the Off group also stops the SmallBowl tone that was playing.
				Assert.True(sound.CheckTonePlaying(TToneGroup.SmallBowl, 1));
				sound.PlayTone(TToneGroup.Off, 3);
				Assert.False(sound.CheckTonePlaying(TToneGroup.SmallBowl, 1));
				// Silence is chosen before the suspend, so the resume path starts nothing and the
				// count stays at 3.
				sound.PlayMusic(TMusic.Silence);
				Globals.ResumeManager.InvokeSuspend();
				Globals.ResumeManager.InvokeResume();
				Globals.ResumeManager.Update(new GameTime());
				Assert.Equal(3, app.CountPrinted(Start));
			}
		}

		[Fact]
		public void ATonePlayedToItsEndIsReleasedWhenStoppedOrPlayedAgain()
		{
			using (var app = new CApp())
			{
				// Two tones made by the platform play together.
				var stopped = (CAndroidMp3Sound)Globals.Platform.CreateTone(TToneGroup.SmallBowl, 1);
				var replayed = (CAndroidMp3Sound)Globals.Platform.CreateTone(TToneGroup.WoodenFish, 1);
				stopped.Play();
				replayed.Play();
				// Keeps the replayed tone's player so it can be checked after the replay.
				MediaPlayer ended = PlayerOf(replayed);
				Stopwatch clock = Stopwatch.StartNew();
				// Waits until both tones end on their own, for at most 20 seconds.
				while ((stopped.IsPlaying() || replayed.IsPlaying()) && clock.Elapsed.TotalSeconds < 20)
				{
					Thread.Sleep(100);
				}

				// Stopping a finished tone drops its player and leaves the field null.
				stopped.Stop();
				Assert.Null(PlayerOf(stopped));
				// Playing a finished tone again makes the old player let go of its sound, and the
				// tone plays anew.
				replayed.Play();
				Assert.Null(SoundOf(ended));
				Assert.True(replayed.IsPlaying());
				replayed.Dispose();
			}
		}
	}
}
