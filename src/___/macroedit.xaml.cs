/*
 * Edits one macro step held in a LayerItem through a dialog with three modes chosen in cmdType:
 * keyboard key, mouse button or wheel, and screen coordinates. The constructor fills the localized
 * labels and the type list. InitType then reads the step's event code and calls KeyboardInit,
 * MouseInit or PointInit to show and fill the matching controls. cmdType_SelectionChanged and
 * NaComAction swap the controls when the user changes mode. In keyboard mode a global keyboard
 * hook, installed while txtKey has focus, records the pressed key. Releasing the OK button turns
 * the controls into KeyValue, Delay, EventType, PointX and PointY and sets DialogResult, so those
 * public fields carry the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using G90Pro.Cmd;
using G90Pro.MainTab;
using System.Text.RegularExpressions;


namespace G90Pro.子界面
{
    /// <summary>
    /// macroedit.xaml 的交互逻辑
    /// </summary>
    public partial class MacroEdit : Window
    {
        /// <summary>
        /// The step being edited. It is only read here; the edited values go to the public fields
        /// below instead.
        /// </summary>
        public LayerItem MyEditEntity;
        /// <summary>
        /// The key or button code picked in the dialog. In keyboard mode it is copied to KeyValue
        /// only when OK is released, so a key captured before Cancel leaves KeyValue as it was.
        /// </summary>
        public int TempKeyValue;
        /// <summary>
        /// Items of the action combo box, localized entries 152 and 153 at indexes 0 and 1.
        /// MouseInit clears this same list for wheel steps, and NaComAction replaces it with a new
        /// two-entry list.
        /// </summary>
        public List<string> action = new List<string>() { MyXml.liCurrentLan[152], MyXml.liCurrentLan[153] };

        /// <summary>
        /// These are the result fields set by the OK handler. EventType uses 2 and 3 for a key, 4
        /// and 5 for a mouse button, 8 and 9 for wheel up and down, and 6 for a coordinate. The
        /// first code of each key or button pair is written when comboBox index 0 is selected.
        /// </summary>
        public int KeyValue;
        public int Delay;
        public int EventType;

        /// <summary>
        /// Coordinates parsed from txtKey and txtY in coordinate mode.
        /// </summary>
        public int PointX;
        public int PointY;
        /// <summary>
        /// Created by InitHook but not installed there. It is still null while InitType runs, which
        /// is why the other handlers check it for null.
        /// </summary>
        KeyboardHookLib _keyboardHook = null;
        public MacroEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters. InitKey must fill cmdType before InitType selects an entry in it, and
        /// setting that selection raises cmdType_SelectionChanged before InitHook has created the
        /// hook.
        /// </summary>
        public MacroEdit(LayerItem _MyEditEntity)
        {
            InitializeComponent();
            MyEditEntity = _MyEditEntity;

            //设置字体.
            MacroPointFontSetting();

            InitKey();
            InitType();
            InitHook();
        }

        
        //设置字体.
        public void MacroPointFontSetting()
        {
            // Texts come from the current language list MyXml.liCurrentLan by fixed index.
            label1_Copy.Content = MyXml.liCurrentLan[150];
            label1_Copy1.Content = MyXml.liCurrentLan[107];
            label2.Content = MyXml.liCurrentLan[109];
            label2_Copy.Content = MyXml.liCurrentLan[146];
            labY.Content = MyXml.liCurrentLan[148];
            btnOK.Text = MyXml.liCurrentLan[74];
            btnCancel.Text = MyXml.liCurrentLan[75];
            label1.Content = MyXml.liCurrentLan[145];


            ///设置字体族.
            label1_Copy.FontFamily = MyXml.myFontFamily;
            label1_Copy1.FontFamily = MyXml.myFontFamily;
            label2.FontFamily = MyXml.myFontFamily;
            label2_Copy.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
        }



        public void InitHook()
        {
            // Only creates the hook object; InstallHook runs later, when txtKey gets focus in
            // keyboard mode.
            _keyboardHook = new KeyboardHookLib();
        }
        public MacroEdit(string _KeyStr,int _Delay)
        {
            InitializeComponent();
           
        }
        public void InitKey()
        {
            // The order of the three entries fixes cmdType.SelectedIndex 0, 1 and 2 as keyboard,
            // mouse and coordinate. InitType, the OK handler and cmdType_SelectionChanged all
            // switch on that index.
            List<string> typeNames = new List<string>();
            typeNames.Add(MyXml.liCurrentLan[151]);
            typeNames.Add(MyXml.liCurrentLan[0]);
            typeNames.Add(MyXml.liCurrentLan[149]);    
            cmdType.ItemsSource =typeNames;

        }

        public void InitType()
        {
            // Event codes come in pairs. 2 and 3 load the keyboard panel, 4, 5, 8 and 9 the mouse
            // panel, and 6 and 7 the coordinate panel; any other code selects no type. For
            // example, code 5 calls MouseInit and selects the mouse entry, and the selection
            // change handler then runs its own setup for the same code.
            switch (MyEditEntity.EventType)
            {
                case 2:
                case 3:
                    KeyboardInit();
                    cmdType.SelectedValue = MyXml.liCurrentLan[151];
                    break;
                case 4:
                case 5:
                    MouseInit();
                    cmdType.SelectedValue = MyXml.liCurrentLan[0];
                    break;
                case 6:
                case 7:
                    PointInit();
                    cmdType.SelectedValue = MyXml.liCurrentLan[149];
                    break;
                case 8:
                case 9:
                    MouseInit();
                    cmdType.SelectedValue = MyXml.liCurrentLan[0];
                    break;
            }
        }
        public void KeyboardInit()
        {
            // Shows the stored virtual-key code as a key name and seeds both TempKeyValue and
            // KeyValue with it.
            txtKey.Text = MacroMain.KeyConventKeyStr((System.Windows.Forms.Keys)MyEditEntity.KeyValue);
            TempKeyValue = MyEditEntity.KeyValue;
            KeyValue = TempKeyValue;
            txtDelay.Text = MyEditEntity.Delay.ToString();
            comboBox.ItemsSource = action;
            
            // Code 2 selects the first action entry; any other code, here 3, selects the second.
            comboBox.SelectedValue = (MyEditEntity.EventType==2?MyXml.liCurrentLan[152]:MyXml.liCurrentLan[153]);
        }
        public void MouseInit()
        {
            cmdMouseKey.Visibility = Visibility.Visible;
            txtKey.Visibility = Visibility.Hidden;
           List<string> KeyTitle = new List<string>(){MyXml.liCurrentLan[1],MyXml.liCurrentLan[2],MyXml.liCurrentLan[3],MyXml.liCurrentLan[8] ,MyXml.liCurrentLan[9]};
            TempKeyValue = MyEditEntity.KeyValue;
            cmdMouseKey.ItemsSource = KeyTitle;
            txtDelay.Text = MyEditEntity.Delay.ToString();
            // A stored KeyValue of 1 to 3 is a button and picks entry KeyValue minus 1, so 2
            // selects the second entry. Any other value, such as the 0 the OK handler stores for
            // wheel steps, takes the wheel branch.
            if (MyEditEntity.KeyValue > 0&&!(MyEditEntity.KeyValue>3))
            {
                comboBox.ItemsSource = action;
                
                cmdMouseKey.SelectedValue = KeyTitle[MyEditEntity.KeyValue-1];
                // Code 4 selects the first action entry, 5 the second.
                comboBox.SelectedValue = (MyEditEntity.EventType == 4 ? MyXml.liCurrentLan[152] : MyXml.liCurrentLan[153]);
            }
            else
            {
                // The wheel case clears the shared action list down to one fixed entry and
                // disables the combo; NaComAction restores the two entries later. The wheel entry
                // itself is matched by the step's stored MyContent text.
                action.Clear();
                action.Add("滚轮");
                comboBox.ItemsSource = action;
                comboBox.IsEnabled = false;

                cmdMouseKey.SelectedValue = MyEditEntity.MyContent;
            }
        }
        public void PointInit()
        {
            // txtKey is reused as the X field next to the now visible Y field. MaxLength 3 limits
            // typed input to three characters, such as 999 or -99.
            label1.Content = MyXml.liCurrentLan[147];
            labY.Visibility = Visibility.Visible;
            txtY.Visibility = Visibility.Visible;
            txtKey.Visibility = Visibility.Visible;
            cmdMouseKey.Visibility = Visibility.Hidden;

            txtKey.Text = MyEditEntity.PointX.ToString();
            txtY.Text = MyEditEntity.PointY.ToString();
            txtDelay.Text = MyEditEntity.Delay.ToString();
            comboBox.IsEnabled = false;
            txtKey.MaxLength = 3;
            txtY.MaxLength = 3;
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitKey();
           
        }

        private void btnOK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is only marked handled; the dialog's result is set in the release handler
            // below.
            e.Handled = true;

        }

        private void btnOK_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no type selected the index is -1, no case runs, and the window still closes
            // with the result fields as they were.
            switch (cmdType.SelectedIndex)
            {
                case 0:
                        KeyValue = TempKeyValue;
                        // The key-up handler puts "1" back whenever txtDelay is emptied or holds no
                        // number. Text pasted with the mouse raises no key-up; if it is no number,
                        // the dialog stays open.
                        if (!int.TryParse(txtDelay.Text, out Delay)) return;
                        if (comboBox.SelectedIndex > 0)
                            EventType = 3;
                        else
                            EventType = 2;
                        break;
                case 1:
                        if (!int.TryParse(txtDelay.Text, out Delay)) return;
                        // The entry index plus one gives the button code, so the third entry gives
                        // 3. With nothing selected the index is -1, so the code is 0 and the event
                        // is 4 or 5.
                        int index= cmdMouseKey.SelectedIndex+1;
                        // The fourth and fifth entries are the wheel. They store code 0 and events
                        // 8 and 9 whatever comboBox shows, which cmdMouseKey_SelectionChanged has
                        // disabled for them.
                        if (index > 3)
                        {
                            KeyValue = 0;//赋予键值为0.以区分是什么按钮
                            if (cmdMouseKey.SelectedIndex == 3)
                            {
                                EventType = 8;//向上
                            }
                            if (cmdMouseKey.SelectedIndex == 4)
                            {
                                EventType = 9;//向下
                            }
                        }
                        else
                        {
                            KeyValue = index; 
                            if (comboBox.SelectedIndex > 0)
                            {
                                EventType = 5;
                            }
                            else
                            {
                                EventType = 4;
                            }
                        }
                        break;
                case 2:
                        // Empty fields default to X 0, Y 0 and delay 1. A field that is still not a
                        // whole number, such as "-" or "5-3", keeps the dialog open. Only event 6 is
                        // produced here.
                        if (txtKey.Text.Length == 0) txtKey.Text = "0";
                        if (txtY.Text.Length == 0) txtY.Text = "0";
                        if(txtDelay.Text.Length==0)txtDelay.Text="1";
                        if (!int.TryParse(txtDelay.Text, out Delay)) return;
                        if (!int.TryParse(txtKey.Text, out PointX) || !int.TryParse(txtY.Text, out PointY)) return;
                        EventType=6;
                        break;

            }
           
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }

        private void txtDelay_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            if (e.Text.Length > 0)
            {
                // The pattern matches any non-digit, so typed text is accepted only if it is all
                // digits. A minus sign is refused here, unlike in the X and Y fields.
                Regex re = new Regex("[^0-9]+");
                //e.Handled为true的话那么事件就不会继续传递给系统了。
                e.Handled = re.IsMatch(e.Text);
            }
        }

        private void txtDelay_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (txtDelay.Text.Length > 0)
            {
                // This clamps the delay to 1..65535 after each key. For example, "70000" becomes
                // "65535" and "0" becomes "1". Text that is no number, such as a typed space or
                // pasted letters, becomes "1" as well.
                if (!int.TryParse(txtDelay.Text, out _)) txtDelay.Text = "1";
                // A digit string too long for an int, such as 99999999999, already failed the
                // parse above and became 1, so these conversions always receive a valid number.
                if (Convert.ToInt32(txtDelay.Text) > 65535)txtDelay.Text="65535";
                if(Convert.ToInt32(txtDelay.Text) <1)txtDelay.Text="1";
            }
            else
                txtDelay.Text="1";//-1没实际意义.

            // Putting the caret at the end after any rewrite of Text lets further digits be
            // appended.
            txtDelay.SelectionStart =txtDelay.Text.Length;
        }

        private void txtKey_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The filter applies only in mouse and coordinate modes, indexes 1 and 2. Digits and
            // minus signs pass anywhere in the text. In keyboard mode the text is written by the
            // hook callback instead.
            if (cmdType.SelectedIndex > 0)
            {
                if (e.Text.Length > 0)
                {
                    Regex re = new Regex("[^-0-9]+");
                    //e.Handled为true的话那么事件就不会继续传递给系统了。
                    e.Handled = re.IsMatch(e.Text);
                }
            }
        }

        private void txtKey_GotFocus(object sender, RoutedEventArgs e)
        {
            
            // The global hook is active only while txtKey has focus in keyboard mode: LostFocus
            // and the window's closing remove it.
            if(cmdType.SelectedIndex==0)_keyboardHook.InstallHook(new KeyboardHookLib.ProcessKeyHandle(OnKeyPress));
           
        }

        private void txtKey_LostFocus(object sender, RoutedEventArgs e)
        {
            // In other modes the hook is removed by OnKeyPress or by the type change handler.
            if (cmdType.SelectedIndex == 0) { if (_keyboardHook != null)_keyboardHook.UninstallHook(); }
        }
        /// <summary>
        /// Runs from the global hook for each reported key event. Each event overwrites txtKey and
        /// TempKeyValue, so the last key seen before OK becomes the step's key. If the mode has
        /// left keyboard, the hook removes itself.
        /// </summary>
        public void OnKeyPress(KeyboardHookLib.HookStruct hookStruct, out bool handle,KeyboardHookLib.KeyAction MyKey)
        {
            handle = false;
            System.Windows.Forms.Keys vkey = (System.Windows.Forms.Keys)hookStruct.vkCode;

            if (cmdType.SelectedIndex == 0)
            {
                    txtKey.Text = MacroMain.KeyConventKeyStr(vkey);
                    TempKeyValue = hookStruct.vkCode;

            }
            else
            {
                if (_keyboardHook != null) _keyboardHook.UninstallHook();
            }
        }

        private void txtY_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            if (e.Text.Length > 0)
            {
                // This is the same digit-and-minus filter as for txtKey, applied in every mode,
                // since txtY is shown only for coordinates.
                Regex re = new Regex("[^-0-9]+");
                //e.Handled为true的话那么事件就不会继续传递给系统了。
                e.Handled = re.IsMatch(e.Text);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any left press that reaches the window starts dragging it.
            DragMove();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Removing the hook on close keeps the global callback from outliving the dialog.
            if (_keyboardHook != null) _keyboardHook.UninstallHook();
        }

        private void btnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so the result
            // fields are left for the caller to ignore.
            this.Close();
        }

        private void btnCancel_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Same as the handler above; both close without a result.
            this.Close();
        }

        private void cmdType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any mode change first removes the hook; it is installed again on the next focus of
            // txtKey in keyboard mode. Each mode reloads the step's values when its stored code
            // belongs to that mode and shows defaults otherwise.
            if (_keyboardHook != null)_keyboardHook.UninstallHook();
            switch (cmdType.SelectedIndex)
            {
                case 0:
                    NaComAction();
                    if (MyEditEntity.EventType == 2 || MyEditEntity.EventType == 3)
                    {
                        KeyboardInit();
                    }
                    else
                    {
                        cmdMouseKey.Visibility = Visibility.Hidden;
                        txtKey.Visibility = Visibility.Visible;
                        // A step of another kind starts with no key: the text shows None, and code
                        // 0 is stored if OK is released now.
                        txtKey.Text = "None";
                        TempKeyValue = 0;
                    }
                    break;
                case 1:
                    NaComAction();
                    if (MyEditEntity.EventType == 4 || MyEditEntity.EventType == 5 || MyEditEntity.EventType == 8 || MyEditEntity.EventType == 9)
                    {
                        MouseInit();
                    }
                    else
                    {
                        // This is a fresh five-entry list with the first button selected. That
                        // selection raises cmdMouseKey_SelectionChanged, which enables the action
                        // combo.
                        List<string> KeyTitle = new List<string>() { MyXml.liCurrentLan[1], MyXml.liCurrentLan[2], MyXml.liCurrentLan[3], MyXml.liCurrentLan[8], MyXml.liCurrentLan[9] };
                        txtKey.Visibility = Visibility.Hidden;
                        cmdMouseKey.Visibility = Visibility.Visible;
                        cmdMouseKey.ItemsSource = KeyTitle;
                        cmdMouseKey.SelectedValue = MyXml.liCurrentLan[1];
                    }
                    break;
                case 2:
                    // Coordinate mode skips NaComAction, whose condition excludes index 2 anyway,
                    // and for other kinds of step starts at 0, 0.
                    if (MyEditEntity.EventType == 6 || MyEditEntity.EventType == 7)
                    {
                        PointInit();
                    }
                    else
                    {
                        comboBox.IsEnabled = false;
                        label1.Content = MyXml.liCurrentLan[147];
                        cmdMouseKey.Visibility = Visibility.Hidden;
                        labY.Visibility = Visibility.Visible;
                        txtY.Visibility = Visibility.Visible;
                        txtKey.Visibility = Visibility.Visible;
                        txtKey.MaxLength = 3;
                        txtY.MaxLength = 3;
                        txtKey.Text = "0";
                        txtY.Text = "0";
                    }
                    break;
            }
        }
        public void NaComAction()
        {
            // Acts only if comboBox is disabled and the type index is 0 or 1, or -1 when nothing
            // is selected, which undoes the wheel or coordinate setup. It assigns a new two-entry
            // list because MouseInit may have cleared the old one to a single wheel entry. It also
            // hides the Y field and sets txtKey back to one typed character.
            if (!comboBox.IsEnabled && !(cmdType.SelectedIndex > 1))
            {
                action.Clear();
                action = new List<string>() { MyXml.liCurrentLan[152], MyXml.liCurrentLan[153] };
                label1.Content = MyXml.liCurrentLan[145];
                comboBox.ItemsSource = action;
                comboBox.SelectedValue = MyXml.liCurrentLan[152];
                comboBox.IsEnabled = true;
                txtY.Visibility = Visibility.Hidden;
                labY.Visibility = Visibility.Hidden;
                txtKey.MaxLength = 1;
            } 
        }

        private void cmdMouseKey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Button entries, indexes 0 to 2, reset the action to its first entry and enable it;
            // wheel entries 3 and 4 disable it. A cleared selection gives -1, which also enables
            // the combo.
            int index = cmdMouseKey.SelectedIndex;
            if (index < 3)
            {
                comboBox.SelectedValue = MyXml.liCurrentLan[152];
                comboBox.IsEnabled = true;
            }
            else
                    comboBox.IsEnabled = false;
        }
    }
}
