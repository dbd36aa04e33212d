/*
 * A draggable dialog with close and save buttons; save only sets DialogResult to true before
 * closing, so the caller learns the choice from the dialog result, and nothing is stored here.
 */
using System.Windows;
using System.Windows.Input;

namespace G90Pro.子界面
{
    /// <summary>
    /// SilenceHeightSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SilenceHeightSetting : Window
    {
        public SilenceHeightSetting()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Press events are swallowed so the buttons act only on release.
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
