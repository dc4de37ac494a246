/*
 * Tests the batch upload window and WriteConfigToSensor against sample sensor files. They check
 * the log text and the register values written back into the sensor's file.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QG40NConfiguratorToolX86.Tests
{
    /// <summary>Configuring sensor after sensor from a batch file.</summary>
    public class BatchTests
    {
        /// <summary>
        /// Lines starting with '#' are comments; the three w lines write registers 1302, 1303 and
        /// 1016.
        /// </summary>
        private const string BatchFile = "#QG40N BATCH FILE\n#\n#Original sensor (source): QG40N-SDXYH-045-AV-M12\nw1302=-3000\nw1303=3000\nw1016=0\n";

        [Fact]
        public void BatchWindowConfiguresEachSensorPutOnTheInterface()
        {
            using (var window = new UI_BatchUploadWindow())
            {
                window.Show();
                // Setting the private field by reflection skips the file dialog.
                typeof(UI_BatchUploadWindow).GetField("batchFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, BatchFile);
                var log = Bench.Find<RichTextBox>(window, "LogTextBox");

                string sensor = Bench.Plug(Bench.Dac);
                Bench.Find<Button>(window, "ConfigureSensorButton").PerformClick();
                Assert.Equal("QG40N-SDXYH-045-AV-M12: configured\n", log.Text);
                Assert.Equal("3000", Bench.Register(sensor, "r1303"));

                // This leaves an interface without a sensor, so ConnectToSensor returns 1 and the
                // second click appends the connect message.
                Bench.Plug(null);
                Bench.Find<Button>(window, "ConfigureSensorButton").PerformClick();
                Assert.Equal("QG40N-SDXYH-045-AV-M12: configured\n" + UserMessages.msg_MainWindowConnectSensor + "\n", log.Text);
            }
        }

        [Fact]
        public void WriteConfigToSensorReportsSkippedLinesAndEmptyFiles()
        {
            string sensor = Bench.Plug(Bench.Tilt);
            Assert.Equal(0u, QG40NInterfaceApplication.ConnectToSensor());
            // On the tilt sample two of the three writes are skipped, yet register 1302 is still
            // written. The method still reports the skips by throwing.
            var skipped = Assert.Throws<InvalidOperationException>(() => QG40NInterfaceApplication.WriteConfigToSensor(BatchFile));
            Assert.StartsWith("Configuration done, but 2 configurations where skipped", skipped.Message);
            Assert.Equal("-3000", Bench.Register(sensor, "r1302"));

            // A file with only the header line writes nothing and throws too.
            var empty = Assert.Throws<InvalidOperationException>(() => QG40NInterfaceApplication.WriteConfigToSensor("#QG40N BATCH FILE\n"));
            Assert.StartsWith("Error: no data was send.", empty.Message);
        }
    }
}
