/*
 * Hosts the LightSwitch layout and only loads its XAML, with no logic of its own.
 */
using System.Windows.Controls;

namespace G90Pro.子界面
{
    /// <summary>
    /// LightSwitch.xaml 的交互逻辑
    /// </summary>
    public partial class LightSwitch : UserControl
    {
        public LightSwitch()
        {
            InitializeComponent();
        }
    }
}
