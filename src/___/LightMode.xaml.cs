/*
 * Drives a lighting-settings panel that loads localized text and fonts, copies the shared
 * Light_Setting values into local fields and controls, and lets the user choose colors. Colors
 * come from a palette bitmap, a base-color list or the RGB sliders, and each of these updates the
 * selected border in diyColorControl1. The mode combo box decides which combo boxes are enabled,
 * and color picking applies only while the mode index is below 3. Bind must run before the panel
 * shows stored settings, because it sets ModeIndex, which ControlInit then applies. Saving packs
 * every border color into ColorBuff, sends the settings through the main window's Cmd, and stores
 * them with SQLManage.
 */
using G90Pro.Cmd;
using G90Pro.Help;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace G90Pro.子界面
{
    /// <summary>
    /// LightMode.xaml 的交互逻辑
    /// </summary>
    public partial class LightMode : UserControl
    {
        public LightMode()
        {
            // Must run first, because it creates RGBValue, the combo boxes and every other named
            // control that the rest of the class touches.
            InitializeComponent();
            // Copies the Canvas resource into a Bitmap of the same size so GetPixel can sample it;
            // the thumb's canvas coordinates are used directly as pixel coordinates.
            Map = new Bitmap(Properties.Resources.Canvas, Properties.Resources.Canvas.Width, Properties.Resources.Canvas.Height);
            // All three sliders share one handler, which rebuilds the whole color from all three
            // slider values, so changing any one channel refreshes the preview.
            RGBValue.TrR.MyColor_Event += new Control.TrColorBar.ColorEvent(TrR_MyColor_Event);
            RGBValue.TrG.MyColor_Event += new Control.TrColorBar.ColorEvent(TrR_MyColor_Event);
            RGBValue.TrB.MyColor_Event += new Control.TrColorBar.ColorEvent(TrR_MyColor_Event);
        }

        //灯效文字加载
        public void LightFontSetting()
        {
            // Text is set before fonts, so the labels already hold their localized strings when
            // their family, size and padding change.
            FontTextSetting();
            MyFontStyle();
        }

        /// <summary>
        /// Each label reads a fixed index of the current language list, so the list must hold at
        /// least 135 entries.
        /// </summary>
        public void FontTextSetting()
        {
            txtControl.Text = MyXml.liCurrentLan[86];
            labEeff.Text = MyXml.liCurrentLan[87];
            labSpeel.Text = MyXml.liCurrentLan[92];
            labloopSpeel.Text = MyXml.liCurrentLan[96];
            labBaseColor.Text = MyXml.liCurrentLan[102];
            labSettingColor.Text = MyXml.liCurrentLan[103];
            labEff1.Text = MyXml.liCurrentLan[89];
            labEff2.Text = MyXml.liCurrentLan[90];
            labEff3.Text = MyXml.liCurrentLan[91];
            labEff4.Text = MyXml.liCurrentLan[88];
            labHigh.Text = MyXml.liCurrentLan[93];
            labMid.Text = MyXml.liCurrentLan[94];
            labLow.Text = MyXml.liCurrentLan[95];
            lablv1.Text = MyXml.liCurrentLan[97];
            lablv2.Text = MyXml.liCurrentLan[98];
            lablv3.Text = MyXml.liCurrentLan[99];
            lablv4.Text = MyXml.liCurrentLan[100];
            lablv5.Text = MyXml.liCurrentLan[101];
            btnReset.Text = MyXml.liCurrentLan[134];
            btnSave.Text = MyXml.liCurrentLan[120];
        }

        //加载字体样式和大小
        public void MyFontStyle()
        {
            txtControl.FontFamily = MyXml.myFontFamily;
            labBaseColor.FontFamily = MyXml.myFontFamily;
            labSettingColor.FontFamily = MyXml.myFontFamily;
            labEeff.FontFamily = MyXml.myFontFamily;
            labSpeel.FontFamily = MyXml.myFontFamily;
            labloopSpeel.FontFamily = MyXml.myFontFamily;
            labEff1.FontFamily = MyXml.myFontFamily;
            labEff2.FontFamily = MyXml.myFontFamily;
            labEff3.FontFamily = MyXml.myFontFamily;
            labEff4.FontFamily = MyXml.myFontFamily;
            labHigh.FontFamily = MyXml.myFontFamily;
            labMid.FontFamily = MyXml.myFontFamily;
            labLow.FontFamily = MyXml.myFontFamily;
            lablv1.FontFamily = MyXml.myFontFamily;
            lablv2.FontFamily = MyXml.myFontFamily;
            lablv3.FontFamily = MyXml.myFontFamily;
            lablv4.FontFamily = MyXml.myFontFamily;
            lablv5.FontFamily = MyXml.myFontFamily;

            // Sizes fall into three tiers: One for the headers and color labels, Two for section,
            // speed and level labels, and Threen for the effect names. Only the three section
            // labels also get padding.
            txtControl.FontSize = MyXml.LightFontsizeOne;
            labBaseColor.FontSize = MyXml.LightFontsizeOne;
            labSettingColor.FontSize = MyXml.LightFontsizeOne;
            labEeff.FontSize = MyXml.LightFontsizeTwo;
            labSpeel.FontSize = MyXml.LightFontsizeTwo;
            labloopSpeel.FontSize = MyXml.LightFontsizeTwo;
            labEeff.Padding = MyXml.LightThicness;
            labSpeel.Padding = MyXml.LightThicness;
            labloopSpeel.Padding = MyXml.LightThicness;
            labHigh.FontSize = MyXml.LightFontsizeTwo;
            labMid.FontSize = MyXml.LightFontsizeTwo;
            labLow.FontSize = MyXml.LightFontsizeTwo;
            lablv1.FontSize = MyXml.LightFontsizeTwo;
            lablv2.FontSize = MyXml.LightFontsizeTwo;
            lablv3.FontSize = MyXml.LightFontsizeTwo;
            lablv4.FontSize = MyXml.LightFontsizeTwo;
            lablv5.FontSize = MyXml.LightFontsizeTwo;
            labEff1.FontSize = MyXml.LightFontsizeThreen;
            labEff2.FontSize = MyXml.LightFontsizeThreen;
            labEff3.FontSize = MyXml.LightFontsizeThreen;
            labEff4.FontSize = MyXml.LightFontsizeThreen;
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        public void Bind()
        {
            // Ties each combo box's SelectedIndex to the named property of Light_Setting through
            // BindingDataManager.
            BindingDataManager.BindMouseLightData(MainWindow.MyDirEntity.Light_Setting, "BreatherFrameIndex", comBreatherFrame, ComboBox.SelectedIndexProperty);
            BindingDataManager.BindMouseLightData(MainWindow.MyDirEntity.Light_Setting, "LightBreatherIndex", comLightBreather, ComboBox.SelectedIndexProperty);
            ModeIndex = MainWindow.MyDirEntity.Light_Setting.ModeIndex;
            // ColorIndex means different things by mode. In mode 1 it is the multi-color index,
            // copied into CustomizeColorIndex and MultiIndex. In other modes it becomes the single
            // RadIndex, which mirrors how btnSave writes it back.
            if (ModeIndex == 1)
            {
                MainWindow.MyDirEntity.Light_Setting.CustomizeColorIndex = MainWindow.MyDirEntity.Light_Setting.ColorIndex;
                diyColorControl1.MultiIndex = MainWindow.MyDirEntity.Light_Setting.CustomizeColorIndex;
            }
            ColorIndex = MainWindow.MyDirEntity.Light_Setting.ColorIndex;
            CustomizeColorIndex = MainWindow.MyDirEntity.Light_Setting.CustomizeColorIndex;
            Tempo = MainWindow.MyDirEntity.Light_Setting.BreatherFrameIndex;
            ColorTempo = MainWindow.MyDirEntity.Light_Setting.ColorCycleFrameIndex;
            Brightness = MainWindow.MyDirEntity.Light_Setting.LightBreatherIndex;
            if (ModeIndex != 1)
                diyColorControl1.RadIndex = ColorIndex;
            // ControlInit runs after the local fields are set because it reads ModeIndex; the
            // border colors are loaded from ColorBuff last.
            ControlInit();
            diyColorControl1.Bind(MainWindow.MyDirEntity.Light_Setting.ColorBuff);
        }

        /// <summary>
        /// 模式列表UI初始化
        /// </summary>
        public void ControlInit()
        {
            // Both combo boxes start enabled, and the mode handler then disables whichever ones
            // the chosen mode does not use.
            comBreatherFrame.IsEnabled = true;
            comLightBreather.IsEnabled = true;
            switch (ModeIndex)
            {
                case 0:
                    // If the combo box already shows this mode, setting SelectedIndex would raise
                    // no SelectionChanged, so the handler is called directly; it ignores its
                    // sender and event arguments, so nulls are acceptable. A ModeIndex outside 0
                    // to 4 leaves the combo box as it is.
                    if (comMode.SelectedIndex != 0)
                        comMode.SelectedIndex = 0;
                    else
                        comMode_SelectionChanged(null, null);
                    break;
                case 1:
                    if (comMode.SelectedIndex != 1)
                        comMode.SelectedIndex = 1;
                    else
                        comMode_SelectionChanged(null, null);
                    break;
                case 2:
                    if (comMode.SelectedIndex != 2)
                        comMode.SelectedIndex = 2;
                    else
                        comMode_SelectionChanged(null, null);
                    break;
                case 3:
                    if (comMode.SelectedIndex != 3)
                        comMode.SelectedIndex = 3;
                    else
                        comMode_SelectionChanged(null, null);
                    break;
                case 4:
                    if (comMode.SelectedIndex != 4)
                        comMode.SelectedIndex = 4;
                    else
                        comMode_SelectionChanged(null, null);
                    break;
                default:
                    break;
            }
            // Reads BreatherFrame and LightBreather, the fields that btnSave writes, and applies
            // them after the mode has been set.
            comBreatherFrame.SelectedIndex = MainWindow.MyDirEntity.Light_Setting.BreatherFrame;
            comLightBreather.SelectedIndex = MainWindow.MyDirEntity.Light_Setting.LightBreather;
        }

        /// <summary>
        /// 游标控件拖动事件
        /// </summary>
        private void DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The new position is the thumb's current canvas offset plus the drag delta.
            double xPoint = Canvas.GetLeft(thumb1) + e.HorizontalChange;
            double yPoint = Canvas.GetTop(thumb1) + e.VerticalChange;
            // Clamps the thumb so its left and top stay at least 1 and its far edge stays inside
            // canvas1. For example, with a canvas width of 200, a thumb width of 20 and x = 190,
            // 190 + 20 >= 200, so x becomes 180.
            if (xPoint < 1)
            {
                xPoint = 1;
            }
            if (yPoint < 1)
            {
                yPoint = 1;
            }
            if (xPoint + thumb1.Width >= canvas1.Width)
            {
                xPoint = canvas1.Width - thumb1.Width;
            }
            if (yPoint + thumb1.Height >= canvas1.Height)
            {
                yPoint = canvas1.Height - thumb1.Height;
            }
            // Only modes below 3 pick a color; the pixel is sampled at the thumb's top-left
            // corner, not at its center.
            if (comMode.SelectedIndex < 3)
            {
                System.Drawing.Color c = Map.GetPixel((int)xPoint, (int)yPoint);
                diyColorControl1.SelectedBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
                RGBValue.TrR.slider1.Value = c.R;
                RGBValue.TrG.slider1.Value = c.G;
                RGBValue.TrB.slider1.Value = c.B;
            }
            Canvas.SetLeft(thumb1, xPoint);
            Canvas.SetTop(thumb1, yPoint);
        }

        /// <summary>
        /// 颜色调色板的鼠标左键按下事件
        /// </summary>
        private void canvas1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the click handled so it does not bubble on to parent elements.
            e.Handled = true;
            System.Windows.Point point = System.Windows.Input.Mouse.GetPosition(e.Source as FrameworkElement);
            // Clicks within 10 px of the top or left edge are ignored. Otherwise the thumb and the
            // sampled pixel sit 10 px up and left of the pointer; for example, a click at (50, 40)
            // places the thumb at (40, 30) and samples pixel (40, 30).
            if (point.X > 10 && point.Y > 10)
            {
                Canvas.SetLeft(thumb1, point.X - 10);
                Canvas.SetTop(thumb1, point.Y - 10);
                if (comMode.SelectedIndex < 3)
                {
                    System.Drawing.Color c = Map.GetPixel((int)point.X - 10, (int)point.Y - 10);
                    diyColorControl1.SelectedBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
                    RGBValue.TrR.slider1.Value = c.R;
                    RGBValue.TrG.slider1.Value = c.G;
                    RGBValue.TrB.slider1.Value = c.B;
                }
            }
        }

        /// <summary>
        /// 魔法RGB值方框值改变事件
        /// </summary>
        public void TrR_MyColor_Event()
        {
            // Alpha is forced to 255, and each slider value is cast to a byte for its channel.
            if (comMode.SelectedIndex < 3)
            {
                System.Drawing.Color color = System.Drawing.Color.FromArgb(255, (byte)RGBValue.TrR.slider1.Value, (byte)RGBValue.TrG.slider1.Value, (byte)RGBValue.TrB.slider1.Value);
                diyColorControl1.SelectedBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
            }
        }

        /// <summary>
        /// 灯效模式保存
        /// </summary>
        private void btnSave_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The mode is read from the selected TextBlock's Tag rather than from SelectedIndex,
            // so the stored mode follows the Tag values.
            MainWindow.MyDirEntity.Light_Setting.ModeIndex = Convert.ToInt16((comMode.SelectedItem as System.Windows.Controls.TextBlock).Tag);
            MainWindow.MyDirEntity.Light_Setting.BreatherFrame = comBreatherFrame.SelectedIndex;
            MainWindow.MyDirEntity.Light_Setting.LightBreather = comLightBreather.SelectedIndex;
            // Mode 1 stores the multi-color index; every other mode stores the Tag of the selected
            // border as a single color index.
            if (comMode.SelectedIndex == 1)
            {
                MainWindow.MyDirEntity.Light_Setting.ColorIndex = diyColorControl1.MultiIndex;
            }
            else
            {
                MainWindow.MyDirEntity.Light_Setting.ColorIndex = Convert.ToInt16(diyColorControl1.SelectedBorder.Tag);
            }
            // Border i fills ColorBuff[3i] to ColorBuff[3i+2] with R, G and B; for example, the
            // third border (i = 2) fills entries 6, 7 and 8. ColorBuff must hold at least three
            // bytes per border, and every border's Background must be a SolidColorBrush.
            int Location = 0;
            for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
            {
                SolidColorBrush b = (SolidColorBrush)diyColorControl1.MyListBorder[i].Background;
                MainWindow.MyDirEntity.Light_Setting.ColorBuff[Location] = b.Color.R;
                MainWindow.MyDirEntity.Light_Setting.ColorBuff[Location + 1] = b.Color.G;
                MainWindow.MyDirEntity.Light_Setting.ColorBuff[Location + 2] = b.Color.B;
                Location += 3;
            }
            // Applies the settings through the main window's Cmd and the HID handle before saving
            // them under the current profile, so the same filled entity goes to both.
            MainWindow m = (MainWindow)Application.Current.MainWindow;
            m.Cmd.ApplyAdvanced(MainWindow.MyDirEntity, MainWindow.MyHID);
            SQLManage.SaveData(MainWindow.MyDirEntity, SQLManage.SaveType.Light, MainWindow.CurrentProfile);
        }

        /// <summary>
        /// Marks the press handled so it routes no further; the save itself runs on release.
        /// </summary>
        private void btnSave_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 模式切换事件
        /// </summary>
        private void comMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // IsDraw is a one-shot flag: the first mode change after it is set restores the saved
            // brushes from CopySCBList and then clears the flag.
            if (IsDraw)
            {
                IsDraw = false;
                CopyListSettingValue();
            }
            // Mode 0 disables the breather-frame box, mode 4 disables both boxes, and only mode 1
            // turns on multi-color selection. The Tag is used here, as in btnSave.
            switch (Convert.ToInt16((comMode.SelectedItem as System.Windows.Controls.TextBlock).Tag))
            {
                case 0:
                    diyColorControl1.IsMulti = false;
                    comBreatherFrame.IsEnabled = false;
                    comLightBreather.IsEnabled = true;
                    break;
                case 1:
                    diyColorControl1.IsMulti = true;
                    comBreatherFrame.IsEnabled = true;
                    comLightBreather.IsEnabled = true;
                    break;
                case 2:
                    diyColorControl1.IsMulti = false;
                    comBreatherFrame.IsEnabled = true;
                    comLightBreather.IsEnabled = true;
                    break;
                case 3:
                    diyColorControl1.IsMulti = false;
                    comBreatherFrame.IsEnabled = true;
                    comLightBreather.IsEnabled = true;
                    break;
                case 4:
                    diyColorControl1.IsMulti = false;
                    comBreatherFrame.IsEnabled = false;
                    comLightBreather.IsEnabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 基础色彩列表值改变事件
        /// </summary>
        private void baseColorControl1_ColorChanged(object sender, EventArgs e)
        {
            // Acts only while the selected border is checked and the mode Tag is below 3; the
            // clicked RadioButton's brush becomes the border's background, and the sliders follow
            // its channels.
            if (diyColorControl1.SelectedBorder.IsChecked == true)
            {
                if (Convert.ToInt16((comMode.SelectedItem as System.Windows.Controls.TextBlock).Tag) < 3)
                {
                    RadioButton r = sender as RadioButton;
                    diyColorControl1.SelectedBorder.Background = r.Background;
                    System.Windows.Media.Color c = (r.Background as SolidColorBrush).Color;
                    RGBValue.TrR.slider1.Value = c.R;
                    RGBValue.TrG.slider1.Value = c.G;
                    RGBValue.TrB.slider1.Value = c.B;
                }
            }
        }

        /// <summary>
        /// 恢复默认点击事件
        /// </summary>
        private void btnReset_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnReset_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Resets only the controls (mode 1, single index 0, multi index 63, breather-frame 0,
            // brightness 4); nothing is stored until Save is pressed.
            comMode.SelectedIndex = 1;
            diyColorControl1.RadIndex = 0;
            comBreatherFrame.SelectedIndex = 0;
            comLightBreather.SelectedIndex = 4;
            diyColorControl1.MultiIndex = 63;
            diyColorControl1.IsMulti = true;
            SettingBoxValue();
        }

        /// <summary>
        /// 灯效色彩恢复按钮
        /// </summary>
        public void SettingBoxValue()
        {
            // Seven RGB triples; the loop reads three bytes per border, so MyListBorder can have
            // at most seven entries. CopySCBList is refilled with the new brushes.
            byte[] temp = { 250, 0, 0,
                            0, 0, 250,
                            0, 250, 0,
                            0, 250, 250,
                            250, 250, 0,
                            250, 0, 250,
                            250, 100, 0 };
            int Location = 0;
            CopySCBList.Clear();
            for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
            {
                diyColorControl1.MyListBorder[i].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, temp[Location], temp[Location + 1], temp[Location + 2]));
                CopySCBList.Add((SolidColorBrush)diyColorControl1.MyListBorder[i].Background);
                Location += 3;
            }
        }

        /// <summary>
        /// 魔体RGB控件初始化
        /// </summary>
        public void MainDefualt()
        {
            // Unlike SettingBoxValue, this also replaces ColorBuff with this same array, so the
            // stored buffer and the borders start from identical values.
            byte[] temp = { 255, 0, 0,
                            255, 128, 0,
                            255, 255, 0,
                            0, 255, 0,
                            0, 255, 255,
                            128, 0, 255,
                            255, 255, 255
                            };
            int Location = 0;
            CopySCBList.Clear();
            MainWindow.MyDirEntity.Light_Setting.ColorBuff = temp;
            for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
            {
                diyColorControl1.MyListBorder[i].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, temp[Location], temp[Location + 1], temp[Location + 2]));
                CopySCBList.Add((SolidColorBrush)diyColorControl1.MyListBorder[i].Background);
                Location += 3;
            }
        }

        /// <summary>
        /// 七彩色彩恢复按钮
        /// </summary>
        public void QICaiColor()
        {
            byte[] temp = { 255, 0, 0,
                            255, 128, 0,
                            255, 255, 0,
                            0, 255, 0,
                            0, 255, 255,
                            128, 0, 255,
                            255, 255, 255
                            };
            int Location = 0;
            CopySCBList.Clear();
            // Checks b1 first. Each border's existing brush goes into CopySCBList before it is
            // replaced, so the list keeps the previous colors for CopyListSettingValue to restore.
            diyColorControl1.b1.IsChecked = true;
            for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
            {
                CopySCBList.Add((SolidColorBrush)diyColorControl1.MyListBorder[i].Background);
                diyColorControl1.MyListBorder[i].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, temp[Location], temp[Location + 1], temp[Location + 2]));
                Location += 3;
            }
        }

        //将前部灯效界面的数值附值给灯效界面
        public void CopyListSettingValue()
        {
            // An empty list leaves the borders as they are; otherwise CopySCBList needs at least
            // as many entries as there are borders, or indexing it throws
            // ArgumentOutOfRangeException.
            if (CopySCBList.Count > 0)
            {
                for (int i = 0; i < diyColorControl1.MyListBorder.Count; i++)
                {
                    diyColorControl1.MyListBorder[i].Background = CopySCBList[i];
                }
            }
        }

        /// <summary>
        /// 自定义色彩控件选中值改变事件
        /// </summary>
        private void diyColorControl1_ColorChanged(object sender, EventArgs e)
        {
            // The sender must be a CheckBox with a SolidColorBrush background; its channels are
            // copied into the sliders so they match the newly selected border.
            CheckBox c = sender as CheckBox;
            System.Windows.Media.Color t = (c.Background as SolidColorBrush).Color;
            RGBValue.TrR.slider1.Value = t.R;
            RGBValue.TrG.slider1.Value = t.G;
            RGBValue.TrB.slider1.Value = t.B;
        }

        /// <summary>
        /// 调色板图片
        /// </summary>
        public Bitmap Map;
        /// <summary>
        /// 复制灯光按钮存值用的列表
        /// </summary>
        public List<SolidColorBrush> CopySCBList = new List<SolidColorBrush>();
        /// <summary>
        /// 是否复制灯光
        /// </summary>
        public bool IsDraw = false;
        /// <summary>
        /// 灯效样式
        /// </summary>
        public int ModeIndex = 0;
        /// <summary>
        /// 基础色彩
        /// </summary>
        public int ColorIndex = 0;
        /// <summary>
        /// 自定义色彩
        /// </summary>
        public int CustomizeColorIndex = 0;
        /// <summary>
        /// 呼吸灯光频次
        /// </summary>
        public int Tempo = 0;
        /// <summary>
        /// 循环频次
        /// </summary>
        public int ColorTempo = 0;
        /// <summary>
        /// 灯光亮度
        /// </summary>
        public int Brightness = 0;

        /// <summary>
        /// Does no work; settings and text are loaded through Bind and LightFontSetting instead.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
