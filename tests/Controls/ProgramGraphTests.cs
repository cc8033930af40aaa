/*
 * Builds a program graph from StepInfo steps and checks the bitmap it draws by counting pixels of
 * given colours. Count compares full ARGB values, so only exact colour matches are counted, and a
 * blended pixel of a nearby shade is not. The second test shows that a graph needs at least two
 * steps before it yields a screen or print image.
 */
using System.Drawing;
using NorroRio.ProjectARC.Controls.ProgramGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class ProgramGraphTests
    {
        private static int Count(Bitmap bitmap, Color color)
        {
            var n = 0;
            for (var x = 0; x < bitmap.Width; x++)
                for (var y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
            return n;
        }

        [Fact]
        public void DrawsTheProgramOfStepsAndRedrawsWhenAStepChanges()
        {
            using (var graph = new ProgramGraph { GraphSize = new Size(400, 300) })
            {
                graph.Steps.Add(new StepInfo(20, 0, 0));
                graph.Steps.Add(new StepInfo(100, 1, 30));
                graph.Steps.Add(new StepInfo(100, 2, 0));
                var updates = 0;
                graph.GraphUpdate += (s, e) => updates++;

                var first = (Bitmap)graph.Graph;
                // The drawing is expected to use Blue in more than 100 pixels and HotPink in at
                // least one.
                Assert.True(Count(first, Color.Blue) > 100);
                Assert.True(Count(first, Color.HotPink) > 0);
                // Changing one step's Value raises GraphUpdate once and replaces Graph with a new
                // bitmap object. The first bitmap read above no longer reflects the steps.
                graph.Steps[1].Value = 50;
                Assert.Equal(1, updates);
                Assert.NotSame(first, graph.Graph);
            }
        }

        [Fact]
        public void NeedsTwoStepsToDrawOnScreenOrForPrint()
        {
            using (var graph = new ProgramGraph { GraphSize = new Size(400, 300) })
            {
                graph.Steps.Add(new StepInfo(20, 1, 0));
                // With a single step there is nothing to draw: ExistStep is false, and both the
                // screen image and the print image are null.
                Assert.False(graph.ExistStep());
                Assert.Null(graph.Graph);
                Assert.Null(graph.GetPrintGraphImage(new Rectangle(0, 0, 600, 400)));

                // Inserting at index 0 makes two steps. The print image then has the requested
                // rectangle's size, 600 by 400, not GraphSize.
                graph.Steps.Insert(new StepInfo(80, 1, 0), 0);
                Assert.True(graph.ExistStep());
                using (var print = graph.GetPrintGraphImage(new Rectangle(0, 0, 600, 400)))
                    Assert.Equal(new Size(600, 400), print.Size);
            }
        }
    }
}
