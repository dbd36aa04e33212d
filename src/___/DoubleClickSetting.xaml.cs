/*
 * A dialog that lets the user choose the double-click interval as a step from 0 to 10 on a slider.
 * On construction, LoadData reads the stored value for the current profile, or the system
 * double-click time when nothing is stored, and converts milliseconds to a step with (ms - 200) /
 * 70. The step is clamped into the slider range. Save converts the slider step back to
 * milliseconds, sends it through OutBuffClass, stores it with SQLManage and closes with
 * DialogResult true.
 */
using Common;
using G90Pro.Cmd;
using BrivoLor;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Data;

namespace G90Pro.子界面
{
    /// <summary>
    /// DoubleClickSetting.xaml 的交互逻辑
    /// </summary>
    public partial class DoubleClickSetting : Window
    {
        public DriverEntity myDriveren;
        public int DoubleClick;

        public DoubleClickSetting(DriverEntity _myDriveren)
        {
            InitializeComponent();
            myDriveren = _myDriveren;
            LoadData();
            DoubleClickFontSetting();
        }

        public void DoubleClickFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }

        /// <summary>
        /// 文字变化
        /// </summary>
        public void FontTextSetting()
        {
            this.smallIconButton1.Text = MyXml.liCurrentLan[133];
            this.btnDefault.Text = MyXml.liCurrentLan[134];
            this.btnSave.Text = MyXml.liCurrentLan[120];
        }

        /// <summary>
        /// 字体变化
        /// </summary>
        public void MyFontStyle()
        {
            this.smallIconButton1.FontFamily = MyXml.myFontFamily;
            this.btnDefault.FontFamily = MyXml.myFontFamily;
            this.btnSave.FontFamily = MyXml.myFontFamily;
        }

        public void LoadData()
        {
            this.Dispatcher.Invoke(() =>
            {
                DoubleClickLoad();
                sliderInitValue();
            });
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the press handled keeps it from bubbling to the window's drag handler, so
            // the matching release can close the window.
            e.Handled = true;
        }

        /// <summary>
        /// 读取双击设置
        /// </summary>
        public void DoubleClickLoad()
        {
            DataTable dt = SQLManage.SelectData(null, SQLManage.SaveType.MouseClick, MainWindow.CurrentProfile);
            if (dt != null)
            {
                // Integer division truncates: 550 ms gives (550 - 200) / 70 = 5, and 600 ms also
                // gives 5.
                DoubleClick = (Convert.ToInt16(dt.Rows[0][0]) - 200) / 70;
            }
            else
            {
                int dtime = FileIO.GetDoubleClickTime();
                DoubleClick = (dtime - 200) / 70;
            }
            // At this point the entity holds the step value. SetDoubleClick later replaces it with
            // milliseconds.
            myDriveren.DoubleClick = DoubleClick;
        }

        public void sliderInitValue()
        {
            // Keeps out-of-range steps on the slider's scale: 1000 ms gives step 11, shown as 10,
            // and 100 ms gives step -1, shown as 0.
            if (DoubleClick > 10)
            {
                this.slider1.Value = 10;
            }
            else if (DoubleClick < 0)
            {
                this.slider1.Value = 0;
            }
            else
            {
                this.slider1.Value = DoubleClick;
            }
        }

        /// <summary>
        /// 设置双击
        /// </summary>
        public void SetDoubleClick()
        {
            // Inverse of the load formula: step 5 gives 5 * 70 + 200 = 550 ms, so steps 0 to 10
            // cover 200 to 900 ms.
            int newtime = DoubleClick * 70 + 200;
            myDriveren.DoubleClick = newtime;
            OutBuffClass.DoubleClickSetting(newtime);
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Convert.ToInt16 rounds the slider value to the nearest integer, with halves going to
            // the even number.
            DoubleClick = Convert.ToInt16(slider1.Value);
            SetDoubleClick();
            // Runs after SetDoubleClick, so the saved entity carries the millisecond value and not
            // the step.
            SQLManage.SaveData(myDriveren, SQLManage.SaveType.MouseClick, MainWindow.CurrentProfile);
            this.DialogResult = true;
            this.Close();
        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Step 5 corresponds to 550 ms. This only moves the slider; nothing is applied or
            // stored until Save.
            slider1.Value = 5;
        }
    }
}
