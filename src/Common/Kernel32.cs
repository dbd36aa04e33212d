using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// Process helpers: trimming the program's working set, and finding a running program's id.
    /// </summary>
    public static class Kernel32
    {
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, IntPtr dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);

        /// <summary>
        /// Collects garbage, then asks Windows to page out as much of the working set as it can
        /// (-1, -1).
        /// </summary>
        public static void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (Process me = Process.GetCurrentProcess())
                SetProcessWorkingSetSize(me.Handle, new IntPtr(-1), new IntPtr(-1));
        }

        /// <summary>
        /// The id of a running process with this name (no ".exe"), 0 when none runs. With several
        /// copies running the lowest id is given, so repeated polls see the same one.
        /// </summary>
        public static int GetProcessByName(string name)
        {
            Process[] list = Process.GetProcessesByName(name);
            int id = list.Length > 0 ? list.Min(p => p.Id) : 0;
            foreach (Process p in list)
                p.Dispose();
            return id;
        }
    }
}
