using Android.Content;
using Android.Net;
using SolviZa.ZucchiniCore;
using SolviZa.ZucchiniTablet;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;


namespace SolviZa.ZucchiniAndroid
{
    public class CAndroidPlatform : IPlatform
    {
        private AndroidGameWindow Window;

        /// <summary>
        /// Gets/sets whether the system is allowed to timeout, locking the screen. True = the screen will timeout as normal. False = the screen will not timeout.
        /// </summary>
        public bool AllowSystemTimeout
        {
            // Throws if SetWindow has not been called yet, since Window is null until then.
            get { return !Window.KeepScreenOn; }
            set { Window.KeepScreenOn = !value; }
        }

        /// <summary>
        /// Return a sound effect which implements this platform's ISound interface
        /// </summary>
        /// <param name="soundEffect">Which sound effect to create</param>
        /// <returns></returns>
        public ISound CreateSoundEffect (TSoundEffect soundEffect)
        {
            TWavSound wav = SoundConstants.GetSoundEffectFileEnum(soundEffect);
            // Throws if the wav sound was not loaded into WavSoundContent before this call.
            SoundEffect xnaSoundEffect = Globals.WavSoundContent[wav];
            return new CAndroidWavSound(wav, xnaSoundEffect);
        }

        /// <summary>
        /// Return a music sound which implements this platform's ISound interface
        /// </summary>
        /// <param name="music">Which sound to create</param>
        /// <returns></returns>
        public ISound CreateMusic(TMusic music)
        {
            TLongSound file = SoundConstants.GetMusicFileEnum(music);
            return new CAndroidMp3Sound(file);
        }

        /// <summary>
        /// Return a tone which implements this platform's ITone interface. Tones are essentially meditation tones and should be mostly silent for at least the first second.
        /// </summary>
        /// <param name="count">How many tones (bowl strikes) to play</param>
        /// <returns></returns>
        public ITone CreateTone(TToneGroup toneGroup, int count)
        {
            TLongSound file = SoundConstants.GetToneFileEnum(toneGroup, count);
            return new CAndroidMp3Sound(file);
        }

        /// <summary>
        /// Sends an email with the given subject to the system email app
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="recipient">Recipient of the email</param>
        public void SendEmail(string subject, string body, string recipient)
        {
            // This MIME type limits the chooser to email apps rather than any app that accepts
            // shared text.
            const string Type = "message/rfc822";

            Intent intent = new Intent(Intent.ActionSend);
            // ExtraEmail expects an array of addresses, even for a single recipient.
            intent.PutExtra(Intent.ExtraEmail, new string[] {recipient});
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, body);
            intent.SetType(Type);
            // Throws ActivityNotFoundException if no app can handle the intent.
            Game.Activity.StartActivity(intent);
        }  

        /// <summary>
        /// Sends the given url to the system web browser app
        /// </summary>
        /// <param name="url">fully qualified url</param>
        public void OpenWebBrowser(string url)
        {
            // The url must be fully qualified; a url without a scheme may not resolve to a
            // browser.
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            Game.Activity.StartActivity(intent);
        }

        /// <summary>
        /// Returns the Android play store url
        /// </summary>
        /// <returns></returns>
        public string GetStoreUrl()
        {
            return "https://play.google.com/store/apps/details?id=com.LorveMex.MeditationTablet";
        }

        /// <summary>
        /// Creates a dialog which displays the given text. TDialogStyle controls which buttons are visible when it is shown.
        /// </summary>
        /// <param name="message">Text to display in the dialog</param>
        /// <returns></returns>
        public CDialogBase ShowSimpleDialog(String title, String message, TDialogStyle style)
        {
            return new CSimpleDialog(title, message, style);
        }

        /// <summary>
        /// Creates a dialog which is mostly a text box - allowing the user to type in a short string.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="defaultText"></param>
        /// <returns></returns>
        public ITextDialog ShowTextDialog(String title, String message, String defaultText)
        {
            return new CTextInputDialog(title, message, defaultText);
        }

        /// <summary>
        /// Creates a screen which is mostly a text box - allowing the user to type in a long string.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public ITextDialog ShowFullScreenTextDialog(string text)
        {
            return new CFullscreenTextEdit(text);
        }

        /// <summary>
        /// Set the window so Android-only features can be used.
        /// </summary>
        /// <param name="window"></param>
        public void SetWindow(AndroidGameWindow window_)
        {
            // Must be called before AllowSystemTimeout is used.
            Window = window_;
        }

        /// <summary>
        /// Return the application version
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            // Flags value 0 requests the basic package info only, which is enough for VersionName.
            return Game.Activity.PackageManager.GetPackageInfo(Game.Activity.PackageName, 0).VersionName;
        }
    }
}
