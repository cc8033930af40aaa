/*
 * Adds overloads that build a PlotData from a time and a value, optionally with four alarm flags.
 * They append it through the base Add, so collection change notifications still fire, and return
 * the new item.
 */
using System;
using System.Collections.ObjectModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	public class PlotDataCollection : ObservableCollection<PlotData>
	{
		#region Methods

		public PlotData Add(DateTime time, Double data)
		{
			var item = new PlotData(time, data);
			base.Add(item);

			return item;
		}

		public PlotData Add(DateTime time, Double data, Boolean alarm1, Boolean alarm2, Boolean alarm3, Boolean alarm4)
		{
			var item = new PlotData(time, data, alarm1, alarm2, alarm3, alarm4);
			base.Add(item);

			return item;
		}

		#endregion
	}
}
