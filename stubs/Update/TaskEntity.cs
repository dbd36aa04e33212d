// Replacement of the maker's update library (its service can't be had): one news item, see
// UpdateServer. TaskForm binds TackTitle and Contents two-way, so they are settable properties.
namespace G90Pro.Cmd
{
    public class TaskEntity
    {
        /// <summary>
        /// False when there was no news item not shown before; the other members are then empty.
        /// </summary>
        public bool GetNews { get; set; }

        public string TackTitle { get; set; }

        public string Contents { get; set; }

        /// <summary>
        /// "1" text only; any other number comes with the picture img.
        /// </summary>
        public string TaskType { get; set; }

        /// <summary>
        /// The picture's file path.
        /// </summary>
        public string img { get; set; }

        public string linkUrl { get; set; }
    }
}
