using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// トレンドグラフの描画情報の保存するオブジェクト
    /// </summary>
    public class PlotData
    {
        /// <summary>
        /// 時間情報を取得
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// データを取得
        /// </summary>
        public Double Data { get; private set; }

        /// <summary>
        /// ｱﾗｰﾑ１の状態を取得
        /// </summary>
        public Boolean Alarm1 { get; private set; }

        /// <summary>
        /// ｱﾗｰﾑ２の状態を取得
        /// </summary>
        public Boolean Alarm2 { get; private set; }

        /// <summary>
        /// ｱﾗｰﾑ３の状態を取得
        /// </summary>
        public Boolean Alarm3 { get; private set; }

        /// <summary>
        /// ｱﾗｰﾑ４の状態を取得
        /// </summary>
        public Boolean Alarm4 { get; private set; }

        /// <summary>
        /// データ状態を取得
        /// </summary>
        public DataStatus Status { get; private set; }

        /// <summary>
        /// 正常データか取得
        /// </summary>
        public Boolean IsNormal { get { return !Double.IsNaN(Data); } }

        /// <summary>
        /// 情報を指定してｵﾌﾞｼﾞｪｸﾄを初期化
        /// </summary>
        /// <param name="time">時間</param>
        /// <param name="data">値</param>
        public PlotData(DateTime time, Double data)
            : this(time, data, false, false, false, false)
        {
        }

        /// <summary>
        /// 情報を指定してｵﾌﾞｼﾞｪｸﾄを初期化
        /// </summary>
        /// <param name="time">時間</param>
        /// <param name="data">値</param>
        /// <param name="alarm1">ｱﾗｰﾑ１状態</param>
        /// <param name="alarm2">ｱﾗｰﾑ２状態</param>
        /// <param name="alarm3">ｱﾗｰﾑ３状態</param>
        /// <param name="alarm4">ｱﾗｰﾑ４状態</param>
        public PlotData(DateTime time, Double data, Boolean alarm1, Boolean alarm2, Boolean alarm3, Boolean alarm4)
            : this(time, data, alarm1, alarm2, alarm3, alarm4, DataStatus.Normal)
        {
        }

        /// <summary>
        /// 情報を指定してｵﾌﾞｼﾞｪｸﾄを初期化
        /// </summary>
        /// <param name="time">時間</param>
        /// <param name="data">値</param>
        /// <param name="alarm1">ｱﾗｰﾑ１状態</param>
        /// <param name="alarm2">ｱﾗｰﾑ２状態</param>
        /// <param name="alarm3">ｱﾗｰﾑ３状態</param>
        /// <param name="alarm4">ｱﾗｰﾑ４状態</param>
        /// <param name="status">状態</param>
        public PlotData(DateTime time, Double data, Boolean alarm1, Boolean alarm2, Boolean alarm3, Boolean alarm4, DataStatus status)
        {
            // Every property has a private setter, so a plot point cannot change after this
            // constructor runs.
            Time = time;
            Data = data;
            Alarm1 = alarm1;
            Alarm2 = alarm2;
            Alarm3 = alarm3;
            Alarm4 = alarm4;
            Status = status;
        }

        /// <summary>
        /// 値をGeneralFormatで文字列に変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An empty format string is passed on, so the display rule of Status decides how a
            // plain value is shown.
            return ToString(String.Empty);
        }

        /// <summary>
        /// 値を指定した書式で文字列へ変換
        /// </summary>
        /// <param name="format">書式</param>
        /// <returns></returns>
        public string ToString(string format)
        {
            // Formatting goes through Status rather than Data alone, so a point whose status is
            // not Normal can display differently from its raw number.
            return Status.ToDisplay(Data, format);
        }

        /// <summary>
        /// 値を指定した書式で文字列へ変換
        /// </summary>
        /// <param name="format">書式</param>
        /// <returns></returns>
        public string ToString(DataFormat format)
        {
            // DataFormat is reduced to a format string here, so every overload ends in the same
            // Status-based conversion.
            return ToString(format.GetFormat());
        }
    }
}
