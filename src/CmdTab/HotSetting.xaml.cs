/*
 * Lets the user pick one hotkey action from icon buttons and stores the choice in the shared
 * static G90Pro.子界面.ShowCmd. A choice is the pair of a button's hexadecimal Tag, kept in
 * ShowCmd.KeyID, and ShowCmd.Byte1. Byte1 is 2, 3 or 5 for bt_click2, bt_click3 and bt_click4, and
 * 0 for any other button. Bind highlights the button for a given key and Byte1. A left click moves
 * the highlight, rewrites KeyID and Byte1, and zeroes Byte2 to Byte4. The chosen button is the one
 * with IsEnable false.
 */
using G90Pro.Cmd;
using G90Pro.Control;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace G90Pro.CmdTab
{
    /// <summary>
    /// HotSetting.xaml 的交互逻辑
    /// </summary>
    public partial class HotSetting : UserControl
    {
        /// <summary>
        /// Buttons scanned by Bind, the click handler and ClearIsEnable. Each Tag must parse as
        /// hexadecimal, or the Convert calls throw.
        /// </summary>
        public List<SmallIconButton> ListIcon = new List<SmallIconButton>();

        public HotSetting()
        {
            InitializeComponent();
            // The adds fix the scan order: the first button whose Tag equals KeyID is where Bind
            // and the click handler stop.
            this.ListIcon.Clear();
            this.ListIcon.Add(this.bt_cut);
            this.ListIcon.Add(this.bt_copy);
            this.ListIcon.Add(this.bt_paste);
            this.ListIcon.Add(this.bt_del);
            this.ListIcon.Add(this.bt_cancel);
            this.ListIcon.Add(this.bt_select);
            this.ListIcon.Add(this.bt_search);
            this.ListIcon.Add(this.bt_add);
            this.ListIcon.Add(this.bt_print);
            this.ListIcon.Add(this.bt_save);
            this.ListIcon.Add(this.bt_click2);
            this.ListIcon.Add(this.bt_click3);
            this.ListIcon.Add(this.bt_click4);
        }


        /// <summary>
        /// Applies labels before fonts. Indices 30 to 42 of MyXml.liCurrentLan must already be
        /// loaded.
        /// </summary>
        public void HotSettingFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }

        public void FontTextSetting()
        {
            // Indices 30 to 42 map one to one onto the buttons in list order, so a new button
            // needs its own language entry.
            this.bt_cut.Text = MyXml.liCurrentLan[30];
            this.bt_copy.Text = MyXml.liCurrentLan[31];
            this.bt_paste.Text = MyXml.liCurrentLan[32];
            this.bt_del.Text = MyXml.liCurrentLan[33];
            this.bt_cancel.Text = MyXml.liCurrentLan[34];
            this.bt_select.Text = MyXml.liCurrentLan[35];
            this.bt_search.Text = MyXml.liCurrentLan[36];
            this.bt_add.Text = MyXml.liCurrentLan[37];
            this.bt_print.Text = MyXml.liCurrentLan[38];
            this.bt_save.Text = MyXml.liCurrentLan[39];
            this.bt_click2.Text = MyXml.liCurrentLan[40];
            this.bt_click3.Text = MyXml.liCurrentLan[41];
            this.bt_click4.Text = MyXml.liCurrentLan[42];

            // Each tooltip uses the same index as its label, so the two always agree.
            this.bt_cut.ToolTip = MyXml.liCurrentLan[30];
            this.bt_copy.ToolTip = MyXml.liCurrentLan[31];
            this.bt_paste.ToolTip = MyXml.liCurrentLan[32];
            this.bt_del.ToolTip = MyXml.liCurrentLan[33];
            this.bt_cancel.ToolTip = MyXml.liCurrentLan[34];
            this.bt_select.ToolTip = MyXml.liCurrentLan[35];
            this.bt_search.ToolTip = MyXml.liCurrentLan[36];
            this.bt_add.ToolTip = MyXml.liCurrentLan[37];
            this.bt_print.ToolTip = MyXml.liCurrentLan[38];
            this.bt_save.ToolTip = MyXml.liCurrentLan[39];
            this.bt_click2.ToolTip = MyXml.liCurrentLan[40];
            this.bt_click3.ToolTip = MyXml.liCurrentLan[41];
            this.bt_click4.ToolTip = MyXml.liCurrentLan[42];
        }

        public void MyFontStyle()
        {
            // These are plain assignments, so a later change in MyXml reaches the buttons only
            // when MyFontStyle runs again.
            this.bt_cut.FontSize = MyXml.MouseSettingFontsize;
            this.bt_copy.FontSize = MyXml.MouseSettingFontsize;
            this.bt_paste.FontSize = MyXml.MouseSettingFontsize;
            this.bt_del.FontSize = MyXml.MouseSettingFontsize;
            this.bt_cancel.FontSize = MyXml.MouseSettingFontsize;
            this.bt_select.FontSize = MyXml.MouseSettingFontsize;
            this.bt_search.FontSize = MyXml.MouseSettingFontsize;
            this.bt_add.FontSize = MyXml.MouseSettingFontsize;
            this.bt_print.FontSize = MyXml.MouseSettingFontsize;
            this.bt_save.FontSize = MyXml.MouseSettingFontsize;
            this.bt_click2.FontSize = MyXml.MouseSettingFontsize;
            this.bt_click3.FontSize = MyXml.MouseSettingFontsize;
            this.bt_click4.FontSize = MyXml.MouseSettingFontsize;

            this.bt_cut.FontFamily = MyXml.myFontFamily;
            this.bt_copy.FontFamily = MyXml.myFontFamily;
            this.bt_paste.FontFamily = MyXml.myFontFamily;
            this.bt_del.FontFamily = MyXml.myFontFamily;
            this.bt_cancel.FontFamily = MyXml.myFontFamily;
            this.bt_select.FontFamily = MyXml.myFontFamily;
            this.bt_search.FontFamily = MyXml.myFontFamily;
            this.bt_add.FontFamily = MyXml.myFontFamily;
            this.bt_print.FontFamily = MyXml.myFontFamily;
            this.bt_save.FontFamily = MyXml.myFontFamily;
            this.bt_click2.FontFamily = MyXml.myFontFamily;
            this.bt_click3.FontFamily = MyXml.myFontFamily;
            this.bt_click4.FontFamily = MyXml.myFontFamily;
        }

        /// <summary>
        /// 绑定当前的按键值
        /// </summary>
        /// <param name="MyKey"></param>
        public void Bind(int MyKey, int Byte1)
        {
            // Only KeyID is written to ShowCmd. The Byte1 argument is used only to choose the
            // highlight below and is not stored in ShowCmd.Byte1.
            G90Pro.子界面.ShowCmd.KeyID = MyKey;
            //判断是否选中
            this.ClearIsEnable();
            foreach (var item in ListIcon)
            {
                // A matching Tag only shows that the key belongs to this page; Byte1 then decides
                // which button lights up. For example, Byte1 3 highlights bt_click3 whichever
                // button matched.
                if (Convert.ToInt16(item.Tag.ToString(), 16) == G90Pro.子界面.ShowCmd.KeyID)
                {
                    // Byte1 values other than 0, 2, 3 and 5 leave every button unhighlighted,
                    // although the loop still stops at the first match.
                    switch (Byte1)
                    {
                        case 2:
                            this.bt_click2.IsEnable = false;
                            break;
                        case 3:
                            this.bt_click3.IsEnable = false;
                            break;
                        case 5:
                            this.bt_click4.IsEnable = false;
                            break;
                        case 0:
                            item.IsEnable = false;
                            break;
                    }
                    // Stopping at the first matching Tag keeps the highlight to at most one
                    // button.
                    break;
                }
            }
        }


        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var bt = sender as SmallIconButton;
            foreach (var item in ListIcon)
            {
                if (Convert.ToInt16(item.Tag.ToString(), 16) == G90Pro.子界面.ShowCmd.KeyID)
                {
                    // Undoes the previous highlight with the same mapping as Bind, reading Byte1
                    // as it is currently stored in ShowCmd.
                    switch (G90Pro.子界面.ShowCmd.Byte1)
                    {
                        case 2:
                            this.bt_click2.IsEnable = true;
                            break;
                        case 3:
                            this.bt_click3.IsEnable = true;
                            break;
                        case 5:
                            this.bt_click4.IsEnable = true;
                            break;
                        case 0:
                            item.IsEnable = true;
                            break;
                    }
                    break;
                }
            }

            if (bt != null)
            {
                bt.IsEnable = false;
                // Convert.ToByte requires the Tag to lie in 00 to FF; for example, Tag "0C" gives
                // 12.
                G90Pro.子界面.ShowCmd.KeyID = Convert.ToByte(bt.Tag.ToString(), 16);
                // Byte1 defaults to 0 and is overridden by button name for the three click
                // buttons. Bind and the next click use this value to decide which button to
                // highlight.
                G90Pro.子界面.ShowCmd.Byte1 = 0;
                if (bt.Name == this.bt_click3.Name) G90Pro.子界面.ShowCmd.Byte1 = 3;
                if (bt.Name == this.bt_click2.Name) G90Pro.子界面.ShowCmd.Byte1 = 2;
                if (bt.Name == this.bt_click4.Name) G90Pro.子界面.ShowCmd.Byte1 = 5;
                G90Pro.子界面.ShowCmd.Byte2 = 0;
                G90Pro.子界面.ShowCmd.Byte3 = 0;
                G90Pro.子界面.ShowCmd.Byte4 = 0;
            }
        }

        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to parent elements. The selection is
            // made on button-up.
            e.Handled = true;
        }

        /// <summary>
        /// 清除点击
        /// </summary>
        public void ClearIsEnable()
        {
            foreach (var item in this.ListIcon)
            {
                // Resets only the buttons. ShowCmd.KeyID and Byte1 keep the old choice.
                if (!item.IsEnable) item.IsEnable = true;
            }
        }
    }
}
