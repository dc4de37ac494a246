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
        public byte RequestType;
        public byte Request;
        public short Value;
        public short Index;
        public short Length;

        public UsbSetupPacket(byte requestType, byte request, short value, short index, short length)
        {
            RequestType = requestType;
            Request = request;
            Value = value;
            Index = index;
            Length = length;
        }
    }

    public static class UsbRegistry
    {
        /// <summary>A Windows setting of the real library; nothing here reads it.</summary>
        public static bool ForceSetupApi { get; set; }
    }
}
