/*
 * Holds the program's shared static data: register number tables for two sensor variants with
 * lookup helpers, process-wide boolean flags, fixed settings, USB request-type bits, user message
 * texts and the command byte codes. QG40N.DAC and QG40N.Tilt each pair a register table with a
 * table of optional registers and answer membership questions through one private linear search.
 * The remaining classes only expose fields, and most of those fields are public and writable, so
 * any code can change them at run time.
 */
using Microsoft.VisualBasic;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    /// <summary>
    /// Each nested variant class exposes the same three lookups over its own two tables. This keeps
    /// a caller's register check identical whichever variant it picks.
    /// </summary>
    public class QG40N
    {
        //! This class contains all registers which are used by the sensor

        private static bool contains(uint[] arr, int reg)
        {
            // Linear scan, which is cheap enough for tables of 75 and 68 entries. Each uint
            // element is compared with the int argument after both are widened to long, so a
            // negative reg never matches. For example, contains(DAC.Registers, -1) returns false.
            for (int e = 0; e < arr.Length; e++)
            {
                if (arr[e] == reg)
                {
                    // Stops at the first match, so a duplicate entry in a table has no effect on
                    // the result.
                    return true;
                }
            }
            // Also reached for an empty array, so lookups on an empty table answer false.
            return false;
        }

        public static double ZeroValidLevel = 200.0;

        /// <summary>
        /// The shown tables stay below this: DAC.Registers has 75 entries and Tilt.Registers has
        /// 68.
        /// </summary>
        public static int MaxRegisters = 100;

        public static class DAC
        {
            /// <summary>
            /// True only for numbers listed in Registers.
            /// </summary>
            public static bool HasRegister(int reg)
            {
                return contains(Registers, reg);
            }
            /// <summary>
            /// True only for numbers listed in RegistersExceptionList.
            /// </summary>
            public static bool RegisterIsOptional(int reg)
            {
                return contains(RegistersExceptionList, reg);
            }
            public static bool HasRegisterExtended(int reg)
            {
                // The single '|' evaluates both lookups every time instead of short-circuiting.
                // The result is still true when either table lists reg.
                return contains(Registers, reg) |  RegisterIsOptional(reg);
            }
            /// <summary>
            /// Entries ascend, but contains does not depend on that order. The array is public and
            /// mutable, so code that adds a register elsewhere changes every lookup at once.
            /// </summary>
            public static uint[] Registers = { 	1000, 1001, 1006, 1007, 1008, 
												1010, 1012, 1013, 1014, 1015, 1016, 
											    1020, 1021, 1022, 
											    1025, 1026, 1027, 
											    1030, 1031, 1032, 
											    1035, 1036, 1037, 
											    1040, 1041, 1042, 
											    1045, 1046, 1047, 
											    1050, 1051, 1052, 
											    1075, 1076, 1077,
											    1080, 1081, 1082,
											    1085, 1086, 1087,
											    1105, 1106, 1107,
											    1110, 1111, 1112,
											    1115, 1116, 1117,
											    1300, 1301, 1302, 1303, 1304, 1305, 1306,
											    1307, 1308, 1309, 1310, 1311, 1312, 1313,
											    1314, 1315, 1316, 1317, 
											    1320, 1321, 1322,
											    1325, 1326, 1327,
											    9999
											};
            /// <summary>
            /// The same number may appear here and in Registers; RegisterIsOptional reads only this
            /// list.
            /// </summary>
            public static uint[] RegistersExceptionList = {1001, 1015, 1016, 9999};
        }

        public static class Tilt
        {
            public static bool HasRegister(int reg)
            {
                return contains(Registers, reg);
            }
            public static bool RegisterIsOptional(int reg)
            {
                return contains(RegistersExceptionList, reg);
            }
            public static bool HasRegisterExtended(int reg)
            {
                // Same combination as DAC.HasRegisterExtended, applied to the Tilt tables.
                return contains(Registers, reg) | RegisterIsOptional(reg);
            }
            public static uint[] Registers = {  1000, 1001, 1006, 1007, 1008, 1010, 1011, 1012, 1015, 
										        1024, 1025, 1026,
											    1075, 1076, 1077,
											    1080, 1081, 1082,
											    1085, 1086, 1087,
											    1105, 1106, 1107,
											    1110, 1111, 1112,
											    1115, 1116, 1117,
											    1135, 1136, 1137,
											    1300, 1301, 1302,
											    1306, 1307, 1308,
										  	    1309, 1310, 1311, 1312, 1313, 1314, 1315, 1316, 1317,
											    1321, 1322, 1323, 1324, 1325, 1326, 1327, 1328, 1329,
											    1330, 1331, 1332,
											    1335, 1336, 1337,
											    1340, 1341, 1342,
											    1350,
											    9999
											};

            /// <summary>
            /// Checked by Tilt.RegisterIsOptional and Tilt.HasRegisterExtended.
            /// </summary>
            public static uint[] RegistersExceptionList = { 1001, 9999 };
        }

    }

    /// <summary>
    /// Plain static bools shared by the whole process, with no locking or volatile marking.
    /// EngineersMode and ReportDebugData start true and every other flag starts false.
    /// </summary>
    public static class Flags
    {
        public static bool EngineersMode = true;
        public static bool ReportDebugData = true;
        public static bool InterfaceLogOn = false;
        public static bool GatherInterfaceInfo = false;
        public static bool WindowsInstallerIsBusy = false;
        public static bool SafeModeOn = false;
		public static bool SummaryUpToDate = false;
        public static bool ClosingPending = false;
        public static bool UserSelected5V = false;
		public static bool ReadRegisterDone = false;
		public static bool QG40NConfiguratorIsAlive = false;
		public static bool SensorIsAlive = false;
		public static bool CheckIfSensorIsConnectedHold = false;
		public static bool RestartIfHardwareDisconnected = false;
		public static bool ReceiveModeOn = false;
		public static bool BatchUploadstartedFormMain = false;
		public static bool MainWindowIsOpen = false;
        public static bool USB_Pending = false;
        public static bool CommunicationBusy = false;
    }

    public static class Constants
    {
        /// <summary>
        /// VID and PID are const, so their values are copied into each caller at compile time.
        /// Changing them needs a rebuild of any code that uses them.
        /// </summary>
        public const int VID = 0x16C0;
        public const int PID = 0x05DF;
        public static string FirstRun = "FirstRun.log";
        public static string TempSensorDataFileName = "TempSensorData.txt";
        /// <summary>
        /// Unsigned, so a retry count compared with it cannot go below zero.
        /// </summary>
        public static uint MaxRetries = 5;
        public static int LogBytesLimit = 10000000;
        public static int InputDialogPosX = -1;
        public static int InputDialogPosY = -1;
        /// <summary>
        /// Compared with the key codes that UI_StartWindow_KeyDown collects, so upper-case.
        /// </summary>
        public static string ServiceModePass = "SERVICE";
        /// <summary>
        /// How far, in hundredths of a degree, a range may be set beyond the calibrated range.
        /// </summary>
        public static int RangeMargin = 500;
        /// <summary>
        /// A System.Drawing colour that any code can reassign, since the field is not readonly.
        /// </summary>
        public static Color TextBoxValueChangedColor = Color.Yellow;
        /// <summary>
        /// The configuration as read from the sensor at connect (the temp file's text).
        /// </summary>
        public static string ConfigurationRestore = "";
    }

    public static class Hardware
    {
        /// <summary>
        /// Const, so it can size arrays and appear in other constant expressions.
        /// </summary>
        public const int DATA_BUFFER_SIZE = 128;
    }

    /// <summary>
    /// These bytes are the fields of a USB setup packet's bmRequestType. Bit 7 gives direction,
    /// bits 6 to 5 give the type, where 0x20 means class, and bits 4 to 0 give the recipient, where
    /// 0 means device. OR-ing them builds the full byte, for example DEVICE_TO_HOST | CLASS_TYPE |
    /// RECIPIENT_DEVICE = 0x80 | 0x20 | 0x00 = 0xA0.
    /// </summary>
    public static class RqOptions
    {
        public const byte DEVICE_TO_HOST = 0x80;
        public const byte HOST_TO_DEVICE = 0x00;
        public const byte CLASS_TYPE = 0x20;
        public const byte RECIPIENT_DEVICE = 0x00;
    }

    /// <summary>
    /// Message texts are static but not readonly, so any code can replace them at run time.
    /// </summary>
    public static class UserMessages
    {
        public static string msg_AboutToConfigureSensor = "The sensor is about to be configured. Do not disconnect the sensor or the interface until it is done.";
        public static string msg_BatchFailedSavedFailed = "Saving the batch file failed.";
        public static string msg_ConfigurationsNotConfirmed = "Not all changed values are confirmed. Confirm each changed value with <Enter>, or cancel it with <ESC>.";
        public static string msg_ConfiguringFailed = "Configuring the sensor failed.";
        public static string msg_ConnectedSensorIsSpecial = "The connected sensor has a special output configuration.";
        public static string msg_InterfaceDisconnected = "The interface is disconnected.";
        /// <summary>
        /// The text ends at "up to" with no number, so it reads complete only when a limit is put
        /// after it.
        /// </summary>
        public static string msg_InvalidRangeValueInput = "Invalid range value. Enter a value from 0,1 up to";
        public static string msg_MainWindowAnalysingSensor = "Analysing sensor, please wait...\n";
        public static string msg_MainWindowAnalysingSensorFailed = "Analysing the sensor failed.\n";
        public static string msg_MainWindowConnectInterface = "Please connect the QG40N USB interface.";
        public static string msg_MainWindowConnectSensor = "Please connect a sensor to the interface.";
        public static string msg_MainWindowFoundSensor = "Sensor found.";
        public static string msg_MainWindowInterfaceNotResponding = "The interface is not responding.";
        public static string msg_MainWindowSensorAnalysingDone = "Analysing the sensor is done.\n";
        public static string msg_MainWindowSensorNotResponding = "The sensor is not responding.";
        public static string msg_RegistersNotReadProperly = "The sensor registers were not read properly; the program restarts.";
        public static string msg_RestoreConfiguration = "The configuration read when the sensor was connected is about to be written back to the sensor.";
        public static string msg_SensorNotSupported = "This sensor is not supported.";
        public static string msg_WasUnableToReadSensorConfiguration = "Unable to read the sensor configuration; the program restarts.";
    }

    /// <summary>
    /// Command codes are static bytes rather than const, so they can be reassigned at run time.
    /// Their values share a number space with nothing in RqOptions: 0x20 here is a command code,
    /// while CLASS_TYPE 0x20 is a request-type bit pattern.
    /// </summary>
    public static class USB_Commands
    {
        //! Sensor Configurator Code
        public static byte INTERFACE_DEBUG_LED_OFF = 0x00;
        public static byte INTERFACE_DEBUG_LED_ON = 0x01;
        public static byte VENDOR_RQ_READ_BUFFER = 0x10;
        public static byte VENDOR_RQ_WRITE_BUFFER = 0x11;
        public static byte INTERFACE_BUFFER_CONTENTS_TO_SENSOR = 0x12;
        public static byte INTERFACE_DELETE_BUFFER_CONTENTS = 0x13;
        public static byte SENSOR_ENTER_FACTORY_MODE = 0x15;
        public static byte INTERFACE_FIRMWARE_INFO = 0x16;
        public static byte VENDOR_RQ_READ_SENSOR_RESPONSE = 0x17;
        public static byte INTERFACE_COLLECT_DEBUG_DATA = 0x18;
        public static byte INTERFACE_STOP_COLLECT_DEBUG_DATA = 0x19;
        public static byte INTERFACE_ENABLE_POWER_SUPPLY = 0x20;
        public static byte INTERFACE_DISABLE_POWER_SUPPLY = 0x21;
        public static byte INTERFACE_RECEIVE_MODE_ON = 0x22;
        public static byte INTERFACE_RECEIVE_MODE_OFF = 0x23;
        public static byte INTERFACE_ENABLE_PULL_UPS = 0x24;
        public static byte INTERFACE_DISABLE_PULL_UPS = 0x25;
        public static byte SENSOR_READ_SWITCHES = 0x26;
        public static byte INTERFACE_DISABLE_LEDS = 0x27;
        public static byte INTERFACE_ENABLE_LEDS = 0x28;
        public static byte INTERFACE_FIRMWARE_PROGRAM = 0x29;
        /// <summary>
        /// 0xFF lies apart from the other codes, which run from 0x00 to 0x29.
        /// </summary>
        public static byte INTERFACE_RESET = 0xFF;
    }
}
