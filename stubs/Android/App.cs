// Stand-in for Android.App (Activity, its attribute, AlertDialog and Dialog): no Android runtime
// runs here, so intents are printed and dialogs are answered on the console (DeviceConsole).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}
	//---------------------------------------------------------------------------------------------
	public class Activity : Context
	{
		/// <summary>
		/// The app's manifest, which the build copies beside the app.
		/// </summary>
		private static readonly XDocument Manifest =
			XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

		public Window Window { get; }
		public AssetManager Assets { get; } = new AssetManager();
		public PackageManager PackageManager { get; }

		public string PackageName
		{
			get { return (string)Manifest.Root.Attribute("package"); }
		}

		public Activity()
		{
			Window = new Window(this);
			PackageManager = new PackageManager(Manifest);
		}

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }

		// The lifecycle calls that Android itself makes (the host calls them).
		public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); }
		public void PerformResume() { OnResume(); }
		public void PerformPause() { OnPause(); }

		/// <summary>
		/// No other app exists here: the intent is shown on the console.
		/// </summary>
		public void StartActivity(Intent intent)
		{
			DeviceConsole.Print("Intent: " + intent);
		}
	}
	//---------------------------------------------------------------------------------------------
	/// <summary>
	/// A dialog shown on the console: its title, message, edit box text and buttons.
	/// </summary>
	public class Dialog
	{
		public Window Window { get; }
		public string Title { get; protected set; }
		public string Message { get; protected set; }
		public bool IsShowing { get; private set; }
		protected readonly List<View> Views = new List<View>();

		public Dialog(Context context, int themeResId)
		{
			Window = new Window(context);
		}

		public EditText EditBox
		{
			get { return Views.OfType<EditText>().FirstOrDefault(); }
		}

		public IEnumerable<Button> Buttons
		{
			get { return Views.OfType<Button>(); }
		}

		/// <summary>
		/// Makes the views of the kinds the layout names, with its ids and texts.
		/// </summary>
		public void SetContentView(int layoutResId)
		{
			const string AndroidNs = "{http://schemas.android.com/apk/res/android}";
			string name = ResourceName("Layout", layoutResId);
			XDocument layout = XDocument.Load(
				Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".axml"));
			foreach (XElement element in layout.Descendants())
			{
				Type kind = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName);
				if (kind == null)
				{
					continue;
				}
				var view = (View)Activator.CreateInstance(kind, Window.Context);
				string id = (string)element.Attribute(AndroidNs + "id");
				if (id != null)
				{
					view.Id = ResourceValue("Id", id.Substring(id.IndexOf('/') + 1));
				}
				if (view is TextView textView)
				{
					textView.Text = (string)element.Attribute(AndroidNs + "text") ?? "";
				}
				AddView(view);
			}
		}

		protected void AddView(View view)
		{
			view.Dialog = this;
			Views.Add(view);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Views.First(view => view.Id == id);
		}

		public void Show()
		{
			IsShowing = true;
			DeviceConsole.Show(this);
			DeviceConsole.Print("--- " + (Title ?? "Dialog") + " ---");
			if (!string.IsNullOrEmpty(Message))
			{
				DeviceConsole.Print(Message);
			}
			if (EditBox != null)
			{
				DeviceConsole.Print("Text: " + EditBox.Text);
			}
			DeviceConsole.Print("Buttons: " + string.Join(" ", Buttons.Select(button => "[" + button.Text + "]")));
		}

		public void Dismiss()
		{
			IsShowing = false;
			DeviceConsole.Close(this);
		}

		/// <summary>
		/// A line that is a button's label presses it; any other line becomes the edit box's text.
		/// </summary>
		internal void Answer(string line)
		{
			Button button = Buttons.FirstOrDefault(b => b.Text == line);
			if (button != null)
			{
				button.PerformClick();
				return;
			}
			if (EditBox == null)
			{
				DeviceConsole.Print("(no such button)");
				return;
			}
			EditBox.Text = line.Replace("\\n", "\n");
		}

		/// <summary>
		/// The app's generated Resource class (Resource.Layout, Resource.Id), as aapt makes it.
		/// </summary>
		private static Type ResourceClass(string kind)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.Select(assembly => assembly.GetTypes().FirstOrDefault(type =>
					type.Name == kind && type.DeclaringType != null && type.DeclaringType.Name == "Resource"
					&& type.DeclaringType.Namespace != "Android"))
				.First(type => type != null);
		}

		private static string ResourceName(string kind, int value)
		{
			return ResourceClass(kind).GetFields(BindingFlags.Public | BindingFlags.Static)
				.First(field => (int)field.GetValue(null) == value).Name;
		}

		private static int ResourceValue(string kind, string name)
		{
			return (int)ResourceClass(kind).GetField(name).GetValue(null);
		}
	}
	//---------------------------------------------------------------------------------------------
	public class AlertDialog : Dialog
	{
		private AlertDialog(Context context) : base(context, 0) { }

		public class Builder : IDisposable
		{
			private readonly AlertDialog Dialog;

			public Builder(Context context)
			{
				Dialog = new AlertDialog(context);
			}

			public Builder SetTitle(string title) { Dialog.Title = title; return this; }
			public Builder SetMessage(string message) { Dialog.Message = message; return this; }
			// No back key or outside tap reaches a console dialog, so it can't be canceled anyway.
			public Builder SetCancelable(bool cancelable) { return this; }
			public Builder SetView(View view) { Dialog.AddView(view); return this; }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(text, handler, -1);
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(text, handler, -2);
			}

			/// <summary>
			/// An alert's button runs its handler, then the alert closes.
			/// </summary>
			private Builder AddButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
			{
				var button = new Button(Dialog.Window.Context);
				button.Text = text;
				button.Click += (sender, e) =>
				{
					handler(Dialog, new DialogClickEventArgs(which));
					Dialog.Dismiss();
				};
				Dialog.AddView(button);
				return this;
			}

			public AlertDialog Show()
			{
				Dialog.Show();
				return Dialog;
			}

			public void Dispose() { }
		}
	}
}
