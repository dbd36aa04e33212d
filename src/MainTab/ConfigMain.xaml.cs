/*
 * Loads its XAML-defined user control and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace G90Pro.MainTab
{
    public partial class ConfigMain : UserControl
    {
        public ConfigMain()
        {
            InitializeComponent();
        }
    }
}
