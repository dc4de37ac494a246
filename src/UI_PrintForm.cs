/*
 * Builds a plain-text summary of the connected sensor's configuration from ThisSensor properties
 * and register values read through QG40NInterfaceApplication.GetRegisterFromFile, then previews,
 * prints or saves it. The constructor loads an optional picture, picks a display name and binds
 * printDocument1 to the preview control. Both the preview and the real print raise
 * printDocument1_PrintPage, which rebuilds the shared text field and draws it. The save link
 * writes whatever text the last page render produced, and closing the form resets
 * UI_SummaryForm.LiveMonitorOnHold and disposes the picture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    public partial class UI_PrintForm : Form
    {
        /// <summary>
        /// Picture loaded from DIS2.jpg. It stays null when loading fails, and it is drawn only
        /// while imageOk is true.
        /// </summary>
        private Image image;
        /// <summary>
        /// Rebuilt from scratch on every PrintPage call and read by the save link. Until a page has
        /// been rendered it is empty, so a save at that point writes only the name and two
        /// newlines.
        /// </summary>
        private string text = "";

        /// <summary>
        /// Cleared by the constructor when the picture cannot be loaded, so PrintPage skips
        /// DrawImage.
        /// </summary>
        private bool imageOk = true;

        /// <summary>
        /// The field initializer runs before the constructor body, which overwrites this value with
        /// a generic label when the sensor has no product name.
        /// </summary>
        private string SensorName = ThisSensor.ProductName.RealFullName;

        public UI_PrintForm()
        {
            this.InitializeComponent();

            // The relative path resolves against the process's current directory. Any exception,
            // such as a missing or unreadable file, only turns the picture off.
            try
            {
                image = Image.FromFile("DIS2.jpg");
            }
            catch (Exception)
            {
                imageOk = false;
            }

            // Fallback heading name: DAC-type sensors are shown as "Analog sensor", and every
            // other type as "Tilt sensor".
            if (!ThisSensor.HasProductName)
            {
                if (ThisSensor.IsDacType)
                {
                    SensorName = "Analog sensor";
                }
                else
                {
                    SensorName = "Tilt sensor";
                }
            }

            // Giving the preview control a document makes it render pages by raising PrintPage,
            // which is the first point where text gets filled.
            printPreviewControl1.Document = printDocument1;
            BringToFront();
        }

        /// <summary>
        /// Opens another independent, modeless instance of this form with its own fields.
        /// </summary>
        private void PrintSensorSummaryLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UI_PrintForm form = new UI_PrintForm();
            form.Show();
        }

        private void CancButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Assigning the document before showing the dialog means the printer and settings chosen
        /// there apply to printDocument1. Nothing is printed unless the dialog returns OK.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            printDialog1.Document = printDocument1;

            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // The preview control can leave its preview controller on the document (Mono).
                printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
                // Print raises PrintPage again, so the text is rebuilt and its print date reflects
                // the moment of printing rather than the preview.
                printDocument1.Print();
            }
        }

        /// <summary>
        /// Composes the whole summary into text and draws it on one page. HasMorePages is never
        /// set, so output is always a single page and anything running past the page edge is
        /// clipped.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            string Range = "";

            // Inclinometers get a "±" prefix on the range divided by 100. Other types get the
            // value formatted with "0.00", with no sign and no units.
            if (ThisSensor.IsInclino)
            {
                Range = "±" + QG40NInterfaceApplication.DivideString(ThisSensor.RangeInConfig, 100);

                // This is an exact string match, so it depends on DivideString producing precisely
                // "180,0" with a comma. Only then is the range rewritten as a full 360,0 span,
                // with ThisSensor.units appended to both figures.
                if (Range == "±180,0")
                {
                    Range = "360,0" + ThisSensor.units + " (±180,0" + ThisSensor.units + ")";
                }
            }
            else
            {
                Range = QG40NInterfaceApplication.DivideString(ThisSensor.RangeInConfig, 100, "0.00");
            }

            // Sensors with a product name list the detailed ordering fields. Otherwise only the
            // range and type are shown.
            if (ThisSensor.HasProductName)
            {
                text = "SENSOR OVERVIEW" +
                "\n" +
                "Original name: " + ThisSensor.ProductName.OriginalFullName + "\n" +
                "Sensitive axe(s): " + ThisSensor.SensitiveAxes + "\n" +

                "Output configuration: " + ThisSensor.OutputConfiguration + "\n" +
                "Mounting: " + ThisSensor.Mounting + "\n" +
                "Type: " + ThisSensor.Type + "\n" +
                "Actual range: " + Range + "\n" +

                "Supply voltage: " + ThisSensor.PowerSupply + "\n";
            }
            else
            {
                text = "SENSOR OVERVIEW" +
                "\n" +
                "Actual range: " + Range + "\n" +
                "Type: " + ThisSensor.Type + "\n";
            }



            text += "Serial number: " + QG40NInterfaceApplication.GetRegisterFromFile("9999") + "\n";

            // The user field register is read only when the sensor supports it; otherwise a fixed
            // placeholder line is written.
            if (ThisSensor.HasUserField)
            {
                text += "User info: " + QG40NInterfaceApplication.GetRegisterFromFile("1001") + "\n";
            }
            else
            {
                text += "User info: (not supported)\n";
            }

            text += "" +
            "\n" +
            "TECHNICAL INFORMATION" +
            "\n";


            // The filter counts as enabled only when the register text is exactly "1"; any other
            // value, including an empty one, prints as disabled. Band and factor are printed raw,
            // without scaling.
            if (QG40NInterfaceApplication.GetRegisterFromFile("1075") == "1")
            {
                //low pass filter aan
                text += "Static low pass filter: enabled" +
                    " (band: " + QG40NInterfaceApplication.GetRegisterFromFile("1080") +
                    ", factor: " + QG40NInterfaceApplication.GetRegisterFromFile("1085") + ")\n";
            }
            else
            {
                //low pass filter uit
                text += "Static low pass filter: disabled\n";
            }

            // Uses the same exact-"1" rule as the filter line above.
            if (QG40NInterfaceApplication.GetRegisterFromFile("1010") == "1")
            {
                //nulpunt ingeschakeld
                text += "Zeroïng: enabled\n";
            }
            else
            {
                //nulpunt uitgeschakeld
                text += "Zeroïng: disabled\n";
            }
            // DAC types get one transfer-characteristic line for each of outputs A, B and C. All
            // other types get setpoint blocks instead.
            if (ThisSensor.IsDacType)
            {
                if (QG40NInterfaceApplication.GetRegisterFromFile("1304") == "1")
                {
                    text += "Output A transfer characteristic : Inverse\n";
                }
                else
                {
                    text += "Output A transfer characteristic: Normal\n";
                }

                if (QG40NInterfaceApplication.GetRegisterFromFile("1309") == "1")
                {
                    text += "Output B transfer characteristic: Inverse\n";
                }
                else
                {
                    text += "Output B transfer characteristic: Normal\n";
                }

                if (QG40NInterfaceApplication.GetRegisterFromFile("1314") == "1")
                {
                    text += "Output C transfer characteristic: Inverse\n";
                }
                else
                {
                    text += "Output C transfer characteristic: Normal\n";
                }
            }
            else
            {
                // Three blocks for X, Y and the buzzer. Each block's register numbers run one
                // higher than the previous block's (for example warning setpoints 1306, 1307,
                // 1308). Setpoints and hysteresis are divided by 100 and shown in degrees. Delay
                // registers go through MultiplyString with factor 15 and are shown in ms.
                text +=
                "" +
                "\n"
                +
                "OUTPUT X"
                +
                "\n"
                +
                "Warning setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1306"), 100)
                + "°" +
                "\n"
                +
                "Warning Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1309"), 100) + "°"
                +
                "\n"
                +
                "Unsave to save delay time: " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1312"), 15) + "ms"
                +
                "\n"
                +
                "Save to unsafe delay time: " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1315"), 15) + "ms"
                +
                "\n"
                +
                "Alarm setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1321"), 100) + "°"
                +
                "\n"
                +
                "Alarm Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1324"), 100) + "°"
                +
                "\n"
                +
                "Alarm delay (off time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1327"), 15) + "ms"
                +
                "\n"
                +
                "Alarm delay (on time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1330"), 15) + "ms"
                +
                "\n"

                +
                "" +
                "\n" +
                "OUTPUT Y" +
                "\n"
                +
                "Warning setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1307"), 100) + "°"
                +
                "\n"
                +
                "Warning Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1310"), 100) + "°"
                +
                "\n"
                +
                "Warning delay (off time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1313"), 15) + "ms"
                +
                "\n"
                +
                "Warning delay (on time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1316"), 15) + "ms"
                +
                "\n"
                +
                "Alarm setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1322"), 100) + "°"
                +
                "\n"
                +
                "Alarm Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1325"), 100) + "°"
                +
                "\n"
                +
                "Alarm delay (off time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1328"), 15) + "ms"
                +
                "\n"
                +
                "Alarm delay (on time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1331"), 15) + "ms"
                +
                "\n"

                +
                "" +
                "\n" +
                "OUTPUT BUZZER" +
                "\n"
                +
                "Warning setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1308"), 100) + "°"
                +
                "\n"
                +
                "Warning Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1311"), 100) + "°"
                +
                "\n"
                +
                "Warning delay (off time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1314"), 15) + "ms"
                +
                "\n"
                +
                "Warning delay (on time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1317"), 15) + "ms"
                +
                "\n"
                +
                "Alarm setpoint: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1323"), 100) + "°"
                +
                "\n"
                +
                "Alarm Hysteresis: " + QG40NInterfaceApplication.DivideString(QG40NInterfaceApplication.GetRegisterFromFile("1326"), 100) + "°"
                +
                "\n"
                +
                "Alarm delay (off time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1329"), 15) + "ms"
                +
                "\n"
                +
                "Alarm delay (on time): " + QG40NInterfaceApplication.MultiplyString(QG40NInterfaceApplication.GetRegisterFromFile("1332"), 15) + "ms"
                +
                "\n";
            }

            // DateTime.Now is read at render time in the current culture's format, so the preview
            // and the printed page can show different times.
            text += "" +
            "\n" +
            "\n" +
            "Print date: " + DateTime.Now.ToString();

            // Coordinates are in the page's default units (hundredths of an inch on a printer).
            // The header sits at (150, 125) and the body 40 units below it. DrawString breaks the
            // body at each "\n". Both fonts are disposed once drawing is done.
            using (Font headerFont = new Font("Arial", 14, FontStyle.Bold), bodyFont = new Font("Arial", 10))
            {
                e.Graphics.DrawString("Sensor \"" + SensorName + "\"", headerFont, Brushes.Black, 150, 125);
                e.Graphics.DrawString(text, bodyFont, Brushes.Black, 150, 165);
            }

            if (imageOk)
            {
                // Drawn at its own resolution-based size with its top-left corner at (600, 900),
                // without scaling to the page.
                e.Graphics.DrawImage(image, 600, 900);
            }
        }

        /// <summary>
        /// The shared flag is reset however the form is closed, whether by Cancel or the window's
        /// close box. The null-conditional call covers the case where the picture never loaded.
        /// </summary>
        private void UI_PrintForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            UI_SummaryForm.LiveMonitorOnHold = false;
            image?.Dispose();
        }

        /// <summary>
        /// Writes the product's RealFullName rather than SensorName, followed by a blank line and
        /// the current text, with "\n" line endings. An existing file with the chosen name is
        /// overwritten.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Text files | *.txt";
            dialog.FileName = "Print output.txt";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.File.WriteAllText(dialog.FileName, ThisSensor.ProductName.RealFullName + "\n\n" + text);
            }
        }
    }
}
