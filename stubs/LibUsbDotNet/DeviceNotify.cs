// Replacement for the LibUsbDotNet library: only the members that the program calls.
using System;
using LibUsbDotNet.LibUsb;

namespace LibUsbDotNet.DeviceNotify
{
    public interface IDeviceNotifier
    {
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public static class DeviceNotifier
    {
        /// <summary>A notifier that reports the interface stand-in being plugged in or out.</summary>
        public static IDeviceNotifier OpenDeviceNotifier()
        {
            return new InterfaceBoxNotifier();
        }
    }

    public enum EventType
    {
        DeviceArrival,
        DeviceRemoveComplete
    }

    public class DeviceNotifyInfo
    {
        public DeviceNotifyInfo(int idVendor, int idProduct)
        {
            IdVendor = idVendor;
            IdProduct = idProduct;
        }

        public int IdVendor { get; }
        public int IdProduct { get; }
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        public DeviceNotifyEventArgs(DeviceNotifyInfo device, EventType eventType)
        {
            Device = device;
            EventType = eventType;
        }

        public DeviceNotifyInfo Device { get; }
        public EventType EventType { get; }
    }
}
