/*
 * Holds pages keyed by id and shows only the page at ActiveId, and only while the navigator itself
 * is visible. Changing ActiveId or calling SetVisible reapplies visibility to every page. Add does
 * not, so a new page keeps its own visibility until the next refresh. The navigator is itself
 * INavigable, so one can be nested inside another. Dispose hands all pages to
 * Utilities.DisposeDictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
    class CUiNavigator<TId, TNavigable> : INavigable, IEnumerable<TNavigable> where TNavigable : INavigable
    {
        TId _ActiveId;
        public TId ActiveId
        {
            get
            {
                return _ActiveId;
            }
            set
            {
                // Setting the id that is already active does nothing, not even a visibility
                // refresh.
                if (ActiveId.Equals(value))
                {
                    return; // no change
                }

                _ActiveId = value;
                RefreshVisible();
            }
        }

        public TNavigable ActiveNavigable
        {
            get
            {
                // Dictionary lookup, which throws KeyNotFoundException if no page was added under
                // ActiveId.
                return Navigables[ActiveId];
            }
        }

        public TNavigable this[TId id]
        {
            get
            {
                return Navigables[id];
            }
        }

        Dictionary<TId, TNavigable> Navigables = new Dictionary<TId, TNavigable>();
        bool Visible = true;

        public CUiNavigator(TId firstId)
        {
            // The first id does not need a page yet, but ActiveNavigable throws until one is
            // added.
            _ActiveId = firstId;
        }

        public void Dispose()
        {
            Utilities.DisposeDictionary(Navigables);
        }

        public void Add(TId id, TNavigable navigable)
        {
            // A duplicate id throws ArgumentException from Dictionary.Add.
            Navigables.Add(id, navigable);
        }

        public void SetVisible(bool visible)
        {
            if (Visible == visible)
            {
                return;
            }

            Visible = visible;
            RefreshVisible();
        }

        public void RefreshVisible()
        {
            foreach (KeyValuePair<TId, TNavigable> pair in Navigables)
            {
                // Example: with pages A and B, ActiveId B and the navigator hidden, both pages get
                // SetVisible(false). Showing the navigator again makes only B visible.
                if (pair.Key.Equals(ActiveId))
                {
                    pair.Value.SetVisible(Visible);
                }
                else
                {
                    pair.Value.SetVisible(false);
                }
            }
        }

        public IEnumerator<TNavigable> GetEnumerator()
        {
            return Navigables.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
