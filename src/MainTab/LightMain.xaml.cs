/*
 * Hosts the lighting views in tabMain and switches between its two tabs. MyMain_LightSetting_event
 * ignores the entity it receives and only calls lightMode1.Bind with no arguments.
 */
using G90Pro.Cmd;
using G90Pro.Help;
using System.Windows.Controls;
using System.Windows.Media;


namespace G90Pro.MainTab
{
    /// <summary>
    /// LightMain.xaml 的交互逻辑
    /// </summary>
    public partial class LightMain : UserControl 
    {

        public LightMain()
        {
            InitializeComponent();
        }

        public void MyMain_LightSetting_event(DriverEntity en)
        {
            lightMode1.Bind();
        }
        private void imageButton1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The first tab gets an opaque near-black background (ARGB 255, 18, 18, 18) and the
            // second a transparent one, and each button sets both values, so switching back
            // restores the colour.
            tabMain.Background = new SolidColorBrush(Color.FromArgb(255, 18, 18, 18));
            tabMain.SelectedIndex = 0;
        }
        private void imageButton2_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabMain.Background = new SolidColorBrush(Colors.Transparent);
            tabMain.SelectedIndex = 1;
        }

    }
}
