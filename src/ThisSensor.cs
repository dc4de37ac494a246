/*
 * Holds one sensor's description as process-wide static state: capability flags, text attributes,
 * per-channel DAC limits, and a nested group of product-name parts. Every member is static, so all
 * code in the process shares a single sensor record, and readers see whatever was last assigned.
 * ToString turns most of this shared state into labelled lines for inspection.
 */
namespace QG40NConfiguratorToolX86
{
    /// <summary>
    /// Instances carry no data of their own; creating one only gives access to ToString over the
    /// shared statics.
    /// </summary>
    public class ThisSensor
    {
        public static string RangeInConfig = "";
        public static bool HasProductName = false;
        public static bool SensorDebugModeOn = false;
        public static bool ContinuesListeningIsOn = false;
        public static string SensorName = "";
        /// <summary>
        /// Most capability flags start true, so until something assigns them, the sensor reports
        /// all three outputs and all three axes as present.
        /// </summary>
        public static bool IsDacType = true;
        public static bool IsInclino = true;
        public static bool IsNpnType = true;
        public static bool HasOutput1 = true;
        public static bool HasOutput2 = true;
        public static bool HasOutput3 = true;
        public static bool HasXAx = true;
        public static bool HasYAx = true;
        public static bool HasZAx = true;
        public static bool TypeConflict = false;
        public static bool HasZeroFunction = true;
        /// <summary>
        /// Starts as "?" rather than empty, so units that were never set show a visible placeholder
        /// in ToString.
        /// </summary>
        public static string units = "?";
        public static string OutputConfiguration = "";
        public static string PowerSupply = "";
        public static string CalibratedRange = "";
        public static string Type = "";
        public static string Mounting = "";
        public static string SensitiveAxes = "";
        public static string RealRange = "";
        public static int AccelerationRange = 0;

        /// <summary>
        /// Per-channel DAC limits start at zero, and none of these six values appear in ToString.
        /// </summary>
        public static int DACMaxValueA = 0;
        public static int DACMaxValueB = 0;
        public static int DACMaxValueC = 0;
        public static int DACMinValueA = 0;
        public static int DACMinValueB = 0;
        public static int DACMinValueC = 0;

        public static bool V13_OrLater = true;

        public static bool HasUserField = true;

        /// <summary>
        /// Nested static holder for the product-name parts; like the outer fields, it is one shared
        /// copy rather than one per instance.
        /// </summary>
        public class ProductName
        {
            public static string Range = "";
            public static string RealFullName = "";
            public static string OriginalFullName = "";
            public static string MaterialHousing = "";
            public static string Type = "";
            public static string SensitiveAxes = "";
            public static string Mounting = "";
            public static string Hs = "";
            public static string Redundant = "";
            public static string OutputConfiguration = "";
            public static string Cable = "";
            public static string SupplyVoltage = "";
        }

        /// <summary>
        /// Reads only statics, so any two instances return identical text. RangeInConfig comes
        /// first with no label, and the HasProductName label has no colon. Output and axis flags
        /// are joined with dashes: outputs 1 and 2 present with 3 absent gives "HasOutput123:
        /// True-True-False". The debug, listening, conflict, zero-function, acceleration, DAC, V13
        /// and user-field members are not included.
        /// </summary>
        public override string ToString()
        {
            return ThisSensor.RangeInConfig +
                "\nHasProductName " + ThisSensor.HasProductName.ToString() +
            "\nSensorName: " + ThisSensor.SensorName +
            "\nIsDacType: " + ThisSensor.IsDacType.ToString() +
            "\nIsInclino: " + ThisSensor.IsInclino.ToString() +
            "\nIsNpnType: " + ThisSensor.IsNpnType.ToString() +
            "\nHasOutput123: " + ThisSensor.HasOutput1.ToString() +
            "-" + ThisSensor.HasOutput2.ToString() +
            "-" + ThisSensor.HasOutput3.ToString() +
            "\nHasXYZAx: " + ThisSensor.HasXAx.ToString() +
            "-" + ThisSensor.HasYAx.ToString() +
            "-" + ThisSensor.HasZAx.ToString() +
            "\nUnits: " + ThisSensor.units +
            "\nOutputConfiguration: " + ThisSensor.OutputConfiguration +
            "\nPowerSupply: " + ThisSensor.PowerSupply +
            "\nCalibratedRange: " + ThisSensor.CalibratedRange +
            "\nType: " + ThisSensor.Type +
            "\nMounting: " + ThisSensor.Mounting +
            "\nSensitiveAxes: " + ThisSensor.SensitiveAxes +
            "\nRealRange: " + ThisSensor.RealRange +

            "\n* PRODUCT NAME *" +
            "\nRange: " + ThisSensor.ProductName.Range +
            "\nRealFullName: " + ThisSensor.ProductName.RealFullName +
            "\nOriginalFullName: " + ThisSensor.ProductName.OriginalFullName +
            "\nMaterialHousing: " + ThisSensor.ProductName.MaterialHousing +
            "\nType: " + ThisSensor.ProductName.Type +
            "\nSensitiveAxes: " + ThisSensor.ProductName.SensitiveAxes +
            "\nMounting: " + ThisSensor.ProductName.Mounting +
            "\nHs: " + ThisSensor.ProductName.Hs +
            "\nRedundant: " + ThisSensor.ProductName.Redundant +
            "\nOutputConfiguration: " + ThisSensor.ProductName.OutputConfiguration +
            "\nCable: " + ThisSensor.ProductName.Cable +
          "\nSupplyVoltage: " + ThisSensor.ProductName.SupplyVoltage +
           "\n";
        }
    }
}
