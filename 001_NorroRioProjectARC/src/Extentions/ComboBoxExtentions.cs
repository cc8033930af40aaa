/*
 * Binds sequences to a ComboBox. The tuple overload uses Item1 as the value and Item2 as the text.
 * SetValueDataSource makes each item its own value, with ToString as its text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace NorroRio.ProjectARC.Extentions
{
    public static class ComboBoxExtentions
    {
        public static void SetDataSource<T>(this ComboBox comboBox, IEnumerable<Tuple<T, String>> dataSource)
        {
            comboBox.SetDataSource(dataSource, "Item1", "Item2");
        }

        public static void SetDataSource<T>(this ComboBox comboBox, IEnumerable<T> dataSource, String valueMember, String displayMember)
        {
            comboBox.ValueMember = valueMember;
            comboBox.DisplayMember = displayMember;
            // ToList materialises the sequence, since DataSource accepts an IList or IListSource
            // rather than a lazy IEnumerable.
            comboBox.DataSource = dataSource.ToList();
        }

        public static void SetValueDataSource<T>(this ComboBox comboBox, IEnumerable<T> dataSource)
        {
            comboBox.SetDataSource(dataSource.ToList().ConvertAll(r => Tuple.Create(r, r.ToString())));
        }
    }
}
