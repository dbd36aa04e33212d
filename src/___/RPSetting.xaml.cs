/*
 * A dialog for choosing the report rate from four image buttons. The chosen button is marked by
 * being disabled (IsEnable false), and each button's Tag holds its rate as text. The constructor
 * collects the buttons into listimgbtn, marks the entity's ReportRate and subscribes Bind to the
 * HID rate event. Save turns the marked button's Tag into the rate, sends it to the device and
 * stores it under the current profile.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BrivoLor;
using G90Pro.Cmd;

namespace G90Pro.子界面
{
    /// <summary>
    /// RPSetting.xaml 的交互逻辑
    /// </summary>
    public partial class RPSetting : Window
    {
        public int TempRP = 0;
        public DriverEntity myDriveren;
        public RPSetting(DriverEntity _myDriveren)
        {
            InitializeComponent();
            RPFontSetting();
            // The list must be filled before Bind runs, or Bind finds no button to mark.
            listimgbtn.Add(btn125);
            listimgbtn.Add(btn250);
            listimgbtn.Add(btn500);
            listimgbtn.Add(btn1000);
            myDriveren = _myDriveren;
            Bind(myDriveren.ReportRate);
            // Rate reports from the device re-run Bind, so the marked rate can change while the
            // dialog is open. Window_Closed removes the handler.
            MainWindow.MyHID.RPStateSyn_Event += new Common.HIDCommonClass.RPStateSyn(Bind);
        }
        public void RPFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }

        public void FontTextSetting()
        {
            smallIconButton1.Text = MyXml.liCurrentLan[128];
            btnDefault.Text = MyXml.liCurrentLan[134];
            btnSave.Text = MyXml.liCurrentLan[120];
        }

        public void MyFontStyle()
        {
            smallIconButton1.FontFamily = MyXml.myFontFamily;
            btnDefault.FontFamily = MyXml.myFontFamily;
            btnSave.FontFamily = MyXml.myFontFamily;
        }

        /// <summary>
        /// Holds the four rate buttons that Bind, the click handler, Save and Default walk through.
        /// </summary>
        List<imageButton> listimgbtn = new List<imageButton>();
        /// <summary>
        /// Runs through Dispatcher.Invoke so it can also be called from the HID event. Each Tag is
        /// compared with hz as text. For example, hz 500 disables the button tagged "500" and
        /// enables the rest, while a rate with no matching Tag enables all four.
        /// </summary>
        public void Bind(int hz)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                foreach (imageButton itemi in listimgbtn)
                {
                    if (itemi.Tag.ToString() == hz.ToString())
                        itemi.IsEnable = false;

                    else
                        itemi.IsEnable = true;
                }
            }));

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the press so the window's handler does not start DragMove on it; the choice is
        /// made on button-up.
        /// </summary>
        private void btn250_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Works from sender, so any rate button can use it. It re-enables every button, then
        /// disables the clicked one, leaving exactly one marked.
        /// </summary>
        private void btn250_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            foreach (imageButton itemi in listimgbtn)
            {
                itemi.IsEnable = true;
            }
            (sender as imageButton).IsEnable = false;
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Expects exactly one disabled button; its Tag text, such as "1000", converts to the
            // rate. With none (a reported rate that matches no Tag), Save waits for a choice.
            if (listimgbtn.TrueForAll(var => var.IsEnable)) return;
            // Convert.ToInt16 reads Tag text such as "1000" as 1000.
            TempRP = Convert.ToInt16(listimgbtn.Find(var => var.IsEnable == false).Tag);
            myDriveren.ReportRate = TempRP;
            // The entity gets the new rate before the device call and the save, because both read
            // it from there.
            OutBuffClass.RPSetting(myDriveren, MainWindow.MyHID);
            SQLManage.SaveData(myDriveren, SQLManage.SaveType.RP, MainWindow.CurrentProfile);
            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// Default marks btn250 only. Nothing is sent until Save.
        /// </summary>
        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (imageButton itemi in listimgbtn)
            {
                itemi.IsEnable = true;
            }
            btn250.IsEnable = false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A new delegate for the same target and method counts as equal, so this removes the
            // handler that the constructor added.
            MainWindow.MyHID.RPStateSyn_Event -= new Common.HIDCommonClass.RPStateSyn(Bind);
        }
    }
}
