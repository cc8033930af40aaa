/*
 * Moves a series message's focus to another series of the parent TrendGraph by rewriting the
 * series name stored in the message. IncrementScale finds the current series by name, shifts its
 * index by the increment, bounds it with RoundingRange to 0 and the last series index, and stores
 * the new series' name. OffsetScale does nothing.
 */
using System;
using System.Linq;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	/// <summary>
	/// SeriesMessageInfoの中にあるフォーカスを現在位置を取得または設定します。
	/// </summary>
	public class SeriesMessageFocus : MessageFocus
	{
		/// <summary>
		/// Hides the base Message and casts the shared _message; the constructor only accepts a
		/// SeriesMessageInfo, so the cast matches what was passed in.
		/// </summary>
		protected internal new SeriesMessageInfo Message
		{
			get { return (SeriesMessageInfo)_message; }
		}

		/// <summary>
		/// SeriesMessageFocusクラスの新しいインスタンスを初期化し、Seriesメッセージを取得します。
		/// </summary>
		/// <param name="parent">TrendGraphオブジェクト</param>
		/// <param name="message">メッセージオブジェクト</param>
		public SeriesMessageFocus(TrendGraph parent, SeriesMessageInfo message)
			: base(parent, message)
		{

		}

		/// <summary>
		/// 現在の位置を指定した分だけインクリメントします。
		/// </summary>
		/// <param name="increment">現在の位置からの変算したい値</param>
		public override void IncrementScale(int increment)
		{

			// Seriesから名前を元にインデックスを求める
			Series targetSeries = _parent.Series.FirstOrDefault(r => r.Name == this.Message.SeriesName);
			// When no series carries the stored name, the message is left unchanged.
			if (targetSeries != null)
			{

				int targetIndex = (targetSeries.Index + increment).RoundingRange(0, _parent.Series.Count - 1);
				// 系列Indexが違う場合
				if (targetIndex != targetSeries.Index)
				{
					Series afterSeries = _parent.Series[targetIndex];
					// A target series with a null or empty name is skipped, so the focus stays on
					// the current series.
					if (!string.IsNullOrEmpty(afterSeries.Name))
					{
						this.Message.SeriesName = _parent.Series[targetIndex].Name;
					}
				}
			}

		}

		/// <summary>
		/// 指定した値に位置をずらします。
		/// </summary>
		/// <param name="offset">指定したい値</param>
		public override void OffsetScale(int offset)
		{

		}
	}
}
