/*
 * Lets the user set the pointer speed and a precision flag for the current profile. GetPoint reads
 * both from SQLManage for MainWindow.CurrentProfile into the slider and checkbox, and falls back
 * to the system mouse speed when nothing is stored. The checkbox applies precision through
 * OutBuffClass at once. The speed and the stored flag change only on Save, which copies them into
 * the shared DriverEntity, passes the speed to OutBuffClass and writes the profile.
 */
using G90Pro.Cmd;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

namespace G90Pro.子界面
{
    /// <summary>
    /// MousePointerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MousePointerSetting : System.Windows.Window
    {
        public int MousePoint;
        public int MousePointaccuracy;
        /// <summary>
        /// Shared with the caller; GetPoint and Save write MousePoint and MouseSpeedaccuracy into
        /// it.
        /// </summary>
        public DriverEntity myDriveren;
        public MousePointerSetting(DriverEntity _myDriveren)
        {
            InitializeComponent();
            MousePointerFontSetting();
            myDriveren = _myDriveren;
            GetPoint();
        }
        #region 移动鼠标精度设置界面字体
        public void MousePointerFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }
        public void FontTextSetting()
        {
            smallIconButton1.Text = MyXml.liCurrentLan[131];
            btnDefault.Text = MyXml.liCurrentLan[134];
            btnSave.Text = MyXml.liCurrentLan[120];
            labPoint.Text = MyXml.liCurrentLan[132];
        }

        public void MyFontStyle()
        {
            smallIconButton1.FontFamily = MyXml.myFontFamily;
            btnDefault.FontFamily = MyXml.myFontFamily;
            btnSave.FontFamily = MyXml.myFontFamily;
            cheDaccuracy.Margin = MyXml.PointCheckThicness;
            labPoint.Margin = MyXml.PointCheckStrThicness;
        }
        #endregion
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        //鼠标速度 CurrentProfile
        public void GetPoint()
        {
            DataTable dt = SQLManage.SelectData(myDriveren, SQLManage.SaveType.MousePoint, MainWindow.CurrentProfile);
            if (dt != null)
            {
                // Row 0 holds the speed in column 0 and the precision flag in column 1; a non-null
                // table is expected to have that row.
                slider1.Value = Convert.ToInt16(dt.Rows[0][0]);
                MousePointaccuracy = Convert.ToInt16(dt.Rows[0][1]);
            }
            else
            {
                // Without stored data the Windows pointer speed is shown and MousePointaccuracy
                // keeps 0, so the checkbox starts cleared.
                slider1.Value = SystemInformation.MouseSpeed;
            }
            cheDaccuracy.IsChecked = MousePointaccuracy == 0 ? false : true;
            // Convert.ToInt16 rounds the slider value to the nearest whole number, with halves
            // going to even, e.g. 10.5 gives 10 and 11.5 gives 12.
            MousePoint = Convert.ToInt16(slider1.Value);
            myDriveren.MousePoint = MousePoint;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Saving runs on press, not release; the rounded speed goes to the entity,
            // OutBuffClass and the database in that order.
            MousePoint = Convert.ToInt16(slider1.Value);
            myDriveren.MousePoint = MousePoint;
            myDriveren.MouseSpeedaccuracy = cheDaccuracy.IsChecked == false ? 0 : 1;
            OutBuffClass.SetMousePointParam(MousePoint);
            SQLManage.SaveData(myDriveren, SQLManage.SaveType.MousePoint, MainWindow.CurrentProfile);
            this.DialogResult = true;
            this.Close();
        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnDefault_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only moves the slider to 10; nothing is applied or stored until Save.
            MousePoint = 10;
            slider1.Value = MousePoint;
        }

        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
            // Precision takes effect immediately and is not undone if the window closes without
            // Save.
            OutBuffClass.SetMousePrecision((bool)cheDaccuracy.IsChecked);
        }

        private void checkBox1_Unchecked(object sender, RoutedEventArgs e)
        {
            OutBuffClass.SetMousePrecision(false);
        }
    }
}
