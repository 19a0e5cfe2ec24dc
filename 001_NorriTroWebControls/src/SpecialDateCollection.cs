/*
 * Holds SpecialDate items and carries them through ASP.NET view state. After TrackViewState, items
 * added or inserted are tracked as well. Insert and Remove switch the collection to saving every
 * item as a plain ArrayList. Otherwise only items whose own saved state is non-null are written,
 * as a Pair of an index list and a state list. LoadViewState tells the two formats apart by type,
 * then either rebuilds the whole list or updates items at the saved positions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Xml.Serialization;

namespace NorriTro.WebControls
{
    [XmlInclude(typeof(SpecialDate))]
    [Description("A collection of SpecialDate objects")]
    public class SpecialDateCollection : CollectionBase, IStateManager
    {
        /// <summary>
        /// Set by TrackViewState and never cleared here. It decides whether Add and Insert start
        /// tracking their new item.
        /// </summary>
        bool isTrackingViewState;
        /// <summary>
        /// Set by Insert, Remove and a full load, and nothing in this class clears it. Once set,
        /// every later save writes the whole list.
        /// </summary>
        private bool saveAll;

        [Description("Creates a new SpecialDateCollection instance. Holds a collection of SpecialDate objects.")]
        public SpecialDateCollection()
        {

        }

        [Description("Gets or sets the SpecialDate at the specified index.")]
        public SpecialDate this[int index]
        {
            get { return (SpecialDate)List[index]; }
            set { List[index] = value; }
        }

        [Description("Gets a SpecialDateCollection that match the supplied date.")]
        public SpecialDateCollection GetByDate(DateTime date)
        {
            SpecialDateCollection sds = new SpecialDateCollection();
            foreach (SpecialDate sd in List)
            {
                // Exact DateTime equality, so the time of day counts too. Contains(DateTime)
                // ignores it.
                if (sd.Date == date)
                {
                    sds.Add(sd);
                }
            }

            return sds;
        }

        [Description("Adds the SpecialDate item to the collection.")]
        public int Add(SpecialDate item)
        {
            List.Add(item);
            // While tracking, the new item is marked dirty, so the next partial save includes it
            // at its index. On load that index is past Count, and the item is rebuilt by
            // LoadObjectFromViewState.
            if (isTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
                item.SetDirty();
            }
            // Returns the new item's position, which is the last index because List.Add appends.
            return List.Count - 1;
        }

        [Description("Adds a new empty SpecialDate object to the collection.")]
        public int Add(DateTime date)
        {
            return this.Add(new SpecialDate(date));
        }

        [Description("Inserts the SpecialDate object at the specified index.")]
        public void Insert(int index, SpecialDate item)
        {
            List.Insert(index, item);
            if (isTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
                // Inserting shifts the positions of later items, so index-based partial state
                // would point at the wrong items. A full save is used instead.
                saveAll = true;
            }
        }

        [Description("Removes the SpecialDate object from the SpecialDateCollection.")]
        public void Remove(SpecialDate item)
        {
            List.Remove(item);
            if (isTrackingViewState)
            {
                // Removal shifts positions just as Insert does, so it also forces a full save.
                saveAll = true;
            }
        }

        [Description("Determines if the SpecialDate object is contained in the SpecialDateCollection.")]
        public bool Contains(SpecialDate item) { return List.Contains(item); }

        [Description("Determines if the System.DateTime object is contained in the SpecialDateCollection.")]
        public bool Contains(DateTime dateTime)
        {
            foreach (SpecialDate specialDate in List)
            {
                // Compares the short date strings, so two values on the same day match whatever
                // their times. Both sides use the same culture format.
                if (specialDate.Date.ToShortDateString() == dateTime.ToShortDateString())
                {
                    return true;
                }
            }

            return false;
        }

        [Description("Index of the SpecialDate object in the collection.")]
        public int IndexOf(SpecialDate item) { return List.IndexOf(item); }

        [Description("Copys the collection to another collection.")]
        public void CopyTo(SpecialDate[] array, int index) { List.CopyTo(array, index); }

        /// <summary>
        /// Tells the collection and its items to track view state changes
        /// </summary>
        public void TrackViewState()
        {
            isTrackingViewState = true;
            foreach (SpecialDate item in List)
            {
                ((IStateManager)item).TrackViewState();
            }
        }

        [Description("Gets a value indicating whether [is tracking view state].")]
        public bool IsTrackingViewState
        {
            get { return isTrackingViewState; }
        }

        [Description("This member overrides Control.SaveViewState.")]
        public object SaveViewState()
        {
            if (saveAll)
            {//saving all, just dump to an ArrayList
                ArrayList itemState = new ArrayList();
                for (int i = 0; i < Count; i++)
                {
                    SpecialDate item = (SpecialDate)List[i];
                    item.SetDirty();
                    itemState.Add(((IStateManager)item).SaveViewState());
                }
                // An empty collection saves null, and LoadViewState then leaves the list as it is.
                if (itemState.Count > 0)
                    return itemState;
                else
                    return null;
            }
            else //only save dirty items
            {
                ArrayList indexes = new ArrayList();
                ArrayList itemStates = new ArrayList();
                for (int i = 0; i < Count; i++)
                {
                    SpecialDate item = (SpecialDate)List[i];
                    object itemState = ((IStateManager)item).SaveViewState();
                    if (itemState != null)
                    {
                        itemStates.Add(itemState);
                        indexes.Add(i);
                    }
                }

                // Example: three items where only the one at index 2 returns state saves Pair([2],
                // [state]).
                if (indexes.Count > 0)
                    return new Pair(indexes, itemStates);
                else
                    return null;
            }
        }

        [Description("Loads the state of the view.")]
        public void LoadViewState(object state)
        {
            // A null state changes nothing, not even clearing the list.
            if (state == null)
                return;
            else if (state is ArrayList)
            {//loading all
                ArrayList itemState = (ArrayList)state;
                // Keeps full mode, so the list saved next time matches the list rebuilt here.
                saveAll = true;
                List.Clear();
                for (int i = 0; i < itemState.Count; i++)
                {
                    // Each saved entry must be a Pair, the state shape LoadObjectFromViewState
                    // expects.
                    LoadObjectFromViewState((Pair)itemState[i]);
                }
            }
            else //loading partial list of dirty items
            {
                Pair indexesAndState = (Pair)state;
                ArrayList indexes = (ArrayList)indexesAndState.First;
                ArrayList itemStates = (ArrayList)indexesAndState.Second;
                
                for (int i = 0; i < indexes.Count; i++)
                {
                    int index = (int)indexes[i];
                    // Indexes below Count update the existing item. Others append a new item at
                    // the end. Example: with Count 2, index 2 lands at position 2, but index 4
                    // would also land at position 2.
                    if (index < this.Count)
                        ((IStateManager)this.List[index]).LoadViewState(itemStates[i]);
                    else
                        LoadObjectFromViewState((Pair)itemStates[i]);
                }
            }
        }

        private void LoadObjectFromViewState(Pair state)
        {
            SpecialDate sd = new SpecialDate();
            // Adding before loading lets Add start tracking and mark the new item dirty while view
            // state is tracked, so its loaded values count as changes.
            Add(sd);
            ((IStateManager)sd).LoadViewState(state);
        }
    }
}
