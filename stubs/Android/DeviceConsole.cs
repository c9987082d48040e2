// Stand-in for the Android device's screen for dialogs: no Android runtime runs here, so the
// console shows the dialogs the app opens and a person answers them by typing.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
	/// <summary>
	/// The console side of the device. One reader thread plays Android's UI thread: each line it
	/// reads goes through Answer, as do the host's commands and the tests' answers.
	/// </summary>
	public static class DeviceConsole
	{
		/// <summary>
		/// Commands of the host (e.g. "!back"), run when their line is typed.
		/// </summary>
		public static readonly Dictionary<string, Action> Commands = new Dictionary<string, Action>();

		private static readonly List<Dialog> ShownDialogs = new List<Dialog>();

		public static void Print(string line)
		{
			Console.WriteLine(line);
		}

		/// <summary>
		/// Starts the one reader of the console, on its own thread.
		/// </summary>
		public static void StartReader()
		{
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					Answer(line);
				}
			});
			reader.IsBackground = true;
			reader.Name = "Android UI";
			reader.Start();
		}

		/// <summary>
		/// One typed line: a host command, a shown button's label (pressed), or else the new text
		/// of the edit box ("\n" stands for a new line).
		/// </summary>
		public static void Answer(string line)
		{
			Action command;
			if (Commands.TryGetValue(line.Trim(), out command))
			{
				command();
				return;
			}

			Dialog dialog = TopDialog;
			if (dialog == null)
			{
				Print("(no dialog is open)");
				return;
			}
			dialog.Answer(line);
		}

		/// <summary>
		/// The dialog shown last and still open, or null.
		/// </summary>
		public static Dialog TopDialog
		{
			get
			{
				lock (ShownDialogs)
				{
					return ShownDialogs.Count == 0 ? null : ShownDialogs[ShownDialogs.Count - 1];
				}
			}
		}

		internal static void Show(Dialog dialog)
		{
			lock (ShownDialogs)
			{
				ShownDialogs.Add(dialog);
			}
		}

		internal static void Close(Dialog dialog)
		{
			lock (ShownDialogs)
			{
				ShownDialogs.Remove(dialog);
			}
		}
	}
}
