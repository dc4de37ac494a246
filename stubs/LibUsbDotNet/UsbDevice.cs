// Replacement for the LibUsbDotNet library, which NuGet does not serve: only the members that the
// QG40N Configurator Tool calls. There is no USB bus here; OpenUsbDevice finds the interface stand-in.
using System;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    public abstract class UsbDevice
    {
        /// <summary>Raised when a transfer fails.</summary>
        public static event EventHandler<UsbError> UsbErrorEvent;

        /// <summary>The device that the finder names, or null when it is not plugged in.</summary>
        public static UsbDevice OpenUsbDevice(UsbDeviceFinder finder)
        {
            return InterfaceBox.Open(finder);
        }

        public abstract bool ControlTransfer(ref UsbSetupPacket setupPacket, object buffer, int length, out int lengthTransferred);

        protected static void RaiseUsbError(object sender, int win32ErrorNumber)
        {
            UsbErrorEvent?.Invoke(sender, new UsbError(win32ErrorNumber));
        }
    }

    public abstract class UsbEndpointBase
    {
        public abstract bool Reset();
    }

    public class UsbError : EventArgs
    {
        public UsbError(int win32ErrorNumber)
        {
            Win32ErrorNumber = win32ErrorNumber;
        }

        public int Win32ErrorNumber { get; }
    }
}
