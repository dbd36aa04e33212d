/*
 * Edits one key's assignment (a KeySetting) across pages of command types. Clickable TextBlocks in
 * myTabButton switch MyCmd's page, and each page has its own control. Bind loads a key: it shows
 * the key's name, marks its tab, selects its page and passes its values to that page's control.
 * The public static KeyID and Byte1–Byte4 are scratch values shared by every instance. OK copies
 * them, or the macro control's values, into _MyKey according to the open page, then closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using BrivoLor;
using G90Pro.MainTab;
using G90Pro.Cmd;

namespace G90Pro.子界面
{
    /// <summary>
    /// ShowCmd.xaml 的交互逻辑
    /// </summary>
    public partial class ShowCmd : Window
    {
        /// <summary>
        /// Static, so the values outlive one dialog. Byte3 and Byte4 are not assigned in this
        /// class, but OK copies them on page 5.
        /// </summary>
        public static int KeyID, Byte1, Byte2, Byte3, Byte4;
        #region 构造
        public KeySetting _MyKey;
        public ShowCmd()
        {
            InitializeComponent();
        }
        #endregion

        public void ShowCmdFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }
        public void FontTextSetting()
        {  
            Macro.Text = MyXml.liCurrentLan[22];
            Mouse.Text = MyXml.liCurrentLan[23];
            KeyHot.Text = MyXml.liCurrentLan[29];
            this.Cmd.Text = MyXml.liCurrentLan[42];
            Media.Text = MyXml.liCurrentLan[58];
            KeyBoard.Text = MyXml.liCurrentLan[71];
            GameMacro.Text = MyXml.liCurrentLan[72];
            btnOK.Text = MyXml.liCurrentLan[74];
            btnCancel.Text = MyXml.liCurrentLan[75];
        }

        public void MyFontStyle()
        {
            Macro.FontSize = MyXml.ShowCmdFontsize;
            Mouse.FontSize = MyXml.ShowCmdFontsize;
            KeyHot.FontSize = MyXml.ShowCmdFontsize;
            this.Cmd.FontSize = MyXml.ShowCmdFontsize;
            Media.FontSize = MyXml.ShowCmdFontsize;
            KeyBoard.FontSize = MyXml.ShowCmdFontsize;
            GameMacro.FontSize = MyXml.ShowCmdFontsize;
            btnOK.FontSize = MyXml.ShowCmdFontsize;
            btnCancel.FontSize = MyXml.ShowCmdFontsize;

            Macro.FontFamily = MyXml.myFontFamily;
            Mouse.FontFamily = MyXml.myFontFamily;
            KeyHot.FontFamily = MyXml.myFontFamily;
            this.Cmd.FontFamily = MyXml.myFontFamily;
            Media.FontFamily = MyXml.myFontFamily;
            KeyBoard.FontFamily = MyXml.myFontFamily;
            GameMacro.FontFamily = MyXml.myFontFamily;
            btnOK.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Close();
        }


        /// <summary>
        /// Re-enables every tab, then disables the clicked one to mark it. The Tag gives the page
        /// index; for example, "2" opens the hot-key page. The current static KeyID and Byte1 are
        /// passed to the new page, so a choice carries over between pages. Page 5 binds nothing
        /// here.
        /// </summary>
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (TextBlock itemi in myTabButton.Children)
            {
                if (!itemi.IsEnabled)
                    itemi.IsEnabled = true;
            }
            TextBlock temp = sender as TextBlock;
            temp.IsEnabled = false;
            MyCmd.SelectedIndex = Convert.ToInt16(temp.Tag);
            switch (MyCmd.SelectedIndex)
            {
                case 0:
                    // Byte1 is kept only when KeyID is 240, 241 or 242; any other KeyID reaches
                    // btnMacro with Byte1 set to 0.
                    if (KeyID != 240 && 
                        KeyID != 241 && 
                        KeyID != 242) 
                    {
                        Byte1 = 0;
                    } 
                    btnMacro.Bind(KeyID, Byte1);
                    break;
                case 1:
                    btnMouse.Bind(KeyID, Byte1); 
                    break;
                case 2: 
                    btnHot.Bind(KeyID, Byte1); 
                    break;
                case 3: 
                    btnAcess.Bind(KeyID); 
                    break;
                case 4: 
                    btnMedia.Bind(KeyID); 
                    break;
                case 5:
                    break;
            }
        }

        /// <summary>
        /// KeyIndex 1 to 9 picks the name text, but not in order: 6 and 7 use entries 10 and 11,
        /// and 8 and 9 use 6 and 7. Any other index leaves KeyName unchanged.
        /// </summary>
        public void Bind(KeySetting MyKey)
        {
            _MyKey = MyKey;
            switch (MyKey.KeyIndex)
            {
                case 1: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[1]; break;
                case 2: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[2]; break;
                case 3: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[3]; break;
                case 5: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[5]; break;
                case 4: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[4]; break;
                case 6: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[10]; break;
                case 7: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[11]; break;
                case 8: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[6]; break;
                case 9: KeyName.Text = "当前按键:本地配置＞" + MyXml.liCurrentLan[7]; break;
            }

            // Marks the first tab whose text equals the key type's enum name; if none matches, no
            // tab is marked. Earlier marks are not cleared here.
            foreach (TextBlock itemi in myTabButton.Children)
            {
                if (itemi.Text == MyKey._KeyType.ToString())
                { itemi.IsEnabled = false; break; }
            }

            switch (MyKey._KeyType)
            {
                case KeySetting.KeyType.一键宏命令:
                    MyCmd.SelectedIndex = 0;
                    btnMacro.Bind(MyKey.KeyID, MyKey.Byte1);
                    break;
                case KeySetting.KeyType.鼠标功能:
                    MyCmd.SelectedIndex = 1;
                    btnMouse.Bind(MyKey.KeyID, MyKey.Byte1);
                    break;
                case KeySetting.KeyType.热键功能:
                    MyCmd.SelectedIndex = 2;
                    // Only this branch and the 选择枪支 branch copy into the static fields. The others
                    // pass the key's own values to their control, so the statics keep whatever
                    // they held before.
                    Byte1 = MyKey.Byte1;
                    btnHot.Bind(MyKey.KeyID, Byte1);
                    break;
                case KeySetting.KeyType.附件功能:
                    MyCmd.SelectedIndex = 3;
                    btnAcess.Bind(MyKey.KeyID);
                    break;
                case KeySetting.KeyType.媒体命令:
                    MyCmd.SelectedIndex = 4;
                    btnMedia.Bind(MyKey.KeyID);
                    break;
                case KeySetting.KeyType.键盘命令:
                    MyCmd.SelectedIndex = 5;
                    btnKeyBoard.Bind(_MyKey.Noraml, _MyKey.Noraml2, _MyKey.Noraml3, _MyKey.Special1, _MyKey.Special2);
                    break;
                case KeySetting.KeyType.选择枪支:
                    MyCmd.SelectedIndex = 6;
                    Byte1 = _MyKey.Byte1;
                    Byte2 = _MyKey.Byte2;
                    KeyID = _MyKey.KeyID;
                    btnGameMacro.Bind(Byte2);
                    break;
            }
        }

        /// <summary>
        /// Page 0 copies the macro control's values only when MacroMain.MarcoNames has entries; a
        /// resulting Byte1 of 0 returns without closing. Page 5 copies the statics if
        /// btnKeyBoard.TypeKey() accepts, otherwise it restores DefaultID. Page 6 binds the game
        /// macro when Byte1 &gt; 0 and clears it otherwise. Every other page copies the static
        /// KeyID and Byte1.
        /// </summary>
        private void btnOK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyCmd.SelectedIndex == 0)
            {
                if (MacroMain.MarcoNames.Count > 0)
                {
                    _MyKey.Byte1 = (byte)btnMacro.Byte1;
                    _MyKey.KeyID = (byte)btnMacro.KeyID;
                    KeyID = _MyKey.KeyID; Byte1 = _MyKey.Byte1;
                    if (Byte1 == 0) return;
                }
            }

            else if (MyCmd.SelectedIndex == 5)
            {
                if (btnKeyBoard.TypeKey())
                {
                    // The byte casts keep the low 8 bits in an unchecked context, for example
                    // (byte)300 is 44. Byte5 is always cleared on this path.
                    _MyKey.Byte1 = (byte)Byte1;
                    _MyKey.Byte2 = (byte)Byte2;
                    _MyKey.Byte3 = (byte)Byte3;
                    _MyKey.Byte4 = (byte)Byte4;
                    _MyKey.Byte5 = 0;
                    _MyKey.KeyID = (byte)KeyID;
                }
                else
                    _MyKey.KeyID = _MyKey.DefaultID;
            }

            else if (MyCmd.SelectedIndex == 6)
            {
                if (Byte1 > 0)
                    SendGameMacro();
                else
                    SendExitGameMacro();
            }

            else
            {
                _MyKey.Byte1 = (byte)Byte1;
                _MyKey.KeyID = (byte)KeyID;
            }
            Close();
        }

        public void SendGameMacro()
        {
            // Byte1 must equal a MacroID in GameMacroList.
            var gameMacro = MainTab.Game.GameMacroList.ToList().Find(var => var.MacroID == Byte1);
            // The flag is set before the macro binds the key.
            OutBuffClass.IsGameMacro = true;

            gameMacro.BindKey(_MyKey);
            // KeyID is set after BindKey, so 201 is what remains on _MyKey.
            _MyKey.KeyID = 201;
        }

        /// <summary>
        /// Clears Byte1–Byte4 and sets KeyID to 202; Byte5 is left as it was.
        /// </summary>
        public void SendExitGameMacro()
        {
            _MyKey.KeyID = 202;
            _MyKey.Byte1 = 0;
            _MyKey.Byte2 = 0;
            _MyKey.Byte3 = 0;
            _MyKey.Byte4 = 0;
        }

        /// <summary>
        /// Applies the language texts and fonts to this window and to four of the page controls
        /// once the window has loaded.
        /// </summary>
        private void cmd_Loaded(object sender, RoutedEventArgs e)
        {
            ShowCmdFontSetting();
            btnMouse.MouseSettingFontSetting();
            btnHot.HotSettingFontSetting();
            btnAcess.AccessorySettingFontSetting();
            btnMedia.MediaSettingFontSetting();
        }

        /// <summary>
        /// Handles the press so it goes no further; the action waits for the button-up.
        /// </summary>
        private void btnOK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Public entry point that closes the window.
        /// </summary>
        public void Closeed()
        {
            this.Close();
        }
    }
}
