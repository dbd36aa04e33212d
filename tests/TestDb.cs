using G90Pro.Cmd;
using System;
using System.IO;
using Xunit;

// SQLManage keeps its database path in a static field, so tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh copy of the shipped English profile database, made SQLManage's database.
    /// </summary>
    public static class TestDb
    {
        public static string Fresh()
        {
            string path = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid() + ".db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFile", "Profile", "Profile_English.db"), path);
            SQLManage.SqlPath = path;
            return path;
        }
    }
}
