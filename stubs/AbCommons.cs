// Stand-in for the maker's AbCommons library (not available): the Windows version.
using System;

namespace AbCommons
{
    public enum WindowsVersion
    {
        WindowsXP,
        WindowsVista,
        Windows7,
        Windows8,
        Windows10
    }

    public static class WindowsVersionInfo
    {
        public static WindowsVersion Version
        {
            get
            {
                var os = Environment.OSVersion;
                // Anything that is not Windows NT counts as a current system.
                if (os.Platform != PlatformID.Win32NT || os.Version.Major >= 10)
                    return WindowsVersion.Windows10;
                if (os.Version.Major == 5)
                    return WindowsVersion.WindowsXP;
                if (os.Version.Minor == 0)
                    return WindowsVersion.WindowsVista;
                return os.Version.Minor == 1 ? WindowsVersion.Windows7 : WindowsVersion.Windows8;
            }
        }
    }
}
