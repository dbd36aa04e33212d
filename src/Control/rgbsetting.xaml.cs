using System.Windows;
using System.Windows.Controls;

namespace G90Pro.Control
{
    /// <summary>
    /// RGBSetting.xaml 的交互逻辑
    /// </summary>
    public partial class RGBSetting : UserControl
    {
        /// <summary>
        /// Three TrColorBar rows for red, green and blue; the behaviour is in TrColorBar.
        /// </summary>
        public RGBSetting()
        {
            InitializeComponent();
        }
    }
}
