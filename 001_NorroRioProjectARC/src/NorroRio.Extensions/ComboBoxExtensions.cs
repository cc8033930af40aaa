/*
 * Binds a combo box to a sequence by pairing each item with its display string in a tuple and
 * handing the pairs to SetDataSource. The display function runs lazily, when the pairs are
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.Extensions
{
    /// <summary>
    /// コンボボックスの拡張メソッド
    /// </summary>
    public static class ComboBoxExtensions
    {
        /// <summary>
        /// 各要素を値、display の結果を表示文字列としてバインドする。
        /// </summary>
        public static void ApplyDataSource<T>(this ComboBox comboBox, IEnumerable<T> items, Func<T, string> display)
        {
            comboBox.SetDataSource(items.Select(r => Tuple.Create(r, display(r))));
        }
    }
}
