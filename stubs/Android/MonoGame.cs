// Stand-in for the Android-only part of MonoGame (AndroidGameActivity, AndroidGameWindow and the
// static Game.Activity), on the real desktop MonoGame types.
using System;
using Android.App;
using Android.Views;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Activity
	{
		/// <summary>
		/// Raised when the game's window is shown; the host attaches the device's touch screen and
		/// keys to it.
		/// </summary>
		public static event Action<GameWindow> ContentViewShown;

		public void SetContentView(GameWindow window)
		{
			ContentViewShown?.Invoke(window);
		}
	}
	//---------------------------------------------------------------------------------------------
	/// <summary>
	/// An Android view over the game's window.
	/// </summary>
	public class AndroidGameWindow : View
	{
		public GameWindow GameWindow { get; }

		private bool _KeepScreenOn;
		public bool KeepScreenOn
		{
			get { return _KeepScreenOn; }
			set
			{
				if (_KeepScreenOn != value)
				{
					Console.WriteLine(value ? "Screen: kept on" : "Screen: may time out");
				}
				_KeepScreenOn = value;
			}
		}

		public AndroidGameWindow(GameWindow gameWindow) : base(Game.Activity)
		{
			GameWindow = gameWindow;
		}

		public static implicit operator AndroidGameWindow(GameWindow gameWindow)
		{
			return new AndroidGameWindow(gameWindow);
		}
	}
	//---------------------------------------------------------------------------------------------
	public static class AndroidGameExtensions
	{
		private static AndroidGameActivity CurrentActivity;

		extension(Game)
		{
			/// <summary>
			/// The activity that runs the game.
			/// </summary>
			public static AndroidGameActivity Activity
			{
				get { return CurrentActivity; }
				set { CurrentActivity = value; }
			}
		}
	}
}
