/*
 * Locates the executable's folder and converts dotted three-part versions to and from one integer,
 * with three decimal digits per part.
 */
using System;
using System.Text.RegularExpressions;

namespace Utility
{
    public class Util
    {
        public static string GetExeFilePath()
        {
            string path = System.Windows.Forms.Application.ExecutablePath;
            int index = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (index != -1)
            {
                // Keeps everything before the last separator and adds a backslash; a path without
                // a separator is returned unchanged.
                path = path.Substring(0, index) + "\\";
            }
            return path;
        }

        public static int VersionStr_ToInt32(string versionStr)
        {
            Regex reg = new Regex(@"^(\d{1,3})\.(\d{1,3})\.(\d{1,3})$");
            Match m = reg.Match(versionStr);
            int ver = 0;
            if (m.Success)
            {
                // Each part takes three decimal digits, so "1.2.3" gives 1002003; input that does
                // not match the pattern gives 0.
                ver += Convert.ToInt32(m.Groups[1].ToString()) * 1000000;
                ver += Convert.ToInt32(m.Groups[2].ToString()) * 1000;
                ver += Convert.ToInt32(m.Groups[3].ToString());
            }
            return ver;
        }

        public static string VersionInt32_ToStr(int ver)
        {
            if (ver < 0 || ver > 999999999)
            {
                return "0.0.0";
            }
            // Reverses the packing: 1002003 splits into 1, 2 and 3.
            int major = ver / 1000000;
            ver -= major * 1000000;
            int minor = ver / 1000;
            ver -= minor * 1000;
            int patch = ver;
            return major.ToString() + "." + minor.ToString() + "." + patch.ToString();
        }

    }

}
