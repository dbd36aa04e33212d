/*
 * Offers a fixed grid of twelve media and application keys and writes the chosen key's code into
 * the shared ShowCmd state. Bind sets ShowCmd.KeyID to an existing assignment and disables the
 * matching button to mark it. Clicking a button re-enables the previously marked one and disables
 * the clicked one. It then stores the clicked button's hex Tag as ShowCmd.KeyID and zeroes
 * ShowCmd.Byte1 to Byte4. The constructor sets no labels or fonts; a caller applies them through
 * MediaSettingFontSetting.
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
    /// MediaSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MediaSetting : UserControl
    {
        /// <summary>
        /// Fixed list of the twelve media buttons from the XAML. Each Tag is a hex key code from
        /// 0x90 to 0x96 or 0xA0 to 0xA4.
        /// </summary>
        public List<SmallIconButton> ListIcon = new List<SmallIconButton>();
        public MediaSetting()
        {
            InitializeComponent();
            // The list holds the same XAML buttons that FontTextSetting and MyFontStyle address by
            // name. Bind and the click handler find the selected one here by Tag.
            ListIcon.Add(btncalcu);
            ListIcon.Add(btnie);
            ListIcon.Add(btnmail);
            ListIcon.Add(btnmedia);
            ListIcon.Add(btnmute);
            ListIcon.Add(btnmycomputer);
            ListIcon.Add(btnnext);
            ListIcon.Add(btnplay);
            ListIcon.Add(btnpro);
            ListIcon.Add(btnstop);
            ListIcon.Add(btnvola);
            ListIcon.Add(btnvolj);
        }


        public void MediaSettingFontSetting()
        {
            // Both steps read static MyXml values at call time, so calling this again after those
            // values change refreshes every media button.
            FontTextSetting();
            MyFontStyle();
        }
        public void FontTextSetting()
        {
            // Indices 59 to 70 of the current language list label the twelve buttons, and each
            // tooltip below repeats the same string.
            btncalcu.Text = MyXml.liCurrentLan[69]; //计算器
            btnie.Text = MyXml.liCurrentLan[68]; //浏览器
            btnmail.Text = MyXml.liCurrentLan[66];//邮件应用程序
            btnmedia.Text = MyXml.liCurrentLan[70]; //我的媒体
            btnmute.Text = MyXml.liCurrentLan[65]; // 音量静音
            btnmycomputer.Text = MyXml.liCurrentLan[67];//我的电脑
            btnnext.Text = MyXml.liCurrentLan[62]; //下一曲
            btnplay.Text = MyXml.liCurrentLan[59];  //播放 
            btnpro.Text = MyXml.liCurrentLan[61];  //上一曲
            btnstop.Text = MyXml.liCurrentLan[60]; //停止
            btnvola.Text = MyXml.liCurrentLan[63]; //增加
            btnvolj.Text = MyXml.liCurrentLan[64]; //减少

            btncalcu.ToolTip = MyXml.liCurrentLan[69]; //计算器
            btnie.ToolTip = MyXml.liCurrentLan[68]; //浏览器
            btnmail.ToolTip = MyXml.liCurrentLan[66];//邮件应用程序
            btnmedia.ToolTip = MyXml.liCurrentLan[70]; //我的媒体
            btnmute.ToolTip = MyXml.liCurrentLan[65]; // 音量静音
            btnmycomputer.ToolTip = MyXml.liCurrentLan[67];//我的电脑
            btnnext.ToolTip = MyXml.liCurrentLan[62]; //下一曲
            btnplay.ToolTip = MyXml.liCurrentLan[59];  //播放 
            btnpro.ToolTip = MyXml.liCurrentLan[61];  //上一曲
            btnstop.ToolTip = MyXml.liCurrentLan[60]; //停止
            btnvola.ToolTip = MyXml.liCurrentLan[63]; //增加
            btnvolj.ToolTip = MyXml.liCurrentLan[64]; //减少

        }
        public void MyFontStyle()
        {
            // All twelve buttons take the same size and family from MyXml as the macro and mouse
            // panels do.
            btncalcu.FontSize = MyXml.MouseSettingFontsize;
            btnie.FontSize = MyXml.MouseSettingFontsize;
            btnmail.FontSize = MyXml.MouseSettingFontsize;
            btnmedia.FontSize = MyXml.MouseSettingFontsize;
            btnmute.FontSize = MyXml.MouseSettingFontsize;
            btnmycomputer.FontSize = MyXml.MouseSettingFontsize;
            btnnext.FontSize = MyXml.MouseSettingFontsize;
            btnplay.FontSize = MyXml.MouseSettingFontsize;
            btnpro.FontSize = MyXml.MouseSettingFontsize;
            btnstop.FontSize = MyXml.MouseSettingFontsize;
            btnvola.FontSize = MyXml.MouseSettingFontsize;
            btnvolj.FontSize = MyXml.MouseSettingFontsize;

            btncalcu.FontFamily = MyXml.myFontFamily;
            btnie.FontFamily = MyXml.myFontFamily;
            btnmail.FontFamily = MyXml.myFontFamily;
            btnmedia.FontFamily = MyXml.myFontFamily;
            btnmute.FontFamily = MyXml.myFontFamily;
            btnmycomputer.FontFamily = MyXml.myFontFamily;
            btnnext.FontFamily = MyXml.myFontFamily;
            btnplay.FontFamily = MyXml.myFontFamily;
            btnpro.FontFamily = MyXml.myFontFamily;
            btnstop.FontFamily = MyXml.myFontFamily;
            btnvola.FontFamily = MyXml.myFontFamily;
            btnvolj.FontFamily = MyXml.myFontFamily;
        }
        /// <summary>
        /// Writes the shared ShowCmd.KeyID, then disables the button whose Tag equals it. A code
        /// outside those ranges leaves every media button enabled.
        /// </summary>
        public void Bind(int MyKey)
        {
            ShowCmd.KeyID = MyKey;
            // Re-enabling every button first means at most one button is disabled after binding.
            ClearIsEnable();
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  // Tags parse as hex, so a Tag of "90" matches KeyID 144.
                  return Convert.ToInt16(var.Tag.ToString(), 16) == ShowCmd.KeyID;

              }
              );
            if (icon != null)
                icon.IsEnable = false;
        }
        private void bt_Left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SmallIconButton btn = sender as SmallIconButton;
            // The previously marked button is found by the old ShowCmd.KeyID. This lookup has to
            // run before KeyID is overwritten below, or the old button would stay disabled.
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  return Convert.ToInt16(var.Tag.ToString(), 16) == ShowCmd.KeyID;

              }
              );
            // Only that one button is re-enabled, not the whole list as in Bind. If KeyID holds a
            // code with no media button, nothing matches and no button changes.
            if (icon != null)
            {
                icon.IsEnable = true;
            }
            if (btn != null)
            {
                btn.IsEnable = false;
                // The Tag is hex, so "a4" gives 0xA4 = 164.
                ShowCmd.KeyID = Convert.ToByte(btn.Tag.ToString(), 16);
                // Byte1 to Byte4 are zeroed on every media selection, so parameter values left
                // from an earlier selection are not kept with the new KeyID.
                ShowCmd.Byte1 = 0;
                ShowCmd.Byte2 = 0;
                ShowCmd.Byte3 = 0;
                ShowCmd.Byte4 = 0;
            }
        }

        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the down event keeps it from bubbling; the choice is made on mouse up.
            e.Handled = true;
        }

        public void ClearIsEnable()
        {
            // Enables any disabled button and leaves enabled ones untouched.
            foreach (SmallIconButton i in ListIcon)
            {
                if (!i.IsEnable)
                    i.IsEnable = true;
            }
        }
    }
}
