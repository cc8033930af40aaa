/*
 * Prints a TrendGraph over several pages, each covering one PrintInfo.SpanOfPage slice of the time
 * range between PrintInfo's start and end times. OnBeginPrint backs up the graph's settings
 * through PrintInfo, detaches the graph from its parent and switches its time axis to span mode.
 * Each OnPrintPage sizes the graph to the printable area, points the axis at the next slice, draws
 * title, graph and page counter, then advances the slice. OnEndPrint re-adds the graph to its
 * parent and restores the saved settings. PrintInfo must be set before printing, because the
 * one-argument constructor leaves it null.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	/// <summary>
	/// TrendGraph印刷を行うクラスです。
	/// </summary>
	public class TrendPrintDocument : PrintDocument
	{
		/// <summary>
		/// Remembers the graph's parent between OnBeginPrint and OnEndPrint so the graph can be
		/// re-added after printing.
		/// </summary>
		private System.Windows.Forms.Control _parent;
		private readonly TrendGraph _trendGraph;

		/// <summary>
		/// These feed the "current / total" page counter and are reset to 0 when printing ends.
		/// </summary>
		private int _currentPage = 0;
		private int _pageCount = 0;

		/// <summary>
		/// 印刷時のパラメータを指定または返します。
		/// </summary>
		public PrintInfo PrintInfo { get; set; }

		/// <summary>
		/// TrendPrintDocumentクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="trendGraph">印刷を行うTrendGraph</param>
		public TrendPrintDocument(TrendGraph trendGraph)
			: this(trendGraph, null)
		{

		}

		/// <summary>
		/// TrendPrintDocumentクラスの新しいインスタンスを指定した印刷パラメータを使用して初期化します。
		/// </summary>
		/// <param name="trendGraph">印刷を行うTrendGraph</param>
		/// <param name="printInfo">印刷のパラメータ</param>
		public TrendPrintDocument(TrendGraph trendGraph, PrintInfo printInfo)
		{
			this._trendGraph = trendGraph;
			this.PrintInfo = printInfo;
		}

		/// <summary>
		/// 印刷する出力数量を取得します。
		/// </summary>
		/// <returns>出力するページ数</returns>
		public int GetPages()
		{
			TimeSpan ts = this.PrintInfo.GetEndTime(_trendGraph) - this.PrintInfo.GetStartTime(_trendGraph);
			// The page count rounds up, so a 2.5-hour range with a 1-hour span gives Ceiling(2.5)
			// = 3 pages.
			return (int)Math.Ceiling(ts.TotalSeconds / this.PrintInfo.SpanOfPage.TotalSeconds);
		}
		
		/// <summary>
		/// _currentStart moves forward by one span per page; _endTime decides when the last page
		/// has been printed.
		/// </summary>
		private DateTime _currentStart = DateTime.MinValue;
		private DateTime _endTime = DateTime.MinValue;
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);

			_currentPage = 1;
			_pageCount = this.GetPages();

			_currentStart = this.PrintInfo.GetStartTime(_trendGraph);
			_endTime = this.PrintInfo.GetEndTime(_trendGraph);

			_trendGraph.SuspendLayout();

			this.PrintInfo.Backup(_trendGraph);
			_parent = _trendGraph.Parent;
			// The graph stays out of its parent while its size and axis are changed for each page,
			// and is added back in OnEndPrint.
			_parent.Controls.Remove(_trendGraph);

			_trendGraph.AxisTime.AxisType = AxisTimeType.TimeSpan;
			_trendGraph.AxisTime.Display = TimeSpan.Zero;
			_trendGraph.AxisTime.MajorInterval = PrintInfo.MajorInterval;

			_trendGraph.ScrollPosition = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);

			Rectangle printBounds = this.DefaultPageSettings.GetPrintBounds();
			GraphicsContainer graphicsContainer = e.Graphics.BeginContainer();

			try
			{

				// After clipping and translating, every coordinate below is relative to the
				// top-left of the printable area.
				e.Graphics.SetClip(printBounds);
				e.Graphics.TranslateTransform(printBounds.X, printBounds.Y);

				// ページのタイトルを印字
				SizeF titleSize = SizeF.Empty;
				using (StringFormat stringFormat = new StringFormat())
				{

					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Near;

					int titleStartX = printBounds.Width / 2;
					int titleStartY = 5;

					e.Graphics.DrawString(PrintInfo.Title, PrintInfo.Font, Brushes.Black, titleStartX, titleStartY, stringFormat);
					titleSize = e.Graphics.MeasureString(PrintInfo.Title, PrintInfo.Font, printBounds.Width, stringFormat);

				}

				// ページのインデックスを印字
				SizeF indexSize = SizeF.Empty;
				using (StringFormat stringFormat = new StringFormat())
				{

					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Far;

					string indexString = string.Format("{0} / {1}", _currentPage, _pageCount);

					int indexX = printBounds.Width / 2;
					int indexY = printBounds.Height;
					e.Graphics.DrawString(indexString, this.PrintInfo.Font, Brushes.Black, indexX, indexY, stringFormat);
					indexSize = e.Graphics.MeasureString(indexString, PrintInfo.Font, printBounds.Width, stringFormat);
				}

				// 印字グラフの準備
				{

					_trendGraph.Width = printBounds.Width - 10;
					// The graph height leaves room for the title, the page counter and 30 units of
					// spacing; with a height of 1000, a title 20 high and a counter 15 high, it
					// becomes 1000 - (20 + 20 + 10 + 15) = 935.
					_trendGraph.Height = printBounds.Height - ((int)titleSize.Height + 20 + 10 + (int)indexSize.Height);
					_trendGraph.LayoutTrend(printBounds);
				}

				DateTime offsetStart = _currentStart;
				DateTime offsetEnd = offsetStart + this.PrintInfo.SpanOfPage;

				// Start-Endの指定
				_trendGraph.AxisTime.StartTime = offsetStart;
				_trendGraph.AxisTime.EndTime = offsetEnd;

				// 必要としているデータの描画準備
				_trendGraph.ApplyBufferUpdate();

				GraphicsContainer trendContainer = e.Graphics.BeginContainer();
				try
				{

					// Shifts the graph 5 units right, half of the 10 taken from its width, and
					// places it 20 units below the title.
					e.Graphics.TranslateTransform(5, titleSize.Height + 20);
					_trendGraph.Draw(e.Graphics);

				}
				finally
				{
					e.Graphics.EndContainer(trendContainer);
				}

				// With a 3-hour range and a 1-hour span, the pages end at 1h, 2h and 3h; the third
				// ends at _endTime, so it is the last page.
				e.HasMorePages = offsetEnd < _endTime;
				this._currentPage++;
				_currentStart = offsetEnd;

			}
			finally
			{
				e.Graphics.EndContainer(graphicsContainer);
			}
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);

			_currentPage = 0;
			_pageCount = 0;

			if (_parent != null)
			{
				_parent.Controls.Add(_trendGraph);
				_parent = null;
			}

			// Resume runs both before and after LayoutTrend, so the restored settings are what
			// remain once layout has run.
			this.PrintInfo.Resume(_trendGraph);

			_trendGraph.LayoutTrend();

			this.PrintInfo.Resume(_trendGraph);
			_trendGraph.ResumeLayout();
		}


	}
}
