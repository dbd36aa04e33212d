/*
 * Lets the user pick one accessory action from a fixed set of icon buttons, where each button's
 * Tag holds its action code in hexadecimal. The choice is not kept in this control; it lives in
 * the shared static G90Pro.子界面.ShowCmd. Bind takes a key value, stores it in ShowCmd.KeyID and
 * highlights the matching button. A left click re-enables the previous button, writes the clicked
 * button's code back and zeroes Byte1 to Byte4. The chosen button is the one whose IsEnable is
 * false, while every other button is true. AccessorySettingFontSetting applies the language labels
 * and fonts from MyXml.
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
    /// AccessorySetting.xaml 的交互逻辑
    /// </summary>
    public partial class AccessorySetting : UserControl
    {
        /// <summary>
        /// Buttons whose highlight Bind, the click handler and ClearIsEnable manage. Each Tag must
        /// parse as hexadecimal, or the Convert calls throw. btncomput is in this list, but
        /// FontTextSetting and MyFontStyle give it no text or font.
        /// </summary>
        public List<SmallIconButton> ListIcon = new List<SmallIconButton>();

        /// <summary>
        ///  辅助类
        /// </summary>
        public AccessorySetting()
        {
            InitializeComponent();
            // Order matters only to Find: if two buttons share a Tag value, the one added earlier
            // is the one highlighted.
            this.ListIcon.Add(this.btncomput);
            this.ListIcon.Add(this.btndefaultpox);
            this.ListIcon.Add(this.btnfangda);
            this.ListIcon.Add(this.btnpagedown);
            this.ListIcon.Add(this.btnpageup);
            this.ListIcon.Add(this.btnshuxiao);
            this.ListIcon.Add(this.btnwinbutton);
            this.ListIcon.Add(this.btnwinclose);
            this.ListIcon.Add(this.btnwinjh);
            this.ListIcon.Add(this.btnwinmax);
            this.ListIcon.Add(this.btnwinmin);
            this.ListIcon.Add(this.btnwinrun);
            this.ListIcon.Add(this.btnadd);
            this.ListIcon.Add(this.btnclose);
            this.ListIcon.Add(this.btnlock);
            this.ListIcon.Add(this.btnmsg);
        }


        /// <summary>
        /// Applies labels first, then fonts. MyXml.liCurrentLan and the font settings must already
        /// be loaded.
        /// </summary>
        public void AccessorySettingFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }

        public void FontTextSetting()
        {
            // Each button reads a fixed index of MyXml.liCurrentLan, from 43 to 57, so the
            // language data must reach index 57 or this indexing fails.
            this.btndefaultpox.Text = MyXml.liCurrentLan[49];
            this.btnfangda.Text = MyXml.liCurrentLan[47];
            this.btnpagedown.Text = MyXml.liCurrentLan[53];
            this.btnpageup.Text = MyXml.liCurrentLan[52];
            this.btnshuxiao.Text = MyXml.liCurrentLan[48];
            this.btnwinbutton.Text = MyXml.liCurrentLan[46];
            this.btnwinclose.Text = MyXml.liCurrentLan[44];
            this.btnwinjh.Text = MyXml.liCurrentLan[43];
            this.btnwinmax.Text = MyXml.liCurrentLan[50];
            this.btnwinmin.Text = MyXml.liCurrentLan[51];
            this.btnwinrun.Text = MyXml.liCurrentLan[45];
            this.btnadd.Text = MyXml.liCurrentLan[54];
            this.btnclose.Text = MyXml.liCurrentLan[55];
            this.btnlock.Text = MyXml.liCurrentLan[56];
            this.btnmsg.Text = MyXml.liCurrentLan[57];

            // Each tooltip reuses the same index as its label, so tooltip and text always match.
            this.btndefaultpox.ToolTip = MyXml.liCurrentLan[49];
            this.btnfangda.ToolTip = MyXml.liCurrentLan[47];
            this.btnpagedown.ToolTip = MyXml.liCurrentLan[53];
            this.btnpageup.ToolTip = MyXml.liCurrentLan[52];
            this.btnshuxiao.ToolTip = MyXml.liCurrentLan[48];
            this.btnwinbutton.ToolTip = MyXml.liCurrentLan[46];
            this.btnwinclose.ToolTip = MyXml.liCurrentLan[44];
            this.btnwinjh.ToolTip = MyXml.liCurrentLan[43];
            this.btnwinmax.ToolTip = MyXml.liCurrentLan[50];
            this.btnwinmin.ToolTip = MyXml.liCurrentLan[51];
            this.btnwinrun.ToolTip = MyXml.liCurrentLan[45];
            this.btnadd.ToolTip = MyXml.liCurrentLan[54];
            this.btnclose.ToolTip = MyXml.liCurrentLan[55];
            this.btnlock.ToolTip = MyXml.liCurrentLan[56];
            this.btnmsg.ToolTip = MyXml.liCurrentLan[57];
        }

        public void MyFontStyle()
        {
            // These are plain assignments, not bindings. A later change to MyXml is not seen until
            // MyFontStyle runs again.
            this.btndefaultpox.FontSize = MyXml.MouseSettingFontsize;
            this.btnfangda.FontSize = MyXml.MouseSettingFontsize;
            this.btnpagedown.FontSize = MyXml.MouseSettingFontsize;
            this.btnpageup.FontSize = MyXml.MouseSettingFontsize;
            this.btnshuxiao.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinbutton.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinclose.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinjh.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinmax.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinmin.FontSize = MyXml.MouseSettingFontsize;
            this.btnwinrun.FontSize = MyXml.MouseSettingFontsize;
            this.btnadd.FontSize = MyXml.MouseSettingFontsize;
            this.btnclose.FontSize = MyXml.MouseSettingFontsize;
            this.btnlock.FontSize = MyXml.MouseSettingFontsize;
            this.btnmsg.FontSize = MyXml.MouseSettingFontsize;

            this.btndefaultpox.FontFamily = MyXml.myFontFamily;
            this.btnfangda.FontFamily = MyXml.myFontFamily;
            this.btnpagedown.FontFamily = MyXml.myFontFamily;
            this.btnpageup.FontFamily = MyXml.myFontFamily;
            this.btnshuxiao.FontFamily = MyXml.myFontFamily;
            this.btnwinbutton.FontFamily = MyXml.myFontFamily;
            this.btnwinclose.FontFamily = MyXml.myFontFamily;
            this.btnwinjh.FontFamily = MyXml.myFontFamily;
            this.btnwinmax.FontFamily = MyXml.myFontFamily;
            this.btnwinmin.FontFamily = MyXml.myFontFamily;
            this.btnwinrun.FontFamily = MyXml.myFontFamily;
            this.btnadd.FontFamily = MyXml.myFontFamily;
            this.btnclose.FontFamily = MyXml.myFontFamily;
            this.btnlock.FontFamily = MyXml.myFontFamily;
            this.btnmsg.FontFamily = MyXml.myFontFamily;
        }


        /// <summary>
        /// 绑定当前的按键值
        /// </summary>
        /// <param name="MyKey"></param>
        public void Bind(int MyKey)
        {
            // KeyID is set before the search so the lookup below compares against the new value.
            // The old highlight is removed by ClearIsEnable, not by looking up the old key.
            G90Pro.子界面.ShowCmd.KeyID = MyKey;
            //判断是否选中
            this.ClearIsEnable();
            // Tag is parsed as hexadecimal and compared to KeyID; for example, Tag "2A" gives 42.
            // If no button matches, nothing stays highlighted. Byte1 to Byte4 in ShowCmd are left
            // untouched here.
            var match = ListIcon.Find(var => Convert.ToInt16(var.Tag.ToString(), 16) == G90Pro.子界面.ShowCmd.KeyID);
            if (match != null) match.IsEnable = false;

        }


        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var bt = sender as SmallIconButton;
            // Finds the previously highlighted button through the current KeyID rather than by
            // scanning for IsEnable false. This relies on KeyID and the highlight staying in step,
            // as Bind leaves them.
            var old = ListIcon.Find(var => Convert.ToInt16(var.Tag.ToString(), 16) == G90Pro.子界面.ShowCmd.KeyID);
            if (old != null)
            {
                old.IsEnable = true;
            }
            if (bt != null)
            {
                bt.IsEnable = false;
                // Convert.ToByte needs the Tag to lie in 00 to FF; for example, "1B" gives 27.
                // Byte1 to Byte4 are reset so values from an earlier choice do not travel with the
                // new code.
                G90Pro.子界面.ShowCmd.KeyID = Convert.ToByte(bt.Tag.ToString(), 16);
                G90Pro.子界面.ShowCmd.Byte1 = 0;
                G90Pro.子界面.ShowCmd.Byte2 = 0;
                G90Pro.子界面.ShowCmd.Byte3 = 0;
                G90Pro.子界面.ShowCmd.Byte4 = 0;
            }
        }

        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to parent elements. The selection itself
            // happens on button-up.
            e.Handled = true;
        }

        /// <summary>
        /// 清除点击
        /// </summary>
        public void ClearIsEnable()
        {
            // Resets only the buttons, not ShowCmd, so KeyID still names the old choice after this
            // runs.
            foreach (var item in this.ListIcon)
            {
                if (!item.IsEnable) item.IsEnable = true;
            }
        }
    }
}
