using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Helper class to handle touching behavior on things like buttons. Screens do this automatically for their buttons too.
    /// </summary>
    internal class CTouchEventArea : IDisposable
    {
        /// <summary>
        /// Holds the ids of touches that began inside the area, so multi-touch presses are tracked
        /// separately.
        /// </summary>
        private List<int> TouchingIds = new List<int>();
        private readonly Rectangle Bounds;
        private bool _Enabled = true;

        /// <summary>
        /// The event will no longer be Fired if set to false. This will automatically call all MovedOut events if the area is currently being touched.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                if(!_Enabled)
                {
                    // MovedOut fires once per active touch, not once per area.
                    foreach(int touchId in TouchingIds)
                    {
                        if(MovedOut != null)
                        {
                            MovedOut(this);
                        }
                    }
                    // Cleared after the loop; clearing inside the foreach would throw for
                    // modifying the collection while iterating it.
                    TouchingIds.Clear();
                }
            }
        }

        /// <summary>
        /// Event called when the area is first touched
        /// </summary>
        public BasicEvent Pressed;

        /// <summary>
        /// Event called when the area first touched, then touch is moved outside of its bounds. If the touch enters its bounds again, the event will fire again independently.
        /// Pressed can then fire, then MovedOut, then Clicked - or some subset of those, depending on how the finger moves.
        /// </summary>
        public BasicEvent MovedOut;

        /// <summary>
        /// Event called when the area was touched, and is still within its bounds when the touch is released.
        /// </summary>
        public BasicEvent Clicked;

        /// <summary>
        /// Create a rectangular touch event area with the specified bounds. If the area is touched, all the events above with then fire when appropriate.
        /// </summary>
        /// <param name="bounds_">Rectangular area in which touches on the screen will fire events.</param>
        public CTouchEventArea(Rectangle bounds_)
        {
            Bounds = bounds_;

            // The global TouchManager holds a reference to this area until Dispose, so an
            // undisposed area keeps receiving touches.
            Globals.TouchManager.Pressed += TouchEvent_Pressed;
            Globals.TouchManager.Moved += TouchEvent_Moved;
            Globals.TouchManager.Released += TouchEvent_Released;
        }

        /// <summary>
        /// Unhook all events
        /// </summary>
        public void Dispose()
        {

            Globals.TouchManager.Pressed -= TouchEvent_Pressed;
            Globals.TouchManager.Moved -= TouchEvent_Moved;
            Globals.TouchManager.Released -= TouchEvent_Released;
        }

        void TouchEvent_Pressed(int touchId, Vector2 position)
        {
            if(!Enabled)
            {
                return;
            }

            if(CheckCollision(position))
            {
                // The id is recorded before Pressed fires, so a handler that disables the area
                // clears this touch too.
                TouchingIds.Add(touchId);
                if(Pressed != null)
                {
                    Pressed(this);
                }
            }
        }

        void TouchEvent_Moved(int touchId, Vector2 position)
        {
            // Moves and releases are ignored unless the touch started inside, so dragging in from
            // outside never clicks.
            if(!TouchingIds.Contains(touchId))
            {
                return;
            }

            if(!CheckCollision(position))
            {
                if(MovedOut != null)
                {
                    MovedOut(this);
                }
                TouchingIds.Remove(touchId);
            }
        }

        void TouchEvent_Released(int touchId, Vector2 position)
        {
            // Release does not recheck bounds, because a touch that left the area was already
            // removed in Moved.
            if(TouchingIds.Contains(touchId))
            {
                if(Clicked != null)
                {
                    Clicked(this);
                }
                TouchingIds.Remove(touchId);
            }
        }

        private bool CheckCollision(Vector2 position)
        {
            // A 1x1 rectangle stands in for the point; fractional coordinates are truncated toward
            // zero.
            Rectangle pointRect = new Rectangle((int)position.X, (int)position.Y, 1, 1);
            return Bounds.Intersects(pointRect);
        }
    } // class
} // namespace
