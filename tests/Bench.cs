using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program keeps its state in static fields, as one process with one interface.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QG40NConfiguratorToolX86.Tests
{
    /// <summary>Puts a sensor file on the interface stand-in, the way a user plugs things in.</summary>
    internal static class Bench
    {
        public const string Dac = "dac-inclination.txt";
        public const string Tilt = "tilt-switch.txt";

        /// <summary>
        /// Unplugs the interface, then plugs it in again with a copy of a sample sensor (null: no
        /// sensor), changed by edit; returns the copy's path.
        /// </summary>
        public static string Plug(string sample, Func<string, string> edit = null)
        {
            Environment.SetEnvironmentVariable("QG40N_INTERFACE", null);
            QG40NInterfaceApplication.ConnectWithInterface();
            string text = sample == null ? "" : File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sensors", sample));
            string path = Path.GetTempFileName();
            File.WriteAllText(path, edit == null ? text : edit(text));
            Environment.SetEnvironmentVariable("QG40N_INTERFACE", path);
            // What a new start of the program begins with.
            ThisSensor.V13_OrLater = true;
            ThisSensor.HasUserField = true;
            ThisSensor.SensorDebugModeOn = false;
            ThisSensor.ProductName.Hs = ThisSensor.ProductName.Redundant = "";
            Assert.Equal(0u, QG40NInterfaceApplication.ConnectWithInterface());
            return path;
        }

        /// <summary>Plugs the sensor in, connects to it and reads its registers into an empty temp file.</summary>
        public static string Read(string sample, Func<string, string> edit = null)
        {
            string path = Plug(sample, edit);
            Assert.Equal(0u, QG40NInterfaceApplication.ConnectToSensor());
            UI_StartWindow.TempSensorDataWriter.Flush();
            UI_StartWindow.oTempSensorDataStream.SetLength(0);
            QG40NInterfaceApplication.ReadConfigFromSensor();
            UI_StartWindow.TempSensorDataWriter.Flush();
            return path;
        }

        public static string Register(string path, string key)
        {
            return File.ReadAllLines(path).First(l => l.StartsWith(key + " > ")).Substring(key.Length + 3);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Key(Control control, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>Runs the message loop until done() or about three seconds have passed.</summary>
        public static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 60 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }
    }
}
