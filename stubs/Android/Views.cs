// Stand-in for Android.Views, Android.Widget, Android.Text and Android.Resource.Style: the views
// the app's dialogs use, held in memory and shown on the console by their dialog.
using System;
using Android.Content;

namespace Android.Views
{
	[Flags]
	public enum SoftInput
	{
		StateVisible = 0x4
	}

	public class View : IDisposable
	{
		public Context Context { get; }
		public int Id { get; set; }
		// The dialog that holds this view, if any
		internal Android.App.Dialog Dialog { get; set; }

		public View(Context context)
		{
			Context = context;
		}

		public void Dispose() { }
	}

	public class Window
	{
		public Context Context { get; }

		public Window(Context context)
		{
			Context = context;
		}

		// There is no soft keyboard: the console is the keyboard.
		public void SetSoftInputMode(SoftInput mode) { }
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		TextFlagNoSuggestions = 0x80000
	}
}

namespace Android.Widget
{
	using Android.Text;
	using Android.Views;

	public class TextView : View
	{
		public enum BufferType
		{
			Normal,
			Spannable,
			Editable
		}

		private volatile string _Text = "";
		public string Text
		{
			get { return _Text; }
			set
			{
				_Text = value;
				// The console shows an edit box's new text while its dialog is up.
				if (this is EditText && Dialog != null && Dialog.IsShowing)
				{
					Android.App.DeviceConsole.Print("Text: " + value);
				}
			}
		}

		public TextView(Context context) : base(context) { }

		public void SetText(string text, BufferType type)
		{
			Text = text;
		}

		// The console takes any text.
		public void SetRawInputType(InputTypes type) { }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }

		// The console replaces the whole text, so there is no cursor to place.
		public void SetSelection(int index) { }
	}

	public class Button : TextView
	{
		public event EventHandler Click;

		public Button(Context context) : base(context) { }

		internal void PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Style
		{
			public const int ThemeNoTitleBarFullScreen = 16973841;
		}
	}
}
