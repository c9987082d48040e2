/*
 * Android entry activity. On create it builds the platform and the cross-platform game, shows the
 * game's window and runs the game. It forwards pause and resume to the shared resume manager once
 * Globals is initialized.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniAndroid
{
	/// <summary>
	/// Listing these configuration changes makes Android hand them to the running activity instead
	/// of recreating it, and SingleInstance keeps a single instance.
	/// </summary>
	[Activity(MainLauncher = true,
	   Icon = "@drawable/icon",
	   Theme = "@style/Theme.Splash",
	   AlwaysRetainTaskState = true,
	   LaunchMode = LaunchMode.SingleInstance,			//Make this the only instance of the app
	   ScreenOrientation = ScreenOrientation.Portrait,
	   ConfigurationChanges = 
		   (ConfigChanges.Orientation 
		   | ConfigChanges.Keyboard 
		   | ConfigChanges.KeyboardHidden)
   )]
	internal class CAndroidActivity : AndroidGameActivity
	{
		//---------------------------------------------------------------------------------------------
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//Make this the singleton activity
			Game.Activity = this;

			//Create the platform
			CAndroidPlatform platform = new CAndroidPlatform();

			//Create the game
			var game = new ZucchiniTablet.CXnaGame(platform);

			//Show
			SetContentView(game.Window);

			//Give the view to any classes that need it
			platform.SetWindow(game.Window);

			//Go!
			game.Run();
		}
		//---------------------------------------------------------------------------------------------
		protected override void OnResume()
		{
			base.OnResume();

			// Pause and resume can arrive while Globals is not initialized; without this check the
			// ResumeManager getter would throw.
			if (ZucchiniTablet.Globals.Initialized)
			{
				ZucchiniTablet.Globals.ResumeManager.InvokeResume();
			}
		}
		//---------------------------------------------------------------------------------------------
		protected override void OnPause()
		{
			base.OnPause();

			if (ZucchiniTablet.Globals.Initialized)
			{
				ZucchiniTablet.Globals.ResumeManager.InvokeSuspend();
			}
		}
	}
}
