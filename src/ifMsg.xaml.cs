using G90Pro.Cmd;
using System.Windows;
using System.Windows.Input;

namespace G90Pro
{
    /// <summary>
    /// A yes/no question: ShowDialog returns true for OK, false for Cancel.
    /// </summary>
    public partial class ifMsg : Window
    {
        public ifMsg(string txt)
        {
            InitializeComponent();
            txtMsg.Text = txt;
            btnOK.Text = MyXml.liCurrentLan[74];
            btnCancel.Text = MyXml.liCurrentLan[75];
            txtMsg.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// The press is handled so it does not start the window's DragMove; release answers.
        /// </summary>
        private void btn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }
    }
}
