using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// An event that is invoked each time the timer's value changes.
    /// </summary>
    /// <param name="caller">the meditation timer that caused event to be invoked.</param>
    /// <param name="meditationTime">the total meditation time.</param>
    internal delegate void TimerEvent(CMeditationTimer caller,
        TimeSpan meditationTime);
}
