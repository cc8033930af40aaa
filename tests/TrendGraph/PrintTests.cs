/*
 * Checks printing of the trend graph: the print dialog, the number of pages for each print span,
 * the drawn pages and the graph's state afterwards. PrintFromDialog registers a handler for the
 * next PrintOperationDialog that runs the test's checks, redirects the document into a preview
 * controller and presses OK. The test then starts printing, and the returned delegate reads the
 * preview pages once printing is done. Page counts are worked from the one-hour span shown by the
 * fixture's time axis.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.Controls;
using NorroRio.ProjectARC.Controls.TrendGraph;
using NorroRio.ProjectARC.Extentions;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class PrintTests
    {
        /// <summary>
        /// Checks the shown dialog, then prints its document with Print into a preview controller (a CUPS printer
        /// must be installed: Mono asks it for the page settings) and returns the preview pages.
        /// </summary>
        static Func<PreviewPageInfo[]> PrintFromDialog(Action<PrintOperationDialog> check)
        {
            var controller = new PreviewPrintController();
            GraphFixture.WhenShown<PrintOperationDialog>(dialog =>
            {
                check(dialog);
                // The controller is set before OK is pressed so the pages are rendered into
                // preview images.
                dialog.Document.PrintController = controller;
                dialog.Controls.OfType<Button>().Single(r => r.DialogResult == DialogResult.OK).PerformClick();
            });
            // Returned as a delegate because the pages exist only after the dialog has been
            // confirmed and printing has run.
            return controller.GetPreviewPageInfo;
        }

        [Fact]
        public void PrintShowsTheDialogWithADocumentOfOnePagePerSpanOfPage()
        {
            using (var f = new GraphFixture())
            {
                PrintDocument document = null;
                var landscape = false;
                var pages = PrintFromDialog(dialog =>
                {
                    var radios = dialog.Controls.OfType<RadioButton>().ToArray();
                    landscape = radios.Single(r => r.Checked).Text == "横";
                    // The orientation radios are shown but all disabled, so the orientation cannot
                    // be changed from the dialog.
                    Assert.All(radios, r => Assert.False(r.Enabled));
                    document = dialog.Document;
                });
                f.Graph.Print(new PrintInfo { Title = "Trend", SpanOfPage = TimeSpan.FromMinutes(25) });

                Assert.True(landscape);
                // One hour split into 25-minute pages is 2.4, and the partial page still counts,
                // giving 3 pages both from the document and in the preview.
                Assert.Equal(3, ((TrendPrintDocument)document).GetPages());
                Assert.Equal(3, pages().Length);
                // Each page draws the temperature series of its own span.
                Assert.All(pages(), r => Assert.True(GraphFixture.Count(new System.Drawing.Bitmap(r.Image), System.Drawing.Color.Red, new System.Drawing.Rectangle(System.Drawing.Point.Empty, r.Image.Size)) > 0));
                // The graph is back on its form with its own time axis.
                Assert.Same(f.Form, f.Graph.Parent);
                Assert.Equal(TimeSpan.FromHours(1), f.Graph.AxisTime.Display);
                // After printing, the display span and end time are the ones the graph had before
                // it was printed.
                Assert.Equal(GraphFixture.T0.AddHours(1), f.Graph.AxisTime.EndTime);
            }
        }

        [Fact]
        public void EachPrintSpanTakesItsOwnRangeOfTime()
        {
            using (var f = new GraphFixture())
            {
                var info = new PrintInfo { SpanOfPage = TimeSpan.FromMinutes(10) };
                var document = new TrendPrintDocument(f.Graph, info);
                // With the default span, an hour of 10-minute pages gives 6.
                Assert.Equal(6, document.GetPages());

                info.Span = PrintSpan.Cursors;
                f.Graph.Cursors.CursorB.Time = GraphFixture.T0.AddMinutes(10);
                f.Graph.Cursors.CursorA.Time = GraphFixture.T0.AddMinutes(35);
                // The start is the earlier cursor, B at minute 10, even though A is set later; 10
                // to 35 is 25 minutes, giving 3 pages.
                Assert.Equal(GraphFixture.T0.AddMinutes(10), GraphFixture.Call(info, "GetStartTime", f.Graph));
                Assert.Equal(3, document.GetPages());

                info.Span = PrintSpan.Display;
                f.Graph.AxisTime.Display = TimeSpan.FromMinutes(20);
                // A 20-minute display gives 2 pages of 10 minutes.
                Assert.Equal(2, document.GetPages());

                info.Span = PrintSpan.Custom;
                info.StartTime = GraphFixture.T0;
                info.EndTime = GraphFixture.T0.AddMinutes(5);
                // Five minutes fit in a single page.
                Assert.Equal(1, document.GetPages());

                f.Graph.AxisTime.AxisType = AxisTimeType.DataCount;
                f.Graph.AxisTime.DataInterval = TimeSpan.FromSeconds(10);
                f.Graph.AxisTime.DataCount = 360;
                info.Span = PrintSpan.All;
                // On a data-count axis the whole period is 360 samples × 10 s, one hour, so 6
                // pages again.
                Assert.Equal(6, document.GetPages());

            }
        }

        [Fact]
        public void PrintHardCopyOffersTheWideFormInLandscape()
        {
            using (var form = new Form { Width = 400, Height = 300 })
            {
                form.Show();
                string checkedText = null;
                // A form 400 wide and 300 high is expected to be offered with the radio that the
                // graph print test treats as landscape.
                var pages = PrintFromDialog(dialog => checkedText = dialog.Controls.OfType<RadioButton>().Single(r => r.Checked).Text);
                form.PrintHardCopy();
                Assert.Equal("横", checkedText);
                // The hard copy fits on a single preview page.
                Assert.Single(pages());
            }
        }

        [Fact]
        public void PrintingTheDisplayOfAScrolledDataCountAxisStartsWhereTheScreenStarts()
        {
            using (var f = new GraphFixture())
            {
                f.ScrollDataCountAxis();
                var info = new PrintInfo { Span = PrintSpan.Display };
                // The start is taken from where the scrolled data-count axis begins on the screen,
                // 1000 seconds after the fixture's start.
                Assert.Equal(GraphFixture.T0.AddSeconds(1000), GraphFixture.Call(info, "GetStartTime", f.Graph));
            }
        }
    }
}
