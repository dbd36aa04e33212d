/*
 * Updates a connected device's firmware from a fixed .dld file in the application's startup folder
 * and shows the current firmware version when loaded. Depending on MyHID.endthreadMouse, the OK
 * handler either sends an opening report on a worker thread, calling Error if that fails, or hands
 * the update to MyHID.StartFirmwareUpdate. Error restores the buttons so the user can retry, and
 * closing the window calls MainWindow.ExitDriver.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrivoLor;
using G90Pro.Cmd;


namespace G90Pro.子界面
{
    /// <summary>
    /// UpdateFW.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateFW : Window
    {
        public int Index = 0;
        public string fName = String.Empty;
        public string devicePath = String.Empty;

        public UpdateFW()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Closes the window, which also runs Window_Closing and so ExitDriver.
        /// </summary>
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled=true;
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

        /// <summary>
        /// Returns the view to a state where the user can retry: the progress bar is reset and
        /// hidden and both buttons are shown again.
        /// </summary>
        public void Error()
        {
            txt.Text="更新失败，请点击再次更新。";
            progressBarCount.Value =0;
            progressBarCount.Visibility=Visibility.Hidden ;
            btnOK.Visibility=Visibility.Visible ;
            btnCancel.Visibility=Visibility.Visible ;
        }



        /// <summary>
        /// When endthreadMouse is false, "立即更新" starts the update and any other button text exits
        /// the driver. When it is true, the update view is prepared only if isMouseUpdate is set,
        /// and HIDCommonClass then sends the file.
        /// </summary>
        private void btnOK_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.MyHID.endthreadMouse == false )
            {
                if (btnOK.Text.Contains("立即更新"))
                {
                    // The path is built from the executable's folder, so the firmware file must
                    // sit next to the application.
                    fName=System.Windows.Forms.Application.StartupPath+"\\MG633UV1.1.dld";

                    btnOK.Visibility=Visibility.Hidden ;
                    btnCancel.Visibility=Visibility.Hidden ;

                    canvas1.Visibility=Visibility.Visible ;

                    txt.Text="请稍候，正在加载数据。";

                    // The report is sent on a worker thread so the window stays responsive; Error
                    // is called through the dispatcher because it changes controls.
                    Thread t1 = new Thread(()=>
                    {
                        // A 65-byte buffer in which byte 0 is zero, bytes 1 to 3 hold a fixed
                        // command and the remaining bytes stay zero.
                        byte[] OutBuff = new byte[65];
                        OutBuff[0] = 0x00;
                        OutBuff[1] = 0x0a;
                        OutBuff[2] = 0x0a;
                        OutBuff[3] = 0x14;

                        if (!MainWindow.MyHID.SendToDevice64(OutBuff))
                            Dispatcher.Invoke(new Action(Error));
                    });
                    t1.Start();
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).ExitDriver();
                }
            }
            else
            {
                if (MainWindow.MyHID.isMouseUpdate==true)
                {
                    fName = System.Windows.Forms.Application.StartupPath + "\\MG633UV1.1.dld";

                    btnOK.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;

                    canvas1.Visibility = Visibility.Visible;

                    txt.Text = "请稍候，正在加载数据。";
                    MainWindow.MyHID.StartFirmwareUpdate();
                }
                else
                {
                    OutBuffClass.ShowMsg("没有发现该设备。");
                }
            }
        }

        private void GetFWVer()
        {
            if (MainWindow.MyHID != null)
            {

                // Formats FWver in hex and puts a dot between each pair of digits: 0x12 gives
                // "12", then "1 2 " and finally "1.2", shown as V1.2. A value above 0xFF gives
                // three or more digits, such as "1.A.3".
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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetFWVer();
        }

        /// <summary>
        /// Every close, including the one from the OK button, ends in ExitDriver.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).ExitDriver();
        }
    }
}
