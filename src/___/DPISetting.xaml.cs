/*
 * Lets the user edit a DriverEntity's four DPI levels, the active level and how many level buttons
 * are enabled, then send and store them. Bind copies the entity into dPIControl1 and the combo
 * box, and from then on the window edits that entity: the combo box rewrites DPISwitch, device
 * notifications rewrite CurrentDPILv, and the defaults button resets the values and calls Bind
 * again. Bind must run before the device event or the combo box handler fires, because both read
 * myDriveren. Saving copies the control's values back, applies them through MainWindow.Cmd, writes
 * them with SQLManage.SaveData and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrivoLor;
using G90Pro.Cmd;
using System.Diagnostics;
using G90Pro.Control;

namespace G90Pro.子界面
{
    /// <summary>
    /// DPISetting.xaml 的交互逻辑
    /// </summary>
    public partial class DPISetting : Window
    {
        /// <summary>
        /// The entity passed to Bind, which every later handler reads and writes; it stays null
        /// until Bind runs.
        /// </summary>
        DriverEntity myDriveren;
        public DPISetting()
        {
            // Creates the named controls declared in XAML; the caption and font setup below and
            // the device handler all use them.
            InitializeComponent();

            // The handler is added here and removed in Window_Closed, however the window closes. It
            // can fire as soon as this constructor returns.
            MainWindow.MyHID.DPIStateSyn_Event += new Common.HIDCommonClass.DPIStateSyn(MyHID_DPIStateSyn_Event);

            DPIFontSetting();
        }

        /// <summary>
        /// Applies the current language's captions first and then the shared font, both to the same
        /// set of controls.
        /// </summary>
        public void DPIFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }
        /// <summary>
        /// Captions are looked up by fixed position in MyXml.liCurrentLan, so that list must keep
        /// these indices; the four level buttons reuse the texts of labels l1 to l4 (entries 124 to
        /// 127).
        /// </summary>
        public void FontTextSetting()
        {
            this.smallIconButton1.Text = MyXml.liCurrentLan[122];
            this.label1.Text = MyXml.liCurrentLan[123];
            this.l1.Text = MyXml.liCurrentLan[124];
            this.l2.Text = MyXml.liCurrentLan[125];
            this.l3.Text = MyXml.liCurrentLan[126];
            this.l4.Text = MyXml.liCurrentLan[127];
            this.btnDefault.Text = MyXml.liCurrentLan[134];
            this.btnSave.Text = MyXml.liCurrentLan[120];
            this.dPIControl1.dPIButton1.Lv = MyXml.liCurrentLan[124];
            this.dPIControl1.dPIButton2.Lv = MyXml.liCurrentLan[125];
            this.dPIControl1.dPIButton3.Lv = MyXml.liCurrentLan[126];
            this.dPIControl1.dPIButton4.Lv = MyXml.liCurrentLan[127];
        }
        /// <summary>
        /// Sets MyXml.myFontFamily on the same controls that FontTextSetting captions; dPIButton5
        /// to dPIButton7 get neither a caption nor a font here.
        /// </summary>
        public void MyFontStyle()
        {
            this.smallIconButton1.FontFamily = MyXml.myFontFamily;
            this.label1.FontFamily = MyXml.myFontFamily;
            this.l1.FontFamily = MyXml.myFontFamily;
            this.l2.FontFamily = MyXml.myFontFamily;
            this.l3.FontFamily = MyXml.myFontFamily;
            this.l4.FontFamily = MyXml.myFontFamily;
            this.btnDefault.FontFamily = MyXml.myFontFamily;
            this.btnSave.FontFamily = MyXml.myFontFamily;
            this.dPIControl1.dPIButton1.FontFamily = MyXml.myFontFamily;
            this.dPIControl1.dPIButton2.FontFamily = MyXml.myFontFamily;
            this.dPIControl1.dPIButton3.FontFamily = MyXml.myFontFamily;
            this.dPIControl1.dPIButton4.FontFamily = MyXml.myFontFamily;
        }

        /// <summary>
        /// Loads en into the view: it clears the level selection, shows the four DPI values as
        /// display text, marks the active level's button and moves the slider to that level's raw
        /// stored value.
        /// </summary>
        public void Bind(DriverEntity en)
        {
            myDriveren = en;
            dPIControl1.clearCheck();
            dPIControl1.DPIValue1 = ReaderDPIConvent(en.DPI1_X);
            dPIControl1.DPIValue2 = ReaderDPIConvent(en.DPI2_X);
            dPIControl1.DPIValue3 = ReaderDPIConvent(en.DPI3_X);
            dPIControl1.DPIValue4 = ReaderDPIConvent(en.DPI4_X);
            dPIControl1.currentLv = en.CurrentDPILv;
            // Only levels 0 to 3 have a case; any other CurrentDPILv leaves every button unchecked
            // and does not move the slider.
            switch (en.CurrentDPILv)
            {
                case 0:
                    dPIControl1.dPIButton1.SetIck(true);
                    dPIControl1.SetSlider(en.DPI1_X);
                    break;
                case 1:
                    dPIControl1.dPIButton2.SetIck(true);
                    dPIControl1.SetSlider(en.DPI2_X);
                    break;
                case 2:
                    dPIControl1.dPIButton3.SetIck(true);
                    dPIControl1.SetSlider(en.DPI3_X);
                    break;
                case 3:
                    dPIControl1.dPIButton4.SetIck(true);
                    dPIControl1.SetSlider(en.DPI4_X);
                    break;
            }

            // Values above 15 are capped at 15 and written back into the entity, so a stored 31,
            // 63 or 127 becomes 15 once Bind runs.
            if (en.DPISwitch > 15) en.DPISwitch = 15;

            // Only 1, 3, 7 and 15 are handled, mapping to combo indexes 0 to 3; any other value,
            // such as 0 or 5, leaves the combo box and the button visibility as they were.
            // Changing SelectedIndex from code raises comboBox1_SelectionChanged when the index
            // actually changes, and that handler sets DPISwitch again and may lower CurrentDPILv.
            switch (en.DPISwitch)
            {
                case 1:
                    this.comboBox1.SelectedIndex = 0;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 3:
                    this.comboBox1.SelectedIndex = 1;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 7:
                    this.comboBox1.SelectedIndex = 2;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 15:
                    this.comboBox1.SelectedIndex = 3;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;;
            }
        }

        /// <summary>
        /// Turns a stored DPI step into display text, showing 0 as 10: 0 gives "10" and 4 gives
        /// "4". ConventValueDPI reverses this on save.
        /// </summary>
        public string ReaderDPIConvent(int i)
        {
            int dpi = 0;
            if (i == 0) dpi = 10;
            else dpi = i;
            return dpi.ToString();
        }

        /// <summary>
        /// Handles the device's DPI report: byte 3 of OutByte is taken as the new active level and
        /// stored on the entity before the view is updated.
        /// </summary>
        public void MyHID_DPIStateSyn_Event(byte[] OutByte)
        {
            if (!(myDriveren.CurrentDPILv == OutByte[3])) myDriveren.CurrentDPILv = OutByte[3];
            System.Diagnostics.Debug.WriteLine("DPI:" + myDriveren.CurrentDPILv);
            // Invoke runs LvSwitch on the window's own dispatcher thread, as WPF requires before
            // its controls can be touched, and blocks the caller until it has finished.
            this.Dispatcher.Invoke(new Action(() =>
            {
                dPIControl1.LvSwitch(myDriveren.CurrentDPILv);
            }));
        }

        /// <summary>
        /// Moves the window while the left button is held; DragMove only works while that button is
        /// down.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Marks the press as handled so that handlers further along its route, such as the
        /// window's drag handler, ignore it.
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Detaches the device handler before closing; Window_Closed then removes it once more.
        /// </summary>
        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainWindow.MyHID.DPIStateSyn_Event -= new Common.HIDCommonClass.DPIStateSyn(MyHID_DPIStateSyn_Event);
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            MainWindow.MyHID.DPIStateSyn_Event -= new Common.HIDCommonClass.DPIStateSyn(MyHID_DPIStateSyn_Event);
        }

        /// <summary>
        /// Marks the press as handled for the same reason as the close button; the save itself is
        /// done in btnSave_click.
        /// </summary>
        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Maps display values back to stored steps: 10 or more becomes 0, so "10" is saved as 0
        /// and so is a typed 12, while 1 to 9 are kept as they are.
        /// </summary>
        public int ConventValueDPI(int DPI)
        {
            if (DPI >= 10)
            {
                DPI = 0;
            }

            return DPI;
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the active level among the levels that are enabled: index n enables levels 0
            // to n, so an active level of 3 with index 1 drops to 1 and the control switches to
            // that level.
            if (myDriveren.CurrentDPILv > comboBox1.SelectedIndex)
            {
                myDriveren.CurrentDPILv = comboBox1.SelectedIndex;
                dPIControl1.LvSwitch(myDriveren.CurrentDPILv);
            }

            // Index n stores DPISwitch as 2 to the power n+1 minus 1 (1, 3, 7 and up to 127) and
            // shows dPIButton2 up to dPIButton(n+1); dPIButton1 is never hidden. Indexes 4 to 6
            // store 31, 63 and 127, which Bind later caps at 15.
            switch (this.comboBox1.SelectedIndex)
            {
                case 0:
                    myDriveren.DPISwitch = 1;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 1:
                    myDriveren.DPISwitch = 3;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 2:
                    myDriveren.DPISwitch = 7;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 3:
                    myDriveren.DPISwitch = 15;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 4:
                    myDriveren.DPISwitch = 31;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Hidden;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 5:
                    myDriveren.DPISwitch = 63;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 6:
                    myDriveren.DPISwitch = 127;
                    dPIControl1.dPIButton2.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton3.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton4.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton5.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton6.Visibility = System.Windows.Visibility.Visible;
                    dPIControl1.dPIButton7.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Resets the steps to 2, 5, 7 and 10, the active level to 1 (the second button) and
        /// DPISwitch to 0x05|0x0a, which is 15, then rebinds so the view and combo index 3 match.
        /// Nothing is sent or saved until btnSave_click runs, and at that point the fourth value of
        /// 10 is saved as 0.
        /// </summary>
        private void btnDefault_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            myDriveren.DPI1_X = 0x02;
            myDriveren.DPI2_X = 0x05;
            myDriveren.DPI3_X = 0x07;
            myDriveren.DPI4_X = 0x0a;

            myDriveren.CurrentDPILv = 0x01;

            myDriveren.DPISwitch = 0x05|0x0a;
            Bind(myDriveren);
        }

        void btnSave_click(object sender, EventArgs e)
        {
            // Copies the control's active level back first. DPISwitch is not set here, because the
            // combo box handler has already written it.
            myDriveren.CurrentDPILv = dPIControl1.currentLv;

            // The control holds display text, which Convert.ToInt16 parses; text that is not a
            // number makes it throw before anything is applied or saved.
            myDriveren.DPI1_X = ConventValueDPI(Convert.ToInt16(dPIControl1.DPIValue1));
            myDriveren.DPI2_X = ConventValueDPI(Convert.ToInt16(dPIControl1.DPIValue2));
            myDriveren.DPI3_X = ConventValueDPI(Convert.ToInt16(dPIControl1.DPIValue3));
            myDriveren.DPI4_X = ConventValueDPI(Convert.ToInt16(dPIControl1.DPIValue4));
            // The application's main window is cast to MainWindow to reach its Cmd. The entity is
            // applied through MyHID first, then saved under MainWindow.CurrentProfile, and only
            // after that does the window close.
            MainWindow mm = (MainWindow)Application.Current.MainWindow;
            mm.Cmd.ApplyAdvanced(myDriveren, MainWindow.MyHID);
            SQLManage.SaveData(myDriveren, SQLManage.SaveType.DPI, MainWindow.CurrentProfile);
            Close();
        }
    }
};
