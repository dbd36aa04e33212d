/*
 * An empty window class whose code only builds the controls declared for it in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using BrivoLor;
using G90Pro.Cmd;
using G90Pro.Control;

namespace G90Pro.子界面
{
    /// <summary>
    /// MouseHeightSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseHeightSetting : Window
    {
        public MouseHeightSetting()
        {
            InitializeComponent();
        }
    }
};
