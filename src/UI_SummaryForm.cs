/*
 * Builds the sensor summary when the form opens and keeps the temp sensor data text as it stood
 * then. It also prepares the editor for DAC sensors, or sets the interface for NPN or PNP switch
 * outputs. Buttons open the configuration editor, the print form and the zero adjustment. A 500 ms
 * timer fills the live monitor label while the monitor is on and nothing has put it on hold. The
 * static hold flag and Flags.SummaryUpToDate are shared with other windows, and closing this form
 * ends the whole application.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    /// <summary>
    /// Shown once the registers are read: the sensor summary, with the editor, the print form, the
    /// zero adjustment and the live monitor.
    /// </summary>
    public class UI_SummaryForm : Form
    {
        /// <summary>
        /// Set while another window talks to the sensor; the live monitor then leaves it alone.
        /// </summary>
        public static bool LiveMonitorOnHold = false;
        /// <summary>
        /// Kept so that repeated clicks reuse one editor window instead of opening several.
        /// </summary>
        private UI_DacEditWindow editWindow;

        private IContainer components;
        private RichTextBox SummaryTextBox;
        private Button EditConfigurationButton;
        private Button PrintSummaryButton;
        private Button ZeroAdjustmentButton;
        private CheckBox LiveMonitorCheckBox;
        private Label LiveMonitorLabel;
        private Timer LiveMonitorTimer;

        public UI_SummaryForm()
        {
            InitializeComponent();
            ShowSummary();
            // This runs after ShowSummary, so it keeps the temp file's text as it is before the
            // user can edit anything.
            Constants.ConfigurationRestore = File.ReadAllText(Constants.TempSensorDataFileName);
            if (ThisSensor.IsDacType)
            {
                UI_DacEditWindow.RegisterCurrentConfiguration();
            }
            else if (ThisSensor.IsNpnType)
            {
                QG40NInterfaceApplication.ConfigureInterfaceForNPNSwitches();
            }
            else
            {
                QG40NInterfaceApplication.ConfigureInterfaceForPNPSwitches();
            }
            // Only DAC sensors show the editor button. The zero button stays visible but is
            // disabled on sensors without a zero function.
            EditConfigurationButton.Visible = ThisSensor.IsDacType;
            ZeroAdjustmentButton.Enabled = ThisSensor.HasZeroFunction;
            // Checked starts false, so restoring true raises CheckedChanged, which turns the
            // sensor's debug mode on.
            LiveMonitorCheckBox.Checked = QG40NInterfaceApplication.MonitorOn;
        }

        private void ShowSummary()
        {
            // Refreshes the sensor state before the text is built from a new ThisSensor. Marking
            // the summary current lets Print skip this work until the flag is cleared.
            QG40NInterfaceApplication.UpdateAndValidateSensor();
            Flags.SummaryUpToDate = true;
            Text = "Sensor summary | " + ThisSensor.ProductName.RealFullName;
            SummaryTextBox.Text = new ThisSensor().ToString();
        }

        private void EditConfigurationButton_Click(object sender, EventArgs e)
        {
            // The editor hides itself on Close; once disposed by the window's X a new one is made.
            if (editWindow == null || editWindow.IsDisposed)
            {
                editWindow = new UI_DacEditWindow();
            }
            editWindow.Show();
        }

        private void PrintSummaryButton_Click(object sender, EventArgs e)
        {
            // An edit since the summary was made leaves it out of date.
            if (!Flags.SummaryUpToDate)
            {
                ShowSummary();
            }
            // The hold is set before the print form opens, so the timer stops polling while that
            // form uses the sensor.
            LiveMonitorOnHold = true;
            new UI_PrintForm().Show();
        }

        private void ZeroAdjustmentButton_Click(object sender, EventArgs e)
        {
            QG40NInterfaceApplication.PerformZeroAdjustment();
        }

        private void LiveMonitorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The shared state is set first, so the timer sees it on its next tick. Turning the
            // monitor off also blanks the label.
            QG40NInterfaceApplication.MonitorOn = LiveMonitorCheckBox.Checked;
            if (QG40NInterfaceApplication.MonitorOn)
            {
                QG40NInterfaceApplication.EnableSensorDebugMode(true);
            }
            else
            {
                QG40NInterfaceApplication.DisableSensorDebugMode();
                LiveMonitorLabel.Text = "";
            }
        }

        private void LiveMonitorTimer_Tick(object sender, EventArgs e)
        {
            // While the monitor is off or held, each tick returns at once and the label keeps its
            // text.
            if (!QG40NInterfaceApplication.MonitorOn || LiveMonitorOnHold)
            {
                return;
            }
            // Switch sensors show their switch state. DAC sensors show streamed data only once
            // debug mode is on; until then the label is not updated.
            if (!ThisSensor.IsDacType)
            {
                LiveMonitorLabel.Text = QG40NInterfaceApplication.GetSwitchState();
            }
            else if (ThisSensor.SensorDebugModeOn)
            {
                LiveMonitorLabel.Text = QG40NInterfaceApplication.GetQG40NConfiguratorData();
            }
        }

        private void UI_SummaryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes the hidden start window too, which closes the files and turns the LEDs on.
            Application.Exit();
        }

        /// <summary>
        /// The container owns the timer, so disposing it stops the ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.SummaryTextBox = new RichTextBox();
            this.EditConfigurationButton = new Button();
            this.PrintSummaryButton = new Button();
            this.ZeroAdjustmentButton = new Button();
            this.LiveMonitorCheckBox = new CheckBox();
            this.LiveMonitorLabel = new Label();
            this.LiveMonitorTimer = new Timer(this.components);
            this.SuspendLayout();
            // 
            // SummaryTextBox
            // 
            this.SummaryTextBox.BackColor = SystemColors.ControlLightLight;
            this.SummaryTextBox.Location = new Point(13, 12);
            this.SummaryTextBox.Name = "SummaryTextBox";
            this.SummaryTextBox.ReadOnly = true;
            this.SummaryTextBox.Size = new Size(437, 300);
            this.SummaryTextBox.TabIndex = 0;
            this.SummaryTextBox.TabStop = false;
            // 
            // EditConfigurationButton
            // 
            this.EditConfigurationButton.Location = new Point(13, 318);
            this.EditConfigurationButton.Name = "EditConfigurationButton";
            this.EditConfigurationButton.Size = new Size(140, 23);
            this.EditConfigurationButton.TabIndex = 1;
            this.EditConfigurationButton.Text = "Edit configuration";
            this.EditConfigurationButton.Click += new EventHandler(this.EditConfigurationButton_Click);
            // 
            // PrintSummaryButton
            // 
            this.PrintSummaryButton.Location = new Point(161, 318);
            this.PrintSummaryButton.Name = "PrintSummaryButton";
            this.PrintSummaryButton.Size = new Size(140, 23);
            this.PrintSummaryButton.TabIndex = 2;
            this.PrintSummaryButton.Text = "Print summary";
            this.PrintSummaryButton.Click += new EventHandler(this.PrintSummaryButton_Click);
            // 
            // ZeroAdjustmentButton
            // 
            this.ZeroAdjustmentButton.Location = new Point(310, 318);
            this.ZeroAdjustmentButton.Name = "ZeroAdjustmentButton";
            this.ZeroAdjustmentButton.Size = new Size(140, 23);
            this.ZeroAdjustmentButton.TabIndex = 3;
            this.ZeroAdjustmentButton.Text = "Zero adjustment";
            this.ZeroAdjustmentButton.Click += new EventHandler(this.ZeroAdjustmentButton_Click);
            // 
            // LiveMonitorCheckBox
            // 
            this.LiveMonitorCheckBox.AutoSize = true;
            this.LiveMonitorCheckBox.Location = new Point(13, 351);
            this.LiveMonitorCheckBox.Name = "LiveMonitorCheckBox";
            this.LiveMonitorCheckBox.TabIndex = 4;
            this.LiveMonitorCheckBox.Text = "Live monitor";
            this.LiveMonitorCheckBox.CheckedChanged += new EventHandler(this.LiveMonitorCheckBox_CheckedChanged);
            // 
            // LiveMonitorLabel
            // 
            this.LiveMonitorLabel.Location = new Point(110, 352);
            this.LiveMonitorLabel.Name = "LiveMonitorLabel";
            this.LiveMonitorLabel.Size = new Size(340, 13);
            // 
            // LiveMonitorTimer
            // 
            this.LiveMonitorTimer.Enabled = true;
            this.LiveMonitorTimer.Interval = 500;
            this.LiveMonitorTimer.Tick += new EventHandler(this.LiveMonitorTimer_Tick);
            // 
            // UI_SummaryForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(462, 378);
            this.Controls.Add(this.LiveMonitorLabel);
            this.Controls.Add(this.LiveMonitorCheckBox);
            this.Controls.Add(this.ZeroAdjustmentButton);
            this.Controls.Add(this.PrintSummaryButton);
            this.Controls.Add(this.EditConfigurationButton);
            this.Controls.Add(this.SummaryTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "UI_SummaryForm";
            this.FormClosed += new FormClosedEventHandler(this.UI_SummaryForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
