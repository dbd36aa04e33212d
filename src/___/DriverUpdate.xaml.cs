using G90Pro.Cmd;
using System;
using System.Windows;
using System.Windows.Input;

namespace G90Pro.子界面
{
    /// <summary>
    /// DriverUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class DriverUpdate : Window
    {
        public DriverUpEntity ServerDriver;//更新内容

        public DriverUpdate()
        {
            InitializeComponent();
        }

        public DriverUpdate(DriverUpEntity _ServerDriver)
        {
            InitializeComponent();
            ServerDriver = _ServerDriver;
            // AppendText adds to the end, so the document is cleared first to leave only the memo.
            txtDirverInfro.Document.Blocks.Clear();
            txtDirverInfro.AppendText(ServerDriver.driver_Memo);
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This tunnels from the window, so it fires before any child's handlers, including the
            // buttons'.
            DragMove();
        }

        private void StartAutoUpdate()
        {
            try
            {
                // If the updater cannot start or the main window is not a MainWindow, the error is
                // shown and the dialog stays open. ExitDriver runs only after Process.Start
                // returns.
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + @"AutoUpdate.exe");
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                mainWindow.ExitDriver();
            }
            catch (System.Exception ex)
            {
                OutBuffClass.ShowMsg(ex.Message);
            }
        }

        private void btnCancel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void imageButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            StartAutoUpdate();
        }
    }
}
