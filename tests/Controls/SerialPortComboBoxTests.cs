/*
 * Checks the two lists the port box offers. One is every name from COM1 to COM256. The other, with
 * VisibleUsablePort, is only the ports that SerialPort.GetPortNames reports on the machine running
 * the test, which can be none. The constructor flags and Initialize are checked for the item
 * count, the selection and the draw mode.
 */
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.SerialPortComboBox;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class SerialPortComboBoxTests
    {
        [Fact]
        public void ListsAllComPortsOrOnlyThePresentOnes()
        {
            using (var form = new Form())
            using (var combo = new SerialPortComboBox())
            {
                form.Controls.Add(combo);
                form.Show();
                Application.DoEvents();
                // 256 items, so COM1 sits at index 0 and COM256 at index 255.
                Assert.Equal(256, combo.Items.Count);
                Assert.Equal("COM1", combo.Items[0]);
                Assert.Equal("COM256", combo.Items[255]);
                Assert.Equal(DrawMode.OwnerDrawFixed, combo.DrawMode);

                combo.VisibleUsablePort = true;
                // Compared in order with GetPortNames, so the list is expected to keep the order
                // the system returns.
                Assert.Equal(SerialPort.GetPortNames(), combo.Items.Cast<string>());
            }
        }

        [Fact]
        public void TheAllPortConstructorListsEveryComPort()
        {
            using (var combo = new SerialPortComboBox(true, false))
            {
                Assert.Equal(256, combo.Items.Count);
            }
        }

        [Fact]
        public void InitializeCanSelectTheFirstPresentPort()
        {
            using (var combo = new SerialPortComboBox(false, false) { VisibleUsablePort = true })
            {
                // With no ports present, FirstOrDefault is null and the box is expected to have no
                // selection.
                combo.Initialize(true);
                var present = SerialPort.GetPortNames();
                Assert.Equal(present.FirstOrDefault(), combo.SelectedItem);
                Assert.Equal(DrawMode.Normal, combo.DrawMode);
            }
        }
    }
}
