/*
 * Plays one MP3 from the app's packaged assets through an Android MediaPlayer, exposed as an
 * ITone. The asset path is built once from the TLongSound name. Each Play creates a fresh player
 * that Stop releases, and the looping flag is kept on this object so it carries over to the next
 * player.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniTablet;

namespace SolviZa.ZucchiniAndroid
{
    class CAndroidMp3Sound : ITone
    {
        readonly TLongSound Mp3Sound;
        readonly string FilePath;

        MediaPlayer MediaPlayer;
        bool Looping;

        public CAndroidMp3Sound(TLongSound mp3Sound_)
        {
            Mp3Sound = mp3Sound_;

            // For example, a value named A_B becomes "Content/Tablet/Sounds/A/B.mp3".
            FilePath = Mp3Sound.ToString();
            FilePath = FilePath.Replace('_', '/');
            FilePath = FilePath + ".mp3";
            FilePath = "Content/Tablet/Sounds/" + FilePath;
        }

        public void Dispose()
        {
            Stop();
        }

        public bool IsPlaying()
        {
            return MediaPlayer != null && MediaPlayer.IsPlaying;
        }

        public void Play()
        {
            if (IsPlaying())
                return;
            // A player that finished on its own is released before the new one replaces it.
            Stop();

            // Packaged assets live inside the app package, so the player is given the descriptor
            // with its offset and length; the descriptor is closed once the source is set.
            Android.Content.Res.AssetFileDescriptor fd = Game.Activity.Assets.OpenFd(FilePath);
            MediaPlayer = new MediaPlayer();
            MediaPlayer.SetAudioStreamType(Android.Media.Stream.Music);
            MediaPlayer.SetDataSource(fd.FileDescriptor, fd.StartOffset, fd.Length);
            fd.Close();
            MediaPlayer.Looping = Looping;
            // Prepare blocks until the player can start.
            MediaPlayer.Prepare();
            MediaPlayer.Start();
        }

        public void Stop()
        {
            if (MediaPlayer == null)
                return;

            MediaPlayer.Stop();
            Utilities.SafeDispose(ref MediaPlayer);
        }

        public void Update(GameTime gameTime)
        {
        }

        public void SetLooping(bool looping_)
        {
            Looping = looping_;
            // A stopped or finished player has been released or will be replaced, so the flag only
            // takes effect immediately on a playing one.
            if (IsPlaying())
                MediaPlayer.Looping = Looping;
        }

        public bool CompareTone(TToneGroup toneGroup, int count)
        {
            TLongSound toneFile = SoundConstants.GetToneFileEnum(toneGroup, count);
            return Mp3Sound == toneFile;
        }
    }
}
