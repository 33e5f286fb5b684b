/*
 * Holds operating system version fields in a value type whose default sequential layout and
 * fixed-size character buffer let it be marshalled to native memory.
 */
using System.Runtime.InteropServices;

namespace BrilaTo
{
    public struct OSVERSIONINFOEX
    {
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
        /// <summary>
        /// Marshalled as a 128-element buffer stored inline in the struct rather than as a pointer
        /// to a separate array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public char[] szCSDVersion;
        public short wServicePackMajor;
        public short wServicePackMinor;
        public short wSuiteMask;
        public byte wProductType;
        public byte wReserved;
    }
}
