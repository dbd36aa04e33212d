/*
 * Lets the user pick one saved macro and a repeat mode for it. Construction applies the language
 * strings, then builds one icon button for each stored macro not flagged IsNewMacro, tagging it
 * with its MacroID. Bind shows an existing assignment: it checks the matching mode radio and
 * disables that macro's button. A click re-enables buttons, disables the clicked one and records
 * the choice in this control's own KeyID (mode code) and Byte1 (macro ID). The disabled button is
 * what marks the current selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using G90Pro.Control;
using G90Pro.Cmd;
using G90Pro.子界面;
using G90Pro.MainTab;

namespace G90Pro.CmdTab
{
    /// <summary>
    /// MacroSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MacroSetting : UserControl
    {
        /// <summary>
        /// Holds the generated macro buttons in display order. Bind and the click handler search it
        /// by Tag to find the selected one.
        /// </summary>
        public List<SmallIconButton> ListIcon = new List<SmallIconButton>(); //宏列表集合
        /// <summary>
        /// Mode code picked through the radio buttons: 0xF0, 0xF2 or 0xF1 after a macro click, or
        /// the checked radio's hex Tag.
        /// </summary>
        public int KeyID;
        /// <summary>
        /// ID of the selected macro, compared with the button Tags.
        /// </summary>
        public int Byte1;
        public int Byte2;
        public int Byte3;
        public int Byte4;
        public MacroSetting()
        {
            InitializeComponent();
            MacroSettingFont();
            LoadMacroName();
        }

        //文本绑定
        public void MacroSettingFont()
        {
            m1.Text = MyXml.liCurrentLan[142];
            m2.Text = MyXml.liCurrentLan[141];
            m3.Text = MyXml.liCurrentLan[143];
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        //动态加载宏
        public void LoadMacroName()
        {
            // Only the list is emptied. ShowPanel.Children is not cleared here, so calling this
            // again appends another set of buttons to the panel.
            ListIcon.Clear();
            if (MacroMain.MarcoNames.Count > 0)
            {
                foreach (Macro m in MacroMain.MarcoNames)
                {
                    // Macros flagged IsNewMacro get no button. The placeholder is collapsed only
                    // when the list is empty. If every entry is flagged new, show stays visible
                    // with no buttons.
                    if (!m.IsNewMacro)
                    {
                        SmallIconButton bt = new SmallIconButton();
                        bt.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/macro_default@2x.png", UriKind.Absolute));
                        bt.ImageHover = new BitmapImage(new Uri(@"pack://application:,,,/Resources/macro_default_h@2x.png", UriKind.Absolute));
                        bt.ImageDown = new BitmapImage(new Uri(@"pack://application:,,,/Resources/macro_default_d@2x.png", UriKind.Absolute));
                        bt.ImageDisable = new BitmapImage(new Uri(@"pack://application:,,,/Resources/macro_default_d@2x.png", UriKind.Absolute));
                        bt.Text = m.MacroName;
                        // The Tag keeps the MacroID in a form that Bind and the click handler
                        // parse back as a decimal number.
                        bt.Tag = m.MacroID;
                        bt.ToolTip = m.MacroName;
                        bt.FontSize = MyXml.MouseSettingFontsize;
                        bt.FontFamily = MyXml.myFontFamily;
                        // The down event is swallowed and the selection is made on mouse up.
                        bt.MouseLeftButtonDown += new MouseButtonEventHandler(bt_Left_MouseLeftButtonDown);
                        bt.MouseLeftButtonUp += new MouseButtonEventHandler(Macro_MouseLeftButtonUp);
                        ListIcon.Add(bt);
                        ShowPanel.Children.Add(bt);
                    }
                }
            }
            else
            {
                show.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Key selects the repeat-mode radio and MyKey is the macro ID shown as the disabled
        /// button, matched against the decimal MacroID in each Tag.
        /// </summary>
        public void Bind(int Key, int MyKey)
        {
            Byte1 = MyKey;
            // Every button is re-enabled before one is disabled, so only the bound macro ends up
            // disabled.
            ClearIsEnable();
            GetMode(Key);
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  return Convert.ToInt16(var.Tag.ToString()) == Byte1;

              }
              );
            // If no button carries that ID, for example because the macro is flagged new, all
            // buttons stay enabled.
            if (icon != null)
                icon.IsEnable = false;
        }

        private void Macro_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SmallIconButton btn = sender as SmallIconButton;
            // ClearIsEnable has already re-enabled every button, so the lookup by ShowCmd.Byte1
            // below only sets an already enabled button again.
            ClearIsEnable();
            SmallIconButton icon = ListIcon.Find(
              delegate(SmallIconButton var)
              {
                  return Convert.ToInt16(var.Tag.ToString()) == G90Pro.子界面.ShowCmd.Byte1;

              }
              );
            if (icon != null)
            {
                icon.IsEnable = true;
            }
            if (btn != null)
            {
                btn.IsEnable = false;
                // Each checked radio maps to a fixed code: radMacro1 gives 0xF0, radMacro2 gives
                // 0xF2 and radMacro3 gives 0xF1. With none checked, KeyID keeps its last value.
                if (radMacro1.IsChecked == true)
                    KeyID = 0xf0;
                if (radMacro2.IsChecked == true)
                    KeyID = 0xf2;
                if (radMacro3.IsChecked == true)
                    KeyID = 0xf1;
                // MacroID tags are decimal. Convert.ToByte throws OverflowException for an ID
                // above 255.
                Byte1 = Convert.ToByte(btn.Tag.ToString());
            }
        }

        private void bt_Left_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the down event handled stops it from bubbling to parent elements.
            e.Handled = true;
        }
        public void GetMode(int Key)
        {
            // radMacro2 is the default. A Key that matches no radio Tag leaves it checked, and a
            // later match overrides it.
            radMacro2.IsChecked = true;
            if (Convert.ToInt16(radMacro1.Tag.ToString(), 16) == Key)
                radMacro1.IsChecked = true;
            if (Convert.ToInt16(radMacro2.Tag.ToString(), 16) == Key)
                radMacro2.IsChecked = true;
            if (Convert.ToInt16(radMacro3.Tag.ToString(), 16) == Key)
                radMacro3.IsChecked = true;
        }

        public void ClearIsEnable()
        {
            // Only disabled buttons are touched; each is set back to enabled.
            foreach (SmallIconButton i in ListIcon)
            {
                if (!i.IsEnable)
                    i.IsEnable = true;
            }
        }

        #region 鼠标键
        private void radMacro1_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton i = sender as RadioButton;
            // KeyID follows the hex Tag of whichever radio raised Checked, so a Tag of "f1" would
            // give 241.
            KeyID = Convert.ToInt16(i.Tag.ToString(), 16);
        }
        #endregion
    }
}
