/*
 * Shows a dialog for a macro name. It is prefilled with OldMacroName. OK or Enter copies the text
 * box into NewMacroName and closes with DialogResult true, while Cancel closes with false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrivoLor;
using G90Pro.Cmd;

namespace G90Pro.子界面
{
    /// <summary>
    /// 宏命名窗体
    /// </summary>
    public partial class MacroNameEdit : Window
    {
        public string NewMacroName;
        public string OldMacroName;
        public MacroNameEdit()
        {
            InitializeComponent();
        }
        public MacroNameEdit(string _OldMacroName)
        {
            InitializeComponent();

            //设置字体.
            FontSetting();

            OldMacroName = _OldMacroName;
            txtMacroName.Text = OldMacroName;
        }

        //设置字体.
        public void FontSetting()
        {
            txtTitle.Text = MyXml.liCurrentLan[19];
            labName.Text = MyXml.liCurrentLan[136];
            btnOK.Text = MyXml.liCurrentLan[74];
            btnCancel.Text = MyXml.liCurrentLan[75];

            ///设置字体族.
            txtTitle.FontFamily = MyXml.myFontFamily;
            labName.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
        }


        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts on the button press rather than its release. The text is taken as typed, so an
            // empty or unchanged name is returned as well.
            NewMacroName = txtMacroName.Text;
            e.Handled = true;
            DialogResult = true;
            Close();
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // As a preview handler on the window, it sees every left press first, including
            // presses aimed at the buttons.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();//左键按下移动窗体
            }
        }

        private void btnCancel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void txtMacroName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter confirms like OK. Marking the key handled keeps the text box from processing
            // it.
            if (e.Key == Key.Return)
            {
                NewMacroName = txtMacroName.Text;
                e.Handled = true;
                DialogResult = true;
                Close();
            }
        }
    }
}
