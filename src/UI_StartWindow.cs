/*
 * Runs the start window, which finds the USB interface, waits for a supported sensor, reads its
 * registers into a temporary file and then hands over to the summary window. The constructor
 * subscribes the static USB handlers and connects to the interface. Once the form is shown, the
 * CheckIfSensorIsConnected worker polls in an endless loop and offers driver installation while
 * the interface is missing. When a sensor name containing "QG40" comes back, it marshals
 * StartReadSensorRegisters onto the UI thread, which starts SensorReadRegisterTask to write each
 * reply to TempSensorDataWriter; the completion handler opens UI_SummaryForm on success. Static
 * flags coordinate the workers: CheckIfSensorIsConnectedHold parks the poller during a read,
 * StartReadSensorRegistersHold pauses the reader, and ReadingSensorRegistersBusy blocks a second
 * read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using Microsoft.VisualBasic;
using static QG40NConfiguratorToolX86.QG40N;

namespace QG40NConfiguratorToolX86
{
    public class UI_StartWindow : Form
    {
        /// <summary>
        /// Set once a driver install has been attempted, so the polling loop offers installation at
        /// most once per process; a restarted process starts with it false again.
        /// </summary>
        public static bool HardwareInstallerRunned = false;
        public static bool ServiceModeIsOn = false;
        /// <summary>
        /// Both streams open the same temp file at type load; the writer's Create truncates it. The
        /// reader opens first: its FileShare.ReadWrite is what lets the writer, and later rewrites
        /// of the file, open while it holds it (Mono keeps the first opener's sharing for a file).
        /// </summary>
        public static Stream iTempSensorDataStream = new FileStream(Constants.TempSensorDataFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
        public static Stream oTempSensorDataStream = new FileStream(Constants.TempSensorDataFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
        public static StreamReader TempSensorDataReader = new StreamReader(iTempSensorDataStream);
        public static StreamWriter TempSensorDataWriter = new StreamWriter(oTempSensorDataStream);
        /// <summary>
        /// Tested by the register-reading loop before each register; while true the loop sleeps in
        /// 100 ms steps, so setting it pauses a read without cancelling it.
        /// </summary>
        private static bool StartReadSensorRegistersHold = false;
        /// <summary>
        /// Set after RunWorkerAsync succeeds; cleared on several early returns inside DoWork and
        /// always by RunWorkerCompleted.
        /// </summary>
        private static bool ReadingSensorRegistersBusy = false;
        /// <summary>
        /// Accumulates every key pressed while the form has focus; KeyUp compares it with the
        /// service password on Return and then empties it.
        /// </summary>
        private string pass = "";
        private Process[] WindowsInstallerProcess = Process.GetProcessesByName("dinotify");
        private int debugcnt;

        private IContainer components;
        private PictureBox UI_StartWindowImage;
        private RichTextBox UI_MainWindowTextBox;
        private BackgroundWorker SensorReadRegisterTask;
        private ProgressBar progressBar1;
        private BackgroundWorker CheckIfSensorIsConnected;
        private LinkLabel BatchUploadLabel;

        public UI_StartWindow()
        {
            Flags.MainWindowIsOpen = true;
            InitializeComponent();
            if (File.Exists("restore"))
            {
                File.Delete("restore");
            }
            // The handlers are static, so this form learns of device changes only through the
            // flags and InterfaceDetected that its poller reads.
            DeviceNotification.UsbDeviceNotifier.OnDeviceNotify += DeviceNotification.OnDeviceEvent;
            UsbDevice.UsbErrorEvent += DeviceNotification.UsbDevice_UsbErrorEvent;
            QG40NInterfaceApplication.ConnectWithInterface();
            QG40NInterfaceApplication.DisableInterfaceLeds();
        }

        private void UI_StartWindow_Load(object Sender, EventArgs E)
        {
            // The log writer exists only when one of these flags is set, and constructing it
            // overwrites any earlier log with the same name.
            if (Flags.InterfaceLogOn || Flags.ReportDebugData)
            {
                QG40NInterfaceApplication.DebugLogWriter = new StreamWriter(QG40NInterfaceApplication.DebugLogFileName);
            }
            CheckIfSensorIsConnected.WorkerSupportsCancellation = true;
            SensorReadRegisterTask.WorkerSupportsCancellation = true;
            // The header is the legend for the raw interface debug records written later to the
            // same log.
            QG40NInterfaceApplication.logdata("QG40N Configurator debug log (firmware and software)\n" +
                                              "Started: " + DateTime.Now + "\n" +
                                              "Collect interface information: " + Flags.GatherInterfaceInfo +
                                              "\n\n" +
                                              "Raw debug data (interface) legend:\n" +
                                              "Flags:\t\t\tT/t transmit flag on/off; R/r receive flag on/off;\n" +
                                              "Functions:\t\t[/] UART RX start/stop; {/} debug recording start/stop; (/) USB ISR start/stop\n" +
                                              "Characters:\t\t'c' Sent/received character (c); c! control character, with offset off 33;\n" +
                                              "Additional:\t\tNO non-implemented function; = host wait time-out;\n" +
                                              "UART errors:\tUE1 UART framing error; UE2 UART overrun error;\n" +
                                              "Check points:\t1: Vendor read request (USB)\n" +
                                              "\t\t\t\t2: Vendor read sensor sensor response (not implemented)(USB)\n" +
                                              "\t\t\t\t3: Vendor write request (USB)\n" +
                                              "\t\t\t\t4: Vendor approval (interface buffer contents to sensor) (USB)\n" +
                                              "\t\t\t\t5: Vendor clear request (USB)\n" +
                                              "\t\t\t\t6: -\n" +
                                              "\t\t\t\t7: Vendor 'Sensor in factory mode request' (USB)\n" +
                                              "\t\t\t\t8: Start sending data to sensor\n");
        }
        private void UI_StartWindow_Shown(object sender, EventArgs e)
        {
            // Polling starts only once the form is shown, because the worker posts its text
            // through BeginInvoke, which throws until the window handle exists.
            CheckIfSensorIsConnected.RunWorkerAsync();
        }

        private void UI_StartWindow_FormClosing(object Sender, FormClosingEventArgs E)
        {
            QG40NInterfaceApplication.logdata("debug counter: " + debugcnt + "\n");
            // All closes share one try, so the first call that throws skips the rest. Closing
            // TempSensorDataWriter again after RunWorkerCompleted closed it does not throw.
            // DebugLogWriter is null when logging is off, and the exception that causes is caught
            // after everything else has run.
            try
            {
                QG40NInterfaceApplication.FirstRunWriter?.Close();
                TempSensorDataReader.Close();
                TempSensorDataWriter.Close();
                iTempSensorDataStream.Close();
                oTempSensorDataStream.Close();
                QG40NInterfaceApplication.EnableInterfaceLeds();
                QG40NInterfaceApplication.DebugLogWriter.Close();
            }
            catch (Exception)
            {
            }
        }

        public void StartReadSensorRegisters()
        {
            // The poller is held first and released only when no sensor is alive, so it stays
            // parked in its hold loop while the read is being set up.
            Flags.CheckIfSensorIsConnectedHold = true;
            if (!Flags.SensorIsAlive)
            {
                Flags.CheckIfSensorIsConnectedHold = false;
                return;
            }
            Thread.Sleep(200);
            progressBar1.Value = 0;
            // One bar step per DAC table entry; ProgressChanged advances one step for each
            // register read.
            progressBar1.Maximum = QG40N.DAC.Registers.Length;
            progressBar1.Step = 1;
            UI_MainWindowTextBox.Clear();
            // If a read is already running, the method returns with the poller still held; it
            // stays parked until that read completes.
            if (ReadingSensorRegistersBusy)
            {
                return;
            }
            try
            {
                if (!ReadingSensorRegistersBusy)
                {
                    SensorReadRegisterTask.RunWorkerAsync();
                }
                // If RunWorkerAsync throws, for example because the worker is still busy, the
                // message is shown and the flag is left as it was.
                ReadingSensorRegistersBusy = true;
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
        }

        private void SensorReadRegisterTask_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Name = "SensorReadRegisterTask_DoWork";
            Thread.Sleep(100);
            var resp = "";
            var worker = sender as BackgroundWorker;
            // Reporting is switched on inside DoWork before the first ReportProgress call, which
            // throws while it is off.
            worker.WorkerReportsProgress = true;

            // DoWork runs on a thread-pool thread, so text-box updates are posted to the UI
            // thread.
            BeginInvoke(new MethodInvoker(delegate
            {
                UI_MainWindowTextBox.AppendText(UserMessages.msg_MainWindowAnalysingSensor);
            }));

            // The loop ends at MaxRegisters or earlier at the first table entry equal to 9999;
            // that entry is still sent and its reply recorded before the check below ends the
            // read.
            for (var i = 0; i < MaxRegisters; i++)
            {
                while (StartReadSensorRegistersHold)
                {
                    Thread.Sleep(100);
                }
                // Checked before every register, so losing the interface stops the read at the
                // next register, with the message box shown from the worker thread.
                if (!Flags.QG40NConfiguratorIsAlive)
                {
                    MessageBox.Show(UserMessages.msg_InterfaceDisconnected);
                    ReadingSensorRegistersBusy = false;
                    return;
                }
                if (ThisSensor.IsDacType)
                {
                    // Integer division makes i / 100 zero for every i below 100, so the value
                    // passed is always 0; the handler ignores it and steps the bar once.
                    worker.ReportProgress(i / 100 * DAC.Registers.Length);
                    // The command is "r" plus the register number; register 1000 gives "r1000",
                    // the same form the poller uses to probe for a sensor.
                    resp = QG40NInterfaceApplication.SendMessageToInterface("r" + DAC.Registers[i]);
                }
                else
                {
                    worker.ReportProgress(i / 100 * Tilt.Registers.Length);
                    resp = QG40NInterfaceApplication.SendMessageToInterface("r" + Tilt.Registers[i]);
                }
                // A lost sensor ends the work without clearing ReadingSensorRegistersBusy here;
                // RunWorkerCompleted clears it.
                if (!Flags.SensorIsAlive)
                {
                    return;
                }
                // Empty replies and the literal "pass" are not stored. Every other reply is
                // written as one line, including one that contains "error", because the error
                // check comes later.
                if (resp != "" && resp != "pass")
                {
                    try
                    {
                        TempSensorDataWriter.WriteLine(resp);
                    }
                    catch (Exception E)
                    {
                        // The failure is written to the text box directly from the worker thread,
                        // and the inner catch discards anything that raises.
                        try
                        {
                            UI_MainWindowTextBox.AppendText(E.Message + " - TempSensorData\n");
                        }
                        catch (Exception) { }
                        ReadingSensorRegistersBusy = false;
                        return;
                    }
                }
                if (ThisSensor.IsDacType)
                {
                    if (DAC.Registers[i] == 9999)
                    {
                        // ReadRegisterDone is the flag that both RunWorkerCompleted and the
                        // poller's hold loop test to treat the read as finished.
                        Flags.ReadRegisterDone = true;
                        ReadingSensorRegistersBusy = false;
                        return;
                    }
                }
                else if (Tilt.Registers[i] == 9999)
                {
                    Flags.ReadRegisterDone = true;
                    ReadingSensorRegistersBusy = false;
                    return;
                }

                // A reply containing "error" aborts the whole read rather than skipping that
                // register; RunWorkerCompleted then reports failure because ReadRegisterDone is
                // unset.
                if (resp.Contains("error"))
                {
                    MessageBox.Show(UserMessages.msg_MainWindowInterfaceNotResponding);
                    ReadingSensorRegistersBusy = false;
                    return;
                }
            }
        }

        private void SensorReadRegisterTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.PerformStep();
        }

        private void SensorReadRegisterTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork returns by any path, including the early returns
            // for a lost sensor or interface.
            progressBar1.Value = 0;
            if (Flags.ReadRegisterDone)
            {
                UI_MainWindowTextBox.AppendText(UserMessages.msg_MainWindowSensorAnalysingDone);
                // Closing the writer flushes the buffered replies into the temp file before the
                // summary window is created.
                TempSensorDataWriter.Close();
                Flags.SummaryUpToDate = true;
                var summaryWindow = new UI_SummaryForm();
                summaryWindow.Show();
                // The window is hidden, not closed, so its FormClosing cleanup does not run here.
                Hide();
                Flags.RestartIfHardwareDisconnected = true;
            }
            else
            {
                UI_MainWindowTextBox.AppendText(UserMessages.msg_MainWindowAnalysingSensorFailed);
                // Releasing the hold lets the poller leave its wait and probe again; if the sensor
                // still answers with a "QG40" name, a new read starts automatically.
                Flags.CheckIfSensorIsConnectedHold = false;
            }
            ReadingSensorRegistersBusy = false;
        }

        private void CheckIfSensorIsConnected_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Name = "CheckIfSensorIsConnected_DoWork";
            var msg = "";
            var lastMsg = "";
            var textBox = "";
            // The loop has no Sleep, so passes follow one another as fast as the probe returns;
            // the text box is rewritten only when the message changes.
            for (;;)
            {
                if (Flags.QG40NConfiguratorIsAlive)
                {
                    // A reply counts as a sensor only if it echoes "r1000"; it is treated as a
                    // supported model only if it also contains "QG40".
                    string resp = QG40NInterfaceApplication.SendMessageToInterface("r1000", 1);
                    if (resp.Contains("r1000"))
                    {
                        QG40NInterfaceApplication.ConnectToSensor();
                        Flags.SensorIsAlive = true;
                        if (resp.Contains("QG40"))
                        {
                            // TrimStart treats its argument as a set of characters and strips
                            // every leading 'r', '1', '0', space and '>'; for "r1000 > QG40..."
                            // the text from "QG40" on remains.
                            QG40NInterfaceApplication.GetQG40NSpecsFromSensorName(resp.TrimStart("r1000 > ".ToCharArray()));
                            msg = UserMessages.msg_MainWindowFoundSensor;
                            try
                            {
                                // The read is started on the UI thread because it touches the
                                // progress bar and text box; the catch covers BeginInvoke failing,
                                // for example after the handle is gone.
                                BeginInvoke(new MethodInvoker(delegate { StartReadSensorRegisters(); }));
                            }
                            catch (Exception) { }
                            // The poller waits here without sleeping until one of two things
                            // happens. If the read succeeds, ReadRegisterDone ends the worker for
                            // good. If it fails, RunWorkerCompleted clears the hold and the outer
                            // loop resumes.
                            Flags.CheckIfSensorIsConnectedHold = true;
                            while (Flags.CheckIfSensorIsConnectedHold)
                            {
                                if (Flags.ReadRegisterDone)
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            msg = UserMessages.msg_SensorNotSupported;
                        }
                    }
                    else
                    {
                        Flags.SensorIsAlive = false;
                        msg = UserMessages.msg_MainWindowConnectSensor;
                    }
                }
                else
                {
                    // Installation is offered only when the first-run marker file is absent and no
                    // install has been attempted in this process.
                    if (!File.Exists(Constants.FirstRun) && !HardwareInstallerRunned)
                    {
                        try
                        {
                            if (MessageBox.Show("The QG40N interface is not installed, would you like to do it now?", "Message", MessageBoxButtons.YesNo) ==
                                DialogResult.Yes)
                            {
                                MessageBox.Show("Please connect the QG40N USB-interface. Wait untill Windows has finished installing, then press OK");
                                int waitCount = 0;
                                // Waits at most about 15 seconds (150 passes of 100 ms) and then
                                // continues even if Windows is still busy.
                                while (QG40NInterfaceApplication.WindowsInstallerIsBusy())
                                {
                                    BeginInvoke(new MethodInvoker(delegate
                                    {
                                        UI_MainWindowTextBox.Clear();
                                        UI_MainWindowTextBox.AppendText("Waiting for Windows to finish automatic installation ...");
                                    }));
                                    Thread.Sleep(100);
                                    if (++waitCount > 150)
                                    {
                                        break;
                                    }
                                }
                                BeginInvoke(new MethodInvoker(delegate
                                {
                                    UI_MainWindowTextBox.Clear();
                                    UI_MainWindowTextBox.AppendText("Installing interface, this could take a moment...");
                                }));
                                // On success the application restarts; on failure the flag below
                                // still prevents the offer from being repeated.
                                if (!QG40NInterfaceApplication.InstallFilter())
                                {
                                    BeginInvoke(new MethodInvoker(delegate
                                    {
                                        UI_MainWindowTextBox.AppendText("\nFailed, restart application");
                                    }));
                                }
                                else
                                {
                                    Application.Restart();
                                }
                                HardwareInstallerRunned = true;
                            }
                        }
                        catch (Exception Ex)
                        {
                            MessageBox.Show(Ex.Message);
                        }
                    }
                    // A detected interface gets the filter installed once without asking, even
                    // when the first-run marker exists.
                    if (QG40NInterfaceApplication.InterfaceDetected && !HardwareInstallerRunned)
                    {
                        QG40NInterfaceApplication.InstallFilter();
                        HardwareInstallerRunned = true;
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            UI_MainWindowTextBox.Clear();
                            UI_MainWindowTextBox.AppendText("Installing interface, this could take a moment...");
                        }));
                    }
                    msg = UserMessages.msg_MainWindowConnectInterface;
                }
                // textBox is set by the posted delegate, so it stays empty until the first update
                // has run, and every pass until then posts the message again. The delegate
                // captures the variable msg, not its value, so it shows whatever msg holds when
                // the UI thread runs it.
                if (msg != lastMsg || textBox == "")
                {
                    try
                    {
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            UI_MainWindowTextBox.Clear();
                            UI_MainWindowTextBox.AppendText(msg);
                            textBox = UI_MainWindowTextBox.Text;
                        }));
                    }
                    catch (Exception) { }
                }
                lastMsg = msg;
            }
        }

        private void PromptServiceMenu()
        {
            // Any running register read is paused before the modal input boxes appear. The hold is
            // released again on every path except the message path, which restarts the
            // application, and boot load mode, which leaves the read paused.
            StartReadSensorRegistersHold = true;
            var cmd = "";
            cmd = Interaction.InputBox("Enter command\n(Choose 'Message' or 'boot load mode')", "Command",
                                       "", Constants.InputDialogPosX, Constants.InputDialogPosY);
            // A cancelled InputBox returns an empty string, which falls through to the default
            // branch.
            switch (cmd.ToLower().Trim())
            {
                case "message":
                    cmd = Interaction.InputBox("Send message to interface: ", "Custom message",
                                               "", Constants.InputDialogPosX, Constants.InputDialogPosY);
                    QG40NInterfaceApplication.SendMessageToInterface(cmd);
                    Application.Restart();
                    break;
                case "boot load mode":
                    var result = MessageBox.Show("Enter boot load mode?", "Warning", 
                                                 MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        QG40NInterfaceApplication.BootLoadMode();
                        UI_MainWindowTextBox.Clear();
                        UI_MainWindowTextBox.AppendText("Boot load mode");
                    }
                    else
                    {
                        StartReadSensorRegistersHold = false;
                    }
                    break;
                default:
                    StartReadSensorRegistersHold = false;
                    break;
            }
        }

        private void CheckIfSensorIsConnected_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UI_MainWindowTextBox.AppendText(Flags.SensorIsAlive + "\n");
        }

        private void BatchUploadLabel_MouseClick(object sender, MouseEventArgs e)
        {
            // Both the poller and any register read are parked before control passes to the batch
            // window, and this form is hidden rather than closed.
            Flags.CheckIfSensorIsConnectedHold = true;
            StartReadSensorRegistersHold = true;
            Flags.BatchUploadstartedFormMain = true;
            UI_BatchUploadWindow batchUploadWindow = new UI_BatchUploadWindow();
            batchUploadWindow.Show();
            Hide();
        }

        private void InstallFilter_Click(object sender, EventArgs e)
        {
            QG40NInterfaceApplication.InstallFilter();
        }

        private void UI_StartWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyValue is the key code, so letters arrive upper-case whatever the Shift state, and
            // Return itself appends a carriage return.
            pass += (char) e.KeyValue;
        }

        private void UI_StartWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Trim removes the carriage return appended by the Return key, so only the typed
                // characters are compared.
                if (pass.Trim() == Constants.ServiceModePass)
                {
                    PromptServiceMenu();
                }
                pass = "";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview = true is what routes key presses to the form's KeyDown and KeyUp handlers
        /// for the service password. Of the two workers, only SensorReadRegisterTask gets a
        /// RunWorkerCompleted handler.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(UI_StartWindow));
            this.UI_StartWindowImage = new PictureBox();
            this.UI_MainWindowTextBox = new RichTextBox();
            this.SensorReadRegisterTask = new BackgroundWorker();
            this.progressBar1 = new ProgressBar();
            this.CheckIfSensorIsConnected = new BackgroundWorker();
            this.BatchUploadLabel = new LinkLabel();
            ((ISupportInitialize)(this.UI_StartWindowImage)).BeginInit();
            this.SuspendLayout();
            // 
            // UI_StartWindowImage
            // 
            this.UI_StartWindowImage.Image = ((Image)(resources.GetObject("UI_StartWindowImage.Image")));
            this.UI_StartWindowImage.ImageLocation = "";
            this.UI_StartWindowImage.Location = new Point(85, 12);
            this.UI_StartWindowImage.Name = "UI_StartWindowImage";
            this.UI_StartWindowImage.Size = new Size(295, 165);
            this.UI_StartWindowImage.SizeMode = PictureBoxSizeMode.StretchImage;
            this.UI_StartWindowImage.TabIndex = 2;
            this.UI_StartWindowImage.TabStop = false;
            // 
            // UI_MainWindowTextBox
            // 
            this.UI_MainWindowTextBox.BackColor = SystemColors.ControlLightLight;
            this.UI_MainWindowTextBox.Cursor = Cursors.Arrow;
            this.UI_MainWindowTextBox.DetectUrls = false;
            this.UI_MainWindowTextBox.Location = new Point(13, 227);
            this.UI_MainWindowTextBox.Name = "UI_MainWindowTextBox";
            this.UI_MainWindowTextBox.ReadOnly = true;
            this.UI_MainWindowTextBox.Size = new Size(437, 62);
            this.UI_MainWindowTextBox.TabIndex = 3;
            this.UI_MainWindowTextBox.TabStop = false;
            this.UI_MainWindowTextBox.Text = "Please wait...";
            // 
            // SensorReadRegisterTask
            // 
            this.SensorReadRegisterTask.DoWork += new DoWorkEventHandler(this.SensorReadRegisterTask_DoWork);
            this.SensorReadRegisterTask.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.SensorReadRegisterTask_RunWorkerCompleted);
            this.SensorReadRegisterTask.ProgressChanged += new ProgressChangedEventHandler(this.SensorReadRegisterTask_ProgressChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(13, 295);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(437, 23);
            this.progressBar1.TabIndex = 4;
            // 
            // CheckIfSensorIsConnected
            // 
            this.CheckIfSensorIsConnected.DoWork += new DoWorkEventHandler(this.CheckIfSensorIsConnected_DoWork);
            this.CheckIfSensorIsConnected.ProgressChanged += new ProgressChangedEventHandler(this.CheckIfSensorIsConnected_ProgressChanged);
            // 
            // BatchUploadLabel
            // 
            this.BatchUploadLabel.AutoSize = true;
            this.BatchUploadLabel.Location = new Point(332, 321);
            this.BatchUploadLabel.Name = "BatchUploadLabel";
            this.BatchUploadLabel.Size = new Size(118, 13);
            this.BatchUploadLabel.TabIndex = 5;
            this.BatchUploadLabel.TabStop = true;
            this.BatchUploadLabel.Text = "Upload multiple sensors";
            this.BatchUploadLabel.MouseClick += new MouseEventHandler(this.BatchUploadLabel_MouseClick);
            // 
            // UI_StartWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(462, 345);
            this.Controls.Add(this.BatchUploadLabel);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.UI_MainWindowTextBox);
            this.Controls.Add(this.UI_StartWindowImage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "UI_StartWindow";
            this.Text = "QG40N Configurator Tool";
            this.Load += new EventHandler(this.UI_StartWindow_Load);
            this.Shown += new EventHandler(this.UI_StartWindow_Shown);
            this.KeyUp += new KeyEventHandler(this.UI_StartWindow_KeyUp);
            this.FormClosing += new FormClosingEventHandler(this.UI_StartWindow_FormClosing);
            this.KeyDown += new KeyEventHandler(this.UI_StartWindow_KeyDown);
            ((ISupportInitialize)(this.UI_StartWindowImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
