/*
 * Holds four DPIButton levels and one slider, and keeps a DPIValueN string for each level. Each
 * level's value is stored as a slider position from 1 to 10, not as raw DPI. ConvDPI maps a DPI
 * string to its position. A level is selected by clicking it or by calling LvSwitch. Either way,
 * all checks are cleared, currentLv is set from the button's Tag, and the slider moves to that
 * level's value. Every slider change is then written into the DPIValueN for currentLv, and a value
 * typed into a button arrives through dPIButton1_DPIValue_Event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Runtime.CompilerServices;
namespace G90Pro.Control
{
    /// <summary>
    /// DPIControl.xaml 的交互逻辑
    /// </summary>
    public partial class DPIControl : UserControl,INotifyPropertyChanged
    {
        public string DPIValue7
        {
            get { return dPIValue7; }
            set
            {
                dPIValue7 = value;
                OnPropertyChanged("DPIValue7");
            }
        }
        public string DPIValue6
        {
            get { return dPIValue6; }
            set
            {
                dPIValue6 = value;
                OnPropertyChanged("DPIValue6");
            }
        }
        public string DPIValue5
        {
            get { return dPIValue5; }
            set
            {
                dPIValue5 = value;
                OnPropertyChanged("DPIValue5");
            }
        }
        public string DPIValue4
        {
            get { return dPIValue4; }
            set
            {
                dPIValue4 = value;
                OnPropertyChanged("DPIValue4");
            }
        }
        public string DPIValue3
        {
            get { return dPIValue3; }
            set
            {
                dPIValue3 = value;
                OnPropertyChanged("DPIValue3");
            }
        }

        public string DPIValue2
        {
            get { return dPIValue2; }
            set
            {
                dPIValue2 = value;
                OnPropertyChanged("DPIValue2");
            }
        }
        public string DPIValue1
        {
            get { return dPIValue1; }
            set
            {
                dPIValue1 = value;
                OnPropertyChanged("DPIValue1");
            }
        }
        /// <summary>
        /// Writing these fields directly skips PropertyChanged. Only the DPIValueN properties
        /// notify bindings.
        /// </summary>
        public string dPIValue1;
        public string dPIValue2;
        public string dPIValue3;
        public string dPIValue4;
        public string dPIValue5;
        public string dPIValue6;
        public string dPIValue7;
        /// <summary>
        /// Tag index of the selected level, 0 to 3 for the four buttons. It chooses which DPIValueN
        /// a slider change is written to.
        /// </summary>
        public int currentLv;
        public DPIControl()
        {
            InitializeComponent();
            // All four buttons share one handler, and the Index argument tells the levels apart.
            dPIButton1.DPIValue_Event += dPIButton1_DPIValue_Event;
            dPIButton2.DPIValue_Event += dPIButton1_DPIValue_Event;
            dPIButton3.DPIValue_Event += dPIButton1_DPIValue_Event;
            dPIButton4.DPIValue_Event += dPIButton1_DPIValue_Event;
        }

        public void dPIButton1_DPIValue_Event(string DPI,string Index)
        {
            // The slider shows the level in currentLv, so it follows only a value typed into that
            // level; the switch writes to the level that sent the value.
            if (Convert.ToInt16(Index) == currentLv)
                slider1.Value = ConvDPI(DPI);
            // An Index above 3 reaches default and is stored nowhere.
            switch (Convert.ToInt16(Index))
            {
                // The position is stored, not the DPI. For example, "1500" is stored as "6".
                case 0: DPIValue1 = ConvDPI(DPI).ToString(); break;
                case 1: DPIValue2 = ConvDPI(DPI).ToString(); break;
                case 2: DPIValue3 = ConvDPI(DPI).ToString(); break;
                case 3: DPIValue4 = ConvDPI(DPI).ToString(); break;
                default: break;
            }
        }
        /// <summary>
        /// DPI转换成数字，由于当时xaml中绑定数据是以数字为数据进行绑定的，因此位置较混乱
        /// </summary>
        /// <param name="DPI"></param>
        /// <returns></returns>
        public int ConvDPI(string DPI)
        {
            // Starting at 1 means "250" and any string not listed map to position 1. Positions 1
            // to 10 follow DPIArray order.
            int ret = 1;
            switch (DPI)
            {
                case "500": ret = 2;break;
                case "750": ret = 3; break;
                case "1000": ret =4; break;
                case "1250": ret = 5; break;
                case "1500": ret = 6; break;
                case "1750": ret = 7; break;
                case "2000": ret = 8; break;
                case "3000": ret = 9; break;
                case "4000": ret = 10; break;
                default: break;
            }
            return ret;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 一键清楚所有等级的按钮选中状态
        /// </summary>
        public void clearCheck()
        {
            // Unchecks every level, so after a selection only the chosen button stays checked.
            dPIButton1.SetIck(false);
            dPIButton2.SetIck(false);
            dPIButton3.SetIck(false);
            dPIButton4.SetIck(false);
        }
        private void dPIButton1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void dPIButton1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            clearCheck();
            DPIButton but = sender as DPIButton;
            // currentLv is set before the slider moves, so the ValueChanged this causes writes
            // into the newly selected level, not the previous one.
            currentLv = Convert.ToInt16(but.Tag);
            // LvValue goes through ConvDPI, so a string not in its list puts the slider at 1.
            slider1.Value = ConvDPI(but.LvValue);
            but.SetIck(true);
        }
        /// <summary>
        /// i picks the button, but currentLv comes from that button's Tag, so the two agree only if
        /// the Tags are 0 to 3 in order.
        /// </summary>
        public void LvSwitch(int i)
        {
            clearCheck();
            switch (i)
            {
                case 0:
                    currentLv = Convert.ToInt16(dPIButton1.Tag);
                    slider1.Value = ConvDPI(dPIButton1.LvValue);
                    dPIButton1.SetIck(true);
                    break;
                case 1:
                    currentLv = Convert.ToInt16(dPIButton2.Tag);
                    slider1.Value = ConvDPI(dPIButton2.LvValue);
                    dPIButton2.SetIck(true);
                    break;
                case 2:
                    currentLv = Convert.ToInt16(dPIButton3.Tag);
                    slider1.Value = ConvDPI(dPIButton3.LvValue);
                    dPIButton3.SetIck(true);
                    break;
                case 3:
                    currentLv = Convert.ToInt16(dPIButton4.Tag);
                    slider1.Value = ConvDPI(dPIButton4.LvValue);
                    dPIButton4.SetIck(true);
                    break;
                default: break;
            }
        }
        /// <summary>
        /// A stored 0 is position 10, as DPISetting reads it; the slider coerces other values
        /// outside 1 to 10. A changed value is stored into the current level through
        /// slider1_ValueChanged.
        /// </summary>
        public void SetSlider(int value)
        {
            slider1.Value = value == 0 ? 10 : value;
        }
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            switch (currentLv)
            {
                // The slider value is stored as text. For example, position 6 becomes "6".
                case 0: DPIValue1 = slider1.Value.ToString(); break;
                case 1: DPIValue2 = slider1.Value.ToString(); break;
                case 2: DPIValue3 = slider1.Value.ToString(); break;
                case 3: DPIValue4 = slider1.Value.ToString(); break;
                default: break;
            }
        }
    }
}
