/*
 * Keeps an ordered list of StepInfo items behind the ICollection interface and raises
 * CollectionChanged after each Add, Insert, Clear and removal, once the list has already changed.
 * Lookups, CopyTo and enumeration go straight to the list and raise nothing. Removing by item
 * finds its index and calls Remove(int), so both removal paths raise the event once.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace NorroRio.ProjectARC.Controls.ProgramGraph
{
    public class StepInfoCollection : ICollection<StepInfo>
    {
        private List<StepInfo> _steps;

        public StepInfo this[int index]
        {
            get
            {
                return _steps[index];
            }
        }

        /// <summary>
        /// Hands out the backing list itself, so callers see later edits, and an enumeration throws
        /// if the collection changes during it.
        /// </summary>
        public IEnumerable<StepInfo> List
        {
            get
            {
                return _steps;
            }
        }

        public event EventHandler CollectionChanged;

        /// <summary>
        /// Copying the delegate first keeps an unsubscribe between the null test and the call from
        /// causing a null invocation.
        /// </summary>
        public void OnCollectionChanged(EventArgs e)
        {
            var handler = CollectionChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        public StepInfoCollection() : this(new List<StepInfo>()) { }

        public StepInfoCollection(IEnumerable<StepInfo> steps)
        {
            // The input sequence is copied, so the collection does not follow later changes to it.
            // A null sequence throws from the List constructor.
            _steps = new List<StepInfo>(steps);
        }

        #region ICollection<StepInfo>
        public int Count
        {
            get
            {
                return _steps.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Add(StepInfo item)
        {
            _steps.Add(item);

            OnCollectionChanged(new EventArgs());
        }

        public void Clear()
        {
            _steps.Clear();

            OnCollectionChanged(new EventArgs());
        }

        public bool Contains(StepInfo item)
        {
            return _steps.Contains(item);
        }

        public void CopyTo(StepInfo[] array, int arrayIndex)
        {
            _steps.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// An item not in the list returns false without raising CollectionChanged.
        /// </summary>
        public bool Remove(StepInfo item)
        {
            var hasDeleted = false;

            var index = _steps.IndexOf(item);

            if (0 <= index)
            {
                hasDeleted = Remove(index);
            }

            return hasDeleted;
        }

        /// <summary>
        /// インデックスを指定して削除。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>削除結果 (true: 削除、false: 削除できない)</returns>
        public bool Remove(int index)
        {
            // An invalid index throws from RemoveAt before the event is raised. Otherwise the
            // count falls by one, so any call that returns gives true.
            var oldCount = _steps.Count;

            _steps.RemoveAt(index);

            OnCollectionChanged(new EventArgs());

            return _steps.Count == oldCount - 1;
        }

        public int IndexOf(StepInfo item)
        {
            return _steps.IndexOf(item);
        }

        public IEnumerator<StepInfo> GetEnumerator()
        {
            return _steps.GetEnumerator();
        }
        #endregion

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _steps.GetEnumerator();
        }

        /// <summary>
        /// The arguments are item then index, the reverse of List.Insert. An index equal to Count
        /// appends.
        /// </summary>
        public void Insert(StepInfo item, int index)
        {
            _steps.Insert(index, item);

            OnCollectionChanged(new EventArgs());
        }
    }
}
