/*
 * Drives a USB configurator interface that relays text commands to a QG40N sensor, and stores what
 * the sensor reports about itself. All state is static and shared: the USB device handle, the byte
 * array used for every control transfer, busy flags, counters and the debug log writer. The flow
 * has four stages. ConnectWithInterface opens the device. ConnectToSensor puts the sensor into
 * factory mode and decodes its name. ReadConfigFromSensor copies every register reply into a
 * temporary file. UpdateAndValidateSensor and GetRegisterFromFile then read that file, never the
 * sensor. Nearly every sensor exchange goes through SendMessageToInterface, which uses
 * USB_sendCommand for each transfer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using LibUsbDotNet.DeviceNotify;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using LibUsbDotNet.LibUsb;
using System.Threading;
using System.Text.RegularExpressions;
using System.Drawing;

namespace QG40NConfiguratorToolX86
{

    public class QG40NInterfaceApplication
    {
		/// <summary>
		/// Returns true as soon as any running process name contains the given text, and false if
		/// none does.
		/// </summary>
		public static bool WindowsInstallerIsBusy()
		{
			// This takes a snapshot of the process list. A process that starts after this call is
			// not seen.
			Process[] procList = Process.GetProcesses();
			foreach (Process p in procList)
			{
				if (p.ProcessName.Contains("dinotify")) return true;
			}

			return false;
		}

		/// <summary>
		/// Detects whether the filter driver is installed by running a helper executable for the
		/// detected architecture. It returns true if the helper's output mentions the device name.
		/// </summary>
		public static bool FilterDriverIsInstalled()
		{
			string Arch = GetProcArch();
			string output = "";

			Process p = new Process();
			// The path is relative, so it is resolved against the working directory. GetProcArch
			// supplies the subfolder name, such as "x86" or "amd64".
			p.StartInfo.FileName = "Driver/" + Arch + "/testlibusb.exe";
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.CreateNoWindow = false;
			p.StartInfo.Verb = "runas";

			try
			{
				p.Start();
				while (!p.StandardOutput.EndOfStream) output = output + p.StandardOutput.ReadLine() + " ";

				return output.Contains("QG40N");
			}
			catch (Exception ex)
			{
				// A launch failure, such as a missing executable, is reported to the user and
				// counts as "not installed".
				MessageBox.Show("Error: " + ex.Message + ": " + p.StartInfo.FileName);
				return false;
			}
		}

        /// <summary>
        /// Picks the architecture folder name used by the driver and setup paths. It reads the
        /// machine-level PROCESSOR_ARCHITECTURE variable and lowercases it.
        /// </summary>
        public static string GetProcArch()
        {
            string osArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToLower();

            // Any value other than the three known names falls back on the pointer size of this
            // process: 4 bytes gives "x86", and any other size gives "amd64".
            if (osArchitecture != "x86" && osArchitecture != "amd64" && osArchitecture != "ia64")
            {
				int ptrSize = IntPtr.Size;
				if (ptrSize == 4)
				{
					osArchitecture = "x86";
				}
				else
				{
					osArchitecture = "amd64";
				}
			}

            return osArchitecture;
        }

        /// <summary>
        /// Runs the architecture-specific setup batch file and judges success from its console
        /// output. A nonzero exit code is shown to the user but does not by itself decide the
        /// result.
        /// </summary>
        public static bool InstallFilter()
        {
			string exitCode;
			string Arch = GetProcArch();

			string output = "";
			Process p = new Process();
			// As an example, on an amd64 machine this resolves to
			// Setup/QG40N_Tool_Setup_amd64.bat, relative to the working directory.
			p.StartInfo.FileName = "Setup/QG40N_Tool_Setup_" + Arch + ".bat";
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.RedirectStandardError = true;
			p.StartInfo.CreateNoWindow = true;
			p.StartInfo.Verb = "runas";

			try { p.Start(); }

			catch (Exception x) { MessageBox.Show("Error: " + x.Message + ": " + p.StartInfo.FileName); return false; }
			// Standard output is read to the end before WaitForExit. This order keeps the child
			// from blocking on a full output pipe while this process waits for it to exit.
			output = p.StandardOutput.ReadToEnd(); p.WaitForExit();
			output += "\nExit code: " + p.ExitCode;

			exitCode = p.ExitCode.ToString().Trim();

			if (exitCode != "0")MessageBox.Show("Installer exited with an error code: " + exitCode);

			// Success needs all four markers in the lowercased output: the vendor id text, both
			// device stop and start messages, and an "installing" line. A partial log counts as a
			// failure.
			if (output.ToLower().Contains("vid_16c0") && output.ToLower().Contains("stopping devices..")
					&& output.ToLower().Contains("starting devices..") && output.ToLower().Contains("installing"))
			{
				logdata("Succesfully installed QG40N hardware");
				// The whole installer output is written to the first-run file. That file's
				// presence or content may be checked elsewhere.
				FirstRunWriter = new StreamWriter(Constants.FirstRun);
				FirstRunWriter.Write(output);
				return true;
			}
			
			logdata("Driver installation failed, info: " + output);
			if (Flags.EngineersMode) MessageBox.Show("Driver installation failed");

			return false;
        }


        /// <summary>
        /// Converts a filter time constant in milliseconds into a cutoff frequency in Hz, using f =
        /// 1000 / (2π·t). For example, "10" gives 1000 / 62.831 = 15.92, returned as "15.92".
        /// </summary>
        public static string CalculateCutOffFrequency(string time_ms)
        {
            double t, f;

            time_ms = time_ms.Trim();
            // Commas are turned into points and the invariant culture is used, so both "2,5" and
            // "2.5" parse as 2.5. Text that is not a number still throws.
            time_ms = time_ms.Replace(",", ".");

            t = Convert.ToDouble(time_ms, CultureInfo.InvariantCulture);

            // A zero time would divide by zero, so it returns an empty string instead.
            if(t == 0) return "";
            f = 1000/(6.2831 * t);
            return f.ToString("0.00");
        }

        /// <summary>
        /// Converts a moving-average filter time in ms into a number of averages, one per 22 ms.
        /// For example, "110" gives 5. Rounding to "0" means "100" gives 4.55, shown as "5".
        /// </summary>
        public static string CalculateMafAverages(string time)
        {
            try
            {
                double time_temp, avr;
                // This parses with the current culture, unlike CalculateCutOffFrequency. Any parse
                // failure returns an empty string.
                time_temp = Convert.ToDouble(time);  //in ms

                avr = time_temp / 22;

                return avr.ToString("0");

            }catch(Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// This is the inverse of CalculateMafAverages. For example, "5" averages gives "110" ms.
        /// </summary>
        public static string CalculateMafTime(string averages)
        {
            return MultiplyString(averages, 22);
        }

		/// <summary>
		/// Keeps asking the interface to enter firmware-programming mode until a transfer succeeds.
		/// There is no retry limit, so this returns only on success.
		/// </summary>
		public static void BootLoadMode()
		{
			while (USB_sendCommand(USB_Commands.INTERFACE_FIRMWARE_PROGRAM, 0) != 0) 
			{					
				Thread.Sleep(100);				
				// After each failed send it waits 100 ms and reopens the device. This covers a
				// missing or stale device handle, which makes USB_sendCommand fail.
				ConnectWithInterface();
			}
		}

        /// <summary>
        /// Empties the interface buffer and confirms it by reading it back. It tries up to
        /// Constants.MaxRetries times and stops at the first read whose content is empty.
        /// </summary>
        public static void ClearQG40NInterface()
        {
            int cntr;

			for (cntr = 0; cntr < Constants.MaxRetries; cntr++)
			{
				USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0);
				USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);

				// An empty string means the first byte read back was zero, which is taken as an
				// empty interface buffer.
				if (HostBufferAsString() == "") return;
			}

            // This is reached only after every attempt still read back content. The remaining
            // content is logged for diagnosis.
            logdata("Failed to clear interface! Buffer content: " + HostBufferAsString());
        }

        /// <summary>
        /// Derives the sensor's type, outputs, range, display name and zero capability from the
        /// register values that ReadConfigFromSensor cached in the temporary file. Values parsed
        /// from the sensor name are checked against these register values.
        /// </summary>
        public static void UpdateAndValidateSensor()
        {
            bool HasTypeWarning = false;
			//Determining if it's an inclino or acceleration type
			if (!Flags.ReadRegisterDone) 
			{
				// GetRegisterFromFile restarts the application if the registers were not read, so
				// this early return stops the chain before that can happen.
				logdata("ERROR: UpdateAndValidateSensor called before ReadRegisterDone was true\n");
				return;
			}
			
			// Register 1006 decides inclination versus acceleration. The values "6", "7" and "8"
			// mean acceleration, and anything else, including "", means inclination. The lookups
			// of 1007 and 1008 discard their results.
			string RegInHex = GetRegisterFromFile("1006");
			GetRegisterFromFile("1007");
			GetRegisterFromFile("1008");

			if (RegInHex =="6" || RegInHex == "7" || RegInHex == "8")
			{
				// A conflict is flagged when the parsed name claims inclination but the register
				// says acceleration. Once TypeConflict is set, it clears Type again on every later
				// call.
				if (ThisSensor.IsInclino && ThisSensor.HasProductName || ThisSensor.TypeConflict) 
				{
					MessageBox.Show("Product name does not corresponds to sensor type");
					ThisSensor.Type = "";
					ThisSensor.TypeConflict = true;
				}
				ThisSensor.IsInclino = false;
			}
			else
			{
                if (!ThisSensor.IsInclino && ThisSensor.HasProductName || ThisSensor.TypeConflict) 
				{
					MessageBox.Show("Product name does not corresponds to sensor type");
					ThisSensor.Type = "";
					ThisSensor.TypeConflict = true;
				}
				ThisSensor.IsInclino = true;
			}

			//Check output configuration register
			string modeOutput;

            // Switch (non-DAC) sensors mark an unused output with the value "14" in registers
            // 1340–1342. The range is taken from the setpoint register (1321–1323) of the first
            // output in use. If all three are unused, RangeInConfig keeps its earlier value.
            if(!ThisSensor.IsDacType)                                           //Tilt switch are treated differently
            {
                if(GetRegisterFromFile("1340") != "14")
                {
                    ThisSensor.RangeInConfig = GetRegisterFromFile("1321");
                }
                else
                {
                    if (GetRegisterFromFile("1341") != "14")
                    {
                        ThisSensor.RangeInConfig = GetRegisterFromFile("1322");
                    }
                    else
                    {
                        if (GetRegisterFromFile("1342") != "14")
                        {
                            ThisSensor.RangeInConfig = GetRegisterFromFile("1323");
                        }
                    }
                }

                if (GetRegisterFromFile("1340") != "14") ThisSensor.HasOutput1 = true; else ThisSensor.HasOutput1 = false;
                if (GetRegisterFromFile("1341") != "14") ThisSensor.HasOutput2 = true; else ThisSensor.HasOutput2 = false;
                if (GetRegisterFromFile("1342") != "14") ThisSensor.HasOutput3 = true; else ThisSensor.HasOutput3 = false;
                
            }
            else
            {
                // DAC inclination sensors take their range from the output A calibration value in
                // 1303. Acceleration sensors use 1013 and also load the DAC min/max for each
                // output. Convert.ToInt32 throws if any of these registers is missing ("").
                if (ThisSensor.IsInclino)
                {
                    ThisSensor.RangeInConfig = GetRegisterFromFile("1303");		                                    //get range data from calibration values of output A
                }
                else
                {
                    ThisSensor.RangeInConfig = GetRegisterFromFile("1013");		                                    //acc type
                    ThisSensor.AccelerationRange = Convert.ToInt32(ThisSensor.RangeInConfig);
                    ThisSensor.DACMaxValueA = Convert.ToInt32(GetRegisterFromFile("1303"));
                    ThisSensor.DACMaxValueB = Convert.ToInt32(GetRegisterFromFile("1308"));
                    ThisSensor.DACMaxValueC = Convert.ToInt32(GetRegisterFromFile("1313"));
                    ThisSensor.DACMinValueA = Convert.ToInt32(GetRegisterFromFile("1302"));
                    ThisSensor.DACMinValueB = Convert.ToInt32(GetRegisterFromFile("1307"));
                    ThisSensor.DACMinValueC = Convert.ToInt32(GetRegisterFromFile("1312"));
                }

                //Output A
                modeOutput = GetRegisterFromFile("1315").Trim();

                // The mode registers 1315–1317 expect "0", "1" and "2" for outputs A, B and C, and
                // "7" marks an unused output. Any other value only raises the special-device
                // warning. For DAC sensors an output flag is only ever cleared here, never set.
                if (modeOutput == "7")  //not used
                {
                    ThisSensor.HasOutput1 = false;
                }
                else
                {
                    if (modeOutput !="0")   //0 = single axis/normal
                    {
                        HasTypeWarning = true;
                        logdata("Warning, mode output A register value is \"" + modeOutput + "\". This is a special device.");
                    }
                }

                //Output B
                modeOutput = GetRegisterFromFile("1316").Trim();

                if (modeOutput == "7")  //not used
                {
                    ThisSensor.HasOutput2 = false;
                }
                else
                {
                    if (modeOutput != "1")
                    {
                        HasTypeWarning = true;
                        logdata("Warning, mode output B register value is \"" + modeOutput + "\". This is a special device.");
                    }
                }

                //Output C
                modeOutput = GetRegisterFromFile("1317").Trim();

                if (modeOutput == "7")  //not used
                {
                    ThisSensor.HasOutput3 = false;
                }
                else
                {
                    if (modeOutput != "2")
                    {
                        HasTypeWarning = true;
                        logdata("Warning, mode output C register value is \"" + modeOutput + "\". This is a special device.");
                    }
                }            
            }
            
			if (HasTypeWarning) MessageBox.Show(UserMessages.msg_ConnectedSensorIsSpecial);
            

            //Only for auto sense
			if (!ThisSensor.HasProductName)
			{
				// With no product name to decode, the axis flags follow whichever outputs the
				// registers show as used.
				ThisSensor.HasXAx = ThisSensor.HasOutput1;
				ThisSensor.HasYAx = ThisSensor.HasOutput2;
				ThisSensor.HasZAx = ThisSensor.HasOutput3;
			}


			//Get range in degrees for inclino
            double temp = 0;
            string strTemp = "";

			try
			{
				// The stored range is in hundredths. For example, "9000" becomes 90 and "4500"
				// becomes 45. If parsing fails, temp stays 0 and strTemp stays "".
				temp = Convert.ToDouble(ThisSensor.RangeInConfig) / 100; 
				strTemp = Convert.ToString( (int)temp );
			}
			catch
			{
			}

            if (ThisSensor.IsInclino)
            {

                ThisSensor.units = "°";

                // Inclination ranges are zero-padded to three digits, to match the name format.
                // For example, 90 becomes "090" and 5 becomes "005".
                if (strTemp.Length == 2)
                    ThisSensor.ProductName.Range = "0" + strTemp;
                else
                    if (strTemp.Length == 1)
                        ThisSensor.ProductName.Range = "00" + strTemp;
                    else
                        ThisSensor.ProductName.Range = strTemp;
            }
            else
            {
                ThisSensor.units = "g";
                // The "#.0" format gives one decimal and no leading zero. For example, 2 becomes
                // "2.0" and 0.5 becomes ".5". The comma replacement keeps a point separator in any
                // culture.
                ThisSensor.ProductName.Range = temp.ToString("#.0");                //Since G ranges will not be multiplied, 1 decimal
                ThisSensor.ProductName.Range = ThisSensor.ProductName.Range.Replace(",", ".");
            }


			if (ThisSensor.HasProductName)
			{
				//Create real full name
				//Overwrite  range
                if (ThisSensor.IsInclino && ThisSensor.IsDacType && Convert.ToInt32(ThisSensor.ProductName.Range) > 179.9) ThisSensor.ProductName.Range = "360";

				// The full name is rebuilt from the decoded parts in a fixed order: housing, type,
				// axes and mounting, then range and speed letter, then redundancy and output, then
				// cable. Hyphens separate the groups, so the result follows the layout parsed by
				// GetQG40NSpecsFromSensorName.
				ThisSensor.ProductName.RealFullName = 	"QG40N-" + 
														ThisSensor.ProductName.MaterialHousing + 
										                ThisSensor.ProductName.Type + 
										                ThisSensor.ProductName.SensitiveAxes + 
										                ThisSensor.ProductName.Mounting + "-" +
										                ThisSensor.ProductName.Range + 
                                                        ThisSensor.ProductName.Hs + "-" +
										                ThisSensor.ProductName.Redundant + 
										                ThisSensor.ProductName.OutputConfiguration + "-" +
										                ThisSensor.ProductName.Cable;
			}
			else
			{
                if (ThisSensor.IsDacType)
				{
					if (ThisSensor.IsInclino)
					{
						ThisSensor.Type = "Inclination";		//overwrite type
					}
					else
					{
						ThisSensor.Type = "Acceleration";		//overwrite type
					}

				}
				else
				{
					ThisSensor.Type = "Tilt switch";
				
				}

                // Without a decodable product name, the name read from the sensor is shown
                // unchanged.
                ThisSensor.ProductName.RealFullName = ThisSensor.ProductName.OriginalFullName;              //Last obtained OriginalfullName from file

				ThisSensor.CalibratedRange = DivideString(ThisSensor.RangeInConfig, 100);
			}



            // Register 1010 being exactly "0" disables the zero function. Any other value,
            // including "" for a missing register, enables it.
            if (GetRegisterFromFile("1010") == "0")                             //Get zero function
            {
                ThisSensor.HasZeroFunction = false;
            }
            else
            {
                ThisSensor.HasZeroFunction = true;

            }
                     
        }

		/// <summary>
		/// Uses the full buffer size as the default transfer length. The main overload decides
		/// whether this length is actually used.
		/// </summary>
		private static int USB_sendCommand(byte cmd, byte dir)
		{
			return USB_sendCommand(cmd, dir, Hardware.DATA_BUFFER_SIZE);
		}

        /// <summary>
        /// Sends one vendor control transfer to the interface and returns a code: 0 means OK, 1
        /// means no device is open, 2 means the transfer failed or was short, and 3 means a pending
        /// transfer never released. Every transfer uses the shared HostBuffer as its data stage.
        /// </summary>
        private static int USB_sendCommand(byte cmd, byte dir, short len)
        {
            int ctr = 0;
			
			// This is a flag-based lock. It polls every 10 ms and gives up after
			// Constants.MaxRetries polls, which is roughly MaxRetries × 10 ms. The flag must be
			// cleared on every return path below, or all later commands would fail with code 3.
			while (Flags.USB_Pending) 
			{
				if (ctr == 0)
					logdata("Waiting for USB to realease...");
					
				Thread.Sleep(10);

				if(++ctr > Constants.MaxRetries) 
				{
					logdata("USB was not realeased!!");
					return 3; //Unable to send
				}
				
			}

			Flags.USB_Pending = true;
			
			if (QG40NConfigurator == null)
			{
				Flags.QG40NConfiguratorIsAlive = false;
				Flags.USB_Pending = false;
				return 1;
			}
			
			
			
			// The receive-mode commands clear the pending flag early and record the new mode. They
			// then still go through the transfer below. SendMessageToInterface reads ReceiveModeOn
			// to refuse r/w messages.
			if (cmd == USB_Commands.INTERFACE_RECEIVE_MODE_ON)
			{
				Flags.USB_Pending = false;
				Flags.ReceiveModeOn = true;
			}
			if (cmd == USB_Commands.INTERFACE_RECEIVE_MODE_OFF)
			{
				Flags.USB_Pending = false;
				Flags.ReceiveModeOn = false;
			}
			
            // Only the read commands move data from the device, using the caller's length. A
            // buffer write sends the text up to the first zero byte. All other commands are sent
            // with no data stage (length 0).
            if (cmd == USB_Commands.VENDOR_RQ_READ_BUFFER || cmd == USB_Commands.VENDOR_RQ_READ_SENSOR_RESPONSE)
            {
                dir = (RqOptions.DEVICE_TO_HOST);
            }
			else if (cmd == USB_Commands.VENDOR_RQ_WRITE_BUFFER)
			{
				dir = (RqOptions.HOST_TO_DEVICE);
				len = (short)(HostBufferAsString().Length);
			}
            else
            {
                len = 0;
            }

			// In safe mode every transfer uses the full buffer length, whatever the command.
			if (Flags.SafeModeOn) len = Hardware.DATA_BUFFER_SIZE;


			UsbSetupPacket p = new UsbSetupPacket((byte)(dir | RqOptions.CLASS_TYPE | RqOptions.RECIPIENT_DEVICE), cmd, 0, 0, len);
			// The number of bytes moved is stored in the shared static bytesWritten field. A
			// mismatch against the requested length counts as a failure.
			bool transferRes = QG40NConfigurator.ControlTransfer(ref p, HostBuffer, len, out bytesWritten);
			
			logdata("DATA TRANSFERRED:" + len.ToString() + "\t\tCOMMAND: " + cmd.ToString());


            //Check transfer state
            if (!transferRes || len != bytesWritten)
            {
                USBErrors++;
                logdata("\tError, possible data loss " + System.DateTime.Now.ToString() +
                        ":\n\tBytes written: " + bytesWritten.ToString() + " of " + len.ToString() +
                        "\n\tTransfer state: " + transferRes.ToString() +
                        "\n\tHost buffer content: " + HostBufferAsString() +
                        "\n\tUSB command: " + cmd.ToString() +
                        "\n\tSuccess rate: " + CalculateSuccessRate().ToString() +
                        "\n\tNo. of USB errors (total): " + USBErrors.ToString() + "\n");

				
				Flags.USB_Pending = false;
                return 2; //Unsuccessful
            }

			
			Flags.USB_Pending = false;
            return 0; //OK
        }

        /// <summary>
        /// Called when the interface appears: it reopens the device, zeros the host buffer and
        /// marks the interface alive.
        /// </summary>
        public static void QG40ConfiguratorIsConnected()
        {
            ConnectWithInterface();
            HostBufferClear();
            Flags.QG40NConfiguratorIsAlive = true;
        }

        /// <summary>
        /// When RestartIfHardwareDisconnected is set, losing the interface shows a message and
        /// restarts the whole application.
        /// </summary>
        public static void QG40ConfiguratorIsDisconnected()
        {
            Flags.QG40NConfiguratorIsAlive = false;

			if(Flags.RestartIfHardwareDisconnected)
			{
				MessageBox.Show(UserMessages.msg_MainWindowInterfaceNotResponding);
			   Application.Restart();
			}
        }

        /// <summary>
        /// Opens the first device matching the configured vendor and product id. On success it
        /// switches receive mode off, which also clears ReceiveModeOn, so later r/w messages are
        /// allowed.
        /// </summary>
        private static uint USB_ConnectQG40Configurator()
        {
            QG40NConfigurator = UsbDevice.OpenUsbDevice(QG40NConfiguratorFinder);
            if (QG40NConfigurator == null)
            {
                return 1;
            }
            Flags.QG40NConfiguratorIsAlive = true;

			USB_sendCommand(USB_Commands.INTERFACE_RECEIVE_MODE_OFF, 0);
			
            return 0;
        }

        public static uint ConnectWithInterface()
        {
            return USB_ConnectQG40Configurator();
        }

        /// <summary>
        /// Return codes: 1 means factory mode could not be entered (the sensor supply is then
        /// switched off), 5 means the name does not start with "QG40", 4 and 3 mean the decoded
        /// SensorName is "error1" or "error2", and 0 means OK. SensorEnterFactoryMode returns only
        /// 0 or 1, so the default branch returns 2 for any other value.
        /// </summary>
        public static uint ConnectToSensor()
        {
            switch (SensorEnterFactoryMode())
            {
                case 1: USB_sendCommand(USB_Commands.INTERFACE_DISABLE_POWER_SUPPLY, 0); return 1; //Unable to enter factory mode
                case 0:        
					
					// The name comes from register 1000, and parsing it sets up ThisSensor for the
					// rest of the session.
					string read = ReadSensorName();

					if(!read.ToUpper().StartsWith("QG40"))return 5;

	                GetQG40NSpecsFromSensorName(read);

					if(ThisSensor.SensorName == "error1") return 4;
					if(ThisSensor.SensorName == "error2") return 3;

					return 0;
				default:
                    return 2;
            }
        }

        /// <summary>
        /// Uses Constants.MaxRetries as the number of send attempts.
        /// </summary>
        public static string SendMessageToInterface(string msg)
        {
			return SendMessageToInterface(msg, Constants.MaxRetries);		
        }
		
        /// <summary>
        /// Sends one text command to the sensor through the interface and returns the validated
        /// reply. It can also return a marker instead: "" for failure or busy, "usberror",
        /// "interfaceerror", "debug", "zero", or "pass" for an optional register the sensor lacks.
        /// Calls are serialized by CommunicationBusy, and every return path clears that flag again.
        /// </summary>
        public static string SendMessageToInterface(string msg, uint maxtries)
        {			
			
			msg = msg.Trim();
			
			int ctr = 0;
			if (!Flags.CommunicationBusy)
			{
				Flags.CommunicationBusy = true;
			}
			else
			{
				logdata("Waiting for SendMessageToInterface to release ...");

				// It waits in 25 ms steps for another caller to finish. This wait is capped by
				// Constants.MaxRetries, not by maxtries.
				while (Flags.CommunicationBusy)
				{
					Thread.Sleep(25);
					
					if(++ctr > Constants.MaxRetries) 
					{
						logdata("SendMessageToInterface() was not realeased");
						return "";			
					}
				}
				Flags.CommunicationBusy = true;
			}

			
			logdata("sending - " + System.DateTime.Now.Ticks + " (ticks)\n");

	
            // The message must not be empty, because index 0 is read here.
            char[] msgToChar = msg.ToCharArray();
            char ls = msgToChar[0];
			
			uint cntr = 0;
			uint hostBufferSum = 0;
            
			// Each call counts once as an invoke and each attempt counts once as a message.
			// CalculateSuccessRate divides the two.
			SendMessageTotalInvokes++;
			// Each call starts outside safe mode. A failed attempt below turns safe mode on for
			// the remaining attempts.
			Flags.SafeModeOn = false;
			string resp = "";
			string replyOnlyValidOnGet = "";
			bool skip = false;
			
			// While the interface streams debug data in receive mode, register reads and writes
			// are refused.
			if(Flags.ReceiveModeOn)
			{
				if(msg.StartsWith("r") || msg.StartsWith("w"))
				{
					MessageBox.Show("SendMessageToInterface() access denied");
					Flags.CommunicationBusy = false;
					return "interfaceerror";					
				}
			}
			
			logdata("{"); //Start of new send/response iteration...


			// With restart-on-disconnect enabled, the caller's try count is replaced by
			// Constants.MaxRetries.
			if (Flags.RestartIfHardwareDisconnected) maxtries = Constants.MaxRetries;
			
			for (cntr = 0; cntr < maxtries; cntr++)
			{
				int err = 0;

				HostBufferClear();
				SendMessageTotalMessages++;
				skip = false;
								
				//Interface not connected at all
				if (!Flags.QG40NConfiguratorIsAlive)
				{
					Flags.CommunicationBusy = false;
					return "usberror";
				}

				if (Flags.InterfaceLogOn) StartRecordingDebugData();


				USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0);

				uint i;

				//safety hard reset
				if (Flags.SafeModeOn)
				{
					// In safe mode, any nonzero byte left in the interface buffer after the delete
					// command marks this attempt as unreliable. The message is still sent, but its
					// reply will be rejected.
					if (USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0) == 0)
					{
						hostBufferSum = 0;
						for (i = 0; i < HostBuffer.Length; i++)
						{
							hostBufferSum = hostBufferSum + HostBuffer[i];
						}

						if (hostBufferSum != 0) skip = true;
					}
				}


			
                // The message is copied as one byte per character into the buffer and
                // zero-terminated. That terminator sets the write length, because USB_sendCommand
                // measures the buffer string up to the first zero.
                for (i = 0; i < msg.Length; i++)								//Fill interface buffer with MSG
                {
					HostBuffer[i] = (byte)(msgToChar[i]);
                }
                if (i < HostBuffer.Length) HostBuffer[i] = 0;


                //--------1. WRITE host buffer to interface------------------------
                err += USB_sendCommand(USB_Commands.VENDOR_RQ_WRITE_BUFFER, 0);

				// The read-back length equals the message length, so only the echoed command is
				// fetched. For example, "r1000" gives 5.
				short length = (short)HostBufferAsString().Length;

                //--------2. READ host buffer (to check content)-------------------
                err += USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0, length);
                
                string chkMsg = HostBufferAsString().Trim();
                // The interface must echo the message before it is forwarded to the sensor. The
                // debug toggle "d" is forwarded without this check.
                if (chkMsg.Contains(msg) || msg == "d")
                {
					err += USB_sendCommand(USB_Commands.INTERFACE_BUFFER_CONTENTS_TO_SENSOR, 0);
					if(msg == "d" && err == 0) { Flags.CommunicationBusy = false; return "debug";} 

					// A zero command returns right after forwarding and does not wait for a sensor
					// reply.
					if(chkMsg == "z") {Flags.CommunicationBusy = false; return "zero";}

                    //---------3D - READ SENSORS RESPONSE-----------------------------

					if (msg.StartsWith("r"))
					{
						// Reads of registers 1000 and 1001 fetch 38 bytes, and other reads fetch
						// 15. For a write, the length of the message text is doubled. For example,
						// an 8-character write fetches 16 bytes.
						if (msg.StartsWith("r1000") || msg.StartsWith ("r1001"))
						{
							length = 38;
						}
						else
						{
							length = 15;
						}
					}

                    if (msg.StartsWith("w")) length = (short)(length * 2);

                    err += USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0, length);
			
                    resp = HostBufferAsString();
					
					// Any bytes in front of the first r/w are removed. The original resp is kept
					// for the empty check.
					replyOnlyValidOnGet = RepairQG40NResponse(msg, resp);
					
				    if (resp == "")
					{
						skip = true;
						logdata("Empty response received, skip = true\n");
					}
				    else if(!replyOnlyValidOnGet.Trim().ToLower().StartsWith(msg.ToLower().Trim()))
					{
						skip = true;
						logdata(replyOnlyValidOnGet + " (after trimming etc : " +  replyOnlyValidOnGet.Trim().ToLower()+ "): ");
						logdata("Command not present in response, skip = true\n");			
					}
					else if (!replyOnlyValidOnGet.Substring(1, 4).StartsWith("1001") && !replyOnlyValidOnGet.ToLower().TrimStart(msg.ToLower().ToCharArray()).Trim().StartsWith("> "))	//Cutoff frequency gives weird output: "-"
					{
						logdata("Response (" + replyOnlyValidOnGet + ") skipped: No \" >\" pattern, skip = true\n");
						skip = true;
					}
					
                    if(Flags.InterfaceLogOn) StopRecordingDebugData(msg, replyOnlyValidOnGet);

                    // Acceptance also needs no transfer errors and a case-sensitive prefix match.
                    // A reply containing " > ?" is rejected.
                    if (err == 0 && !skip && replyOnlyValidOnGet.StartsWith(msg) && !replyOnlyValidOnGet.Contains(" > ?"))
                    {
                        Flags.SensorIsAlive = true;                        

                        //End of this send/response request
						logdata("}");

						Flags.CommunicationBusy = false;
                        return replyOnlyValidOnGet;
                    }
					
					//Request not valid, check if it can be skipped for configurator compatibility
					string stringReg = "";
					int intReg = 0;
					 
					try
					{
						stringReg = msg.Substring(1,4);									 
					}
					catch(Exception)
					{
					}

                    // A rejected reply can still count as acceptable if the register in chars 1–4
                    // is optional for this sensor family. 1016 marks the sensor as older than
                    // v1.3, and 1001 marks it as having no user field.
                    if (CheckIfStringIsNumber(stringReg))
                    {
                        intReg = Convert.ToInt32(stringReg);

                        if (ThisSensor.IsDacType)
                        {
                            if (QG40N.DAC.RegisterIsOptional(intReg))
                            {
                                if (intReg == 1016) ThisSensor.V13_OrLater = false; //1016 = week number thus; sensor is v1.2x or earlier
								if (intReg == 1001) ThisSensor.HasUserField = false;

                                //End of this send/response request
								logdata("}");
								Flags.CommunicationBusy = false;
                                return "pass";
                            }
                        }
						else
						{
							if (QG40N.Tilt.RegisterIsOptional(intReg))
                            {
								if (intReg == 1001) ThisSensor.HasUserField = false;
                                //End of this send/response request

								Flags.CommunicationBusy = false;
                                return "pass";
                            }						
						}
						
                    }
                   
                }

                //No reply from sensor...
				Flags.SafeModeOn = true;
				// After each rejected attempt the sensor is put back into factory mode. The third
				// attempt (cntr 2) also reopens the device, and the fourth (cntr 3) resets the
				// interface and waits 200 ms.
				SensorEnterFactoryMode();
				
				if (cntr == 2) 
                {
                    ConnectWithInterface();
					logdata("Reconnecting with interface...");
                }
                if (cntr == 3)
                {
                    USB_sendCommand(USB_Commands.INTERFACE_RESET, 0);    //Reset QG40 Configurator / sensor?!
                    logdata("Resetting interface...");
                    Thread.Sleep(200);
                }

                logdata("Received (rejected response): " + replyOnlyValidOnGet + " (Sent to sensor: " + chkMsg + ")\n" + DateTime.Now.ToString() + " re-sending: " + msg + "\n\tError count: " + err + "\n\tSkip: " + skip + "\n\tSensor is alive: " + Flags.SensorIsAlive.ToString() + "\n\tInterface is alive: " + Flags.QG40NConfiguratorIsAlive.ToString() + "\n");
				
            }
			
			if (Flags.InterfaceLogOn) StopRecordingDebugData(msg, replyOnlyValidOnGet);

            logdata("\nFailed to send message: " + msg + ",\nretrying also failed (" + DateTime.Now.ToString() + ")\n");

			// Forcing SensorIsAlive to false
			if (msg.StartsWith("r") || msg.StartsWith("w")) {
				// When all attempts fail for a register read or write, the sensor is marked as not
				// alive. WriteConfigToSensor checks that flag before each line.
				Flags.SensorIsAlive = false;
			}

			logdata("}"); //End of this send/response request			

			Flags.CommunicationBusy = false;
            return "";
        }        

        /// <summary>
        /// TrimStart removes any leading characters from the set 'r', '1', '0', ' ' and '&gt;', not
        /// a fixed prefix. For example, "r1000 &gt; QG40N-..." becomes "QG40N-...".
        /// </summary>
        public static string ReadSensorName()
        {            
            string name = SendMessageToInterface("r1000");
            return name.TrimStart("r1000 > ".ToCharArray());
        }

		/// <summary>
		/// Tries up to three times to put the sensor into factory mode: clear the interface buffer,
		/// issue the command, then read the buffer. It returns 0 as soon as a read contains "fm is
		/// on" in any case, and 1 otherwise.
		/// </summary>
		public static uint SensorEnterFactoryMode()
		{
			logdata("SensorEnterFactoryMode invoke: ");
			
			string res = "";
			HostBufferClear();
			
			for (int i = 0; i < 3; i++)
			{
				if (USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0) == 0 &&               //Interface: clear buffer
					USB_sendCommand(USB_Commands.SENSOR_ENTER_FACTORY_MODE, 0) == 0     &&               //Interface: execute command
					USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0) == 0)                        //Interface: read buffer
				{
					// A second read follows the first, and only this second read's content is
					// checked.
					USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);                             //This is just needed somehow...?!
					res = HostBufferAsString();
					res = res.ToLower();
					
					if (res.Contains("fm is on"))
					{
						logdata("success!\n");
						return 0;
					}
					
				}
			}
			
			logdata("failed! (received: " + res + ")\n");
			return 1;
		}

		/// <summary>
		/// Zeros every byte except the last one. GenerateInterfaceDebugInfo sets that last byte to
		/// zero separately.
		/// </summary>
		private static void HostBufferClear()
		{
			for (int i = 0; i+1 < HostBuffer.Length; i++)
			HostBuffer[i] = 0;
		}

		/// <summary>
		/// Returns invokes divided by attempts, times 100. For example, 10 calls needing 12
		/// attempts give 83.3.
		/// </summary>
		public static double CalculateSuccessRate()
		{
			return ((double)SendMessageTotalInvokes / SendMessageTotalMessages) * 100;					
		}

		/// <summary>
		/// Decodes the buffer up to the first zero byte with the system's default encoding. For
		/// example, bytes 'r', '1', 0 give "r1". If the buffer has no zero byte at all, the result
		/// is "".
		/// </summary>
		public static string HostBufferAsString()
		{
			int i = 0;
			byte[] temp = new byte[HostBuffer.Length];
			
			for (; i < HostBuffer.Length; i++)
			{
				temp[i] = HostBuffer[i];
				if (HostBuffer[i] == 0) 
				{
					byte[] temp2 = new byte[i];
					i = 0;
					for (; i < temp2.Length; i++)
					{
						temp2[i] = temp[i];
					}

					return Encoding.Default.GetString(temp2);
				}
			}
			
			return "";
		}

        /// <summary>
        /// The buffer is read first and then cleared on the interface. The returned text is the
        /// content before the clear, because HostBuffer is not touched by the delete command.
        /// </summary>
        public static string GetQG40NConfiguratorData()
        {
            USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);
            USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0);
            return HostBufferAsString();
        }

        /// <summary>
        /// Sends the zero command to the sensor. If debug streaming is on, it is stopped first,
        /// since a zero command cannot be sent while the interface is in receive mode.
        /// </summary>
        public static void PerformZeroAdjustment()
        {                                    
            int ret = 0;

            if (ThisSensor.SensorDebugModeOn)
            {
                int i;
                // It tries up to three times, one second apart, and stops when the disable call
                // returned 0 and the buffer no longer shows streamed " A=" data.
                for (i = 0; i < 3; i++)
                {
                    ret = DisableSensorDebugMode();
                    Thread.Sleep(1000);

                    if (!HostBufferAsString().Contains(" A=") && ret == 0) break;
                }

                if (i >= 3)
                {
                    MessageBox.Show("Sensor: failed to disable debug mode, ret: " + ret.ToString());
                    return;
                }
            }
            
            SendMessageToInterface("z");
            // DisableSensorDebugMode does not clear SensorDebugModeOn, so with the monitor on,
            // streaming is switched back on after zeroing.
            if(MonitorOn && ThisSensor.SensorDebugModeOn == true) EnableSensorDebugMode(true);

        }

        /// <summary>
        /// Only DAC sensors older than v1.3 use this streaming debug mode; for all others it
        /// returns 0 and does nothing. With enable true it sends the "d" toggle and expects the
        /// "debug" marker. With enable false it skips the toggle and only switches receive mode on.
        /// </summary>
        public static int EnableSensorDebugMode(bool enable)
        {
            if (!ThisSensor.IsDacType || ThisSensor.V13_OrLater) return 0;
            int tries = 0;

            string respFromInterface = "";

            // Interface logging is switched off before streaming starts.
            Flags.InterfaceLogOn = false;

            if (enable) {
                respFromInterface = SendMessageToInterface("d");
            }
            if (respFromInterface.Contains("debug") || !enable)
            {
                ThisSensor.ContinuesListeningIsOn = true;
                USB_sendCommand(USB_Commands.INTERFACE_RECEIVE_MODE_ON, 0);               
            }
            else
            {
                return 1;
            }
			
			ThisSensor.SensorDebugModeOn = true;
				
            // It polls the buffer every 200 ms for streamed " x=" data and gives up after 9 reads.
            // The result is 0 whether data arrived or not.
            while (!HostBufferAsString().Contains(" x="))
            {
				USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);
				Thread.Sleep(200);
			
				if(++tries > 8)
				{
						return 0;
				}
            }
			
			return 0;
        }
		
        /// <summary>
        /// Turns receive mode off first, because in receive mode the interface streams data and
        /// SendMessageToInterface refuses r/w messages. It then sends the "d" toggle. It returns 0
        /// when the reply is "debug" and contains no "error", and 1 otherwise.
        /// </summary>
        public static int DisableSensorDebugMode()
        {
            if (!ThisSensor.IsDacType || ThisSensor.V13_OrLater || !ThisSensor.ContinuesListeningIsOn) return 0;
            USB_sendCommand(USB_Commands.INTERFACE_RECEIVE_MODE_OFF, 0);
            ThisSensor.ContinuesListeningIsOn = false;
            
            string respFromInterface = SendMessageToInterface("d");
            if (respFromInterface.Contains("debug")  && !respFromInterface.Contains("error"))
            {
				USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0);
				HostBufferClear();
                return 0;
			}

			return 1;
        }

        /// <summary>
        /// Asks the user for a .dis path and writes a commented header followed by configuration
        /// lines. It returns false if the dialog is cancelled or any step throws.
        /// </summary>
        public static bool SaveToBatchFile(string[] output)
        {
			//Save to *.dis file
			SaveFileDialog saveFile = new SaveFileDialog();
			string dStr = DateTime.Now.ToString();
			int ctr = 0;
			
			try
			{
			    // The date part is the text before the first space of the current date-time
			    // string, so its form depends on the culture. If there is no space, "config" is
			    // used.
			    dStr = dStr.Substring(0, dStr.IndexOf(" "));
			}
			catch(Exception)
			{
			    dStr = "config";
			}
			
			if (ThisSensor.HasProductName)
			{
				saveFile.FileName = dStr + "_" + ThisSensor.ProductName.OriginalFullName + ".dis";
			}
			else
			{
				// For an unnamed sensor whose summary is stale while the live monitor is on hold,
				// the name is read and decoded again before the file name is chosen.
				if (!Flags.SummaryUpToDate && UI_SummaryForm.LiveMonitorOnHold)
					GetQG40NSpecsFromSensorName(ReadSensorName());


                if (ThisSensor.IsDacType)
                {
                    if (ThisSensor.IsInclino)
                    {
                        saveFile.FileName = dStr + "_" + "Analog inclination sensor" + ".dis";
                    }
                    else
                    {
                        saveFile.FileName = dStr + "_" + "Analog acceleration sensor" + ".dis";
                    }
                }
                else
                    saveFile.FileName = dStr + "_" + "tilt sensor" + ".dis";
			}
				
			saveFile.Filter = "DIS QG40N Batch File | *.dis";
			saveFile.InitialDirectory = "c:\\";
			ctr = 0;
				
			try
			{
				if (saveFile.ShowDialog() == DialogResult.OK)
				{
					StreamWriter w = new StreamWriter(saveFile.OpenFile());
					w.WriteLine("#QG40N BATCH FILE\n" +
							    "#\n" +
							    "#Original sensor (source): " + ThisSensor.ProductName.OriginalFullName + "\n" +
							    "#Serial number: " + GetRegisterFromFile("9999") + "\n" +
							    "#Created on: " + DateTime.Now.ToString() + "\n" +
							    "#Lines preceded with \"#\" will be ignored during configuring.\n" +
							    "#================================================================");

					// The pre-increment skips output[0], and writing stops at the first empty
					// entry. The array must contain an empty entry after the data; otherwise the
					// index error is caught and the method returns false.
					while (output[++ctr] != "")
					{
						w.WriteLine(output[ctr].Trim());
					}

					w.Dispose(); w.Close();
				}
				else
				{
					return false;
				}
			}
			catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// Reads each register in the family's table, in order, and appends every non-empty reply
        /// to the temporary sensor data file. ReadRegisterDone becomes true only after register
        /// 9999 has been read, and GetRegisterFromFile depends on that flag.
        /// </summary>
        public static void ReadConfigFromSensor()
        {
            string resp = "";
			
			Flags.ReadRegisterDone = false;
			
            for (int i = 0; i < QG40N.MaxRegisters; i++)
            {	
				if(!Flags.QG40NConfiguratorIsAlive)
				{
					MessageBox.Show(UserMessages.msg_InterfaceDisconnected);
					return;
				}
				
				if (ThisSensor.IsDacType)
				{
					resp = SendMessageToInterface("r" + QG40N.DAC.Registers[i].ToString());
				}
				else
				{
					resp = SendMessageToInterface("r" + QG40N.Tilt.Registers[i].ToString());
				}

                if (resp != "") {
                    try
                    {
                        // A failed write to the temporary file restarts the application.
                        UI_StartWindow.TempSensorDataWriter.WriteLine(resp);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(UserMessages.msg_WasUnableToReadSensorConfiguration);
                        Application.Restart();
                        break;
                    }
				}

				if (ThisSensor.IsDacType)
				{
					// The 9999 check follows the write, so the reply for that register is also
					// stored. A table without 9999 leaves ReadRegisterDone false.
					if (QG40N.DAC.Registers[i] == 9999)
					{
						Flags.ReadRegisterDone = true;
						return;}
				}
				else
				{
					if (QG40N.Tilt.Registers[i] == 9999)
					{
						Flags.ReadRegisterDone = true;
						return;}
				}
				
				if (resp == "sensorerror")
				{
					MessageBox.Show(UserMessages.msg_MainWindowSensorNotResponding);
					return;
				}
				if (resp == "usberror")
				{
					MessageBox.Show(UserMessages.msg_MainWindowInterfaceNotResponding);
					return;
				}

            }                   			
        }

        /// <summary>
        /// Sends each r/w line of a configuration text whose register belongs to the connected
        /// sensor family. It throws if any send fails, if nothing was sent, or if any line was
        /// skipped. The skip case throws even though the other lines were applied.
        /// </summary>
        public static void WriteConfigToSensor(string config)
        {
			uint ctr = 0;
			int ignore = 0;
			file = new StringReader(config);
            string line = file.ReadLine();
			string reg = "";
			string refVal = "";


            // At most QG40N.MaxRegisters lines are examined, and comment lines count toward that
            // limit.
            for (int i = 0; i < QG40N.MaxRegisters; i++)
            {
	            // Each line requires the interface and the sensor to still be alive. A failed send
	            // in SendMessageToInterface clears the sensor flag, which ends the run on the next
	            // line.
	            if (!Flags.QG40NConfiguratorIsAlive) throw new InvalidOperationException(UserMessages.msg_ConfiguringFailed);
				if (!Flags.SensorIsAlive) throw new InvalidOperationException(UserMessages.msg_ConfiguringFailed);
              
                Boolean validRegister = false;

				if (line == null) break;					
                
                if (!line.ToLower().StartsWith("#")) 
				{
					// A read line must start with a lowercase "r", while a write line may start
					// with "w" or "W". The four characters after the first one are taken as the
					// register number.
					if (line.StartsWith("r") || line.ToLower().StartsWith("w")) 
					{
						reg = line.Substring(1,4);
						
						if(CheckIfStringIsNumber(reg))
						{
							if(ThisSensor.IsDacType)
							{
								if(QG40N.DAC.HasRegister(Convert.ToInt32(reg))) validRegister = true;
							}
							else
							{
								if(QG40N.Tilt.HasRegister(Convert.ToInt32(reg))) validRegister = true;									
							}
						}
						else
						{
							validRegister = false;										
						}
					
						if(validRegister)
						{
							reg = SendMessageToInterface(line);
						}
						else
						{							
							ignore++;
							logdata("In WriteconfigToSensor() an conflicted configuration where skipped: " + line + "\nIsDacType: " + ThisSensor.IsDacType.ToString() + "\n");
						}
					
												
						// For a skipped line, reg still holds the register text, so this check
						// passes and the line is counted and logged.
						if (reg.Contains("error") || reg == "")
						{
							throw new InvalidOperationException(UserMessages.msg_ConfiguringFailed);
						}
                    
						ctr++;
						refVal = refVal + reg + "\n";
                    }    
                }
                line = file.ReadLine();
            }

			// All replies are written, one per line, to the file SensRespLog in the working
			// directory, replacing any earlier content.
			File.WriteAllText("SensRespLog", refVal);

			if (ctr < 1)
			{ throw new InvalidOperationException("Error: no data was send. Check configuration file.\n"); }

			if (ignore > 0)
			{
					throw new InvalidOperationException("Configuration done, but " + ignore.ToString() + " configurations where skipped (not supported by sensor type).\n");
			}
        }

        /// <summary>
        /// Retries until the interface accepts the command, at most Constants.MaxRetries times.
        /// Failures are silent.
        /// </summary>
        public static void DisableInterfaceLeds()
        {
			for (int i = 0; i < Constants.MaxRetries; i++)
				if (USB_sendCommand(USB_Commands.INTERFACE_DISABLE_LEDS, 0) == 0) break;
			
        }
        public static void EnableInterfaceLeds()
        {
			for (int i = 0; i < Constants.MaxRetries; i++)
				if (USB_sendCommand(USB_Commands.INTERFACE_ENABLE_LEDS, 0) == 0) break;
        }

        /// <summary>
        /// PNP sensors are read with the interface pull-ups off, and NPN sensors with them on.
        /// </summary>
        public static void ConfigureInterfaceForPNPSwitches()
        {
            USB_sendCommand(USB_Commands.INTERFACE_DISABLE_PULL_UPS, 0);
        }

        public static void ConfigureInterfaceForNPNSwitches()
        {
            USB_sendCommand(USB_Commands.INTERFACE_ENABLE_PULL_UPS, 0);
        }

        /// <summary>
        /// Clears both buffers first, so the returned text holds only the switch state reported for
        /// this request.
        /// </summary>
        public static string GetSwitchState()
        {            
            HostBufferClear();
            USB_sendCommand(USB_Commands.INTERFACE_DELETE_BUFFER_CONTENTS, 0);
            USB_sendCommand(USB_Commands.SENSOR_READ_SWITCHES, 0);
            USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);
            return HostBufferAsString();
        }
		
		public static void StartRecordingDebugData()
		{
			if (Flags.GatherInterfaceInfo) USB_sendCommand(USB_Commands.INTERFACE_COLLECT_DEBUG_DATA, 0);
		}				
		
		/// <summary>
		/// When gathering is on, collection is stopped and the interface's debug data is read into
		/// HostBuffer before it is logged.
		/// </summary>
		public static void StopRecordingDebugData(string msg, string response)
		{
			if (Flags.GatherInterfaceInfo)
			{
				USB_sendCommand(USB_Commands.INTERFACE_STOP_COLLECT_DEBUG_DATA, 0);
				HostBufferClear();			
				USB_sendCommand(USB_Commands.VENDOR_RQ_READ_BUFFER, 0);	
			}

			GenerateInterfaceDebugInfo(msg, response);
		}



		/// <summary>
		/// Looks up a register's value in the temporary data file by scanning it from the start.
		/// For example, the line "r1340 &gt; 14" gives "14" for "1340". It returns "" if no line
		/// matches and "er2" if a line read fails.
		/// </summary>
		public static string GetRegisterFromFile(string find)
		{
			find = find.ToLower();
			// The reader's buffer is discarded and the stream is rewound. Both are needed, because
			// each lookup reads the same stream from the beginning again.
			UI_StartWindow.TempSensorDataReader.DiscardBufferedData();

			// Looking up registers before ReadConfigFromSensor has finished restarts the
			// application.
			if (!Flags.ReadRegisterDone) 
			{
				MessageBox.Show(UserMessages.msg_RegistersNotReadProperly);
				Application.Restart();
			}

			//Get register
			string reg = "er1";

			try
			{ UI_StartWindow.iTempSensorDataStream.Position = 0; }
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}


			try
			{
				while(!UI_StartWindow.TempSensorDataReader.EndOfStream)
				{
					try
					{
						reg = UI_StartWindow.TempSensorDataReader.ReadLine();
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message);
						return "er2";
					}
				
					// The first line containing the tag wins. Both trims remove sets of
					// characters, and the space before ">" stops the first trim before it reaches
					// the value.
					if (reg.Contains("r" + find))
					{
						reg = reg.TrimStart(("r" + find).ToCharArray());

						return reg.TrimStart(" > ".ToCharArray());
					}
				}
			}
			catch(Exception)
			{

			}
			return "";
		}

        /// <summary>
        /// Replaces every occurrence of "rNNNN &gt; old" in the temporary data file with the new
        /// value. The pattern is escaped and "$" is doubled, so both are taken literally.
        /// </summary>
        public static void ReplaceRegisterFromFile(string register, string newVal)
        {
            string reg = "r" + register + " > " + GetRegisterFromFile(register);
            string str = "r" + register + " > " + newVal;

            File.WriteAllText(Constants.TempSensorDataFileName, Regex.Replace(File.ReadAllText(Constants.TempSensorDataFileName), Regex.Escape(reg), str.Replace("$", "$$")));

        }

        /// <summary>
        /// Logs the sent message and the reply. It then zeros the host buffer up to its first zero
        /// byte, and never beyond the second-to-last index.
        /// </summary>
        private static void GenerateInterfaceDebugInfo(string msg, string msgOut)
        {
			try
			{
				// Forcing the last byte to zero guarantees a terminator, so HostBufferAsString and
				// the loop below always stop inside the buffer.
				HostBuffer[Hardware.DATA_BUFFER_SIZE-1] = 0;
				logdata("\tCreated: " + DateTime.Now.ToString());
				logdata("\tSent message: " + msg + "\n\tReceived: " + msgOut);

				if (Flags.SafeModeOn) logdata("\t(Safe mode)\n");	
				if (Flags.GatherInterfaceInfo) logdata("\tRaw debug data (from interface):\n\t" + HostBufferAsString());	
				
				for (int i = 0; HostBuffer[i] != 0; i++) 
				{
					if (i > Hardware.DATA_BUFFER_SIZE - 2)
					{
						logdata("Buffer was too small for all debug data - stopped");
						break;
					}

					HostBuffer[i] = 0;
				}
				
				logdata("\n");
			}
			catch (Exception)
			{
				
			}
        }
		
		/// <summary>
		/// Appends a line to the debug log while reporting is on. Write errors are ignored.
		/// </summary>
		public static void logdata(string data)
		{
			if(!Flags.ReportDebugData) return;
			
			try{
				DebugLogWriter.WriteLine(data);
			}
			catch(Exception){
			}
			
			// The size is checked before this message is added, so the message that crosses
			// Constants.LogBytesLimit is still written. Reporting stops on the next call. Sizes
			// are counted in characters.
			if(logdataSize > Constants.LogBytesLimit)
			{
				Flags.ReportDebugData = false;
			}
			
			logdataSize = logdataSize + data.Length;
		}
		
		public static void EnablePowerSupply() {
			USB_sendCommand(USB_Commands.INTERFACE_ENABLE_POWER_SUPPLY, 0);
		}
		
		public static void DisablePowerSupply()
		{
			USB_sendCommand(USB_Commands.INTERFACE_DISABLE_POWER_SUPPLY, 0);		
		}

		/// <summary>
		/// Decodes a sensor name into ThisSensor's fields. Names containing "tilt" or "dac" are
		/// handled as unnamed families. Other names are split on '-'. For example,
		/// "QG40N-SDXYh-045S-2AI-K" gives housing "S", dual-axis inclination, axes XY, horizontal
		/// mounting, speed letter "S", range "45", redundant "2" and 4–20 mA output. Any exception
		/// is shown to the user and leaves the fields partly set.
		/// </summary>
		public static void GetQG40NSpecsFromSensorName(string SensorName)
		{
			
			string temp = "";
	
            try
            {
			    ThisSensor.ProductName.OriginalFullName = SensorName;
                
                // Only the raw name is stored before returning here, so the other fields keep
                // their earlier values.
                if (SensorName.Contains("error"))         //Sensor not in factory mode?
                {
                    return;
                }

                if (ThisSensor.ProductName.OriginalFullName.ToLower().Contains("tilt"))  //TILT does not have a SN
                {
                    ThisSensor.SensorName = "Not available";
                    ThisSensor.IsDacType = false;
                    ThisSensor.HasProductName = false;
                    ThisSensor.units = "°";
                    ThisSensor.Type = "Tilt switch";
                    ThisSensor.IsInclino = true;
					
					if(Flags.MainWindowIsOpen)
					{
						// A tilt sensor's name does not say NPN or PNP, so the user is asked when
						// the main window is open. Any answer other than No means NPN.
						DialogResult npn = MessageBox.Show("Sensor type is unkown, is this a NPN device?\n" +
														   "Press yes if this sensor is a NPN type\n" + 
														   "Press no if this sensor is a PNP type", "Sensor type unknown", MessageBoxButtons.YesNo);
						
						if (npn == DialogResult.No)
						{
							ThisSensor.IsNpnType = false;
						}
						else
						{
							ThisSensor.IsNpnType = true;
						}														   
					}
                    
                    return;
                }
                if (ThisSensor.ProductName.OriginalFullName.ToLower().Contains("dac"))   //DACS series?
                {
                    ThisSensor.SensorName = "Not available";
                    ThisSensor.IsDacType = true;
                    ThisSensor.HasProductName = false;
                    return;
                }

                ThisSensor.HasProductName = true;

                //Determining sensor type, power supply and parent behavior
                String[] SNameSplit = new String[7];
                char[] nameChars;
                int varcntr = 0;

                //Clear array first (no garbage)
                for (int i = 0; i < SNameSplit.Length; i++) SNameSplit[i] = ""; 

                nameChars = ThisSensor.ProductName.OriginalFullName.ToCharArray();
                // Characters are collected into one field per hyphen-separated segment. Only index
                // 0 is checked for the model text below.
                for (int i = 0; i < nameChars.Length; i++)
                {
                    if (nameChars[i] == '-')
                    {
                        if (varcntr >= 6) varcntr = 5;										//prevent malformed type overflow error here
                        else varcntr++;
                    }
                    else
                        SNameSplit[varcntr] = SNameSplit[varcntr].Insert(SNameSplit[varcntr].Length, nameChars[i] + "");
                }

                //Power supply type - cable
                //------------------------------------------------------------------------------
                if (SNameSplit[5] == "")
                {
                    ThisSensor.PowerSupply = "10 - 30VDC";
                    ThisSensor.ProductName.SupplyVoltage = "";
                }
                else
                {
                    ThisSensor.PowerSupply = "5VDC";
                    ThisSensor.ProductName.SupplyVoltage = "5V";
                }

				
				if(!SNameSplit[0].Contains("QG40"))
				{
					logdata("\nInvalid sensor name, read: " + ThisSensor.SensorName + " (" + DateTime.Now.ToString() +")\n");
					ThisSensor.SensorName = "typeerror";
					return;
				}

				
				
                //------------------------------
                //Inclino or accelo
                //-------------------------------
                ThisSensor.IsInclino = true;
                // The first character of segment 1 is the housing and the second is the type
                // letter. Both are removed before the mounting and axes are read from what
                // remains.
                ThisSensor.ProductName.MaterialHousing = SNameSplit[1].Substring(0, 1);
                SNameSplit[1] = SNameSplit[1].Remove(0, 1);

                switch (ThisSensor.ProductName.Type = SNameSplit[1].Substring(0, 1).ToUpper())
                {
                    case "I":
                        ThisSensor.Type = "Single axis inclino";
                        break;
                    case "D":
                        ThisSensor.Type = "Dual axis inclino";
                        break;
                    case "A":
                        ThisSensor.Type = "Acceleration";
                        ThisSensor.IsInclino = false;
                        break;
                    case "C":
                        ThisSensor.Type = "Combined";
                        break;
                    case "T":
                        ThisSensor.Type = "Triple axis inclino";
                        break;
                    default:
                        ThisSensor.Type = "Unknown";
                        ThisSensor.ProductName.Type = "?";
                        break;
                }

                if (ThisSensor.IsInclino) ThisSensor.units = "°";
                else ThisSensor.units = "g";              

                //------------------------------
                //Vertical horizontal
                //-------------------------------
                if(SNameSplit[1].Length > 1)
                    SNameSplit[1] = SNameSplit[1].Remove(0, 1);


                // Up to two trailing h/v letters are stripped. One letter sets horizontal or
                // vertical mounting, and a second one sets combined "hv" mounting.
                for (varcntr = 0; varcntr < 2; varcntr++)
                {
                    temp = SNameSplit[1].Substring(SNameSplit[1].Length - 1, 1).ToLower();
                    if (temp == "h" || temp == "v")
                    {
                        SNameSplit[1] = SNameSplit[1].Remove(SNameSplit[1].Length - 1);
                        if (varcntr > 0)
                        {
                            ThisSensor.ProductName.Mounting = "hv";
                            ThisSensor.Mounting = "Horizontal/vertical";
                        }
                        else
                        {
                            switch (temp)
                            {
                                case "h":
                                    ThisSensor.Mounting = "Horizontal";
                                    ThisSensor.ProductName.Mounting = "h";
                                    break;
                                case "v":
                                    ThisSensor.Mounting = "Vertical";
                                    ThisSensor.ProductName.Mounting = "v";
                                    break;
                            }
                            if (temp != "h" && temp != "v")
                            {
                                ThisSensor.Mounting = "Not specified";
                                ThisSensor.ProductName.Mounting = "";
                            }
                        }
                    }
                }
                //------------------------------
                //Axes
                //-------------------------------
                ThisSensor.SensitiveAxes = SNameSplit[1];

                // The axes test is case-sensitive, so lowercase axis letters fall through to the
                // assumed XY dual-axis defaults.
                if (SNameSplit[1].Contains("X") || SNameSplit[1].Contains("Y") || SNameSplit[1].Contains("Z"))
                {
                    ThisSensor.ProductName.SensitiveAxes = ThisSensor.SensitiveAxes;

                    if (ThisSensor.SensitiveAxes.ToLower().Contains("x")) ThisSensor.HasXAx = true; else ThisSensor.HasXAx = false;
                    if (ThisSensor.SensitiveAxes.ToLower().Contains("y")) ThisSensor.HasYAx = true; else ThisSensor.HasYAx = false;
                    if (ThisSensor.SensitiveAxes.ToLower().Contains("z")) ThisSensor.HasZAx = true; else ThisSensor.HasZAx = false;
                }
                else
                {
                    ThisSensor.ProductName.SensitiveAxes = "";
                    ThisSensor.SensitiveAxes = "XY";            //Always, we asume...
                    ThisSensor.HasXAx = true;
                    ThisSensor.HasYAx = true;
                    ThisSensor.HasZAx = false;
                    ThisSensor.ProductName.Type = "D";
                }

                //------------------------------
                //High speed or Narrow band
                //-------------------------------
                SNameSplit[2] = SNameSplit[2].Replace(",", ".");
                SNameSplit[2] = SNameSplit[2].ToUpper();

                // A trailing H, S or E on the range segment is stored as the speed letter. The
                // rest, with leading zeros trimmed, becomes the calibrated range. For example,
                // "045S" gives "S" and "45".
                if (SNameSplit[2].EndsWith("H") || SNameSplit[2].EndsWith("S") || SNameSplit[2].EndsWith ("E"))
                {
                    ThisSensor.ProductName.Hs = SNameSplit[2].Substring(SNameSplit[2].Length - 1, 1);
                    SNameSplit[2] = SNameSplit[2].Remove(SNameSplit[2].Length - 1);
                }

                //------------------------------
                // Range
                //-------------------------------
                ThisSensor.CalibratedRange = SNameSplit[2];
                ThisSensor.CalibratedRange = ThisSensor.CalibratedRange.TrimStart("0".ToCharArray());

                //------------------------------
                // Redundant (or double) sensor?
                //-------------------------------
                if (SNameSplit[3].StartsWith("2"))
                {
                    ThisSensor.ProductName.Redundant = "2";
                    SNameSplit[3] = SNameSplit[3].Remove(0, 1);
                }

                //------------------------------
                // Output type (not i6 mA)
                //-------------------------------
                ThisSensor.IsDacType = true;

                ThisSensor.ProductName.OutputConfiguration = SNameSplit[3].ToUpper();
                switch (ThisSensor.ProductName.OutputConfiguration)
                {
                    case "AV":
                        ThisSensor.OutputConfiguration = "Analog voltage 0,5 - 4,5V";
                        break;
                    case "AV2":
                        ThisSensor.OutputConfiguration = "Analog voltage 1 - 9V";
                        break;
                    case "AV3":
                        ThisSensor.OutputConfiguration = "Analog voltage 0 - 10V";
                        break;
                    case "AV4":
                        ThisSensor.OutputConfiguration = "Analog voltage 0 - 5V";
                        break;
                    case "AI":
                        ThisSensor.OutputConfiguration = "Analog current 4 - 20mA";
                        break;
                    case "ASN":
                        ThisSensor.OutputConfiguration = "Switching output NPN";
                        ThisSensor.IsDacType = false;
                        ThisSensor.IsNpnType = true;
                        break;
                    case "ASP":
                        ThisSensor.OutputConfiguration = "Switching output PNP";
                        ThisSensor.IsDacType = false;
                        ThisSensor.IsNpnType = false;
                        break;
                    case "ASN5":
                        ThisSensor.OutputConfiguration = "Switching output NPN (5A output)";
                        ThisSensor.IsDacType = false;
                        ThisSensor.IsNpnType = true;
                        break;
                    case "ASP5":
                        ThisSensor.OutputConfiguration = "Switching output PNP (5A output)";
                        ThisSensor.IsDacType = false;
                        ThisSensor.IsNpnType = false;
                        break;
                    default:
                        ThisSensor.OutputConfiguration = "Unknown";
                        ThisSensor.ProductName.OutputConfiguration = "?";
                        break;
                }

                if (ThisSensor.IsDacType == false)
                {
                    ThisSensor.Type = "Tilt switch";
                }


                //------------------------------
                // Cable
                //-------------------------------
                ThisSensor.ProductName.Cable = SNameSplit[4].ToUpper();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
		}

        /// <summary>
        /// Divides a numeric string and formats it with one decimal in the current culture. For
        /// example, "1000" divided by 100 gives "10.0". "0" returns "0" unchanged, and text that
        /// does not parse is returned as it is.
        /// </summary>
        public static string DivideString(string str, int fac)
        {
            if (str == "0")
                return "0";

            string res;

            try
            {
                res = ((double)Convert.ToDecimal(str) / fac).ToString("0.0");   //divide by 100 AND proper 000.0 format
            }
            catch (Exception)
            {
                res = str;
            }

            return res;
        }

        /// <summary>
        /// Same as the two-argument version, but formatted with the caller's format string.
        /// </summary>
        public static string DivideString(string str, int fac, string format)
        {
            if (str == "0")
                return "0";

            string res;

            try
            {
                res = ((double)Convert.ToDecimal(str) / fac).ToString(format);
            }
            catch (Exception)
            {
                res = str;
            }

            return res;
        }

        /// <summary>
        /// Multiplies a numeric string and rounds it to a whole number. For example, "5" × 22 gives
        /// "110". A parse error is shown to the user and the input is returned unchanged.
        /// </summary>
        public static string MultiplyString(string str, int fac)
        {
            string res;

            try{
			res = ((double)Convert.ToDecimal(str) * fac).ToString("0");
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				res = str;
			}
			
            return res;
        }

        public static string MultiplyString(string str, int fac, string format)
        {
            string res;

            try
            {
                res = ((double)Convert.ToDecimal(str) * fac).ToString(format);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                res = str;
            }

            return res;
        }
		
		/// <summary>
		/// Accepts any non-negative value that parses as a decimal in the current culture. Empty
		/// text, negative numbers and non-numeric text give false.
		/// </summary>
		public static bool CheckIfStringIsNumber(string str)
		{
			double val = 0;
			
			try
			{
				val = (double)Convert.ToDecimal(str);
				if(val < 0) return false;
			}
			catch(Exception)
			{
				return false;
			}
			
			return true;
		}

		private static string RepairQG40NResponse(string msg, string ret)
		{
		
			//In cases where the response is incomplete (the buffer was not filled with the full length response)
			//we need to repair this. The idea is to find the position of "r" or "w" and trim the characters before 
			//this. Example: if response is "10r1005...", response = "r1005....".
			//This is needed for the zero function fix.
			
			try
			{
				string strToRem;
				// IndexOf on the lowercased text finds the first "r" or "R". If there is none,
				// Substring throws, the exception is caught and the reply is returned unchanged.
				// The trim removes the set of leading characters, which stops at the command
				// letter.
				if (msg.StartsWith("r"))
				{
					if(ret.StartsWith("r")) return ret;
					strToRem = ret.Substring(0, ret.ToLower().IndexOf("r"));					
					return ret.TrimStart(strToRem.ToCharArray());
				}	
				else
				if (msg.StartsWith("w"))
				{
					if(ret.StartsWith("w")) return ret;
					strToRem = ret.Substring(0, ret.ToLower().IndexOf("w"));					
					return ret.TrimStart(strToRem.ToCharArray());
					
				}
			}
			catch(Exception)
			{			
			}

			return ret;
		}

        /// <summary>
        /// Paints a group box with custom text and border colours. The border's top edge runs
        /// through the middle of the caption and leaves a gap the width of the text after
        /// Padding.Left.
        /// </summary>
        public static void DrawGroupBox(GroupBox box, Graphics g, Color textColor, Color borderColor)
        {
            if (box != null)
            {
                Brush textBrush = new SolidBrush(textColor);
                Brush borderBrush = new SolidBrush(borderColor);
                Pen borderPen = new Pen(borderBrush);
                SizeF strSize = g.MeasureString(box.Text, box.Font);
                // The rectangle starts half a text height down and is one pixel smaller on the
                // right and bottom, so all four edges stay inside the client area.
                Rectangle rect = new Rectangle(box.ClientRectangle.X,
                                               box.ClientRectangle.Y + (int)(strSize.Height / 2),
                                               box.ClientRectangle.Width - 1,
                                               box.ClientRectangle.Height - (int)(strSize.Height / 2) - 1);

                // Clear text and border
                g.Clear(box.BackColor);

                // Draw text
                g.DrawString(box.Text, box.Font, textBrush, box.Padding.Left, 0);

                // Drawing Border
                //Left
                g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Y + rect.Height));
                //Right
                g.DrawLine(borderPen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                //Bottom
                g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                //Top1
                g.DrawLine(borderPen, new Point(rect.X, rect.Y), new Point(rect.X + box.Padding.Left, rect.Y));
                //Top2
                g.DrawLine(borderPen, new Point(rect.X + box.Padding.Left + (int)strSize.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y));
                textBrush.Dispose(); borderPen.Dispose(); borderBrush.Dispose();
            }
        }

        /// <summary>
        /// Holds the byte count of the most recent control transfer. USB_sendCommand compares it
        /// with the requested length.
        /// </summary>
        public static int bytesWritten;
        public static bool MonitorOn = true;
        public static UsbDevice QG40NConfigurator = null;
   		public static UsbDeviceFinder QG40NConfiguratorFinder = new UsbDeviceFinder(Constants.VID, Constants.PID);
        /// <summary>
        /// This single shared buffer is the data stage of every transfer. Commands and replies pass
        /// through it as zero-terminated text.
        /// </summary>
        public static byte[] HostBuffer = new byte[Hardware.DATA_BUFFER_SIZE];
		public static int USBErrors = 0;
		public static int SendMessageTotalInvokes = 0;
		public static int SendMessageTotalMessages = 0;
		public static string DebugLogFileName = "Interface LOG.txt";
		public static StreamWriter DebugLogWriter = null;
		public static int logdataSize = 0;
        public static string[] ConfigurationFile = new string[200];
		public static StreamWriter FirstRunWriter = null;
		
		public static bool InterfaceDetected = false;

		
		
		/// <summary>
		/// Reads the configuration text line by line inside WriteConfigToSensor.
		/// </summary>
		private static StringReader file = null;		//read
    }

}
