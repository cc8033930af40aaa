/*
 * Groups one normal marker and four alarm markers for a trend graph, chooses which one applies to
 * a plotted point, and draws it. The constructor subscribes to each child marker's PropertyChanged
 * and re-raises it as this group's own PropertyChanged, so a listener on the group hears a change
 * to any of the five. GetMarker collects the alarm markers whose flags are set on the point, keeps
 * the one with the highest Priority, and falls back to Normal when no flag is set. Draw applies an
 * alpha to that marker and skips it when its Style is None. Enumeration yields Normal first, then
 * Alarm1 through Alarm4.
 */
using System;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	/// <summary>
	/// 標準マーカとアラーママーカ群
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Markers : IEnumerable<MarkerInfo>
	{
		/// <summary>
		/// 標準マーカ情報取得
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MarkerInfo Normal { get; private set; }

		/// <summary>
		/// アラーム1のマーカ情報取得
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlarmMarkerInfo Alarm1 { get; private set; }

		/// <summary>
		/// アラーム2のマーカ情報取得
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlarmMarkerInfo Alarm2 { get; private set; }

		/// <summary>
		/// アラーム3のマーカ情報取得
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlarmMarkerInfo Alarm3 { get; private set; }

		/// <summary>
		/// アラーム4のマーカ情報取得
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlarmMarkerInfo Alarm4 { get; private set; }

		/// <summary>
		/// プロパティ値変更イベント
		/// </summary>
		internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
		
		/// <summary>
		/// プロパティ値変更イベントの呼び出し
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The event is raised only when a handler is attached; with none, the change is not
			// reported anywhere.
			if (this.PropertyChanged != null) this.PropertyChanged(this, e);
		}

		/// <summary>
		/// コンストラクタ（初期値を生成）
		/// </summary>
		public Markers() : this(Color.Red) {}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="normalColor">標準マーカ色</param>
		internal Markers(Color normalColor)
		{
			// Only Normal takes the caller's color; the parameterless constructor passes Red, so
			// by default all five markers start red.
			this.Normal = new MarkerInfo(normalColor);
			// Priorities run 4 down to 1, so Alarm1 ranks highest. For example, a point with
			// Alarm2 and Alarm4 set yields priorities 3 and 1, and GetMarker picks Alarm2.
			this.Alarm1 = new AlarmMarkerInfo(Color.Red, 4);
			this.Alarm2 = new AlarmMarkerInfo(Color.Red, 3);
			this.Alarm3 = new AlarmMarkerInfo(Color.Red, 2);
			this.Alarm4 = new AlarmMarkerInfo(Color.Red, 1);

			// The child's own event arguments are dropped, and a fresh
			// PropertyChangedEventArgs(false) is forwarded instead. The marker properties have
			// private setters and are assigned only here, so these subscriptions stay attached to
			// the same objects.
			this.Normal.PropertyChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs(false));
			this.Alarm1.PropertyChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs(false));
			this.Alarm2.PropertyChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs(false));
			this.Alarm3.PropertyChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs(false));
			this.Alarm4.PropertyChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs(false));
		}

		#region マーカ判定

		/// <summary>
		/// 点の状態に応じてアラームマーカを列挙取得
		/// </summary>
		/// <param name="plotData">点</param>
		/// <returns>アラームマーカ列挙</returns>
		private IEnumerable<AlarmMarkerInfo> GetMatchedMarkers(PlotData plotData)
		{
			// Yields in flag order, not priority order; the ordering happens in GetMarker.
			if (plotData.Alarm1) yield return this.Alarm1;
			if (plotData.Alarm2) yield return this.Alarm2;
			if (plotData.Alarm3) yield return this.Alarm3;
			if (plotData.Alarm4) yield return this.Alarm4;
		}

		/// <summary>
		/// 点の状態に応じて最優先のマーカを取得
		/// </summary>
		/// <param name="plotData">点</param>
		/// <returns>マーカ</returns>
		public MarkerInfo GetMarker(PlotData plotData)
		{
			// Sorts the matched alarms by Priority in descending order, appends Normal, and takes
			// the first item. With no alarm flags set, the sequence holds only Normal, so Normal
			// is returned. When two priorities tie, OrderByDescending keeps the yield order, so
			// the lower-numbered alarm wins.
			return GetMatchedMarkers(plotData).OrderByDescending(r => r.Priority).Concat<MarkerInfo>(this.Normal).FirstOrDefault();
		}

		#endregion

		#region マーカの描画

		/// <summary>
		/// 指定された点の状態に応じたマーカを指定された点の描画
		/// </summary>
		/// <param name="g">描画するGraphicsオブジェクト</param>
		/// <param name="plotData">点</param>
		/// <param name="point">点の座標</param>
		public void Draw(Graphics g, PlotData plotData, PointF point)
		{
			// Passes an alpha of 255, which means fully opaque.
			this.Draw(g, plotData, point, 255);
		}

		/// <summary>
		/// 指定された点の状態に応じたマーカを指定された点の描画
		/// </summary>
		/// <param name="g">描画するGraphicsオブジェクト</param>
		/// <param name="plotData">点</param>
		/// <param name="point">点の座標</param>
		/// <param name="alpha">マーカ描画時のアルファ値</param>
		public void Draw(Graphics g, PlotData plotData, PointF point, int alpha)
		{
			// The marker is resolved again on every call, so a later change to a point's flags or
			// to a marker's Priority changes what gets drawn.
			MarkerInfo markPlotInfo = this.GetMarker(plotData);
			// A marker whose Style is None is treated as hidden, and nothing is drawn for the
			// point.
			if (markPlotInfo != null && markPlotInfo.Style != MarkerStyle.None)
			{
				// Draws through the marker returned by CreateOfAlpha(alpha), not through the
				// stored marker itself.
				markPlotInfo.CreateOfAlpha(alpha).Draw(g, point);
			}
		}

		#endregion

		#region IEnumerable<MarkInfo>の実装

		private IEnumerable<MarkerInfo> GetMarkers()
		{
			// Fixed order of five items: Normal, then Alarm1, Alarm2, Alarm3 and Alarm4.
			yield return this.Normal;
			yield return this.Alarm1;
			yield return this.Alarm2;
			yield return this.Alarm3;
			yield return this.Alarm4;
		}

		/// <summary>
		/// 全マーカの列挙変数を取得
		/// </summary>
		/// <returns>全マーカの列挙変数</returns>
		public IEnumerator<MarkerInfo> GetEnumerator()
		{
			return this.GetMarkers().GetEnumerator();
		}
		
		/// <summary>
		/// The non-generic enumerator delegates to the generic one, so both give the same sequence.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
