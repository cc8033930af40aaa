/*
 * A message attached to one data series, which is found by name in the parent graph's Series. It
 * can be drawn only when the base allows it and the named series exists with an axis scale. Its
 * position comes from the series data point at the message time, converted through that scale.
 * Renaming raises SeriesNameChanged and then the general PropertyChanged. Cloning copies the base
 * properties first and then the name.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class SeriesMessageInfo : MessageInfo
    {
        #region field...

        private const string DefaultSeriesName = "";

        #endregion

        #region property...

        /// <summary>
        /// このインスタンスが表現しているメッセージの形式を取得します。(常に<see cref="MessageType.Series"/>)
        /// </summary>
        public override MessageType Type
        {
            get { return MessageType.Series; }
        }

        /// <summary>
        /// データ線の名前を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultSeriesName)]
        public string SeriesName
        {
            get
            {
                return this._seriesName;
            }
            set
            {
                // Assigning the same name raises nothing.
                if (this._seriesName != value)
                {
                    this._seriesName = value;
                    this.OnSeriesNameChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="SeriesName"/>が変更されたときに発生します。
        /// </summary>
        public event EventHandler SeriesNameChanged;

        /// <summary>
        /// <see cref="SeriesNameChanged"/>を発生させます。
        /// </summary>
        /// <param name="e">発生する<see cref="EventArgs"/>。</param>
        protected virtual void OnSeriesNameChanged(EventArgs e)
        {
            if (this.SeriesNameChanged != null)
            {
                this.SeriesNameChanged(this, e);
            }
            // SeriesNameChanged fires first, then the general PropertyChanged that the owner uses.
            this.OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region field...
        /// <summary>
        /// Starts at the DefaultValue attribute's value, so an unchanged name is not serialized.
        /// </summary>
        private string _seriesName = DefaultSeriesName;
        #endregion

        #region method...

        public SeriesMessageInfo() : base() { }

        /// <summary>
        /// このインスタンスの複製を作成します。
        /// </summary>
        /// <returns>複製された<see cref="MessageInfo"/>。</returns>
        public override MessageInfo CreateClone()
        {
            SeriesMessageInfo clone = new SeriesMessageInfo();

            // ApplyProperty copies the base properties and then SeriesName onto the new instance.
            this.ApplyProperty(clone);

            return clone;
        }

        /// <summary>
        /// プロパティの設定を適用します。
        /// </summary>
        /// <param name="messageInfo">設定を適用するインスタンス。</param>
        protected override void ApplyProperty(MessageInfo messageInfo)
        {
            base.ApplyProperty(messageInfo);
            // Because of the as-cast, a target of another MessageInfo type receives only the base
            // properties.
            SeriesMessageInfo barMessageInfo = messageInfo as SeriesMessageInfo;

            if (barMessageInfo != null)
            {
                //バーの名前
                barMessageInfo.SeriesName = this.SeriesName;
            }
        }

        /// <summary>
        /// 使用するデータ線インスタンスを返します。
        /// プロパティが適切に設定されていない場合は<see cref="null"/>を返します。
        /// </summary>
        /// <returns>データ線のインスタンス。</returns>
        private Series GetSeries()
        {
            // No name means no series. When several series share the name, the first match in
            // Parent.Series wins.
            if (!string.IsNullOrEmpty(this.SeriesName))
            {
                return this.Parent.Series.FirstOrDefault(r => r.Name == this.SeriesName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 描画すべきかどうかを決定する値を返します。
        /// </summary>
        /// <returns>描画できる場合は true。それ以外の場合は false。</returns>
        protected internal override bool CanDraw()
        {
            // Drawing needs three things: the base check passes, the named series exists, and that
            // series has an axis scale. If either of the last two is missing, the result is false.
            bool barCanDraw = base.CanDraw();

            if (barCanDraw)
            {
                Series series = this.GetSeries();

                if (series != null)
                {
                    AxisScale scale = series.GetAxisScale();

                    if (scale != null) return true;
                }

                return false;
            }
            return barCanDraw;
        }

        /// <summary>
        /// Returns 0 when the series, its axis scale or any plot data is missing.
        /// </summary>
        protected override float GetPointOfScale()
        {
            Series series = GetSeries();

            if (series != null)
            {
                AxisScale scale = series.GetAxisScale();

                if (scale != null)
                {
                    DateTime time = series.ToRoundingTime(this.Time);
                    // Takes the first plot point at or after the rounded time. If none exists, the
                    // last point is used. When PlotData is empty, 0 is returned.
                    var pData = series.PlotData.FirstOrDefault(r => r.Time >= time);

                    if (pData == null)
                    {
                        pData = series.PlotData.LastOrDefault();
                    }

                    if (pData != null)
                    {
                        return scale.GetPoint(pData.Data);
                    }
                }
            }

            return 0.0f;
        }

        #endregion
    }
}
