/*
 * Groups a graph's cursors: two fixed cursors, A in blue and B in green, plus a custom collection,
 * enumerated in that order. Property changes from A, B and the custom collection are re-raised as
 * one PropertyChanged, and collection changes pass through, so the graph can listen in one place.
 * A and B define a time range: GetStatus compares their times, the start and end methods pick the
 * earlier and the later cursor, and GetPlotDatas returns per-series data between them or around
 * whichever one is set. The file also holds an observable list of axis scales that relays each
 * scale's PropertyChanged.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Linq;
    using NorroRio.Extensions;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Cursors : IEnumerable<Cursor> {
        internal const string CursorNameA = "CursorA";
        internal const string CursorNameB = "CursorB";

        internal readonly TrendGraph Parent;

        /// <summary>
        /// Searches A, B and the custom cursors by name. SingleOrDefault returns null when nothing
        /// matches and throws when two cursors share the name.
        /// </summary>
        public Cursor this[string name] {
            get {
                return this.SingleOrDefault(r => r.Name == name);
            }
        }

        /// <summary>
        /// Content visibility makes the designer serialize the cursor's properties rather than
        /// replace the object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Cursor CursorA { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Cursor CursorB { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CursorCollection Custom { get; private set; }

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, e);
            }
        }

        internal event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            if (this.CollectionChanged != null) {
                this.CollectionChanged(this, e);
            }
        }

        public Cursors(TrendGraph parent) {
            this.Parent = parent;

            this.CursorA = new Cursor(parent, Cursors.CursorNameA, Color.Blue);
            this.CursorB = new Cursor(parent, Cursors.CursorNameB, Color.Green);

            this.Custom = new CursorCollection(this);

            // The incoming args are not forwarded; every change is re-raised with new args.
            this.CursorA.PropertyChanged += (sender, e) => {
                this.OnPropertyChanged(new PropertyChangedEventArgs(false));
            };
            this.CursorB.PropertyChanged += (sender, e) => {
                this.OnPropertyChanged(new PropertyChangedEventArgs(false));
            };
            this.Custom.PropertyChanged += (sender, e) => {
                this.OnPropertyChanged(new PropertyChangedEventArgs(false));
            };
            this.Custom.CollectionChanged += (sender, e) => {
                this.OnCollectionChanged(e);
            };
        }

        /// <summary>
        /// With both times set, equal times give SameTime, A earlier gives Normalized and A later
        /// gives Reversed. With one time set the result is CursorA or CursorB, and with neither it
        /// is None.
        /// </summary>
        public CursorStatus GetStatus() {
            if (this.CursorA.Time != null && this.CursorB.Time != null) {
                var result = DateTime.Compare(this.CursorA.Time.Value, this.CursorB.Time.Value);
                if (result == 0) return CursorStatus.SameTime;
                else if (result < 0) return CursorStatus.Normalized;
                else return CursorStatus.Reversed;
            }
            else {
                if (this.CursorA.Time != null) return CursorStatus.CursorA;
                else if (this.CursorB.Time != null) return CursorStatus.CursorB;
                return CursorStatus.None;
            }
        }

        /// <summary>
        /// Start is the earlier cursor, and A wins when the times are equal. With only one time
        /// set, start and end are that same cursor. Returns null only for None.
        /// </summary>
        public Cursor GetStartCursor() {            
            switch(this.GetStatus()) {
                case CursorStatus.CursorA:
                case CursorStatus.SameTime:
                case CursorStatus.Normalized:
                    return this.CursorA;
                case CursorStatus.CursorB: 
                case CursorStatus.Reversed:
                    return this.CursorB;
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetStartCursor, but equal times give B, so SameTime still yields two distinct
        /// cursors.
        /// </summary>
        public Cursor GetEndCursor() {
            switch (this.GetStatus()) {
                case CursorStatus.CursorA:
                case CursorStatus.Reversed:
                    return this.CursorA;
                case CursorStatus.CursorB:
                case CursorStatus.SameTime:
                case CursorStatus.Normalized:
                    return this.CursorB;
            }
            return null;
        }

        public IDictionary<Series, IEnumerable<PlotData>> GetPlotDatas() {
            return this.GetPlotDatas(false);
        }

        /// <summary>
        /// With two distinct cursors, each bound snaps to the time of the nearest point in the
        /// first dictionary entry's series, or falls back to the cursor's own Time when there is no
        /// series or no nearby point. Every series then gets its points between the bounds,
        /// reversed only when canReverse is set and A lies after B. For example, A at 10:00:04 and
        /// B at 10:00:01, with nearest points 10:00:05 and 10:00:00, give the range 10:00:00 to
        /// 10:00:05.
        /// </summary>
        public IDictionary<Series, IEnumerable<PlotData>> GetPlotDatas(bool canReverse) {
            var start = this.GetStartCursor();
            var end = this.GetEndCursor();

            if (start != null && end != null && start != end) {
                var startPlotDatas = start.GetPlotData();
                var startTime = startPlotDatas.Count == 0 
                    ? start.Time.Value 
                    : startPlotDatas.First().Value != null
                    ? startPlotDatas.First().Value.Time 
                    : start.Time.Value;
                var endPlotDatas = end.GetPlotData();
                var endTime = endPlotDatas.Count == 0
                    ?end.Time.Value
                    : endPlotDatas.First().Value != null
                    ? endPlotDatas.First().Value.Time
                    : end.Time.Value;

                Func<PlotData, bool> predicate = plotData => plotData.Time.IsRanged(startTime, endTime);
                Func<IEnumerable<PlotData>, IEnumerable<PlotData>> asReverse =
                    plotDatas => !canReverse || this.GetStatus() != CursorStatus.Reversed
                    ? plotDatas : plotDatas.Reverse();
                return this.Parent.Series.ToDictionary(r => r,
                    r => asReverse(r.PlotData.Where(plotData => predicate(plotData))));
            }
            // When only one cursor is set, start equals end, so the window around that cursor is
            // returned instead of a range.
            if (start != null) {
                return start.GetPlotDatas();
            }
            if (end != null) {
                return end.GetPlotDatas();
            }
            // With no cursor set, every series maps to an empty sequence.
            return this.Parent.Series.ToDictionary(r => r, r => Enumerable.Empty<PlotData>());
        }

        /// <summary>
        /// Draw order is A, then B, then the custom cursors, so later cursors paint over earlier
        /// ones where they overlap.
        /// </summary>
        internal void Draw(Graphics g, int offset) {
            this.CursorA.Draw(g, offset);
            this.CursorB.Draw(g, offset);
            this.Custom.Draw(g, offset);
        }

        private IEnumerable<Cursor> GetCursors() {
            yield return this.CursorA;
            yield return this.CursorB;
            foreach (var cursor in this.Custom) {
                yield return cursor;
            }
        }

        #region IEnumerable<Cursor> メンバー

        public IEnumerator<Cursor> GetEnumerator() {
            return GetCursors().GetEnumerator();
        }

        #endregion

        #region IEnumerable メンバー

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Observable list of axis scales. Inserting sets a scale's Collection back-reference and
    /// subscribes to its PropertyChanged, and removing undoes both, so scale changes bubble up
    /// through this collection.
    /// </summary>
    public class AxisScaleCollection : System.Collections.ObjectModel.ObservableCollection<AxisScale> {
        internal readonly TrendGraph Parent;

        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, e);
            }
        }

        public AxisScaleCollection(TrendGraph parent) {
            this.Parent = parent;
        }

        internal void Draw(Graphics g) {
            foreach(var scale in this) {
                scale.Draw(g);
            }
        }

        protected override void InsertItem(int index, AxisScale item) {
            base.InsertItem(index, item);

            item.Collection = this;
            item.PropertyChanged += AxisScale_PropertyChanged;
        }

        protected override void RemoveItem(int index) {
            // The item is read before the base removal, because the index no longer refers to it
            // afterwards.
            var item = this[index];
            if (item != null) {
                item.Collection = null;
                item.PropertyChanged -= AxisScale_PropertyChanged;
            }

            base.RemoveItem(index);
        }

        private void AxisScale_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.OnPropertyChanged(e);
        }
    }
}
