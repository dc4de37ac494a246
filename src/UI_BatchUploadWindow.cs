/*
 * Lets the user load a batch file once and then configure sensors one at a time from it. Each
 * click connects to whichever sensor is on the interface, writes the loaded text to it and appends
 * one log line for that attempt. The text is held in a field and reused for every sensor until
 * another file is opened. Closing the window restarts the application when
 * Flags.BatchUploadstartedFormMain is set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    /// <summary>
    /// Configures one sensor after another from a batch file (*.dis) that the editor saved.
    /// </summary>
    public class UI_BatchUploadWindow : Form
    {
        /// <summary>
        /// Holds the whole file text; it stays empty until a file is chosen.
        /// </summary>
        private string batchFile = "";

        private Button OpenBatchFileButton;
        private Label BatchFileLabel;
        private Button ConfigureSensorButton;
        private RichTextBox LogTextBox;

        public UI_BatchUploadWindow()
        {
            InitializeComponent();
        }

        private void OpenBatchFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "DIS QG40N Batch File | *.dis";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The file is read once here, so later changes to it on disk don't reach sensors
                // configured from this window.
                batchFile = File.ReadAllText(dialog.FileName);
                BatchFileLabel.Text = Path.GetFileName(dialog.FileName);
            }
        }

        /// <summary>
        /// Configures the sensor now on the interface; the user then puts the next one on.
        /// </summary>
        private void ConfigureSensorButton_Click(object sender, EventArgs e)
        {
            string result;
            // A return of 0 means connected, and 1 comes back when the interface has no sensor. A
            // return of 5 means the sensor is not supported; the tests give 5 for a product name
            // not starting with QG40N. Every other code is logged as a failure.
            switch (QG40NInterfaceApplication.ConnectToSensor())
            {
                case 0:
                    try
                    {
                        QG40NInterfaceApplication.WriteConfigToSensor(batchFile);
                        result = "configured";
                    }
                    catch (InvalidOperationException ex)
                    {
                        // WriteConfigToSensor reports partial success or empty input by throwing.
                        // The message, such as "Configuration done, but 2 configurations where
                        // skipped", becomes the result.
                        result = ex.Message.Trim();
                    }
                    // The product name read during connect starts each line, e.g.
                    // "QG40N-SDXYH-045-AV-M12: configured".
                    result = ThisSensor.ProductName.OriginalFullName + ": " + result;
                    break;
                case 1:
                    result = UserMessages.msg_MainWindowConnectSensor;
                    break;
                case 5:
                    result = UserMessages.msg_SensorNotSupported;
                    break;
                default:
                    result = UserMessages.msg_ConfiguringFailed;
                    break;
            }
            // Lines are appended, so the log keeps one line per attempt across all sensors.
            LogTextBox.AppendText(result + "\n");
        }

        private void UI_BatchUploadWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The start window's poller and register read were put on hold for this window.
            if (Flags.BatchUploadstartedFormMain)
            {
                Application.Restart();
            }
        }

        private void InitializeComponent()
        {
            this.OpenBatchFileButton = new Button();
            this.BatchFileLabel = new Label();
            this.ConfigureSensorButton = new Button();
            this.LogTextBox = new RichTextBox();
            this.SuspendLayout();
            // 
            // OpenBatchFileButton
            // 
            this.OpenBatchFileButton.Location = new Point(13, 12);
            this.OpenBatchFileButton.Name = "OpenBatchFileButton";
            this.OpenBatchFileButton.Size = new Size(120, 23);
            this.OpenBatchFileButton.TabIndex = 0;
            this.OpenBatchFileButton.Text = "Open batch file";
            this.OpenBatchFileButton.Click += new EventHandler(this.OpenBatchFileButton_Click);
            // 
            // BatchFileLabel
            // 
            this.BatchFileLabel.Location = new Point(140, 17);
            this.BatchFileLabel.Name = "BatchFileLabel";
            this.BatchFileLabel.Size = new Size(310, 13);
            this.BatchFileLabel.Text = "No batch file opened";
            // 
            // ConfigureSensorButton
            // 
            this.ConfigureSensorButton.Location = new Point(13, 41);
            this.ConfigureSensorButton.Name = "ConfigureSensorButton";
            this.ConfigureSensorButton.Size = new Size(120, 23);
            this.ConfigureSensorButton.TabIndex = 1;
            this.ConfigureSensorButton.Text = "Configure sensor";
            this.ConfigureSensorButton.Click += new EventHandler(this.ConfigureSensorButton_Click);
            // 
            // LogTextBox
            // 
            this.LogTextBox.BackColor = SystemColors.ControlLightLight;
            this.LogTextBox.Location = new Point(13, 70);
            this.LogTextBox.Name = "LogTextBox";
            this.LogTextBox.ReadOnly = true;
            this.LogTextBox.Size = new Size(437, 200);
            this.LogTextBox.TabIndex = 2;
            this.LogTextBox.TabStop = false;
            // 
            // UI_BatchUploadWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(462, 282);
            this.Controls.Add(this.LogTextBox);
            this.Controls.Add(this.ConfigureSensorButton);
            this.Controls.Add(this.BatchFileLabel);
            this.Controls.Add(this.OpenBatchFileButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "UI_BatchUploadWindow";
            this.Text = "Upload multiple sensors";
            this.FormClosed += new FormClosedEventHandler(this.UI_BatchUploadWindow_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
