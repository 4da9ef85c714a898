// Stand-in for esptool and the ESP32 board together, for running iCarFWUpdater where neither
// can be had. The board on a port is a flash image file named after the port, beside this
// program. Only read_flash and write_flash are served.
using System;
using System.IO;

namespace EspToolStub
{
    class Program
    {
        static int Main(string[] args)
        {
            string port = null;
            int i = 0;
            // --port, --chip, --baud, --before and --after each take a value.
            while (i < args.Length && args[i].StartsWith("--"))
            {
                if (args[i] == "--port")
                {
                    port = args[i + 1];
                }
                i += 2;
            }
            if (port == null || i >= args.Length)
            {
                Console.Error.WriteLine("ポートまたはコマンドがありません");
                return 2;
            }
            // The writer names this program with backslashes, which Mono maps but does not split at.
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
            string image = Path.Combine(folder, Path.GetFileName(port) + ".bin");
            string command = args[i++];

            if (command == "read_flash" && args.Length - i == 3)
            {
                if (!File.Exists(image))
                {
                    Console.Error.WriteLine(port + " にボードが接続されていません");
                    return 2;
                }
                byte[] flash = File.ReadAllBytes(image);
                int address = ParseNumber(args[i]);
                byte[] data = new byte[ParseNumber(args[i + 1])];
                for (int n = 0; n < data.Length; n++)
                {
                    data[n] = address + n < flash.Length ? flash[address + n] : (byte)0xFF;
                }
                File.WriteAllBytes(args[i + 2], data);
                return 0;
            }

            if (command == "write_flash")
            {
                byte[] flash = File.Exists(image) ? File.ReadAllBytes(image) : new byte[0];
                // -z takes no value; --flash_mode, --flash_freq and --flash_size take one.
                while (i < args.Length && args[i].StartsWith("-"))
                {
                    i += args[i] == "-z" ? 1 : 2;
                }
                for (; i + 1 < args.Length; i += 2)
                {
                    if (!File.Exists(args[i + 1]))
                    {
                        Console.Error.WriteLine(args[i + 1] + " が見つかりません");
                        return 2;
                    }
                    int address = ParseNumber(args[i]);
                    byte[] data = File.ReadAllBytes(args[i + 1]);
                    if (flash.Length < address + data.Length)
                    {
                        int oldLength = flash.Length;
                        Array.Resize(ref flash, address + data.Length);
                        for (int n = oldLength; n < flash.Length; n++)
                        {
                            flash[n] = 0xFF;
                        }
                    }
                    Array.Copy(data, 0, flash, address, data.Length);
                }
                File.WriteAllBytes(image, flash);
                return 0;
            }

            Console.Error.WriteLine(command + " には対応していません");
            return 2;
        }

        static int ParseNumber(string text)
        {
            if (text.StartsWith("0x") || text.StartsWith("0X"))
            {
                return Convert.ToInt32(text.Substring(2), 16);
            }
            return int.Parse(text);
        }
    }
}
