/*
 * Groups the trend view settings into series, area, axis/scale and legend parts, each a separate
 * config object reachable through a settable property.
 */
using System.Xml.Serialization;
using NorroRio.Communication.Ics.Spaaim60Hfm;
 
namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// トレンドの設定情報を表わすクラス
    /// </summary>
    public class TrendConfig
    {
        /// <summary>
        /// トレンド設定情報のインスタンスを初期化する
        /// </summary>
        public TrendConfig()
        {
            // Each part gets a default instance so a new TrendConfig has no null sections, while a
            // caller or deserializer can still replace any of them.
            Series = new TrendSeriesConfig();
            Area = new TrendAreaConfig();
            Axis = new TrendAxisScaleConfig();
            Legend = new TrendLegendConfig();
        }
 
        /// <summary>
        /// シリーズ設定情報
        /// </summary>
        public TrendSeriesConfig Series { get; set; }
 
        /// <summary>
        /// エリア設定情報
        /// </summary>
        public TrendAreaConfig Area { get; set; }
 
        /// <summary>
        /// 軸・目盛設定情報
        /// </summary>
        public TrendAxisScaleConfig Axis { get; set; }
 
        /// <summary>
        /// 凡例設定情報
        /// </summary>
        public TrendLegendConfig Legend { get; set; }
    }
}
