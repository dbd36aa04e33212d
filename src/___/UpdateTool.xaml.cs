/*
 * Lets the user choose a .dld firmware file and starts an update by sending a fixed opening report
 * to the device on a worker thread, and shows the current firmware version when loaded. The update
 * is refused only when MyHID.endthreadMouse is set and isMouseUpdate is not. Error puts the
 * buttons back for another try.
 */
using G90Pro.Cmd;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace G90Pro.子界面
{
    /// <summary>
    /// UpdateTool.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateTool : Window
    {
        public int Index = 0;
        public string fName = String.Empty;
        public string devicePath = String.Empty;

        public UpdateTool()
        {
            InitializeComponent();
        }
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the window without starting anything.
            e.Handled = true;
            Close();
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Drags only while the left button is still pressed, since DragMove requires it.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        public void Error()
        {
            txt.Text = "更新失败，请点击再次更新。";
            progressBarCount.Value = 0;
            progressBarCount.Visibility = Visibility.Hidden;
            btnOK.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;
        }



        private void btnOK_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // A missing device is reported only when the device thread has ended and no update
            // mode is flagged; every other combination goes on.
            if (MainWindow.MyHID.endthreadMouse == true && MainWindow.MyHID.isMouseUpdate ==false)
            {
                OutBuffClass.ShowMsg("没有发现该设备。");
            }
            else
            {
                // Any button text that contains 更新 opens the file picker; any other text exits the
                // driver.
                if (btnOK.Text.Contains("更新"))
                {
                    Microsoft.Win32.OpenFileDialog op = new Microsoft.Win32.OpenFileDialog();
                    op.Filter = "(*.dld)|*.dld";
                    op.RestoreDirectory = true;
                    // ShowDialog returns true only when a file is confirmed; cancelling leaves the
                    // buttons visible and sends nothing.
                    if (op.ShowDialog() == true)
                    {
                        btnOK.Visibility = Visibility.Hidden ;
                        btnCancel.Visibility = Visibility.Hidden ;

                        canvas1.Visibility = Visibility.Visible ;

                        txt.Text = "请稍候，正在加载数据。";
                        fName = op.FileName;

                        // Sends, off the UI thread, the same 65-byte report that UpdateFW sends:
                        // byte 0 is zero and bytes 1 to 3 hold a fixed command.
                        Thread t1 = new Thread(()=>
                        {
                            byte[] OutBuff = new byte[65];
                            OutBuff[0] = 0x00;
                            OutBuff[1] = 0x0a;
                            OutBuff[2] = 0x0a;
                            OutBuff[3] = 0x14;

                            MainWindow.MyHID.SendToDevice64(OutBuff);
                        });
                        t1.Start();
                    }
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).ExitDriver();
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetFWVer();
        }

        private void GetFWVer()
        {
            if (MainWindow.MyHID != null)
            {

                // Same formatting as in UpdateFW: FWver 0x12 becomes "12", then "1.2", and is
                // shown as V1.2.
                string verText = MainWindow.MyHID.FWver.ToString("X2");
                char[] verDigits = verText.ToCharArray();
                verText = string.Empty;
                foreach (char c in verDigits)
                {
                    verText = verText + c.ToString() + " ";
                }
                string version = verText.Trim().Replace(' ', '.');

                txtVer.Text = "当前固件版本:V" + version;
            }
        }
    }
}
