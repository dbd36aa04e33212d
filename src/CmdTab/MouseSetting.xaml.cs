/*
 * Offers the mouse-function keys as fifteen buttons and records the chosen one in the shared
 * ShowCmd state, as the media panel does. Bind writes ShowCmd.KeyID and disables the matching
 * button. A click re-enables the previously marked button, disables the clicked one and stores its
 * hex Tag as KeyID. Key code 0xC9 is handled differently: choosing it reveals the show panel, and
 * its radio buttons put a mode code into ShowCmd.Byte1 instead of Byte1 to Byte4 being zeroed.
 * GetMode restores that radio from a saved byte.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using G90Pro.Cmd;
using G90Pro.子界面;
using G90Pro.Control;

namespace G90Pro.CmdTab
{
    /// <summary>
    /// MouseSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseSetting : UserControl
    {
        /// <summary>
        /// The fifteen buttons are searched by Tag to find the current selection.
        /// </summary>
        public List<SmallIconButton> ListIcon = new List<SmallIconButton>(); //SmallIconButton 集合




        #region 初始化
        /************************界面操作*************************************/
        public MouseSetting()
        {
            InitializeComponent();
            // Clearing first means the list holds exactly the fifteen buttons added below.
            ListIcon.Clear();
            ListIcon.Add(bt_Left);
            ListIcon.Add(bt_Right);
            ListIcon.Add(bt_Mid);
            ListIcon.Add(bt_Fore);
            ListIcon.Add(bt_Back);
            ListIcon.Add(bt_Add);
            ListIcon.Add(bt_JJ);
            ListIcon.Add(bt_Up);
            ListIcon.Add(bt_Down);
            ListIcon.Add(bt_LeftMove);
            ListIcon.Add(bt_RightMove);
            ListIcon.Add(bt_Lock);
            // bt_macro1 is in the list but gets no text or font from FontTextSetting or
            // MyFontStyle.
            ListIcon.Add(bt_macro1);
            ListIcon.Add(bt_light);
            ListIcon.Add(bt_dpi);

        }
        public void MouseSettingFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }
        public void FontTextSetting()
        {
            // Indices 1 to 9 and 24 to 28 of the current language list label fourteen buttons, and
            // the tooltips below repeat the same strings.
            bt_Left.Text = MyXml.liCurrentLan[1]; //鼠标左键
            bt_Right.Text = MyXml.liCurrentLan[2];//鼠标右键
            bt_Mid.Text = MyXml.liCurrentLan[3]; // 鼠标中键
            bt_Fore.Text = MyXml.liCurrentLan[4];//鼠标回退
            bt_Back.Text = MyXml.liCurrentLan[5]; //鼠标前进
            bt_Add.Text = MyXml.liCurrentLan[6];  //DPI增加
            bt_JJ.Text = MyXml.liCurrentLan[7];  //DPI减少
            bt_Up.Text = MyXml.liCurrentLan[8]; //滚轮向上
            bt_Down.Text = MyXml.liCurrentLan[9]; //滚轮向下
            bt_LeftMove.Text = MyXml.liCurrentLan[24]; //鼠标左移
            bt_RightMove.Text = MyXml.liCurrentLan[25]; //鼠标右移
            bt_Lock.Text = MyXml.liCurrentLan[26]; //滚轮锁定
            bt_light.Text = MyXml.liCurrentLan[27]; //回报率设置
            bt_dpi.Text = MyXml.liCurrentLan[28]; //DPI设置

            bt_Left.ToolTip = MyXml.liCurrentLan[1]; //鼠标左键
            bt_Right.ToolTip = MyXml.liCurrentLan[2];//鼠标右键
            bt_Mid.ToolTip = MyXml.liCurrentLan[3]; // 鼠标中键
            bt_Fore.ToolTip = MyXml.liCurrentLan[4];//鼠标回退
            bt_Back.ToolTip = MyXml.liCurrentLan[5]; //鼠标前进
            bt_Add.ToolTip = MyXml.liCurrentLan[6];  //DPI增加
            bt_JJ.ToolTip = MyXml.liCurrentLan[7];  //DPI减少
            bt_Up.ToolTip = MyXml.liCurrentLan[8]; //滚轮向上
            bt_Down.ToolTip = MyXml.liCurrentLan[9]; //滚轮向下
            bt_LeftMove.ToolTip = MyXml.liCurrentLan[24]; //鼠标左移
            bt_RightMove.ToolTip = MyXml.liCurrentLan[25]; //鼠标右移
            bt_Lock.ToolTip = MyXml.liCurrentLan[26]; //滚轮锁定
            bt_light.ToolTip = MyXml.liCurrentLan[27]; //回报率设置
            bt_dpi.ToolTip = MyXml.liCurrentLan[28]; //DPI设置

        }
        public void MyFontStyle()
        {
            // Font size and family come from static MyXml values read at call time.
            bt_Left.FontSize = MyXml.MouseSettingFontsize;
            bt_Right.FontSize = MyXml.MouseSettingFontsize;
            bt_Mid.FontSize = MyXml.MouseSettingFontsize;
            bt_Fore.FontSize = MyXml.MouseSettingFontsize;
            bt_Back.FontSize = MyXml.MouseSettingFontsize;
            bt_Add.FontSize = MyXml.MouseSettingFontsize;
            bt_JJ.FontSize = MyXml.MouseSettingFontsize;
            bt_Up.FontSize = MyXml.MouseSettingFontsize;
            bt_Down.FontSize = MyXml.MouseSettingFontsize;
            bt_LeftMove.FontSize = MyXml.MouseSettingFontsize;
            bt_RightMove.FontSize = MyXml.MouseSettingFontsize;
            bt_Lock.FontSize = MyXml.MouseSettingFontsize;
            bt_light.FontSize = MyXml.MouseSettingFontsize;
            bt_dpi.FontSize = MyXml.MouseSettingFontsize;

            bt_Left.FontFamily = MyXml.myFontFamily;
            bt_Right.FontFamily = MyXml.myFontFamily;
            bt_Mid.FontFamily = MyXml.myFontFamily;
            bt_Fore.FontFamily = MyXml.myFontFamily;
            bt_Back.FontFamily = MyXml.myFontFamily;
            bt_Add.FontFamily = MyXml.myFontFamily;
            bt_JJ.FontFamily = MyXml.myFontFamily;
            bt_Up.FontFamily = MyXml.myFontFamily;
            bt_Down.FontFamily = MyXml.myFontFamily;
            bt_LeftMove.FontFamily = MyXml.myFontFamily;
            bt_RightMove.FontFamily = MyXml.myFontFamily;
            bt_Lock.FontFamily = MyXml.myFontFamily;
            bt_light.FontFamily = MyXml.myFontFamily;
            bt_dpi.FontFamily = MyXml.myFontFamily;
        }
        public void Bind(int MyKey, int Byte2)
        {
            // KeyID has to be written before ClearIsEnable runs, because ClearIsEnable reads it to
            // decide whether bt_macro1 is hidden.
            ShowCmd.KeyID = MyKey;
            ClearIsEnable();
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  // Tags are hex, so "c1" matches 193.
                  return Convert.ToInt16(var.Tag.ToString(), 16) == ShowCmd.KeyID;

              }
              );
            // When no Tag matches, every button stays enabled.
            if (icon != null)
                icon.IsEnable = false;
        }

        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SmallIconButton btn = sender as SmallIconButton;
            // Choosing the button tagged 0xC9 shows the show panel, and any other button hides it.
            if (Convert.ToInt16(btn.Tag.ToString(), 16) == 0xc9)
            {
                if (show.Visibility == Visibility.Collapsed)
                    show.Visibility = Visibility.Visible;
            }
            else
            {
                if (show.Visibility == Visibility.Visible)
                    show.Visibility = Visibility.Collapsed;
            }
            // The old selection is looked up by the current ShowCmd.KeyID before that value is
            // overwritten, so the previously disabled button can be re-enabled.
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  return Convert.ToInt16(var.Tag.ToString(), 16) == ShowCmd.KeyID;

              }
              );
            if (icon != null)
            {
                icon.IsEnable = true;
            }
            if (btn != null)
            {
                btn.IsEnable = false;
                // Tag "c1" gives 0xC1 = 193.
                ShowCmd.KeyID = Convert.ToByte(btn.Tag.ToString(), 16);
                // Any key other than 0xC9 clears Byte1 to Byte4. For 0xC9, Byte1 takes the mode of
                // the checked radio (0xF0 for radMacro1, 0xF2 for radMacro2), and Byte2 to Byte4
                // keep their previous values.
                if (ShowCmd.KeyID != 0xc9)
                {
                    ShowCmd.Byte1 = 0;
                    ShowCmd.Byte2 = 0;
                    ShowCmd.Byte3 = 0;
                    ShowCmd.Byte4 = 0;
                }
                else
                {
                    if (radMacro1.IsChecked == true)
                        ShowCmd.Byte1 = 0xf0;
                    if (radMacro2.IsChecked == true)
                        ShowCmd.Byte1 = 0xf2;

                }
            }
        }

        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Down is marked handled so it doesn't bubble; selection happens on mouse up.
            e.Handled = true;
        }

        public void ClearIsEnable()
        {
            // Only disabled buttons are set back to enabled.
            foreach (SmallIconButton i in ListIcon)
            {
                if (!i.IsEnable)
                    i.IsEnable = true;
            }

            // bt_macro1 is collapsed when MainWindow.GameMacroKeyCount is positive and the current
            // KeyID is not 0xC9. This method does not make it visible again.
            if (MainWindow.GameMacroKeyCount > 0 && ShowCmd.KeyID != 0xc9)
            {
                bt_macro1.Visibility = Visibility.Collapsed;
            }

        }

        #endregion

        #region 鼠标键
        private void radMacro1_Checked_1(object sender, RoutedEventArgs e)
        {
            RadioButton i = sender as RadioButton;
            // A radio without a Tag leaves Byte1 unchanged. Otherwise Byte1 becomes the Tag parsed
            // as hex.
            if (i.Tag != null)
                ShowCmd.Byte1 = Convert.ToInt16(i.Tag.ToString(), 16);
        }
        public void GetMode(int Key, int BYTE2)
        {
            // radMacro1 is the default. Only when Key is 0xC9 does this show the panel and check
            // the radio whose hex Tag equals BYTE2; if none matches, radMacro1 stays checked. For
            // other keys the panel's visibility is left as it was.
            radMacro1.IsChecked = true;
            if (Key == 0xc9)
            {
                if (show.Visibility == Visibility.Collapsed)
                    show.Visibility = Visibility.Visible;
                if (Convert.ToInt16(radMacro1.Tag.ToString(), 16) == BYTE2)
                    radMacro1.IsChecked = true;
                if (Convert.ToInt16(radMacro2.Tag.ToString(), 16) == BYTE2)
                    radMacro2.IsChecked = true;
            }
        }



        #endregion
    }
}
