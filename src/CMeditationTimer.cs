using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
    internal class CMeditationTimer
    {
        /// <summary>
        /// The path is Stopped, then Preparation if any prep time, then Transition, then
        /// Meditation, with repeated Transition and Meditation pairs for each further sitting.
        /// </summary>
        enum TState
        {
            Stopped,
            Preparation,
            Transition,
            Meditation
        }

        private TState State;
        private bool Paused;
        private TimeSpan ActiveTime;
        private List<double> IntervalTimesMs;
        private int NextIntervalIndex;
        private int _CompletedSittingCount;

        public TimerEvent JournalAlert;

        /// <summary>
        /// True if the timer is currently actively running, false if stopped or paused
        /// </summary>
        public bool Playing
        {
            get { return State != TState.Stopped && !Paused; }
        }

        /// <summary>
        /// True if no time is playing - the timer is at 0 and nothing is going on.
        /// </summary>
        public bool Stopped
        {
            get { return State == TState.Stopped; }
        }

        /// <summary>
        /// True if the timer is the pre-meditation preparation phase.
        /// </summary>
        public bool PreparationCountdown
        {
            get { return State == TState.Preparation; }
        }

        /// <summary>
        /// Returns how many meditation sittings (not journal sittings) have been completed since the meditation was started.
        /// This has nothing to do with how many sittings are expired from the journal list, only the current meditation
        /// </summary>
        public int CompletedSittingCount
        {
            get { return _CompletedSittingCount; }
        }

        /// <summary>
        /// Returns the amount of time remaining for the current state. For example, if Playing is true and PreparationCountdown is true, this will tell you
        /// what the PreparationCountdown timer has remaining.
        /// if PreparationCountdown is false, it will tell you the remaining Meditation phase time
        /// if the countdown has been completed, it will return Zero.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                switch(State)
                {
                    case TState.Stopped:
                        TimeSpan prepTime = GetPrepTime();
                        if(prepTime != TimeSpan.Zero)
                        {
                            //if prep time is active, return it
                            return prepTime;
                        }
                        //otherwise, just return meditation, since user can still change settings and play, even if the timer is currently stopped
                        return GetMeditationTime();
                    case TState.Preparation:
                        // Settings are read live, so editing times mid-run shifts the remaining
                        // time and can make it negative.
                        return GetPrepTime() - ActiveTime;
                    case TState.Transition:
                        //we don't want the timer values to change during the transition state, so just return Meditation
                        return GetMeditationTime();
                    case TState.Meditation:
                        return GetMeditationTime() - ActiveTime;
                    default:
                        throw new Exception("Unexpected timer state: " + State.ToString());
                }
            }
        }

        public CMeditationTimer()
        {
            // Stop(false) initialises all fields; nothing is saved here because State starts as
            // Stopped.
            Stop(false);
        }

        public void Update(GameTime gameTime)
        {
            if(Paused)
            {
                //currently paused, so don't update any internal counters
                return;
            }

            switch(State)
            {
                case TState.Preparation:
                    ActiveTime += gameTime.ElapsedGameTime;
                    if(ActiveTime >= GetPrepTime())
                    {
                        StartTransition();
                    }
                    break;
                case TState.Transition:
                    ActiveTime += gameTime.ElapsedGameTime;
                    // Transition is a fixed one-second gap so the start tone begins before the
                    // next sitting's clock runs.
                    if(ActiveTime.TotalSeconds > 1)
                    {
                        StartMeditation(false);
                    }
                    break;
                case TState.Meditation:
                    ActiveTime += gameTime.ElapsedGameTime;
                    if(ActiveTime >= GetMeditationTime())
                    {
                        _CompletedSittingCount++;
                        // Reaching the configured sitting count, e.g. 3 sittings of 20 minutes,
                        // ends the session with the end tone.
                        if(CompletedSittingCount >= Globals.SettingsFile.TimerSittingCount)
                        {
                            //we're all done
                            Stop(true);
                            CToneSettingsFileData tone = GetTimerSettings().EndTone;
                            Globals.SoundManager.PlayTone(tone.ToneGroup, tone.Count);
                        }
                        else
                        {
                            StartTransition();
                        }
                    }
                    else
                    {
                        // Intervals are checked only in frames that do not end a sitting.
                        CheckForMeditationInterval();
                    }
                    break;
                case TState.Stopped:
                    //nothing happens - just wait until they press the play button
                    break;
                default:
                    throw new Exception("Unexpected timer state: " + State.ToString());
            }
        }

        public void Play()
        {
            if(State == TState.Stopped)
            {
                if(GetPrepTime() == TimeSpan.Zero)
                {
                    //we can skip the prep phase and go right into a meditation if the there's no prep time
                    StartMeditation(true);
                }
                else
                {
                    StartPreparation();
                }
            }
            else
            {
                // Resuming restarts the music for the current state; in Transition that is the
                // meditation music.
                PlayMusic();
                Paused = false;
            }
            Globals.Platform.AllowSystemTimeout = false;
        }
        
        public void Pause()
        {
            if(State == TState.Stopped)
            {
                //can't pause a stopped timer
                return;
            }
            Paused = true;
            Globals.SoundManager.StopMusic();
            Globals.Platform.AllowSystemTimeout = true;
        }

        /// <summary>
        /// Stops the timer. Call this if the meditation is completed or if the user wants to end it prematurely.
        /// </summary>
        /// <param name="allowAlert">If true the JournalAlert will be called with the current meditation values. False if it will not.</param>
        public void Stop(bool allowAlert)
        {
            if(State == TState.Meditation)
            {
                CSettingsFile settingsFile = Globals.SettingsFile;
                settingsFile.TotalSessionCount++;
                // Minutes are truncated, e.g. 19 min 59 s counts as 19, and only the current
                // sitting's time is counted.
                int minutes = (int)ActiveTime.TotalMinutes;
                settingsFile.LastSessionMinutes = minutes;
                // Saturates at int.MaxValue instead of overflowing into a negative total.
                if(int.MaxValue - settingsFile.TotalSessionMinutes < minutes)
                {
                    settingsFile.TotalSessionMinutes = int.MaxValue;
                }
                else
                {
                    settingsFile.TotalSessionMinutes += minutes;
                }
                
                settingsFile.Save();

                CTimerSettingsFileData settings = GetTimerSettings();
                if(allowAlert && settings.JournalAlertStyle != TJournalAlertStyle.Off)
                {
                    InvokeJournalAlert();
                }
            }

            ActiveTime = TimeSpan.Zero;
            State = TState.Stopped;
            // Paused is true while stopped so Play from Stopped goes through the start path.
            Paused = true;
            _CompletedSittingCount = 0;
            Globals.SoundManager.StopMusic();
            // Stops any tone, including a start or interval tone still ringing.
            Globals.SoundManager.StopTone();
            Globals.Platform.AllowSystemTimeout = true;
        }

        private void InvokeJournalAlert()
        {
            if(JournalAlert != null)
            {
                JournalAlert(this, ActiveTime);
            }
        }

        private void PlayStartTone()
        {
            CToneSettingsFileData tone = GetTimerSettings().StartTone;
            Globals.SoundManager.PlayTone(tone.ToneGroup, tone.Count);
        }

        private void StartTransition()
        {
            ActiveTime = TimeSpan.Zero;
            State = TState.Transition;
            PlayStartTone();
        }

        /// <param name="playStartTone">Don't play the tone right away, because PlayStartTone() was already called when the countdown finished up.</param>
        private void StartMeditation(bool playStartTone)
        {
            ActiveTime = TimeSpan.Zero;
            State = TState.Meditation;
            // Intervals are recalculated for each sitting, so random times differ per sitting.
            RecalculateIntervals();
            if(playStartTone)
            {
                PlayStartTone();
            }
            PlayMusic();
            Paused = false;
        }

        private void StartPreparation()
        {
            // ActiveTime is not reset here; this relies on Stop having zeroed it before.
            State = TState.Preparation;
            PlayMusic();
            Paused = false;
        }

        private void CheckForMeditationInterval()
        {
            // The index only moves forward, so each interval plays at most once and in order,
            // which needs a sorted list.
            if(NextIntervalIndex == IntervalTimesMs.Count)
            {
                return;
            }

            double intervalTime = IntervalTimesMs[NextIntervalIndex];
            if(ActiveTime.TotalMilliseconds < intervalTime)
            {
                return;
            }

            NextIntervalIndex++;
            CTimerSettingsFileData settings = GetTimerSettings();
            CToneSettingsFileData tone = settings.IntervalTone;
            Globals.SoundManager.PlayTone(tone.ToneGroup, tone.Count);

            if(settings.JournalAlertStyle == TJournalAlertStyle.EveryInterval)
            {
                InvokeJournalAlert();
            }
        }

        private CTimerSettingsFileData GetTimerSettings()
        {
            int activeIndex = Globals.SettingsFile.ActiveTimerIndex;
            return Globals.SettingsFile.GetTimerSettings(activeIndex);
        }

        private TimeSpan GetPrepTime()
        {
            CTimerSettingsFileData currentSettings = GetTimerSettings();
            // E.g. 90 preparation seconds gives 1:30.
            return new TimeSpan(0, 0, currentSettings.PreparationSeconds);
        }

        private TimeSpan GetMeditationTime()
        {
            CTimerSettingsFileData currentSettings = GetTimerSettings();
            return new TimeSpan(0, currentSettings.MeditationMinutes, 0);
        }

        private void PlayMusic()
        {
            TMusic music;
            switch(State)
            {
                case TState.Transition:
                case TState.Meditation:
                    music = Globals.SettingsFile.MeditationMusic;
                    break;
                case TState.Preparation:
                    music = Globals.SettingsFile.PrepMusic;
                    break;
                default:
                    // Stopped has no music, so calling this in Stopped throws.
                    throw new Exception("Cannot play music in timer state: " + State.ToString());
            }
            Globals.SoundManager.PlayMusic(music);
        }

        private void RecalculateIntervals()
        {
            NextIntervalIndex = 0;
            CTimerSettingsFileData settings = GetTimerSettings();
            switch(settings.IntervalStyle)
            {
                case TIntervalStyle.Timed:
                    CalculateTimedIntervals();
                    break;
                case TIntervalStyle.Random:
                    CalculateRandomIntervals();
                    break;
                default:
                    throw new Exception("Unexpected interval style: " + settings.IntervalStyle.ToString());
            }
        }
        
        private void CalculateTimedIntervals()
        {
            // Integer division, e.g. 12 minutes gives 2 chunks at 5 and 10 minutes, and under 5
            // minutes gives none; times past the sitting length never fire.
            int fiveMinuteChunks = GetTimerSettings().TimedIntervalMinutes/5;
            IntervalTimesMs = new List<double>(fiveMinuteChunks);
            int five_minutes_ms = 1000 * 60 * 5;
            for(int fiveMinuteCount = 1; fiveMinuteCount <= fiveMinuteChunks; ++fiveMinuteCount)
            {
                IntervalTimesMs.Add(five_minutes_ms * fiveMinuteCount);
            }
        }

        private void CalculateRandomIntervals()
        {
            //chunk the meditation time up using binary partition of the time - some values will be dropped to catch the expected count if not possible to do perfectly
            int resultsCount = GetTimerSettings().RandomIntervalCount;
            int totalMeditationMs = GetTimerSettings().MeditationMinutes * 60 * 1000;
            IntervalTimesMs = new List<double>(resultsCount);

            Queue<KeyValuePair<double, double>> segments = new Queue<KeyValuePair<double, double>>();//<start, end> milliseconds
            double twoMinutes = MeditationConstants.RandomIntervalMinMs;
            //we won't play any tones in the first 2 minutes or in the last minute
            double min = twoMinutes;
            // E.g. a 20-minute sitting allows tones from 120000 ms to 1140000 ms; for sittings of
            // 3 minutes or less max is at or below min.
            double max = totalMeditationMs - MeditationConstants.RandomIntervalEndMarginMs;
            double start = twoMinutes; //milliseconds at the start of the meditation when we can start playing tones
            KeyValuePair<double, double> firstSegment = new KeyValuePair<double, double>(start, max);
            Random random = new Random();
            
            segments.Enqueue(firstSegment);
            while(IntervalTimesMs.Count < resultsCount && segments.Count > 0)
            {
                //we're not done yet
                KeyValuePair<double, double> firstInQueue = segments.Dequeue();
                double innerMin = firstInQueue.Key;
                double innerMax = firstInQueue.Value;
                // Each pick splits its segment and the pieces keep a two-minute gap, so the queue
                // fills breadth-first.
                double randomValue = (random.NextDouble() * (innerMax - innerMin)) + innerMin;
                IntervalTimesMs.Add(randomValue);
                double subMax = randomValue - twoMinutes; //we need at least two minutes between each random timer event (so the bowl is actually gone and can't be heard)
                if(subMax > innerMin)
                {
                    //have two them divide up the previous binary segment the random number chopped up
                    segments.Enqueue(new KeyValuePair<double, double>(innerMin, subMax));
                }

                double subMin = randomValue + twoMinutes; //we need at least two minutes between each random timer event (so the bowl is actually gone and can't be heard)
                if(subMin < innerMax)
                {
                    segments.Enqueue(new KeyValuePair<double, double>(subMin, innerMax));
                }
            }
            
            //too many settings were selected. never try to have tones in last or first two minutes since that doesn't make any sense
            while(IntervalTimesMs.Count < resultsCount)
            {
                double randomValue = (random.NextDouble() * (max - min)) + min;
                IntervalTimesMs.Add(randomValue);
            }

            //intervals are checked in order, so they must be ascending
            IntervalTimesMs.Sort();
        }
    } // class
}
