// Replacement of the maker's update library (its service can't be had): the program's update
// check against the service folder described in UpdateFiles.cs.
using System;
using System.Collections.Generic;
using System.IO;

namespace G90Pro.Cmd
{
    public class UpdateDriverServerer
    {
        private string serviceDir;

        /// <summary>
        /// 读取更新服务: the folder the setting names (null when it names none).
        /// </summary>
        public void GetCustomInfro()
        {
            serviceDir = UpdateFiles.ServiceDir;
        }

        /// <summary>
        /// The installed program's update settings from Update.txt: "1" when checking is on, then
        /// the installed version. Empty when the program has no Update.txt.
        /// </summary>
        public List<String> LoadNowDriverInfro()
        {
            List<String> list = new List<String>();
            if (File.Exists(UpdateFiles.Installed))
            {
                string[] lines = File.ReadAllLines(UpdateFiles.Installed);
                list.Add(UpdateFiles.Line(lines, 0));
                list.Add(UpdateFiles.Line(lines, 1));
            }
            return list;
        }

        /// <summary>
        /// Compares the installed version with the one the service offers (versions such as 1.2 or
        /// 1.2.0; one that doesn't read as a version offers nothing).
        /// </summary>
        public DriverUpEntity CheckNewSoftVersion()
        {
            DriverUpEntity en = new DriverUpEntity();
            en.driver_Memo = "";
            if (serviceDir == null || !File.Exists(Path.Combine(serviceDir, "version.txt")))
                return en;
            List<String> now = LoadNowDriverInfro();
            Version installed, offered;
            en.checkVar = now.Count > 0 && Version.TryParse(now[now.Count - 1], out installed)
                && Version.TryParse(File.ReadAllText(Path.Combine(serviceDir, "version.txt")).Trim(), out offered)
                && offered > installed;
            if (File.Exists(Path.Combine(serviceDir, "notes.txt")))
                en.driver_Memo = File.ReadAllText(Path.Combine(serviceDir, "notes.txt"));
            return en;
        }
    }
}
