/*
 * Lists the serial ports present on the machine, each with the bus it sits on and, for USB
 * devices, its vendor and product IDs. A registry pass first collects every device that declares a
 * COM port name. The names reported by SerialPort.GetPortNames are then paired with those entries.
 * Ports the registry pass did not find still appear, with an empty bus and zero IDs, and the list
 * is sorted by port name.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace iCarFWUpdater
{
    public class SerialPortInfo
    {
        public string PortName { get; set; } = "";
        public string Bus { get; set; } = "";
        /// <summary>
        /// Zero when the port is not on the USB bus or its device key has no parsable IDs.
        /// </summary>
        public ushort Vid { get; set; } = 0;
        public ushort Pid { get; set; } = 0;

        public static List<SerialPortInfo> GetAllPorts()
        {
            List<SerialPortInfo> lastPorts = new List<SerialPortInfo>();
            List<SerialPortInfo> lastPortsSorted = new List<SerialPortInfo>();

            // The first pattern finds a COMn name anywhere in a string; the second reads hex IDs
            // from a USB device key, so "VID_0ABC&PID_0012" gives Vid 2748 and Pid 18.
            Regex reg = new Regex(@"(COM\d+)");
            Regex reg2 = new Regex(@"^VID_([a-fA-F0-9]{1,4})&PID_([a-fA-F0-9]{1,4})");
            try
            {
                // Walks Enum\bus\device\instance\Device Parameters to learn which bus each COM
                // port sits on. Any registry error abandons this pass silently (the keys opened so
                // far are still closed), and later ports are then listed without bus or IDs.
                using RegistryKey regKeys = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum");
                foreach (string busKey in regKeys.GetSubKeyNames())
                {
                    using RegistryKey regKey2 = regKeys.OpenSubKey(busKey);
                    foreach (string deviceKey in regKey2.GetSubKeyNames())
                    {
                        using RegistryKey regKey3 = regKey2.OpenSubKey(deviceKey);
                        // OpenSubKey yields null for a missing key; such branches are skipped
                        // rather than ending the pass.
                        if (regKey3 != null)
                        {
                            foreach (string instanceKey in regKey3.GetSubKeyNames())
                            {
                                using RegistryKey regKey4 = regKey3.OpenSubKey(instanceKey);
                                if (regKey4 != null)
                                {
                                    using RegistryKey regKey5 = regKey4.OpenSubKey("Device Parameters");
                                    if (regKey5 != null)
                                    {
                                        // A value that is not a string makes the cast throw, which
                                        // ends the whole registry pass.
                                        string portName = (string)regKey5.GetValue("PortName");
                                        if (portName != null)
                                        {
                                            Match m = reg.Match(portName);
                                            if (m.Success)
                                            {
                                                // The whole registry value is stored, so it is
                                                // paired later only if it equals a name from
                                                // GetPortNames exactly.
                                                SerialPortInfo useport = new SerialPortInfo { Bus = busKey, PortName = portName };
                                                useport.Vid = 0;
                                                useport.Pid = 0;
                                                if (busKey == "USB")
                                                {
                                                    Match m2 = reg2.Match(deviceKey);
                                                    if (m2.Success)
                                                    {
                                                        useport.Vid = Convert.ToUInt16(m2.Groups[1].Value, 16);
                                                        useport.Pid = Convert.ToUInt16(m2.Groups[2].Value, 16);
                                                    }
                                                }
                                                lastPorts.Add(useport);
                                            }
                                        }
                                        regKey5.Close();
                                        regKey5.Dispose();
                                    }
                                    regKey4.Close();
                                    regKey4.Dispose();
                                }
                            }
                            regKey3.Close();
                            regKey3.Dispose();
                        }
                    }
                    regKey2.Close();
                    regKey2.Dispose();
                }
                regKeys.Close();
                regKeys.Dispose();
            }
            catch (Exception)
            {
            }


            // 全ポートを取得
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                Match m = reg.Match(port);
                if (m.Success)
                {
                    // The matched COMn part is used, so any extra characters around the name are
                    // dropped.
                    string portname = m.Groups[1].Value;
                    bool found = false;
                    // 未検出 ?
                    foreach (SerialPortInfo lastPort in lastPorts)
                    {
                        if (lastPort.PortName == portname)
                        {
                            lastPortsSorted.Add(lastPort);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        SerialPortInfo useport = new SerialPortInfo { PortName = portname };
                        lastPortsSorted.Add(useport);
                    }
                }
            }
            lastPortsSorted.Sort((SerialPortInfo a, SerialPortInfo b) =>
            {
                // Plain string comparison, not numeric, so "COM10" sorts before "COM2".
                return a.PortName.CompareTo(b.PortName);
            });
            lastPorts.Clear();

            return lastPortsSorted;
        }
    }
}
