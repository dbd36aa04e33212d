/*
 * A dialog for editing mouse wheel scrolling. The constructor loads the stored line count and page
 * flag for the current profile; if none is stored, it reads the system wheel setting. The values
 * are then shown in a slider and a checkbox, and the labels and fonts are localized. Save starts
 * ApplyWheel on a new thread. ApplyWheel marshals back to the UI thread, passes the values to
 * OutBuffClass.WheelSetting, stores them through SQLManage, and closes with DialogResult true.
 * ScrollLoad must run before sliderInitValue, because it fills WheelSpeed.
 */
using G90Pro.Cmd;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Threading;
namespace G90Pro.MainTab
{
    /// <summary>
    /// RollerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class RollerSetting : Window
    {
        public DriverEntity myDriveren;
        public DispatcherTimer timer = new DispatcherTimer();
        public int WheelSpeed = 0;
        public int WheelPage = 0;
        public RollerSetting(DriverEntity _myDriveren)
        {
            InitializeComponent();
            myDriveren = _myDriveren;

            ScrollLoad();
            sliderInitValue();
            RollerFontSetting();
        }
        public void RollerFontSetting()
        {
            
          FontTextSetting();
          MyFontStyle();              
        }

        public void FontTextSetting()
        {
            smallIconButton1.Text = MyXml.liCurrentLan[(int)Xml.LanCode.Roller];
            btnDefault.Text = MyXml.liCurrentLan[(int)Xml.LanCode.Default2];
            btnSave.Text = MyXml.liCurrentLan[(int)Xml.LanCode.Save];
            labPage.Text = MyXml.liCurrentLan[(int)Xml.LanCode.RollerPage];
        }

        public void MyFontStyle()
        {
            smallIconButton1.FontFamily = MyXml.myFontFamily;
            btnDefault.FontFamily = MyXml.myFontFamily;
            btnSave.FontFamily = MyXml.myFontFamily;
            chePage.Margin = MyXml.PageCheckThicness;
            labPage.Margin = MyXml.PageCheckStrThicness;
            labPage.Width = MyXml.PageWidth;
        }

 

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 设置窗口打开时  不响应 点击快捷键的触发
            e.Handled = true;
        }
        public  void ScrollLoad()
        {
            // Only the first row is read. Column 0 is the line count and column 1 is the page
            // flag, where nonzero means page mode.
            DataTable dt = SQLManage.SelectData(myDriveren, SQLManage.SaveType.Roller, MainWindow.CurrentProfile);
            if(dt != null)
            {
                WheelSpeed = Convert.ToInt16(dt.Rows[0][0]);
                WheelPage = Convert.ToInt16(dt.Rows[0][1]);
            }
            else
                Common.FileIO.SystemParametersInfo((uint)Config.WheelScroll.SPI_GETWHEELSCROLLLINES, 0, ref WheelSpeed, 0);
            
            myDriveren.WheelSpeed = WheelSpeed;                            //初始化值
            // Each key in txtWheel restarts this one-second timer, so timer_Tick runs once,
            // one second after the last key.
            timer.Interval = TimeSpan.FromMilliseconds(1000);           //设置定时器
            timer.Tick += new EventHandler(timer_Tick);


        } 
        public void sliderInitValue()
        {// 设置界面的初始值
            // Clamps the stored count into the slider's range. For example, 150 shows as 100, -1
            // shows as 3, and 5 shows as 5.
            if (WheelSpeed >100)
            {
                slider1.Value = 100;
            }
            if (WheelSpeed < 0)
            {
                slider1.Value = 3;
            }
            chePage.IsChecked =  WheelPage == 0?false:true;
            if (WheelSpeed >= 0 && WheelSpeed <= 100)
                slider1.Value = WheelSpeed;

        }
        public void ApplyWheel()
        {
             // Invoke runs the body on the window's UI thread. This is required because the body
             // reads and writes controls but is started from the thread created in
             // btnSave_MouseLeftButtonDown.
             this.Dispatcher.Invoke((System.Action)(() =>
            {
                int value = 0;
                // 当前是否进行翻页
                if (chePage.IsChecked == true)
                    value = -1;
                else
                {
                    value = System.Convert.ToInt16(slider1.Value);
                }
                        
               // The slider value is stored even in page mode, so the previous line count is kept
               // for when page mode is turned off.
               WheelSpeed = Convert.ToInt16(slider1.Value);
               myDriveren.WheelSpeed = WheelSpeed;
               myDriveren.WheelPage = chePage.IsChecked == false ? 0 : 1;
               OutBuffClass.WheelSetting((bool)chePage.IsChecked, value);
                SQLManage.SaveData(myDriveren, SQLManage.SaveType.Roller,MainWindow.CurrentProfile);
                DialogResult = true;
                Close();
            }));


        }
        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Thread th = new Thread(ApplyWheel);
            th.Start();
        }

        private void txtWheel_KeyUp(object sender, KeyEventArgs e)
        {

            switch (e.Key)
            {
                case Key.Return:
                    // 获得输入的键值回车
                    slider1.Focus();
                    txtWheel.Focus();
                    break;
                default:
                    timer.Stop();
                    timer.Start();
                    break;
            }
        }
        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any input containing a non-digit character, such as "-" or "a", is rejected, so
            // typed text can only be digits.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// The timer is stopped after one tick, so the focus shift happens once per pause in
        /// typing.
        /// </summary>
        public void timer_Tick(Object sender, EventArgs e)
        {

            slider1.Focus();
            txtWheel.Focus();

            timer.Stop();
        }

        private void chePage_Checked(object sender, RoutedEventArgs e)
        {
            // Page mode sends no line count, so the controls for the line count are disabled while
            // it is on.
            slider1.IsEnabled = false;
            txtWheel.IsEnabled = false;
        }

        private void chePage_Unchecked(object sender, RoutedEventArgs e)
        {
            slider1.IsEnabled = true;
            txtWheel.IsEnabled = true;
        }

        private void txtWheel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            txtWheel.Focus();
        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Restores the defaults, 3 lines in line mode, only on screen. Nothing is applied or
            // stored until Save.
            slider1.Value = 3;
            chePage.IsChecked = false;
            txtWheel.Text = slider1.Value.ToString();
        }
    }
}
