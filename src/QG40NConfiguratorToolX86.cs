using Microsoft.VisualBasic;
using System;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    public class QG40N
    {
        //! This class contains all registers which are used by the sensor

        private static bool contains(uint[] arr, int seq)
        {
            // Linear scan; the lists hold well under a hundred entries. Comparing uint with int
            // promotes both to long, so a negative reg never matches instead of wrapping to a
            // large uint.
            for (int e = 0; e < arr.Length; e++)
            {
                if (arr[e] == seq)
                {
                    return true;
                }
            }
            // Reached when arr is empty or holds no match. A null arr throws instead of returning
            // false.
            return false;
        }

        public static double ZeroValidLevel = 200.0;

        /// <summary>
        /// A plain static field rather than const, so any code can change it at run time.
        /// </summary>
        public static int MaxRegisters = 100;

        public static class DAC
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
                // The non-short-circuit | evaluates both lookups every time; the result is the
                // same as ||. True when the register is in Registers or in RegistersExceptionList.
                return contains(Registers, reg) |  RegisterIsOptional(reg);
            }
            /// <summary>
            /// Ordered ascending by convention only; contains does not rely on the order. 9999 sits
            /// at the end of both variant lists and in both exception lists.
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
            /// Every entry here is also in Registers, so HasRegisterExtended gives the same answer
            /// as HasRegister for DAC today. Adding an entry only here is what makes the two
            /// methods differ.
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
                return contains(Registers, reg) | RegisterIsOptional(reg);
            }
            /// <summary>
            /// Tilt shares the 1000 to 1012 block and 1075 to 1117 with DAC but has its own 13xx
            /// layout, so register support must be checked per variant, not by range.
            /// </summary>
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
            /// Both entries are also in Tilt.Registers, so HasRegisterExtended currently matches
            /// HasRegister for Tilt.
            /// </summary>
            public static uint[] RegistersExceptionList = { 1001, 9999 };
        }

    }

    /// <summary>
    /// Process-wide state with no locking. Fields read by more than one thread have no memory
    /// barrier guarding them.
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

    /// <summary>
    /// Request codes for the interface box. The fields are static and writable, not const, so
    /// assigning one changes the code sent everywhere.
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
        /// 0xFF lies outside the 0x00 to 0x29 range used by the other commands.
        /// </summary>
        public static byte INTERFACE_RESET = 0xFF;
    }
}
