/*
 * Builds one macro point from a delay and an X/Y position and hands it to a subscriber as a
 * LayerItem. The constructor fills the action combo through InitKey, and Window_Loaded does so
 * again. Selecting that combo's only entry runs cmdType_SelectionChanged, which turns the key box
 * into the X box. The PreviewTextInput handlers filter typing, and the delay is clamped on key
 * release. OK parses the three boxes and raises InsertPoint_event, and it keeps the dialog open,
 * so one instance can insert several points in a row.
 */
using G90Pro.Cmd;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace G90Pro.子界面
{
    /// <summary>
    /// MacroPointInsert.xaml 的交互逻辑
    /// </summary>
    public partial class MacroPointInsert : Window
    {

        /// <summary>
        /// Raised by one before each insert, so the first point from a new dialog carries Num 1 and
        /// the next carries 2.
        /// </summary>
        public int Number = 0;                  /*编号从0开始*/
        public LayerItem MyEditEntity;
        public int TempKeyValue = 0;             //临时按键的编码，用来保存上次按键的状态
        public int KeyValue = 0; //按键编码
        public int Delay; //延时时间ms
        public int EventType = 0;//按键为0 鼠标为1
        public int PointX = 0; //鼠标X坐标
        public int PointY = 0; //鼠标Y坐标


        public List<string> action = new List<string>()
        {
            "按下",
            "抬起"
        };

        private KeyboardHookLib _keyboardHook = null;

        /// <summary>
        /// Carries the finished LayerItem; it is raised only from the OK release handler, once all
        /// three boxes parse.
        /// </summary>
        public delegate void InsertPoint(LayerItem MyEditEntity);
        public event InsertPoint InsertPoint_event;

        public MacroPointInsert()
        {
            InitializeComponent();
            MacroPointFontSetting();
            InitKey();
        }


        /// <summary>
        /// Loads a single action from the language table and selects it; moving the selection to
        /// index 0 runs the mode-0 setup in cmdType_SelectionChanged.
        /// </summary>
        public void InitKey()
        {
            //加载动作
            List<string> listaction = new List<string>
            {
                MyXml.liCurrentLan[149],
            };
            cmdType.ItemsSource = listaction;
            cmdType.SelectedIndex = 0;
        }
        public void MacroPointFontSetting()
        {
            label1_Copy.Content = MyXml.liCurrentLan[144];
            label1_Copy1.Content = MyXml.liCurrentLan[107];
            label2.Content = MyXml.liCurrentLan[109];
            label2_Copy.Content = MyXml.liCurrentLan[146];
            labY.Content = MyXml.liCurrentLan[148];
            btnOK.Text = MyXml.liCurrentLan[74];
            btnCancel.Text = MyXml.liCurrentLan[75];
            label1_Copy.FontFamily = MyXml.myFontFamily;
            label1_Copy1.FontFamily = MyXml.myFontFamily;
            label2.FontFamily = MyXml.myFontFamily;
            label2_Copy.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
        }

        private void cmdType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = cmdType.SelectedIndex;
            // Only index 0 has a case; any other index leaves the controls as they are.
            switch (index)
            {
                case 0:         //鼠标
                    // In this mode the key combo is disabled and hidden, txtKey serves as X and
                    // txtY as Y, both limited to four characters (e.g. 9999 or -999) and both
                    // reset to 0.
                    comboBox.IsEnabled = false;
                    label1.Content = MyXml.liCurrentLan[147];
                    cmdMouseKey.Visibility = Visibility.Hidden;
                    labY.Visibility = Visibility.Visible;
                    txtY.Visibility = Visibility.Visible;
                    txtKey.Visibility = Visibility.Visible;
                    txtKey.MaxLength = 4;
                    txtY.MaxLength = 4;
                    txtKey.Text = "0";
                    txtY.Text = "0";
                    break;
            }
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitKey();
        }
        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Swallowing the press keeps the button from handling it; the confirm action runs on
            // release.
            e.Handled = true;
        }
        //确定
        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If any of the three boxes is empty or not a whole number, such as "-" or "5-3", the
            // click does nothing and the dialog stays open.
            // X is read from txtKey, because in mode 0 that box holds the X coordinate.
            if (int.TryParse(txtDelay.Text, out int delay)
                && int.TryParse(txtKey.Text, out PointX)
                && int.TryParse(txtY.Text, out PointY))
            {
                Number++;
                // With X 100 and Y -20 the text is the language entry followed by " , X:100 ,
                // Y:-20"; the same string fills both Content and MyContent.
                string strEvent = MyXml.liCurrentLan[149]
                    + " , X:" + PointX + " , Y:" + PointY;
                MyEditEntity = new LayerItem()
                {
                    Content = strEvent,
                    MyContent = strEvent,
                    EventType = 6,
                    PointX = PointX,
                    PointY = PointY,
                    Num = Number,
                    Delay = delay
                };
                InsertPoint_event(MyEditEntity);
            }
        }

        private void txtKey_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void txtKey_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This runs on every key release and clamps the delay to 1..65535. For example, typing
        /// 70000 becomes 65535, and an empty box, or text that is no number such as a typed space
        /// or pasted letters, becomes "1".
        /// </summary>
        private void txtDelay_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (txtDelay.Text.Length > 0)
            {
                if (!int.TryParse(txtDelay.Text, out _)) txtDelay.Text = "1";
                if (Convert.ToInt32(txtDelay.Text) > 65535)
                    txtDelay.Text = "65535";
                if (Convert.ToInt32(txtDelay.Text) < 1)
                    txtDelay.Text = "1";
            }
            else
                txtDelay.Text = "1";
            // Puts the caret at the end, so after a rewrite such as 70000 to 65535 further typing
            // appends.
            txtDelay.SelectionStart = txtDelay.Text.Length;
        }
        private void txtDelay_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0)
            {
                // Blocks any input that holds a non-digit, so "7" passes while "-", "." or "a" are
                // dropped; a minus sign can never be typed into the delay.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        private void txtY_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0)
            {
                // Digits and "-" pass in any position, so "5-3" can be typed; the OK handler
                // refuses such text when it parses.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^-0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        private void Window_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged from any spot that does not handle the press itself;
            // DragMove requires the left button to be held, which this event guarantees.
            this.DragMove();
        }

        private void txtKey_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // This filter applies in every mode; in mode 0, the only one, txtKey holds X.
            if (cmdType.SelectedIndex >= 0)
            {
                if (e.Text.Length > 0)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^-0-9]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
            }
        }

        private void cmdMouseKey_SelectionChanged(object sender, SelectionChangedEventArgs e) { }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same drag behavior under a second handler name.
            DragMove();
        }

        private void btnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closes without raising InsertPoint_event.
            Close();
        }

        private void btnCancel_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
