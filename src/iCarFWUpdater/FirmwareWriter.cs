/*
 * Drives the esptool executable to flash firmware onto an ESP32 on a given serial port, or to read
 * a checksum back from it. Reading deletes any old output file, runs read_flash for a fixed
 * 32-byte region into that file, turns its bytes into lowercase hex and deletes the file again.
 * Writing runs the package's own command line from the package folder. Failures surface as
 * exceptions rather than return values.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using Utility;


namespace iCarFWUpdater
{
    public abstract class FirmwareWriter
    {
        public abstract bool Write();
        public abstract string ReadVersion();
    }

    public class FirmwareWriterParam
    {
        public string PortName;
    }

    class FirmwareWriter_esptool : FirmwareWriter
    {
        Firmware _firmware;
        FirmwareWriterParam _param;

        /// <summary>
        /// Formatted into the command line in decimal, so the tool receives 65712 and 32.
        /// </summary>
        const uint ChecksumAddress = 0x0100B0;
        const uint ChecksumSize = 0x20;

        /// <summary>
        /// Relative to the executable folder; the name changes for this instance when an old file
        /// cannot be deleted.
        /// </summary>
        string ChecksumFileName = "checksum.bin";

        public FirmwareWriter_esptool(Firmware firmware, FirmwareWriterParam param)
        {
            _firmware = firmware;
            _param = param;
        }
        public string GetEspToolPath()
        {
            return Util.GetExeFilePath() + @"data\tool\esptool\esptool.exe";
        }

        public string GetCheckSumFilePath()
        {
            return Util.GetExeFilePath() + ChecksumFileName;
        }

        public void SetCheckSumFileName(string fileName)
        {
            ChecksumFileName = fileName;
        }
        public void ESPTool_DoReadVersion()
        {
            try
            {
                // Removes a leftover file so stale bytes are never read as the device checksum.
                File.Delete(GetCheckSumFilePath());
            }
            catch (IOException)
            {
                SetCheckSumFileName("checksum2.bin");   // 衝突時の回避策
            }
            catch (UnauthorizedAccessException)
            {
                SetCheckSumFileName("checksum2.bin");   // 衝突時の回避策
            }
            catch (Exception)
            {
            }

            string arg = " --port \"" + _param.PortName + "\" --chip esp32 --baud 115200 --before default_reset --after hard_reset read_flash " + ChecksumAddress + " " + ChecksumSize + " \"" + GetCheckSumFilePath() + "\"";
            ProcessStartInfo psInfo = new ProcessStartInfo();
            psInfo.FileName = GetEspToolPath();
            psInfo.Arguments = arg;

            // Only window visibility depends on the setting; shell execution stays off in both
            // cases.
            if (Properties.Settings.Default.ShowWriterConsole)
            {
                psInfo.CreateNoWindow = false;
                psInfo.UseShellExecute = false;
            }
            else
            {
                psInfo.CreateNoWindow = true;
                psInfo.UseShellExecute = false;
            }
            using (Process p = Process.Start(psInfo))
            {
                p.WaitForExit();
                // A nonzero exit code from the tool is treated as a communication failure.
                if (p.ExitCode != 0)
                {
                    throw new Exception("通信に失敗しました");
                }
            }
        }
        public override string ReadVersion()
        {
            string checksum = "";
            try
            {
                ESPTool_DoReadVersion();

                using (FileStream fs = new FileStream(GetCheckSumFilePath(), FileMode.Open, FileAccess.Read))
                {
                    byte[] readBuff = new byte[ChecksumSize];

                    // The file must hold exactly 32 bytes; anything else throws
                    // InvalidDataException.
                    if (fs.Length != ChecksumSize)
                    {
                        throw new InvalidDataException("通信ドライバ情報が正しく読み出しできませんでした");
                    }
                    fs.Read(readBuff, 0, readBuff.Length);
                    foreach (byte data in readBuff)
                    {
                        // Two lowercase hex digits per byte, so 0xAB becomes "ab" and the result
                        // is 64 characters long.
                        checksum += string.Format("{0:x2}", data);
                    }
                }
            }
            finally
            {
                // Runs even when reading fails, so the output file is removed; delete errors are
                // ignored, and the original exception still propagates.
                try
                {
                    File.Delete(GetCheckSumFilePath());
                }
                catch (Exception)
                {
                }
            }
            return checksum;
        }

        public override bool Write()
        {
            string arg = " --port \"" + _param.PortName + "\" --chip esp32 --baud 115200 --before default_reset --after hard_reset " + _firmware.Command;
            ProcessStartInfo psInfo = new ProcessStartInfo();
            psInfo.FileName = GetEspToolPath();
            // The package's command is appended unchanged and run from the package folder, so
            // relative file names in it resolve there.
            psInfo.WorkingDirectory = _firmware.Path;
            psInfo.Arguments = arg;

            if (Properties.Settings.Default.ShowWriterConsole)
            {
                psInfo.CreateNoWindow = false;
                psInfo.UseShellExecute = false;
            }
            else
            {
                psInfo.CreateNoWindow = true;
                psInfo.UseShellExecute = false;
            }
            using (Process p = Process.Start(psInfo))
            {
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new Exception("通信に失敗しました");
                }
            }
            // Only true is returned; failures throw instead.
            return true;
        }
    }

}
