// Stand-in for the maker's updater AutoUpdate.exe, which DriverUpdate starts beside the program
// just before the program exits. It copies the latest version (the service folder's program\,
// see stubs/Update/UpdateFiles.cs) over the program's folder and records that version in
// Update.txt, so that the next check finds nothing newer.
using G90Pro.Cmd;
using System;
using System.Diagnostics;
using System.IO;

namespace AutoUpdate
{
    class Program
    {
        static int Main()
        {
            string serviceDir = UpdateFiles.ServiceDir;
            if (serviceDir == null || !File.Exists(Path.Combine(serviceDir, "version.txt"))
                || !Directory.Exists(Path.Combine(serviceDir, "program")))
            {
                Console.WriteLine("No update: " + UpdateFiles.Setting + " names no folder with version.txt and program\\.");
                return 1;
            }
            // The program's files can be replaced only once it has exited.
            foreach (Process p in Process.GetProcessesByName("MouseDriver"))
                p.WaitForExit(10000);
            string version = File.ReadAllText(Path.Combine(serviceDir, "version.txt")).Trim();
            string programDir = AppDomain.CurrentDomain.BaseDirectory;
            string from = Path.Combine(serviceDir, "program");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(programDir, file.Substring(from.Length + 1));
                // This updater is running and can't be overwritten.
                if (Path.GetFullPath(target) == Path.GetFullPath(typeof(Program).Assembly.Location))
                    continue;
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            string check = File.Exists(UpdateFiles.Installed) ? UpdateFiles.Line(File.ReadAllLines(UpdateFiles.Installed), 0) : "1";
            File.WriteAllLines(UpdateFiles.Installed, new[] { check, version });
            Console.WriteLine("Updated to " + version);
            return 0;
        }
    }
}
