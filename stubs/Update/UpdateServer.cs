// Replacement of the maker's update library (its service can't be had): the news poll against
// the service folder described in UpdateFiles.cs. Each item is given once; NewsShown.txt keeps
// which were given, across starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace G90Pro.Cmd
{
    public class UpdateServer
    {
        /// <summary>
        /// The first news item (in file-name order) not shown before, marked as shown; GetNews
        /// false when there is none.
        /// </summary>
        public TaskEntity CheckNews()
        {
            TaskEntity task = new TaskEntity();
            string serviceDir = UpdateFiles.ServiceDir;
            if (serviceDir == null || !Directory.Exists(Path.Combine(serviceDir, "news")))
                return task;
            string newsDir = Path.Combine(serviceDir, "news");
            List<String> shown = File.Exists(UpdateFiles.NewsShown)
                ? File.ReadAllLines(UpdateFiles.NewsShown).ToList() : new List<String>();
            string[] items = Directory.GetFiles(newsDir, "*.txt");
            Array.Sort(items, StringComparer.Ordinal);
            foreach (string item in items)
            {
                string name = Path.GetFileName(item);
                if (shown.Contains(name))
                    continue;
                string[] lines = File.ReadAllLines(item);
                task.GetNews = true;
                task.TackTitle = UpdateFiles.Line(lines, 0);
                task.TaskType = UpdateFiles.Line(lines, 1);
                task.linkUrl = UpdateFiles.Line(lines, 2);
                task.img = Path.Combine(newsDir, UpdateFiles.Line(lines, 3));
                task.Contents = String.Join(Environment.NewLine, lines.Skip(4));
                File.AppendAllText(UpdateFiles.NewsShown, name + Environment.NewLine);
                break;
            }
            return task;
        }
    }
}
