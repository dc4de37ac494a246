// Stand-in for the QG40N USB interface box (VID 0x16C0, PID 0x05DF) with the sensor on it: a device,
// not rebuilt. It is plugged in while the file named by the environment variable QG40N_INTERFACE
// exists. That file is the sensor's memory: "rNNNN > value" lines are its registers, "x > ..." and
// "y > ..." its tilt, "switches > ..." what its switch outputs read; an empty file is an interface
// with no sensor. The file is read each time the sensor is addressed and every change is written back.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.LibUsb
{
    public class InterfaceBox : UsbDevice
    {
        public const int Vid = 0x16C0;
        public const int Pid = 0x05DF;

        // The box's state; unplugging it (the file gone) resets it.
        private static string contents = "";
        private static bool receiveMode;
        private static bool bootLoader;
        private static bool debugMode;
        private static int streamed;

        private static string MemoryFile => Environment.GetEnvironmentVariable("QG40N_INTERFACE");

        public static bool PluggedIn()
        {
            if (MemoryFile != null && File.Exists(MemoryFile))
            {
                return true;
            }
            contents = "";
            receiveMode = bootLoader = debugMode = false;
            return false;
        }

        public static UsbDevice Open(UsbDeviceFinder finder)
        {
            return finder.Vid == Vid && finder.Pid == Pid && PluggedIn() ? new InterfaceBox() : null;
        }

        public override bool ControlTransfer(ref UsbSetupPacket setupPacket, object buffer, int length, out int lengthTransferred)
        {
            Thread.Sleep(1);
            lengthTransferred = 0;
            if (!PluggedIn() || bootLoader)
            {
                RaiseUsbError(this, 1167); // ERROR_DEVICE_NOT_CONNECTED
                return false;
            }
            byte[] data = (byte[])buffer;
            switch (setupPacket.Request)
            {
                case 0x10: // read the buffer
                    string text = receiveMode && debugMode
                        ? " x=" + Read("x") + " y=" + Read("y") + " A=" + ++streamed
                        : contents;
                    byte[] bytes = Encoding.Default.GetBytes(text);
                    for (int i = 0; i < length; i++)
                    {
                        data[i] = i < bytes.Length ? bytes[i] : (byte)0;
                    }
                    break;
                case 0x11: // write the buffer
                    contents = Encoding.Default.GetString(data, 0, length).Split('\0')[0];
                    break;
                case 0x12: // buffer contents to the sensor
                    contents = SensorReply(contents);
                    break;
                case 0x13: // delete the buffer contents
                    contents = "";
                    break;
                case 0x15: // sensor: enter factory mode
                    if (SensorAttached())
                    {
                        contents = "FM is on";
                    }
                    break;
                case 0x22:
                    receiveMode = true;
                    break;
                case 0x23:
                    receiveMode = false;
                    break;
                case 0x26: // read the switches
                    contents = Read("switches") ?? "";
                    break;
                case 0x29: // boot loader: no answer until plugged in again
                    bootLoader = true;
                    break;
            }
            lengthTransferred = length;
            return true;
        }

        private static bool SensorAttached()
        {
            return File.ReadAllText(MemoryFile).Trim() != "";
        }

        private static string SensorReply(string message)
        {
            if (!SensorAttached())
            {
                return "";
            }
            if (Regex.IsMatch(message, @"^r\d{4}$"))
            {
                return message + " > " + (Read(message) ?? "?");
            }
            Match write = Regex.Match(message, @"^w(\d{4})=(.*)$");
            if (write.Success)
            {
                string value = write.Groups[2].Value;
                return message + " > " + (Write("r" + write.Groups[1].Value, value) ? value : "?");
            }
            if (message == "z")
            {
                Write("x", "0");
                Write("y", "0");
            }
            if (message == "d")
            {
                debugMode = !debugMode;
                streamed = 0;
            }
            return "";
        }

        private static string Read(string key)
        {
            foreach (string line in File.ReadAllLines(MemoryFile))
            {
                if (line.StartsWith(key + " > "))
                {
                    return line.Substring(key.Length + 3);
                }
            }
            return null;
        }

        private static bool Write(string key, string value)
        {
            string[] lines = File.ReadAllLines(MemoryFile);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith(key + " > "))
                {
                    lines[i] = key + " > " + value;
                    File.WriteAllLines(MemoryFile, lines);
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Looks for the interface file about every 500 ms and reports it appearing or going.</summary>
    internal class InterfaceBoxNotifier : IDeviceNotifier
    {
        private readonly Timer timer;
        private bool present = InterfaceBox.PluggedIn();

        public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;

        public InterfaceBoxNotifier()
        {
            timer = new Timer(Poll, null, 500, 500);
        }

        private void Poll(object state)
        {
            bool now = InterfaceBox.PluggedIn();
            if (now != present)
            {
                present = now;
                OnDeviceNotify?.Invoke(this, new DeviceNotifyEventArgs(new DeviceNotifyInfo(InterfaceBox.Vid, InterfaceBox.Pid),
                    now ? EventType.DeviceArrival : EventType.DeviceRemoveComplete));
            }
        }
    }
}
