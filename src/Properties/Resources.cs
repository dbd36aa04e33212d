using System.Drawing;
using System.IO;

namespace G90Pro.Properties
{
    /// <summary>
    /// The program's bitmaps, embedded from the PNG files beside this file (MouseDriver.csproj
    /// names each G90Pro.Properties.&lt;file name&gt;). Every read gives a new Bitmap, as a
    /// resource designer class does. 鼠标icon, 本地 and icon_set_3x are blank placeholders;
    /// Canvas is the lighting palette the colour picker reads pixels from: hue across,
    /// white at the top through the full colour in the middle to black at the bottom.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The stream stays open: GDI+ reads from it for as long as the Bitmap lives. A manifest
        /// resource stream only points into the loaded assembly, so it holds nothing to release.
        /// </summary>
        private static Bitmap Load(string name)
        {
            Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("G90Pro.Properties." + name + ".png");
            return new Bitmap(stream);
        }

        /// <summary>The tray icon (MainWindow.GetIcon).</summary>
        internal static Bitmap 鼠标icon => Load("鼠标icon");

        /// <summary>The default image of a new profile (SQLManage.ConvertData).</summary>
        internal static Bitmap 本地 => Load("本地");

        /// <summary>The lighting palette, 200 × 200 like LightMode's canvas1.</summary>
        internal static Bitmap Canvas => Load("Canvas");

        /// <summary>The settings icon of the profile list (ComBoxEx).</summary>
        internal static Bitmap icon_set_3x => Load("icon_set_3x");
    }
}
