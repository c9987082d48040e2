/*
 * Declares the host services the tablet app calls: it creates sound effects, music and tones,
 * sends email, opens a browser, shows dialogs, controls system timeout and reports the store
 * address and version.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SolviZa.ZucchiniCore;
namespace SolviZa.ZucchiniTablet
{
    public interface IPlatform
    {
        ISound CreateSoundEffect(TSoundEffect soundEffect);
        ISound CreateMusic(TMusic music);
        /// <summary>
        /// The group and count passed here are the same pair that ITone.CompareTone later matches
        /// against.
        /// </summary>
        ITone CreateTone(TToneGroup toneGroup, int count);
        void SendEmail(string subject, string body, string recipient);
        void OpenWebBrowser(string url);
        string GetStoreUrl();
        ZucchiniCore.CDialogBase ShowSimpleDialog(string title, string message,
            TDialogStyle style);
        ZucchiniCore.ITextDialog ShowTextDialog(string title, string message,
            string defaultText);
        ZucchiniCore.ITextDialog ShowFullScreenTextDialog(string text);
        bool AllowSystemTimeout { get; set; }
        string GetVersion();
    }
}
