// Stand-in for Android.Content (Context, Intent, DialogClickEventArgs), Android.Content.PM and
// Android.Content.Res: the members the app calls, over this machine's files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public class Context { }
	//---------------------------------------------------------------------------------------------
	public class DialogClickEventArgs : EventArgs
	{
		public int Which { get; }

		public DialogClickEventArgs(int which)
		{
			Which = which;
		}
	}
	//---------------------------------------------------------------------------------------------
	public class Intent
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";

		public string Action { get; }
		public Android.Net.Uri Data { get; }
		public string Type { get; private set; }
		private readonly List<KeyValuePair<string, object>> Extras = new List<KeyValuePair<string, object>>();

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		/// <summary>
		/// Each call appends, so putting the same name twice keeps both entries, unlike Android's
		/// Intent, which replaces the earlier value.
		/// </summary>
		public Intent PutExtra(string name, string value)
		{
			Extras.Add(new KeyValuePair<string, object>(name, value));
			return this;
		}

		public Intent PutExtra(string name, string[] value)
		{
			Extras.Add(new KeyValuePair<string, object>(name, value));
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public override string ToString()
		{
			string text = "action=" + Action;
			if (Data != null)
			{
				text += " data=" + Data;
			}
			if (Type != null)
			{
				text += " type=" + Type;
			}
			foreach (var extra in Extras)
			{
				string value = extra.Value is string[] values ? "[" + string.Join(", ", values) + "]" : (string)extra.Value;
				text += " " + extra.Key + "=" + value;
			}
			return text;
		}
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1
	}

	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 0x10,
		KeyboardHidden = 0x20,
		Orientation = 0x80
	}

	[Flags]
	public enum PackageInfoFlags
	{
		None = 0
	}

	public class PackageInfo
	{
		public string VersionName { get; internal set; }
	}

	/// <summary>
	/// Knows the one package installed here: the app, from its manifest.
	/// </summary>
	public class PackageManager
	{
		private readonly XDocument Manifest;

		internal PackageManager(XDocument manifest)
		{
			Manifest = manifest;
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			if (packageName != (string)Manifest.Root.Attribute("package"))
			{
				// A missing package throws a plain Exception in this stub, unlike Android, which
				// throws PackageManager.NameNotFoundException.
				throw new Exception("Package not found: " + packageName);
			}
			XNamespace android = "http://schemas.android.com/apk/res/android";
			return new PackageInfo { VersionName = (string)Manifest.Root.Attribute(android + "versionName") };
		}
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// The app's assets are the files under its output folder.
	/// </summary>
	public class AssetManager
	{
		public AssetFileDescriptor OpenFd(string fileName)
		{
			string path = Path.Combine(AppContext.BaseDirectory, fileName);
			// The offset is always 0 and the length is the whole file's, since each asset is a
			// file of its own here rather than a region inside the APK.
			return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, new FileInfo(path).Length);
		}
	}

	public class AssetFileDescriptor
	{
		public Java.IO.FileDescriptor FileDescriptor { get; }
		public long StartOffset { get; }
		public long Length { get; }

		internal AssetFileDescriptor(Java.IO.FileDescriptor fileDescriptor, long startOffset, long length)
		{
			FileDescriptor = fileDescriptor;
			StartOffset = startOffset;
			Length = length;
		}

		// The descriptor here holds only a path, so there is no handle to give back.
		public void Close() { }
	}
}
