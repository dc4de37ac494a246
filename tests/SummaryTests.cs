/*
 * Checks what happens after a sensor is read, using a simulated sensor from Bench: the summary
 * form, the range and filter editor, the printed summary, zero adjustment, the live monitor and
 * debug streaming. Most tests load a sensor text with Bench.Read, sometimes rewriting its register
 * lines first. They then work through the shared static state in QG40NInterfaceApplication,
 * ThisSensor and UI_DacEditWindow.BufferedRegisters. Results are checked both in controls found by
 * name and in the sensor file's registers, so written values are checked and not only displayed
 * ones. The assertions expect a decimal comma unless a test switches the thread culture.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QG40NConfiguratorToolX86.Tests
{
    /// <summary>What follows the read: the summary, the editor, printing, zeroing and the live monitor.</summary>
    public class SummaryTests
    {
        [Fact]
        public void SummaryShowsTheValidatedSensor()
        {
            Bench.Read(Bench.Dac);
            using (var summary = new UI_SummaryForm())
            {
                // The title carries the sensor name with a lowercase h. The printed summary
                // checked below shows it uppercase.
                Assert.Equal("Sensor summary | QG40N-SDXYh-045-AV-M12", summary.Text);
                Assert.StartsWith("4500\nHasProductName True", Bench.Find<RichTextBox>(summary, "SummaryTextBox").Text);
                Assert.True(Bench.Find<Button>(summary, "ZeroAdjustmentButton").Enabled);
                Assert.Equal("°", ThisSensor.units);
                // Reading the sensor also leaves a temp file whose full text must equal the
                // restore copy in Constants.ConfigurationRestore.
                Assert.Equal(File.ReadAllText(Constants.TempSensorDataFileName), Constants.ConfigurationRestore);
                Assert.Equal("4500", UI_DacEditWindow.BufferedRegisters.InclinationRange);
            }
        }

        [Fact]
        public void ValidationTakesRangeZeroAndOutputsFromTheRegisters()
        {
            // Raising the range register r1303 from 4500 to 18000 must switch the validated name
            // to the 360 variant. Setting r1010 to 0 must turn off the zero function.
            Bench.Read(Bench.Dac, s => s.Replace("r1303 > 4500", "r1303 > 18000").Replace("r1010 > 1", "r1010 > 0"));
            QG40NInterfaceApplication.UpdateAndValidateSensor();
            Assert.Equal("QG40N-SDXYh-360-AV-M12", ThisSensor.ProductName.RealFullName);
            Assert.False(ThisSensor.HasZeroFunction);

            // Register r1340 at 14 must leave only output 2 active, and r1322 becomes the
            // configured range as it stands.
            Bench.Read(Bench.Tilt, s => s.Replace("r1340 > 1", "r1340 > 14").Replace("r1322 > 1000", "r1322 > 1500"));
            QG40NInterfaceApplication.UpdateAndValidateSensor();
            Assert.Equal("1500", ThisSensor.RangeInConfig);
            Assert.False(ThisSensor.HasOutput1);
            Assert.True(ThisSensor.HasOutput2);
        }

        [Fact]
        public void EditorConfirmsTheRangeAndWritesItToSensorAndTempFile()
        {
            string sensor = Bench.Read(Bench.Dac);
            QG40NInterfaceApplication.UpdateAndValidateSensor();
            // The editor starts from the buffered registers, so they are captured before the
            // window is built.
            UI_DacEditWindow.RegisterCurrentConfiguration();
            using (var editor = new UI_DacEditWindow())
            {
                var range = Bench.Find<TextBox>(editor, "RangetextBox");
                // Register 4500 divided by 100 shows as 45,0. The hint label allows values up to
                // 50,0.
                Assert.Equal("45,0", range.Text);
                Assert.Equal("(Value up to 50,0)", Bench.Find<Label>(editor, "RangeInformationLabel").Text);

                // Typing only marks the box with the changed colour. Return confirms the value and
                // reformats it to 30,0, and Escape goes back to the last confirmed value.
                range.Text = "30";
                Assert.Equal(Constants.TextBoxValueChangedColor, range.BackColor);
                Bench.Key(range, Keys.Return);
                Assert.Equal("30,0", range.Text);
                Assert.Equal(Color.White, range.BackColor);
                range.Text = "12";
                Bench.Key(range, Keys.Escape);
                Assert.Equal("30,0", range.Text);

                var filter = Bench.Find<TextBox>(editor, "FilterFactorTextBox");
                // Escape drops the typed 1105 and shows the buffered factor 5 again, converted to
                // its time of 110.
                filter.Text = "1105";
                Bench.Key(filter, Keys.Escape);
                Assert.Equal("110", filter.Text);
                Assert.Equal("5", UI_DacEditWindow.BufferedRegisters.FilterFactor);

                // ConfigToSensor is private, so it is called through reflection to write the
                // edited buffer to the sensor.
                typeof(UI_DacEditWindow).GetMethod("ConfigToSensor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null);
            }
            // The confirmed range 30,0 times 100 is written as a symmetric pair, -3000 and 3000.
            // The temp file follows the sensor, and the user text in r1001 is kept.
            Assert.Equal("-3000", Bench.Register(sensor, "r1302"));
            Assert.Equal("3000", Bench.Register(sensor, "r1303"));
            Assert.Equal("3000", QG40NInterfaceApplication.GetRegisterFromFile("1303"));
            Assert.Equal("Crane boom", Bench.Register(sensor, "r1001"));
        }

        [Fact]
        public void EditorArithmeticUsesTheDecimalComma()
        {
            // The moving-average time and the number of averages convert both ways: 5 gives 110
            // and 110 gives 5.
            Assert.Equal("110", QG40NInterfaceApplication.CalculateMafTime("5"));
            Assert.Equal("5", QG40NInterfaceApplication.CalculateMafAverages("110"));
            Assert.Equal("1,45", QG40NInterfaceApplication.CalculateCutOffFrequency("110"));
            // A time of 0 gives no cutoff frequency and returns an empty string.
            Assert.Equal("", QG40NInterfaceApplication.CalculateCutOffFrequency("0"));
            Assert.Equal("45,0", QG40NInterfaceApplication.DivideString("4500", 100));
            Assert.Equal("2,00", QG40NInterfaceApplication.DivideString("200", 100, "0.00"));
            Assert.Equal("3050", QG40NInterfaceApplication.MultiplyString("30,5", 100));
            // A minus sign makes the string count as not a number.
            Assert.False(QG40NInterfaceApplication.CheckIfStringIsNumber("-1"));

            // The culture is changed on the current thread, so it is put back in finally. Later
            // assertions expect the comma even if this assert fails.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                Assert.Equal("106.10", QG40NInterfaceApplication.CalculateCutOffFrequency("1.5"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PrintedSummaryHoldsTheSensorsValues()
        {
            Bench.Read(Bench.Dac);
            QG40NInterfaceApplication.UpdateAndValidateSensor();
            using (var print = new UI_PrintForm())
            {
                // Renders the page on a bitmap: the test machine may have no printer.
                using (var bitmap = new Bitmap(850, 1100))
                using (var graphics = Graphics.FromImage(bitmap))
                    typeof(UI_PrintForm).GetMethod("printDocument1_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(print, new object[] { print, new PrintPageEventArgs(graphics, Rectangle.Empty, Rectangle.Empty, null) });
                // The page text is kept in the private field text after the handler runs, so it is
                // read back through reflection.
                string text = (string)typeof(UI_PrintForm).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(print);
                Assert.Contains("Original name: QG40N-SDXYH-045-AV-M12\n", text);
                Assert.Contains("Actual range: ±45,0\n", text);
                Assert.Contains("Serial number: 104512\nUser info: Crane boom\n", text);
                // Lines end with a newline, which lets the serial number and user info be matched
                // as one block.
                Assert.Contains("Static low pass filter: enabled (band: 30, factor: 20)\n", text);
            }
        }

        [Fact]
        public void ZeroAdjustmentZeroesTheSensor()
        {
            string sensor = Bench.Plug(Bench.Dac);
            QG40NInterfaceApplication.PerformZeroAdjustment();
            // After zero adjustment both the x and y values in the sensor file must read 0.
            Assert.Equal("0", Bench.Register(sensor, "x"));
            Assert.Equal("0", Bench.Register(sensor, "y"));
        }

        [Fact]
        public void LiveMonitorShowsTheSwitchesUnlessOnHold()
        {
            string sensor = Bench.Read(Bench.Tilt);
            using (var summary = new UI_SummaryForm())
            {
                var monitor = Bench.Find<Label>(summary, "LiveMonitorLabel");
                // The monitor fills in asynchronously, so messages are pumped until the label
                // shows something.
                Bench.Pump(() => monitor.Text != "");
                Assert.Equal("X=1 Y=0 B=0", monitor.Text);

                // LiveMonitorOnHold is static. It is set back to false below so the form and other
                // tests see the monitor running again.
                UI_SummaryForm.LiveMonitorOnHold = true;
                File.WriteAllText(sensor, File.ReadAllText(sensor).Replace("X=1 Y=0", "X=0 Y=1"));
                // The condition never ends the pump early, giving the monitor time to react. The
                // label must still show the old switch states.
                Bench.Pump(() => false);
                Assert.Equal("X=1 Y=0 B=0", monitor.Text);

                UI_SummaryForm.LiveMonitorOnHold = false;
                Bench.Pump(() => monitor.Text != "X=1 Y=0 B=0");
                Assert.Equal("X=0 Y=1 B=0", monitor.Text);
            }
        }

        [Fact]
        public void OlderAnalogSensorsStreamDebugData()
        {
            // Removing the r1016 line makes the simulated sensor an older analog one that supports
            // debug mode.
            string sensor = Bench.Read(Bench.Dac, s => s.Replace("r1016 > 0\n", ""));
            Assert.Equal(0, QG40NInterfaceApplication.EnableSensorDebugMode(true));
            // Debug data comes as a line with a leading space, the x and y values, and a numeric A
            // field.
            Assert.Matches(@"^ x=1.25 y=-0.50 A=\d+$", QG40NInterfaceApplication.GetQG40NConfiguratorData());

            QG40NInterfaceApplication.PerformZeroAdjustment();
            Assert.Equal("0", Bench.Register(sensor, "x"));
            Assert.Matches(@"^ x=0 y=0 A=\d+$", QG40NInterfaceApplication.GetQG40NConfiguratorData());

            Assert.Equal(0, QG40NInterfaceApplication.DisableSensorDebugMode());
            // After debug mode is turned off, plain register reads answer again in the
            // register-and-value form.
            Assert.Equal("r1303 > 4500", QG40NInterfaceApplication.SendMessageToInterface("r1303"));
        }
    }
}
