using System;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// user32 calls for the Windows mouse settings: SystemParametersInfo in the forms the callers
    /// pass (an int read back through ref, a plain int value, an int array) and GetDoubleClickTime.
    /// </summary>
    public static class FileIO
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(uint uiAction, int uiParam, ref int pvParam, int fWinIni);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(uint uiAction, int uiParam, int[] pvParam, int fWinIni);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        private static extern bool SystemParametersInfoPtr(uint uiAction, int uiParam, IntPtr pvParam, int fWinIni);

        /// <summary>
        /// pvParam is a pointer-sized argument; a value passed in it (SPI_SETMOUSESPEED) is widened
        /// to IntPtr so that the upper half is clean on 64-bit Windows.
        /// </summary>
        public static bool SystemParametersInfo(uint uiAction, int uiParam, int pvParam, int fWinIni)
        {
            return SystemParametersInfoPtr(uiAction, uiParam, new IntPtr(pvParam), fWinIni);
        }

        /// <summary>
        /// The system double-click time in milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDoubleClickTime();
    }
}
