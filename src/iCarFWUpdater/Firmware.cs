/*
 * Loads firmware packages, one per subfolder of the data folder beside the executable, into a
 * shared list sorted newest version first, and names the firmware on a device by its checksum.
 * Each package's info.txt supplies its version, name, checksum, tool and command. Writing and
 * reading go through a writer picked from the package's Tool value. ReadVersion matches the device
 * checksum against the shared list, so ReadFirmwareList must run first for a name to be found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Utility;

namespace iCarFWUpdater
{
    public class Firmware
    {
        public static List<Firmware> Firmwares = new List<Firmware>();

        public string Path { get; set; } = "";
        public string Version { get; set; } = "";
        public string Name { get; set; } = "";
        public string Date { get; set; } = "";
        public string Checksum { get; set; } = "";
        public string Tool { get; set; } = "";
        public string Command { get; set; } = "";

        public static bool ReadFirmwareList()
        {
            // Cleared first so repeated calls do not add duplicates; a failure partway returns
            // false, and the list then holds only the folders read so far.
            Firmwares.Clear();
            try
            {
                foreach (string firmDir in Directory.GetDirectories(Util.GetExeFilePath() + "data"))
                {
                    Firmware firm = new Firmware();

                    // Subfolders without an info.txt, or whose file cannot be read, are left out.
                    if (firm.ReadFirmwareInfo(firmDir))
                    {
                        Firmwares.Add(firm);
                    }

                }

                Firmwares.Sort((Firmware a, Firmware b) =>
                {
                    // Descending order, so "1.2.0" (1002000) comes before "1.1.9" (1001009);
                    // versions not in x.y.z form count as 0 and sort last.
                    return Util.VersionStr_ToInt32(b.Version) - Util.VersionStr_ToInt32(a.Version);
                });

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool ReadFirmwareInfo(string dir)
        {
            try
            {
                if (!File.Exists(dir + "\\info.txt"))
                {
                    return false;
                }
                Path = dir;
                using (StreamReader sr = new StreamReader(dir + "\\info.txt", Encoding.GetEncoding("Shift_JIS")))
                {
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();
                        string key;
                        string value;

                        // Splits at the first '=', so a value may itself contain '='; lines
                        // without '=' and unknown keys are ignored, and a repeated key keeps its
                        // last value.
                        int n = line.IndexOf('=');
                        if (n != -1)
                        {
                            key = line.Substring(0, n);
                            value = line.Substring(n + 1);
                            if (key == "Version")
                            {
                                Version = value;
                            }
                            else if (key == "Name")
                            {
                                Name = value;
                            }
                            else if (key == "Date")
                            {
                                Date = value;
                            }
                            else if (key == "Checksum")
                            {
                                // Lowercased to match the lowercase hex string the writer reads
                                // back from the device.
                                Checksum = value.ToLower();
                            }
                            else if (key == "Tool")
                            {
                                Tool = value;
                            }
                            else if (key == "Command")
                            {
                                Command = value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void Write(FirmwareWriterParam param)
        {
            FirmwareWriter writer = GetFirmwareWriter(param);
            writer.Write();
        }

        public string ReadVersion(FirmwareWriterParam param)
        {
            FirmwareWriter writer = GetFirmwareWriter(param);
            string ver = "Unknown";
            // The first listed firmware with the same checksum gives the name; errors from the
            // writer propagate to the caller.
            string checksum = writer.ReadVersion();

            foreach (Firmware firm in Firmwares)
            {
                if (firm.Checksum == checksum)
                {
                    ver = firm.Name;
                    break;
                }
            }
            return ver;
        }

        public FirmwareWriter GetFirmwareWriter(FirmwareWriterParam param)
        {
            // Only the value "esptool" is supported; any other Tool throws.
            if (Tool == "esptool")
            {
                return new FirmwareWriter_esptool(this, param);
            }
            throw new NotSupportedException("不正なパラメータ Tool=" + Tool);
        }

    }
}
