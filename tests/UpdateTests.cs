using G90Pro.Cmd;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The update library's replacement answered as MainWindow reads it (GetUPUserInfro,
    /// ShowNews), against a service folder made for each test.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        private readonly string service = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid());

        public UpdateTests()
        {
            Directory.CreateDirectory(Path.Combine(service, "news"));
            // The variable is process-wide. The assembly turns off parallel test running, so no
            // other test sees it changed mid-run.
            Environment.SetEnvironmentVariable(UpdateFiles.Setting, service);
            // Clearing the shown-news record keeps news left from an earlier run from hiding this
            // test's item.
            File.Delete(UpdateFiles.NewsShown);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(UpdateFiles.Setting, null);
            File.Delete(UpdateFiles.Installed);
            File.Delete(UpdateFiles.NewsShown);
            Directory.Delete(service, true);
        }

        // GetUPUserInfro's steps: the DriverUpEntity it shows in DriverUpdate, or null.
        private static DriverUpEntity Offered()
        {
            UpdateDriverServerer mDServer = new UpdateDriverServerer();
            mDServer.GetCustomInfro();
            List<String> userList = mDServer.LoadNowDriverInfro();
            // The installed file's last line is the version and the line before it is the check
            // flag. With lines {"0", "1.2.0"}, the flag "0" fails here and null is returned.
            if (userList.Count > 0 && !String.IsNullOrEmpty(userList[userList.Count - 1].ToString())
                && userList[userList.Count - 2].ToString() == "1")
            {
                DriverUpEntity mDriverUp = mDServer.CheckNewSoftVersion();
                if (mDriverUp.checkVar)
                    return mDriverUp;
            }
            return null;
        }

        [Theory]
        [InlineData("1", "1.2.0", true)]
        [InlineData("1", "1.3.0", false)]
        [InlineData("0", "1.2.0", false)]
        public void UpdateCheckOffersANewerVersionWhenCheckingIsOn(string check, string installed, bool offered)
        {
            File.WriteAllText(Path.Combine(service, "version.txt"), "1.3.0\n");
            File.WriteAllText(Path.Combine(service, "notes.txt"), "Faster macros");
            // The service offers 1.3.0. Flag "1" with 1.2.0 gets an offer, 1.3.0 gets none because
            // it is not newer, and flag "0" skips the check.
            File.WriteAllLines(UpdateFiles.Installed, new[] { check, installed });

            DriverUpEntity en = Offered();

            Assert.Equal(offered, en != null);
            if (offered)
                Assert.Equal("Faster macros", en.driver_Memo);
        }

        [Fact]
        public void NewsItemIsShownOnceThenNone()
        {
            File.WriteAllLines(Path.Combine(service, "news", "01.txt"),
                new[] { "Title", "2", "https://example.com/", "pic.png", "line 1", "line 2" });

            // The service file is six lines, read in order: title, type, link, image name, then
            // the remaining lines joined as the contents.
            TaskEntity mTask = new UpdateServer().CheckNews();

            Assert.True(mTask.GetNews);
            Assert.Equal("Title", mTask.TackTitle);
            Assert.Equal(2, Convert.ToInt16(mTask.TaskType));
            Assert.Equal("https://example.com/", mTask.linkUrl);
            // The image name is resolved inside the news folder.
            Assert.Equal(Path.Combine(service, "news", "pic.png"), mTask.img);
            Assert.Equal("line 1" + Environment.NewLine + "line 2", mTask.Contents);
            // The next poll finds none, even from a restarted program.
            Assert.False(new UpdateServer().CheckNews().GetNews);
        }
    }
}
