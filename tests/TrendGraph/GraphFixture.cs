/*
 * Builds a shown form with a filled trend graph for the graph tests and gives them helpers to
 * redraw, capture, locate points, scroll and send mouse input. Pixel checks pair Snap, which
 * redraws and renders the graph into a new bitmap, with Count, and PointOf gives the client point
 * of a time and value to look at. Call reaches non-public graph members by reflection, and Mouse
 * and Drag use it to feed mouse events; WhenShown acts on modal dialogs from a UI timer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.TrendGraph;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    /// <summary>
    /// A shown form holding a trend graph with two value axes and two series of one hour of 10 s samples.
    /// </summary>
    internal sealed class GraphFixture : IDisposable
    {
        /// <summary>
        /// Time of the first sample and start of the time axis; tests give cursor times and
        /// expected times as offsets from it.
        /// </summary>
        public static readonly DateTime T0 = new DateTime(2026, 1, 1, 8, 0, 0);
        public readonly Form Form = new Form { ClientSize = new Size(800, 500), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
        public readonly NorroRio.ProjectARC.Controls.TrendGraph.TrendGraph Graph = new NorroRio.ProjectARC.Controls.TrendGraph.TrendGraph { Dock = DockStyle.Fill, BackColor = Color.White };
        public readonly Series Temperature;
        public readonly Series Pressure;

        public GraphFixture(Orientation orientation = Orientation.Horizontal)
        {
            Graph.Orientation = orientation;
            // Lines without anti-aliasing keep their own colour, which the pixel counts look for.
            Graph.Series.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            Graph.AxisScales.Add(new AxisScale { Name = "T", Unit = "C", Maximum = 100, Minimum = 0, MajorSpan = 20 });
            Graph.AxisScales.Add(new AxisScale { Name = "P", Unit = "kPa", Maximum = 1000, Minimum = 1, IsLogarithmic = true, Direction = AxisDirection.BottomOrRight });
            Temperature = new Series { Name = "Temperature", AxisScaleName = "T", Color = Color.Red, EqualInterval = TimeSpan.FromSeconds(10) };
            Pressure = new Series { Name = "Pressure", AxisScaleName = "P", Color = Color.Blue, EqualInterval = TimeSpan.FromSeconds(10) };
            // Indices 0 to 360 inclusive make 361 samples from T0 to T0 plus one hour; temperature
            // is i % 100, so 10 min (i = 60) reads 60, and pressure stays at 10.
            for (var i = 0; i <= 360; i++)
            {
                Temperature.PlotData.Add(T0.AddSeconds(10 * i), i % 100);
                Pressure.PlotData.Add(T0.AddSeconds(10 * i), 10);
            }
            Graph.Series.Add(Temperature);
            Graph.Series.Add(Pressure);
            Graph.AxisTime.AxisType = AxisTimeType.TimeSpan;
            Graph.AxisTime.StartTime = T0;
            Graph.AxisTime.EndTime = T0.AddHours(1);
            Graph.AxisTime.Display = TimeSpan.FromHours(1);
            Graph.AxisTime.MajorInterval = TimeSpan.FromMinutes(10);
            // The graph is added and shown only after its axes and series are set, and Refresh
            // then draws it once.
            Form.Controls.Add(Graph);
            Form.Show();
            Refresh();
        }

        public void Refresh()
        {
            Graph.ReDraw();
            Application.DoEvents();
        }

        /// <summary>The graph as drawn into its image.</summary>
        public Bitmap Snap()
        {
            Refresh();
            var bitmap = new Bitmap(Graph.Width, Graph.Height);
            Graph.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            return bitmap;
        }

        /// <summary>The client point of a time and a value on an axis.</summary>
        public Point PointOf(DateTime time, string axis, double value)
        {
            var t = (int)Math.Round(Graph.AxisTime.GetPointToClient(time));
            var v = (int)Math.Round(Graph.AxisScales.First(r => r.Name == axis).GetPoint(value));
            // On a vertical graph time runs along y, so the two coordinates swap.
            return Graph.Orientation == Orientation.Horizontal ? new Point(t, v) : new Point(v, t);
        }

        /// <summary>Turns the time axis to 1440 samples of 10 s and scrolls it 100 px, so that the screen starts at 08:16:40.</summary>
        public void ScrollDataCountAxis()
        {
            Graph.AxisTime.AxisType = AxisTimeType.DataCount;
            Graph.AxisTime.DataInterval = TimeSpan.FromSeconds(10);
            Graph.AxisTime.DataCount = 1440;
            Refresh();
            Graph.ScrollPosition = 100;
        }

        public void Mouse(string method, MouseButtons button, Point point, int clicks = 1)
        {
            Call(Graph, method, new MouseEventArgs(button, clicks, point.X, point.Y, 0));
        }

        public void Drag(Point from, Point to)
        {
            Mouse("OnMouseDown", MouseButtons.Left, from);
            Mouse("OnMouseMove", MouseButtons.Left, to);
            Mouse("OnMouseUp", MouseButtons.Left, to);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // The overload is picked by each argument's runtime type, so no argument may be null.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(r => r.GetType()).ToArray(), null).Invoke(target, args);
        }

        /// <summary>Runs the action on the first open form of type T once a modal loop shows it.</summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    // The timer is disposed before the action runs so that it fires once, even if
                    // the action opens another modal loop.
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        public static int Count(Bitmap bitmap, Color color, Rectangle area)
        {
            var n = 0;
            // Clipping to the bitmap keeps GetPixel inside its bounds for areas that reach past
            // the edge.
            area.Intersect(new Rectangle(Point.Empty, bitmap.Size));
            for (var x = area.Left; x < area.Right; x++)
                for (var y = area.Top; y < area.Bottom; y++)
                {
                    // Anti-aliased lines blend into the background, so near colours count too.
                    var c = bitmap.GetPixel(x, y);
                    // The channel differences are summed: a pixel of (200, 0, 0) is 55 from pure
                    // red and counts, while white is 510 away and does not.
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 120) n++;
                }
            return n;
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
