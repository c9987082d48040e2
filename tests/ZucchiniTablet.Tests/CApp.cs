using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SolviZa.ZucchiniAndroid;
using SolviZa.ZucchiniTablet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// The app as CAndroidActivity.OnCreate joins it, with its settings in a folder of the test's
	/// own; frames are stepped one at a time instead of by Run.
	/// </summary>
	internal sealed class CApp : IDisposable
	{
		public readonly string Home;
		public readonly CXnaGame Game;
		public readonly CAndroidPlatform Platform;
		private readonly StringWriter Output = new StringWriter();
		private readonly TextWriter ConsoleOut = Console.Out;

		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "MainGame")]
		private static extern ref CMainGame MainGameOf(CXnaGame game);
		[UnsafeAccessor(UnsafeAccessorKind.Method, Name = "UnloadContent")]
		private static extern void UnloadContent(CXnaGame game);
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "Screens")]
		private static extern ref Dictionary<TScreenType, CScreen> ScreensOf(CMainGame mainGame);
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "Timer")]
		private static extern ref CMeditationTimer TimerOf(CMeditationScreen screen);
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "LoadingScreen")]
		private static extern ref CLoading LoadingScreenOf(CXnaGame game);
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "LoadingBar")]
		private static extern ref CRectangleDrawable LoadingBarOf(CLoading loading);
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "Drawables")]
		internal static extern ref List<CDrawableBase> DrawablesOf(CDrawManager drawManager);

		/// <summary>
		/// The loading bar's width in each frame of the loading screen.
		/// </summary>
		public readonly List<int> LoadingBarWidths = new List<int>();

		public CApp(string home = null)
		{
			Home = home ?? Directory.CreateTempSubdirectory("zucchini").FullName;
			// The app keeps its settings in the Personal folder: here $HOME/Documents.
			Environment.SetEnvironmentVariable("HOME", Home);
			Directory.CreateDirectory(Path.Combine(Home, "Documents"));
			Console.SetOut(Output);

			Microsoft.Xna.Framework.Game.Activity = new CAndroidActivity();
			Platform = new CAndroidPlatform();
			Game = new CXnaGame(Platform);
			Microsoft.Xna.Framework.Game.Activity.SetContentView(Game.Window);
			Platform.SetWindow(Game.Window);
			while (MainGame == null)
			{
				Frame();
				if (LoadingScreenOf(Game) != null)
				{
					LoadingBarWidths.Add(LoadingBarOf(LoadingScreenOf(Game)).Width);
				}
			}
		}

		/// <summary>
		/// One pass of the game loop as Run makes it: SDL's events, then a frame.
		/// </summary>
		public void Frame()
		{
			object sdl = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
			sdl.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sdl, null);
			Game.RunOneFrame();
		}

		public CMainGame MainGame
		{
			get { return MainGameOf(Game); }
		}

		/// <summary>
		/// The meditation screen's timer.
		/// </summary>
		public CMeditationTimer Timer
		{
			get { return TimerOf((CMeditationScreen)ScreensOf(MainGame)[TScreenType.Meditation]); }
		}

		/// <summary>
		/// How often the console shows this text.
		/// </summary>
		public int CountPrinted(string text)
		{
			return Printed.Split(text).Length - 1;
		}

		/// <summary>
		/// The texts on the screen.
		/// </summary>
		public IEnumerable<string> Texts
		{
			get { return DrawablesOf(Globals.DrawManager).OfType<CTextSprite>().Where(text => text.Visible).Select(text => text.Text); }
		}

		/// <summary>
		/// Whether an image with this texture is on the screen.
		/// </summary>
		public bool Shows(TTexture texture)
		{
			return DrawablesOf(Globals.DrawManager).OfType<CSprite>().Any(sprite => sprite.Visible && sprite.Texture == texture);
		}

		/// <summary>
		/// What the app printed on the console so far.
		/// </summary>
		public string Printed
		{
			get { return Output.ToString(); }
		}

		/// <summary>
		/// Lets the given time pass in one update of the main game.
		/// </summary>
		public void Step(double milliseconds = 16)
		{
			MainGame.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
		}

		/// <summary>
		/// Taps a navigation bar button and lets the fade between the screens end.
		/// </summary>
		public void Navigate(TScreenType screen)
		{
			switch (screen)
			{
				case TScreenType.Meditation: Tap(NavigationConstants.MeditationPosition.X + 90, 990); break;
				case TScreenType.JournalLog: Tap(NavigationConstants.JournalPosition.X + 90, 990); break;
				case TScreenType.Settings: Tap(NavigationConstants.SettingsPosition.X + 90, 990); break;
				case TScreenType.Help: Tap(NavigationConstants.HelpPosition.X + 30, 990); break;
			}
			Step(300);
			Step(300);
			Step(300);
		}

		/// <summary>
		/// A tap at a layout position, then one update.
		/// </summary>
		public void Tap(Vector2 position)
		{
			Tap(position.X, position.Y);
		}

		public void Tap(float x, float y)
		{
			Globals.TouchManager.Pressed(1, new Vector2(x, y));
			Globals.TouchManager.Released(1, new Vector2(x, y));
			Step();
		}

		/// <summary>
		/// Answers the open dialog as a person does on the console, then one update.
		/// </summary>
		public void Answer(string line)
		{
			DeviceConsole.Answer(line);
			Step();
		}

		public void Dispose()
		{
			UnloadContent(Game);
			Game.Dispose();
			// The disposed game shut OpenAL down but left its state Initialized: the next game
			// starts it again.
			FieldInfo soundSystemState = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
			soundSystemState.SetValue(null, Enum.ToObject(soundSystemState.FieldType, 0));
			Console.SetOut(ConsoleOut);
			while (DeviceConsole.TopDialog != null)
			{
				DeviceConsole.TopDialog.Dismiss();
			}
		}
	}
}
