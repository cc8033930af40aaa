/*
 * Describes where the trend legend is placed and which items it shows. Colors and the font are
 * kept as Color and Font values for drawing but are marked XmlIgnore. String properties under the
 * element names BackColor, ForeColor and Font carry them through XML instead, converting in both
 * directions with the type's TypeDescriptor converter. Those string properties are hidden from the
 * editor so that code uses the typed ones.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using SWF = System.Windows.Forms;
 
namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// トレンド凡例設定情報クラス
    /// </summary>
    public class TrendLegendConfig
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public TrendLegendConfig()
        {
            // The defaults put the legend to the right of the trend with every item visible except
            // the axis scale marks, in black text on white.
            Direction = ViewPositionType.Right; // トレンドビューの右側
            ShowDataNumber = true;
            ShowLegendLine = true;           // 凡例の線
            ShowDataName = true;             // データ名表示(英)
            ShowData = true;                 // データ表示
            ShowUnit = true;					 // 単位
            ShowAxisScaleIndex = false;      // 軸目盛記号
            ShowAlarmStatus = true;      	  // アラームステータス
            BackColor = Color.White;          // 凡例背景色
            ForeColor = Color.Black;          // 凡例文字色
            // Font must be non-null before FontText is read or written, because both accessors ask
            // Font for its type to find the converter.
            Font = new Font(Definition.DefaultFontFamily, 9);
        }
 
        #region プロパティ
 
        /// <summary>
        /// 垂直表示位置
        /// </summary>
        public ViewPositionType Direction { get; set; }
 
        /// <summary>
        /// データ番号の有無
        /// </summary>
        public Boolean ShowDataNumber { get; set; }
 
        /// <summary>
        /// 凡例の線の有無
        /// </summary>
        public bool ShowLegendLine { get; set; }
 
        /// <summary>
        /// データ名（英）の有無
        /// </summary>
        public bool ShowDataName { get; set; }
 
        /// <summary>
        /// データ値の有無
        /// </summary>
        public bool ShowData { get; set; }
 
        /// <summary>
        /// 単位の有無
        /// </summary>
        public bool ShowUnit { get; set; }
 
        /// <summary>
        /// 軸の目盛記号の有無
        /// </summary>
        public bool ShowAxisScaleIndex { get; set; }
 
        /// <summary>
        /// アラームステータスの有無
        /// </summary>
        public bool ShowAlarmStatus { get; set; }
        #endregion
 
        #region SaveSetting/LoadSetting用
        /// <summary>
        /// 背景色
        /// </summary>
        [XmlIgnore]
        public Color BackColor { get; set; }
 
        /// <summary>
        /// 文字色
        /// </summary>
        [XmlIgnore]
        public Color ForeColor { get; set; }
 
        /// <summary>
        /// フォント
        /// </summary>
        [XmlIgnore]
        public Font Font { get; set; }
 
        /// <summary>
        /// 背景色
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("BackColor")]
        public string BackColorText
        {
            get
            {
                // Color is a struct, so GetType cannot fail here and yields the Color converter;
                // known colors such as the White default are written by name.
                var converter = TypeDescriptor.GetConverter(BackColor.GetType());
                return converter.ConvertToString(BackColor);
            }
            set
            {
                var converter = TypeDescriptor.GetConverter(BackColor.GetType());
                // A string the converter cannot parse throws here, and the earlier BackColor stays
                // as it was because the assignment never runs.
                BackColor = (Color)converter.ConvertFromString(value);
            }
        }
 
        /// <summary>
        /// 文字色
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ForeColor")]
        public string ForeColorText
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(ForeColor.GetType());
                return converter.ConvertToString(ForeColor);
            }
            set
            {
                var converter = TypeDescriptor.GetConverter(ForeColor.GetType());
                ForeColor = (Color)converter.ConvertFromString(value);
            }
        }
 
        /// <summary>
        /// フォント
        /// </summary>
        [XmlElement("Font")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FontText
        {
            get
            {
                // Reading with a null Font throws here; the font set in the constructor keeps this
                // from happening on a fresh instance.
                var converter = TypeDescriptor.GetConverter(Font.GetType());
                return converter.ConvertToString(Font);
            }
            set
            {
                // The current Font's type picks the converter, so deserialization relies on the
                // constructor having set a font before this setter runs.
                var converter = TypeDescriptor.GetConverter(Font.GetType());
                Font = (Font)converter.ConvertFromString(value);
            }
        }
        #endregion
    }
}
