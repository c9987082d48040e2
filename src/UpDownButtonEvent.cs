using System.Linq;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Event fires after user releases finger from either up or down controls,
    /// before the actual change to the value occurs.  This allows the game to
    /// intervene and not have the pending update processed if it does not favor
    /// a given change.
    /// </summary>
    /// <param name="caller">the up down button that is changing.</param>
    /// <param name="oldIndex">the former value that up down button is currently
    /// set to.</param>
    /// <param name="newIndex">the new value the up down button is changing to.</param>
    internal delegate void UpDownButtonChangingEvent(CUpDownButton caller,
        int oldIndex, ref int newIndex);
}
