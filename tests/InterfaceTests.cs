/*
 * Tests the path from the USB interface to the sensor: plug and unplug events, connecting and
 * decoding the product name, and reading every register into the temp file. They also cover the
 * busy-flag handoff, boot-load mode and the debug log limit. Each test begins with Bench.Plug,
 * which plugs the interface in again with a copy of a sample sensor file. Tests therefore run one
 * at a time over shared static state.
 */
using System;
using System.IO;
using System.Threading;
using LibUsbDotNet.DeviceNotify;
using Xunit;

namespace QG40NConfiguratorToolX86.Tests
{
    /// <summary>Start, identify and read: talking to the interface and the sensor on it.</summary>
    public class InterfaceTests
    {
        [Fact]
        public void PluggingTheInterfaceOutAndInIsSeen()
        {
            string path = Bench.Plug(Bench.Dac);
            string sensor = File.ReadAllText(path);
            // The program's handler is subscribed only for this test and removed in finally, so
            // later tests get no plug events.
            DeviceNotification.UsbDeviceNotifier.OnDeviceNotify += DeviceNotification.OnDeviceEvent;
            try
            {
                File.Delete(path);
                // Deleting the file unplugs the interface. The notifier polls about every 500 ms,
                // so the loop waits up to about three seconds for the program to react.
                Bench.Pump(() => !QG40NInterfaceApplication.InterfaceDetected && !Flags.QG40NConfiguratorIsAlive);
                Assert.False(Flags.QG40NConfiguratorIsAlive);
                // With the interface gone, a send returns "usberror" and ConnectWithInterface
                // returns 1.
                Assert.Equal("usberror", QG40NInterfaceApplication.SendMessageToInterface("r1000", 1));
                Assert.Equal(1u, QG40NInterfaceApplication.ConnectWithInterface());

                // Writing the same contents back plugs the interface in again with the sensor
                // unchanged.
                File.WriteAllText(path, sensor);
                Bench.Pump(() => QG40NInterfaceApplication.InterfaceDetected);
                Assert.True(Flags.QG40NConfiguratorIsAlive);
                // A reply is the request, then " > ", then the register value.
                Assert.Equal("r1000 > QG40N-SDXYH-045-AV-M12", QG40NInterfaceApplication.SendMessageToInterface("r1000", 1));
            }
            finally
            {
                DeviceNotification.UsbDeviceNotifier.OnDeviceNotify -= DeviceNotification.OnDeviceEvent;
            }
        }

        [Fact]
        public void ConnectToSensorDecodesTheProductName()
        {
            Bench.Plug(Bench.Dac);
            Assert.Equal(0u, QG40NInterfaceApplication.ConnectToSensor());
            Assert.Equal("QG40N-SDXYH-045-AV-M12", ThisSensor.ProductName.OriginalFullName);
            Assert.True(ThisSensor.HasProductName);
            Assert.True(ThisSensor.IsDacType);
            Assert.True(ThisSensor.IsInclino);
            Assert.Equal("Dual axis inclino", ThisSensor.Type);
            Assert.Equal("Horizontal", ThisSensor.Mounting);
            Assert.Equal("XY", ThisSensor.SensitiveAxes);
            Assert.False(ThisSensor.HasZAx);
            Assert.Equal("45", ThisSensor.CalibratedRange);
            Assert.Equal("Analog voltage 0,5 - 4,5V", ThisSensor.OutputConfiguration);
            Assert.Equal("10 - 30VDC", ThisSensor.PowerSupply);
        }

        [Fact]
        public void ConnectToSensorSaysWhyNot()
        {
            // Changing the product name's prefix makes the sensor unsupported, which gives code 5.
            Bench.Plug(Bench.Dac, s => s.Replace("r1000 > QG40N", "r1000 > QX50N"));
            Assert.Equal(5u, QG40NInterfaceApplication.ConnectToSensor());

            Bench.Plug(null);
            Assert.Equal(1u, QG40NInterfaceApplication.ConnectToSensor());
            // An empty file is an interface without a sensor, so the send gets an empty reply
            // rather than "usberror".
            Assert.Equal("", QG40NInterfaceApplication.SendMessageToInterface("r1000", 1));
        }

        [Theory]
        [InlineData("QG40N-SDXYH-010-ASP-M12", "Tilt switch", "Switching output PNP", "10 - 30VDC")]
        [InlineData("QG40N-SAXYV-002-AI-M12", "Acceleration", "Analog current 4 - 20mA", "10 - 30VDC")]
        [InlineData("QG40N-SIXH-090H-2AV3-M12-5V", "Single axis inclino", "Analog voltage 0 - 10V", "5VDC")]
        public void ProductNamesDecodeByTheirParts(string name, string type, string output, string supply)
        {
            // Decodes from the name alone, with no sensor attached. Per the last two asserts,
            // "-AS" in a name marks a non-DAC type and "-SA" a non-inclino type.
            QG40NInterfaceApplication.GetQG40NSpecsFromSensorName(name);
            Assert.Equal(type, ThisSensor.Type);
            Assert.Equal(output, ThisSensor.OutputConfiguration);
            Assert.Equal(supply, ThisSensor.PowerSupply);
            Assert.Equal(!name.Contains("-AS"), ThisSensor.IsDacType);
            Assert.Equal(!name.Contains("-SA"), ThisSensor.IsInclino);
        }

        [Fact]
        public void ReadConfigFromSensorPutsEveryRegisterInTheTempFile()
        {
            Bench.Read(Bench.Dac);
            Assert.True(Flags.ReadRegisterDone);
            string[] lines = File.ReadAllLines(Constants.TempSensorDataFileName);
            // The temp file has exactly one line per register in the DAC register table.
            Assert.Equal(QG40N.DAC.Registers.Length, lines.Length);
            Assert.Contains("r1303 > 4500", lines);
            // GetRegisterFromFile takes the four digits without the leading "r".
            Assert.Equal("104512", QG40NInterfaceApplication.GetRegisterFromFile("9999"));
        }

        [Fact]
        public void OptionalRegistersMayBeMissingButOthersNot()
        {
            // Removing r1016 and r1001 still completes the read, but it clears V13_OrLater and
            // HasUserField. After that, a send of r1016 returns "pass".
            Bench.Read(Bench.Dac, s => s.Replace("r1016 > 0\n", "").Replace("r1001 > Crane boom\n", ""));
            Assert.True(Flags.ReadRegisterDone);
            Assert.False(ThisSensor.V13_OrLater);
            Assert.False(ThisSensor.HasUserField);
            Assert.Equal("pass", QG40NInterfaceApplication.SendMessageToInterface("r1016"));

            // A missing register outside those two gives an empty reply and marks the sensor not
            // alive.
            Bench.Plug(Bench.Dac, s => s.Replace("r1303 > 4500\n", ""));
            Assert.Equal("", QG40NInterfaceApplication.SendMessageToInterface("r1303"));
            Assert.False(Flags.SensorIsAlive);
        }

        [Fact]
        public void ASenderThatWaitedHoldsTheInterfaceUntilItsReply()
        {
            Bench.Plug(Bench.Dac);
            // The busy flag is set as if another sender held the interface, so the second thread
            // has to wait for it.
            Flags.CommunicationBusy = true;
            string reply = null;
            var second = new Thread(() => reply = QG40NInterfaceApplication.SendMessageToInterface("r1303"));
            second.Start();
            Thread.Sleep(50);
            Flags.CommunicationBusy = false;
            bool held = false;
            while (second.IsAlive) held |= Flags.CommunicationBusy;
            Assert.True(held);
            Assert.Equal("r1303 > 4500", reply);
        }

        [Fact]
        public void BootLoadModeSilencesTheInterfaceUntilItIsPluggedInAgain()
        {
            Bench.Plug(Bench.Dac);
            // After boot-load mode the interface answers nothing until it is plugged in again,
            // which Bench.Plug does below.
            QG40NInterfaceApplication.BootLoadMode();
            Assert.Equal("", QG40NInterfaceApplication.SendMessageToInterface("r1303"));

            Bench.Plug(Bench.Dac);
            Assert.Equal("r1303 > 4500", QG40NInterfaceApplication.SendMessageToInterface("r1303"));
        }

        [Fact]
        public void DebugLogStopsAtItsLimit()
        {
            var log = new MemoryStream();
            QG40NInterfaceApplication.DebugLogWriter = new StreamWriter(log);
            // The count already exceeds the limit, yet "first" is still written and "second" is
            // dropped, as the assert shows.
            QG40NInterfaceApplication.logdataSize = Constants.LogBytesLimit + 1;
            try
            {
                QG40NInterfaceApplication.logdata("first");
                QG40NInterfaceApplication.logdata("second");
                QG40NInterfaceApplication.DebugLogWriter.Flush();
                Assert.Equal("first" + Environment.NewLine, System.Text.Encoding.UTF8.GetString(log.ToArray()));
            }
            finally
            {
                // Restores the writer, the count and the report flag so that later tests log
                // normally.
                QG40NInterfaceApplication.DebugLogWriter = null;
                QG40NInterfaceApplication.logdataSize = 0;
                Flags.ReportDebugData = true;
            }
        }
    }
}
