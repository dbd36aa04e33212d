/*
 * Hosts the key-setting view keyMain and a tab control. MyMain_KeySetting_event passes the driver
 * entity straight to keyMain.KeyMainShow, and two text labels switch tabMain between its first and
 * second tab when pressed.
 */
using G90Pro.Cmd;
using G90Pro.Control;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G90Pro.MainTab
{
    /// <summary>
    /// CmdMain.xaml 的交互逻辑
    /// </summary>
    public partial class CmdMain : UserControl
    {
        public CmdMain()
        {
            InitializeComponent(); 
        }
        public ShowImageButton Image;
        public void MyMain_KeySetting_event(DriverEntity en)
        {
            keyMain.KeyMainShow(en);
        }
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            tabMain.SelectedIndex = 0;
        }

        private void TextBlock_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            tabMain.SelectedIndex = 1;
        }

    }
}
