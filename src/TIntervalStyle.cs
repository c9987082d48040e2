using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Interval style determines whether tones are sounded on a timer
    /// or on a random timer between two events.
    /// </summary>
    internal enum TIntervalStyle
    {
        /// <summary>
        /// Tones are sounded on a constant interval.
        /// </summary>
        Timed = 0,

        /// <summary>
        /// Tones are sounded randomly between two events.
        /// </summary>
        Random
    }
}
