using G90Pro.Cmd;
using System.Windows;
using System.Windows.Input;

namespace G90Pro
{
    /// <summary>
    /// A message with an OK button (OutBuffClass.ShowMsg shows it over the main window).
    /// </summary>
    public partial class Msg : Window
    {
        public Msg(string txt)
        {
            InitializeComponent();
            txtMsg.Text = txt;
            btnOK.Text = MyXml.liCurrentLan[74];
            txtMsg.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// The press is handled so it does not start the window's DragMove; release closes.
        /// </summary>
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
