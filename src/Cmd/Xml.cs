namespace G90Pro.Cmd
{
    public static class Xml
    {
        /// <summary>
        /// Indexes of MyXml.liCurrentLan that are named rather than written as numbers.
        /// </summary>
        public enum LanCode
        {
            Save = 120,
            Roller = 129,
            RollerPage = 130,
            Default2 = 134
        }
    }

    public static class Config
    {
        /// <summary>
        /// user32 SystemParametersInfo actions for the mouse wheel.
        /// </summary>
        public enum WheelScroll : uint
        {
            SPI_GETWHEELSCROLLLINES = 0x0068
        }
    }
}
