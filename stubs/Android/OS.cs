// Stand-in for Android.OS.Bundle, Android.Net.Uri and Java.IO.FileDescriptor.
namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Net
{
	public class Uri
	{
		private readonly string Text;

		private Uri(string text)
		{
			Text = text;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public override string ToString()
		{
			return Text;
		}
	}
}

namespace Java.IO
{
	/// <summary>
	/// Here a descriptor names the open file by its path.
	/// </summary>
	public class FileDescriptor
	{
		internal string Path { get; }

		internal FileDescriptor(string path)
		{
			Path = path;
		}
	}
}
