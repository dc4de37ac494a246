/*
 * Turns LibUsbDotNet hot-plug and error events for the configurator's USB interface into
 * application state. OnDeviceEvent filters notifications by the constant vendor and product IDs
 * and, on arrival or complete removal, calls the matching connect or disconnect routine and then
 * sets InterfaceDetected. UsbDevice_UsbErrorEvent logs every USB error and may reset an endpoint.
 * The start window's constructor subscribes both static handlers.
 */
using System;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace QG40NConfiguratorToolX86
{
    internal class DeviceNotification
    {
        public static IDeviceNotifier UsbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();

        public static void OnDeviceEvent(object sender, DeviceNotifyEventArgs e)
        {
            UsbRegistry.ForceSetupApi = false;
            try
            {
                // Events from other devices are ignored, and any exception thrown inside is
                // swallowed, so nothing reaches the notifier.
                if (e.Device.IdProduct == Constants.PID && e.Device.IdVendor == Constants.VID)
                {
                    switch (e.EventType)
                    {
                        case EventType.DeviceArrival:
                            QG40NInterfaceApplication.QG40ConfiguratorIsConnected();
                            QG40NInterfaceApplication.InterfaceDetected = true;
                            break;
                        case EventType.DeviceRemoveComplete:
                            QG40NInterfaceApplication.QG40ConfiguratorIsDisconnected();
                            QG40NInterfaceApplication.InterfaceDetected = false;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void UsbDevice_UsbErrorEvent(object sender, UsbError e)
        {
            QG40NInterfaceApplication.logdata("UsbDevice_UsbErrorEvent (event handler) invoke.");
            var usbEndpointBase = sender as UsbEndpointBase;
            // Only an endpoint sender with Win32 error 31 is reset; a successful reset returns
            // quietly, and a failed one logs a second line.
            if ((usbEndpointBase != null) && (e.Win32ErrorNumber == 31))
            {
                if (usbEndpointBase.Reset())
                {
                    return;
                }
                QG40NInterfaceApplication.logdata("UsbDevice_UsbErrorEvent (event handler) Resetting failed.");
            }
        }
    }
}
