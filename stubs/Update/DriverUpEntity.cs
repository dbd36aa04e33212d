// Replacement of the maker's update library (its service can't be had): the answer of the
// program's update check, see UpdateDriverServerer.
namespace G90Pro.Cmd
{
    public class DriverUpEntity
    {
        /// <summary>
        /// True when the service offers a version newer than the installed one.
        /// </summary>
        public bool checkVar { get; set; }

        /// <summary>
        /// The offered version's notes.
        /// </summary>
        public string driver_Memo { get; set; }
    }
}
