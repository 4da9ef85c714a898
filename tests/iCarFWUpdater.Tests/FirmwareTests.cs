/*
 * Exercises Firmware and SerialPortInfo against real folders under data beside the test
 * executable. Each test writes its own package folders with a Shift_JIS info.txt, reloads the
 * shared Firmware.Firmwares list, and reads or writes through the esptool program in
 * data/tool/esptool, whose flash for a port is a .bin file named after that port. Tests run one at
 * a time because they share that folder and the static list.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iCarFWUpdater.Tests
{
    public class FirmwareTests
    {
        static readonly string DataDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "data");
        static readonly string BoardDir = Path.Combine(DataDir, "tool", "esptool");
        /// <summary>
        /// Hex of the 32 bytes 0xA0 to 0xBF that LayWritablePackage puts in app.bin, so a package
        /// with this Checksum is the one ReadVersion should name after writing.
        /// </summary>
        const string AppChecksum = "A0A1A2A3A4A5A6A7A8A9AAABACADAEAFB0B1B2B3B4B5B6B7B8B9BABBBCBDBEBF";

        /// <summary>
        /// xUnit builds a new instance for each test, so this cleanup runs before every test and
        /// removes what the previous test left, including written flash images.
        /// </summary>
        public FirmwareTests()
        {
            // Each test lays its own packages and boards; the esptool stand-in in data/tool stays.
            foreach (string dir in Directory.GetDirectories(DataDir).Where(d => Path.GetFileName(d) != "tool"))
            {
                Directory.Delete(dir, true);
            }
            foreach (string image in Directory.GetFiles(BoardDir, "*.bin"))
            {
                File.Delete(image);
            }
        }

        static string LayPackage(string folder, params string[] infoLines)
        {
            string dir = Path.Combine(DataDir, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "info.txt"), infoLines, Encoding.GetEncoding("Shift_JIS"));
            return dir;
        }

        // app.bin holds, at flash 0x100B0, the bytes whose hex is AppChecksum.
        static Firmware LayWritablePackage(string checksum)
        {
            string dir = LayPackage("pkg", "Version=1.0.0", "Name=テスト版", "Checksum=" + checksum, "Tool=esptool",
                "Command=write_flash -z --flash_mode dio 0x1000 boot.bin 0x10000 app.bin");
            // 208 bytes: zeros up to offset 0xB0, then the 32 marker bytes.
            byte[] app = new byte[0xB0 + 32];
            for (int i = 0; i < 32; i++)
            {
                app[0xB0 + i] = (byte)(0xA0 + i);
            }
            File.WriteAllBytes(Path.Combine(dir, "app.bin"), app);
            File.WriteAllBytes(Path.Combine(dir, "boot.bin"), new byte[16]);
            Assert.True(Firmware.ReadFirmwareList());
            return Firmware.Firmwares[0];
        }

        [Fact]
        public void ReadFirmwareList_ReadsShiftJisInfoNewestFirst()
        {
            // 1.10.0 encodes as 1010000 and 1.2.3 as 1002003, so new sorts before old. The
            // malformed 1.2 becomes 0 and sorts last, and noinfo, which has no info.txt, is not
            // listed.
            LayPackage("old", "Version=1.2.3", "Name=旧版", "Command=write_flash 0x1000 a=b.bin");
            LayPackage("new", "Version=1.10.0", "Name=新版");
            LayPackage("bad", "Version=1.2", "Name=不正版");
            Directory.CreateDirectory(Path.Combine(DataDir, "noinfo"));

            Assert.True(Firmware.ReadFirmwareList());

            Assert.Equal(new[] { "新版", "旧版", "不正版" }, Firmware.Firmwares.Select(f => f.Name));
            // Only the first = on a line separates key from value, so a=b.bin stays whole.
            Assert.Equal("write_flash 0x1000 a=b.bin", Firmware.Firmwares[1].Command);
        }

        [Fact]
        public void ReadFirmwareList_ReturnsFalseWithoutData()
        {
            // Moving data aside instead of deleting it lets finally restore the tool folder for
            // the later tests.
            Directory.Move(DataDir, DataDir + "_");
            try
            {
                Assert.False(Firmware.ReadFirmwareList());
            }
            finally
            {
                Directory.Move(DataDir + "_", DataDir);
            }
        }

        [Fact]
        public void Write_ThenReadVersion_GivesPackageName()
        {
            Firmware firm = LayWritablePackage(AppChecksum);
            FirmwareWriterParam param = new FirmwareWriterParam { PortName = "COM3" };

            firm.Write(param);

            Assert.Equal("テスト版", firm.ReadVersion(param));
        }

        [Fact]
        public void ReadVersion_GivesUnknownWhenNoChecksumMatches()
        {
            // Sixty-four zeros match no package checksum, so the written board reads as Unknown.
            Firmware firm = LayWritablePackage(new string('0', 64));
            FirmwareWriterParam param = new FirmwareWriterParam { PortName = "COM3" };

            firm.Write(param);

            Assert.Equal("Unknown", firm.ReadVersion(param));
        }

        [Fact]
        public void FailingEsptool_ThrowsCommunicationError()
        {
            Firmware firm = LayWritablePackage(AppChecksum);
            // No COM4.bin exists, so the tool's read fails. Once app.bin is deleted the write
            // fails too, and both failures surface as the same message.
            FirmwareWriterParam param = new FirmwareWriterParam { PortName = "COM4" };

            Assert.Equal("通信に失敗しました", Assert.Throws<Exception>(() => firm.ReadVersion(param)).Message);

            File.Delete(Path.Combine(firm.Path, "app.bin"));
            Assert.Equal("通信に失敗しました", Assert.Throws<Exception>(() => firm.Write(param)).Message);
        }

        [Fact]
        public void OtherTool_ThrowsNotSupported()
        {
            LayPackage("pkg", "Version=1.0.0", "Name=他ツール版", "Tool=avrdude");
            Assert.True(Firmware.ReadFirmwareList());

            // A Tool value of avrdude should throw NotSupportedException rather than the
            // communication error.
            Assert.Throws<NotSupportedException>(() => Firmware.Firmwares[0].Write(new FirmwareWriterParam { PortName = "COM3" }));
        }

        [Fact]
        public void GetAllPorts_ListsNoTtyPortsUnderMono()
        {
            // Mono on Linux names ports /dev/tty*, which are not COM names.
            Assert.Empty(SerialPortInfo.GetAllPorts());
        }
    }
}
