// Stands in for the Android host: it does what Android itself does for the app. It finds the
// activity marked [Activity(MainLauncher = true)], creates it and calls its lifecycle, and lets
// the console be the rest of the device.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Microsoft.Xna.Framework;

namespace AndroidHost
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Assembly app = Assembly.Load("ZucchiniTablet");
			Type launcher = app.GetTypes().Single(type =>
				type.GetCustomAttribute<ActivityAttribute>() is ActivityAttribute activity && activity.MainLauncher);
			var activity = (Activity)Activator.CreateInstance(launcher, true);

			AndroidGameActivity.ContentViewShown += Device.Attach;
			DeviceConsole.Commands["!back"] = Device.PressBack;
			DeviceConsole.Commands["!pause"] = activity.PerformPause;
			DeviceConsole.Commands["!resume"] = activity.PerformResume;
			DeviceConsole.Print("Device: a click is a tap; Escape or !back is Back; !pause / !resume; " +
				"answer a dialog with a button's label or new text.");
			DeviceConsole.StartReader();

			// On desktop MonoGame the game runs inside OnCreate until it exits.
			activity.PerformCreate(null);
		}
	}
}
