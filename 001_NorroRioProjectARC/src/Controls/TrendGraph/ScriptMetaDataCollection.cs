/*
 * Holds the script metadata items drawn on a TrendGraph and keeps each one linked to the
 * collection. Insert and replace set the item's Collection back-reference and subscribe to its
 * PropertyChanged. Remove, replace and clear undo both steps for the outgoing items. Any item
 * change, and any real Visible change, is raised again as the collection's internal
 * PropertyChanged, so one subscription covers every item.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ScriptMetaDataCollection : ObservableCollection<ScriptMetaData>
	{
		internal readonly TrendGraph Parent;

		public ScriptMetaDataCollection(TrendGraph parent)
			: base()
		{
			this.Parent = parent;
		}
		/// <summary>
		/// Draws the items in list order with the same offset. Visible is not consulted here.
		/// </summary>
		internal void Draw(Graphics g, int offsetSecconds)
		{
			foreach (var i in this)
				i.Draw(g, offsetSecconds);
		}

		protected override void InsertItem(int index, ScriptMetaData item)
		{
			base.InsertItem(index, item);

			item.Collection = this;
			item.PropertyChanged += MetaData_PropertyChanged;
		}
		protected override void RemoveItem(int index)
		{
			// Detaches the item before the base removal, while it can still be reached by index,
			// so the removed item no longer forwards change events.
			var metaData = this[index];
			if (metaData != null)
			{
				metaData.Collection = null;
				metaData.PropertyChanged -= MetaData_PropertyChanged;
			}

			base.RemoveItem(index);
		}
		protected override void SetItem(int index, ScriptMetaData item)
		{
			// The outgoing item is detached before it is replaced, and the incoming one is
			// attached after. Setting the same item again is handled, because it is detached and
			// then attached once more.
			var metaData = this[index];
			if (metaData != null)
			{
				metaData.Collection = null;
				metaData.PropertyChanged -= MetaData_PropertyChanged;
			}

			base.SetItem(index, item);

			item.Collection = this;
			item.PropertyChanged += MetaData_PropertyChanged;
		}
		protected override void ClearItems()
		{
			// Detaching has to happen before base.ClearItems, because afterwards the items can no
			// longer be enumerated.
			foreach (var metaData in this)
			{
				if (metaData != null)
				{
					metaData.Collection = null;
					metaData.PropertyChanged -= MetaData_PropertyChanged;
				}
			}

			base.ClearItems();
		}

		private void MetaData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(false));
		}


		#region Visible

		private Boolean _visible = DefaultVisible;
		private const Boolean DefaultVisible = true;
		[DefaultValue(DefaultVisible)]
		public Boolean Visible
		{
			get { return this._visible; }
			set
			{
				// Setting the current value again raises nothing, so listeners hear only real
				// changes.
				if (this._visible != value)
				{
					this._visible = value;
					this.OnVisibleChanged(EventArgs.Empty);
				}
			}
		}
		public event EventHandler VisibleChanged;
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (this.VisibleChanged != null)
				this.VisibleChanged(this, e);

			this.OnPropertyChanged(new PropertyChangedEventArgs(false));
		}
		#endregion
		#region PropertyChanged
		internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}
		#endregion
	}
}
