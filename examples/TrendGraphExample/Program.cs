/*
 * Builds one window holding a trend graph and its legend list, then runs the message loop. The
 * graph has two value axes and two series sampled every ten seconds over one hour. Its time axis
 * covers that same hour, and cursor A sits twenty minutes in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorroRio.ProjectARC;
using NorroRio.ProjectARC.Controls.TrendGraph;

namespace TrendGraphExample
{
    /// <summary>
    /// 2 本の値軸と 2 系列の計算値を持つトレンドグラフを、凡例とカーソル A 付きで表示する例
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            var graph = new TrendGraph { Dock = DockStyle.Fill, BackColor = Color.White };
            graph.AxisScales.Add(new AxisScale { Name = "Temperature", Unit = "℃", Maximum = 100, Minimum = 0, MajorSpan = 20 });
            graph.AxisScales.Add(new AxisScale { Name = "Pressure", Unit = "kPa", Maximum = 200, Minimum = -200, MajorSpan = 100, Direction = AxisDirection.BottomOrRight });

            var start = new DateTime(2026, 1, 1, 8, 0, 0);
            var interval = TimeSpan.FromSeconds(10);
            // Each series names its axis through AxisScaleName, which must match a Name added to
            // AxisScales above.
            var temperature = new Series { Name = "Temperature", AxisScaleName = "Temperature", Color = Color.Red, EqualInterval = interval };
            var pressure = new Series { Name = "Pressure", AxisScaleName = "Pressure", Color = Color.Blue, EqualInterval = interval };
            // i runs 0 to 360 inclusive, giving 361 points; the last is at 3600 s, exactly the
            // one-hour EndTime.
            for (var i = 0; i <= 360; i++)
            {
                // Multiplying ticks gives the interval times i, e.g. i = 6 gives 08:01:00.
                var time = start + TimeSpan.FromTicks(interval.Ticks * i);
                // Stays between 10 and 90, inside the 0 to 100 temperature axis.
                temperature.PlotData.Add(time, 50 + 40 * Math.Sin(i / 30.0));
                // Stays between -150 and 150, inside the -200 to 200 pressure axis.
                pressure.PlotData.Add(time, 150 * Math.Cos(i / 45.0));
            }
            temperature.Legend.Text = "Temperature";
            temperature.Legend.Unit = "℃";
            pressure.Legend.Text = "Pressure";
            pressure.Legend.Unit = "kPa";
            graph.Series.Add(temperature);
            graph.Series.Add(pressure);

            graph.AxisTime.AxisType = AxisTimeType.TimeSpan;
            graph.AxisTime.StartTime = start;
            graph.AxisTime.EndTime = start.AddHours(1);
            // One hour shown with a major mark every 10 minutes gives six intervals.
            graph.AxisTime.Display = TimeSpan.FromHours(1);
            graph.AxisTime.MajorInterval = TimeSpan.FromMinutes(10);
            graph.AxisTime.Format = "HH:mm";
            graph.Rule.AxisScaleName = "Temperature";
            graph.Cursors.CursorA.Time = start.AddMinutes(20);

            var legends = new TrendLegends { Dock = DockStyle.Fill, TrendGraph = graph };
            var form = new Form { Text = "TrendGraph Example", ClientSize = new Size(900, 560) };
            var split = new SplitContainer { Dock = DockStyle.Fill };
            form.Controls.Add(split);
            LayoutSupporter.SetPosition(split, graph, legends, ViewPositionType.Bottom);
            // Drawn once, after every setting is in place and before the form is shown.
            graph.ReDraw();

            Application.Run(form);
        }
    }
}
