using System.Linq;
using System.Collections.Generic;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 矢印線のデータを表します。
    /// </summary>
    public class ScriptData
    {
        /// <summary>
        /// 線の幅を取得します。
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// 線の色を取得します。
        /// </summary>
        public Color Color { get; private set; }

        /// <summary>
        /// スクリプト情報を取得します。
        /// </summary>
        public ScriptInfo[] Scripts { get; private set; }

        /// <summary>
        /// <see cref="ScriptData"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="width">線の幅</param>
        /// <param name="color">線の色</param>
        /// <param name="scripts">スクリプト</param>
        public ScriptData(int width, Color color, IEnumerable<ScriptInfo> scripts)
        {
            Width = width;
            Color = color;
            // The scripts are copied into a new array, so later changes to the caller's sequence
            // do not reach this object. A null argument throws ArgumentNullException.
            Scripts = scripts.ToArray();
        }
    }
}
