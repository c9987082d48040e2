using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Event that is invoked when a tracked touchable region is touched.
    /// </summary>
    /// <param name="touchId">touch identifier where user processed for tracking.</param>
    /// <param name="position">point where user touched most recently.</param>
    internal delegate void TouchEvent(int touchId,
        Vector2 position);
}
