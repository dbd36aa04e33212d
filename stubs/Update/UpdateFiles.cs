// Stand-in for the maker's update service, which can't be had: where the replacement of its
// update library (and AutoUpdate.exe) finds the service and the installed program's records.
//
// The service is a folder named by the environment variable MOUSEDRIVER_UPDATE_DIR:
//   version.txt   the latest version, e.g. 1.2.0
//   notes.txt     what it changes (shown by DriverUpdate)
//   program\      its files, copied over the program's by AutoUpdate.exe
//   news\*.txt    one news item each, taken in name order: line 1 the title, 2 the type (1 text
//                 only, otherwise with a picture), 3 the link, 4 the picture's file name in news\,
//                 the rest the text
// Beside the program: Update.txt (line 1 "1" to check for updates, "0" not; line 2 the installed
// version) and NewsShown.txt (the news items already shown, one file name a line).
using System;
using System.IO;

namespace G90Pro.Cmd
{
    public static class UpdateFiles
    {
        public const string Setting = "MOUSEDRIVER_UPDATE_DIR";

        /// <summary>
        /// The service folder, or null when the setting names no existing folder.
        /// </summary>
        public static string ServiceDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(Setting);
                return String.IsNullOrEmpty(dir) || !Directory.Exists(dir) ? null : dir;
            }
        }

        public static string Installed
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.txt"); }
        }

        public static string NewsShown
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NewsShown.txt"); }
        }

        /// <summary>
        /// Line i of a file's lines, "" past the end.
        /// </summary>
        public static string Line(string[] lines, int i)
        {
            return i < lines.Length ? lines[i].Trim() : "";
        }
    }
}
