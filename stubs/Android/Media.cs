// Stand-in for Android.Media.MediaPlayer: decodes the MP3 with NLayer and plays it through
// MonoGame's SoundEffect; there is no speaker here, so it also says on the console what it plays.
using System;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using NLayer;

namespace Android.Media
{
	public enum Stream
	{
		Music = 3
	}

	public class MediaPlayer : IDisposable
	{
		private string Path;
		private long Offset;
		private long Length;
		private SoundEffect Sound;
		private SoundEffectInstance Instance;

		private bool _Looping;
		public bool Looping
		{
			get { return _Looping; }
			set
			{
				_Looping = value;
				if (Instance != null)
				{
					Instance.IsLooped = value;
				}
			}
		}

		public bool IsPlaying
		{
			get { return Instance != null && Instance.State == SoundState.Playing; }
		}

		// Every stream plays through the one output here.
		public void SetAudioStreamType(Stream streamType) { }

		public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
		{
			Path = fd.Path;
			Offset = offset;
			Length = length;
		}

		/// <summary>
		/// Decodes the whole file into 16-bit samples.
		/// </summary>
		public void Prepare()
		{
			byte[] data = new byte[Length];
			using (FileStream file = File.OpenRead(Path))
			{
				file.Position = Offset;
				file.ReadExactly(data);
			}

			using (var mpeg = new MpegFile(new MemoryStream(data)))
			{
				var pcm = new MemoryStream();
				float[] samples = new float[4096];
				int count;
				while ((count = mpeg.ReadSamples(samples, 0, samples.Length)) > 0)
				{
					for (int i = 0; i < count; i++)
					{
						short sample = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
						pcm.WriteByte((byte)sample);
						pcm.WriteByte((byte)(sample >> 8));
					}
				}
				Sound = new SoundEffect(pcm.ToArray(), mpeg.SampleRate,
					mpeg.Channels == 1 ? AudioChannels.Mono : AudioChannels.Stereo);
			}
		}

		public void Start()
		{
			Instance = Sound.CreateInstance();
			Instance.IsLooped = Looping;
			Instance.Play();
			Console.WriteLine("MediaPlayer: start " + Name + (Looping ? " (looping)" : ""));
		}

		public void Stop()
		{
			Instance.Stop();
			Console.WriteLine("MediaPlayer: stop " + Name);
		}

		public void Dispose()
		{
			Instance?.Dispose();
			Sound?.Dispose();
			Instance = null;
			Sound = null;
		}

		private string Name
		{
			get { return System.IO.Path.GetRelativePath(AppContext.BaseDirectory, Path); }
		}
	}
}
