// Replacement for the LibUsbDotNet library: only the members that the program calls.
namespace LibUsbDotNet.Main
{
    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
            Vid = vid;
            Pid = pid;
        }

        public int Vid { get; }
        public int Pid { get; }
    }

    public struct UsbSetupPacket
    {
        /// <summary>The one part of the packet that the interface stand-in acts on.</summary>
        public byte Request;

        public UsbSetupPacket(byte requestType, byte request, short value, short index, short length)
        {
            Request = request;
        }
    }

    public static class UsbRegistry
    {
        /// <summary>A Windows setting of the real library; nothing here reads it.</summary>
        public static bool ForceSetupApi { get; set; }
    }
}
