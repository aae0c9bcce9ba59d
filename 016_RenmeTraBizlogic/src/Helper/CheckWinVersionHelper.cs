/*
 * Reads the real Windows version through ntdll's RtlGetVersion, which is not subject to the
 * compatibility shims that affect GetVersionEx, and compares it with given thresholds. Both checks
 * fill the private OSVERSIONINFOEX struct in the same way and then test its major, minor and build
 * fields.
 */
using System.Runtime.InteropServices;

namespace RenmeTra.Bizlogic.Helper
{
    /// <summary>
    /// 操作系统版本
    /// </summary>
    public class CheckWinVersionHelper
    {
        /// <summary>
        /// 检查运行系统是否 高于或等于Win10
        /// </summary>
        public static bool IsWindows10OrGreater(int major, int minor, int build)
        {
            var osVersionInfo = new OSVERSIONINFOEX();
            // The size field has to be set to the marshalled struct size before the call.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            RtlGetVersion(ref osVersionInfo);
            // Compares major, then minor, then build; for example, OS 10.0.19045 against (10, 0,
            // 19041) has equal major and minor and a build that is at least as high, so the result
            // is true.
            return osVersionInfo.dwMajorVersion > major
                || (osVersionInfo.dwMajorVersion == major && osVersionInfo.dwMinorVersion > minor)
                || (osVersionInfo.dwMajorVersion == major && osVersionInfo.dwMinorVersion == minor && osVersionInfo.dwBuildNumber >= build);
        }

        /// <summary>
        /// 检查运行系统是否 高于或等于Win11
        /// </summary>
        public static bool IsWindows11OrGreater()
        {
            var osVersionInfo = new OSVERSIONINFOEX();
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            RtlGetVersion(ref osVersionInfo);
            // The major version and build number are logged before the decision.
            Golobal.Log.Info("系统版本：osVersionInfo.dwMajorVersion=" + osVersionInfo.dwMajorVersion);
            Golobal.Log.Info("系统版本：osVersionInfo.dwBuildNumber=" + osVersionInfo.dwBuildNumber);
            // True only for major version 10 with a build of at least 22000, or exactly one of the
            // three listed builds; any other major version gives false.
            return osVersionInfo.dwMajorVersion == 10 && (osVersionInfo.dwBuildNumber >= 22000 || osVersionInfo.dwBuildNumber == 19041 || osVersionInfo.dwBuildNumber == 19045 || osVersionInfo.dwBuildNumber == 19043);
        }

        [DllImport("ntdll.dll")]
        private static extern int RtlGetVersion(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Field order sets the layout the marshaller passes to RtlGetVersion; only the size,
        /// major, minor and build fields are used here.
        /// </summary>
        private struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }
    }
}
