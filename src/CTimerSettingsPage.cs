/*
 * Settings page for the timer chosen by PageIndex. It adds an interval control, a journal alert
 * selector and start, interval and end tone controls to the base page. The constructor places
 * labels and controls at fixed offsets from basePosition, then loads them from the stored
 * settings. RefreshFromSettings and SaveToSettings copy values both ways between the controls and
 * Globals.SettingsFile.GetTimerSettings(PageIndex), each calling the base version first. The two
 * Check methods only compare the controls with the stored values, and hiding the page stops any
 * tone that is playing.
 */
using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    class CTimerSettingsPage : CTimerSettingsPageBase
    {
        CTextSprite IntervalsText;
        CTextSprite JournalAlertsText;
        CTextSprite StartToneText;
        CTextSprite IntervalToneText;
        CTextSprite EndToneText;

        CIntervalControl IntervalControl;

        CUpDownButton JournalAlertsButton;

        CToneControl StartTone;
        CToneControl IntervalTone;
        CToneControl EndTone;

        public CTimerSettingsPage(int pageIndex_, Vector2 basePosition) :
            base(pageIndex_, basePosition)
        {
            Vector2 position = basePosition + TimerSettingsConstants.IntervalsTextOffset;
            IntervalsText = new CTextSprite(TFont.Large, "Intervals:", position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.JournalAlertsTextOffset;
            JournalAlertsText = new CTextSprite(TFont.Large, "Journal Alerts:", position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.StartToneTextOffset;
            StartToneText = new CTextSprite(TFont.Large, "Start Tone:", position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.IntervalToneTextOffset;
            IntervalToneText = new CTextSprite(TFont.Large, "Interval Tone:", position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.EndToneTextOffset;
            EndToneText = new CTextSprite(TFont.Large, "End Tone:", position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.IntervalButtonOffset;
            IntervalControl = new CIntervalControl(position, MeditationTime, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.JournalAlertsButtonOffset;
            // The selected index is cast straight to TJournalAlertStyle when loading, saving and
            // comparing, so the order of JournalAlertValues must match the enum. Passing true
            // makes stepping past either end wrap.
            JournalAlertsButton = new CUpDownButton(TUpDownButtonStyle.Wide, TimerSettingsConstants.JournalAlertValues,
                true, position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.StartToneButtonOffset;
            StartTone = new CToneControl(position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.IntervalToneButtonOffset;
            IntervalTone = new CToneControl(position, (int)TTimerSettingsZLayer.Base);

            position = basePosition + TimerSettingsConstants.EndToneButtonOffset;
            EndTone = new CToneControl(position, (int)TTimerSettingsZLayer.Base);

            // Called last, once every control exists, so the page starts with the stored values.
            RefreshFromSettings();
        }

        public override void Dispose()
        {
            base.Dispose();

            Utilities.SafeDispose(ref IntervalsText);
            Utilities.SafeDispose(ref JournalAlertsText);
            Utilities.SafeDispose(ref StartToneText);
            Utilities.SafeDispose(ref IntervalToneText);
            Utilities.SafeDispose(ref EndToneText);

            Utilities.SafeDispose(ref IntervalControl);

            Utilities.SafeDispose(ref JournalAlertsButton);

            Utilities.SafeDispose(ref StartTone);
            Utilities.SafeDispose(ref IntervalTone);
            Utilities.SafeDispose(ref EndTone);
        }

        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);

            IntervalsText.Visible = visible;
            JournalAlertsText.Visible = visible;
            StartToneText.Visible = visible;
            IntervalToneText.Visible = visible;
            EndToneText.Visible = visible;

            IntervalControl.Visible = visible;

            JournalAlertsButton.Visible = visible;

            StartTone.Visible = visible;
            IntervalTone.Visible = visible;
            EndTone.Visible = visible;

            if (!visible)
                Globals.SoundManager.StopTone();
        }

        public override void RefreshFromSettings()
        {
            // If this runs before the constructor has created the controls, it returns without
            // doing anything, including the base refresh.
            if (IntervalControl == null)
                return;

            base.RefreshFromSettings();

            CTimerSettingsFileData timerSettings = Globals.SettingsFile.GetTimerSettings(PageIndex);

            IntervalControl.Style = timerSettings.IntervalStyle;
            IntervalControl.TimedIntervalMinutes = timerSettings.TimedIntervalMinutes;
            IntervalControl.RandomIntervalCount = timerSettings.RandomIntervalCount;

            // The reverse of the cast in SaveToSettings and CheckSettingsChanged.
            JournalAlertsButton.SelectedIndex = (int)timerSettings.JournalAlertStyle;

            RefreshToneFromSettings(StartTone, timerSettings.StartTone);
            RefreshToneFromSettings(IntervalTone, timerSettings.IntervalTone);
            RefreshToneFromSettings(EndTone, timerSettings.EndTone);
        }

        void RefreshToneFromSettings(CToneControl control, CToneSettingsFileData settings)
        {
            // Copies the tone group and repeat count; SaveToneSettings copies the same two fields
            // the other way.
            control.ToneGroup = settings.ToneGroup;
            control.Count = settings.Count;
        }

        public override void SaveToSettings()
        {
            base.SaveToSettings();

            // Changes the stored object returned for PageIndex in place; writing the file is not
            // done here.
            CTimerSettingsFileData timerSettings = Globals.SettingsFile.GetTimerSettings(PageIndex);
            timerSettings.IntervalStyle = IntervalControl.Style;
            timerSettings.JournalAlertStyle = (TJournalAlertStyle)JournalAlertsButton.SelectedIndex;
            timerSettings.TimedIntervalMinutes = IntervalControl.TimedIntervalMinutes;
            timerSettings.RandomIntervalCount = IntervalControl.RandomIntervalCount;

            SaveToneSettings(timerSettings.StartTone, StartTone);
            SaveToneSettings(timerSettings.IntervalTone, IntervalTone);
            SaveToneSettings(timerSettings.EndTone, EndTone);
        }

        void SaveToneSettings(CToneSettingsFileData settings, CToneControl control)
        {
            settings.ToneGroup = control.ToneGroup;
            settings.Count = control.Count;
        }

        #region CheckSettingsChanged
        public override bool CheckSettingsChanged()
        {
            CTimerSettingsFileData timerSettings = Globals.SettingsFile.GetTimerSettings(PageIndex);

            // Covers the journal alert and the three tones on top of the base check. The interval
            // fields are compared only in CheckEssentialSettingsChanged, and || stops at the first
            // difference found.
            return base.CheckSettingsChanged() ||
                timerSettings.JournalAlertStyle != (TJournalAlertStyle)JournalAlertsButton.SelectedIndex ||
                CheckToneSettingsChanged(timerSettings.StartTone, StartTone) ||
                CheckToneSettingsChanged(timerSettings.IntervalTone, IntervalTone) ||
                CheckToneSettingsChanged(timerSettings.EndTone, EndTone);
        }

        public override bool CheckEssentialSettingsChanged()
        {
            CTimerSettingsFileData timerSettings = Globals.SettingsFile.GetTimerSettings(PageIndex);

            // Interval style, minutes and random count are the fields this page treats as
            // essential.
            return base.CheckEssentialSettingsChanged() ||
                timerSettings.IntervalStyle != IntervalControl.Style ||
                timerSettings.TimedIntervalMinutes != IntervalControl.TimedIntervalMinutes ||
                !(timerSettings.RandomIntervalCount == IntervalControl.RandomIntervalCount);
        }

        bool CheckToneSettingsChanged(CToneSettingsFileData settings, CToneControl control)
        {
            return settings.ToneGroup != control.ToneGroup ||
                !(settings.Count == control.Count);
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            // Only the tone controls need per-frame updates, and base.Update is not called.
            StartTone.Update(gameTime);
            IntervalTone.Update(gameTime);
            EndTone.Update(gameTime);
        }
    }
}
