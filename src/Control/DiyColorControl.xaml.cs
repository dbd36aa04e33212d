/*
 * Shows seven color boxes that can be used in single-select or multi-select mode. Bind fills them
 * from a flat RGB byte array. In single-select mode, RadIndex holds the index of the chosen box.
 * In multi-select mode, MultiIndex is a bit mask in which bit i stands for box i. The checked and
 * unchecked handlers keep these values in step with the boxes, and each new check raises
 * ColorChanged with the box that was checked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.ComponentModel;
using G90Pro.Help;
using System.Collections.Generic;
using System;

namespace G90Pro.Control
{
    public partial class DiyColorControl : UserControl
    {
        private bool isMulti;
        /// <summary>
        /// Setting this property redraws every check mark from the stored index for the new mode.
        /// The field is assigned first, so any code that reads IsMulti while the boxes change
        /// already sees the new mode.
        /// </summary>
        public bool IsMulti
        {
            get
            {
                return isMulti;
            }
            set
            {
                // Exceptions are swallowed, for example when RadIndex is outside 0..6, so a failed
                // refresh leaves the boxes as they were partly set.
                try
                {
                    isMulti = value;
                    if (value)
                    {
                        // 如果是当前值为多选就 检查MultiIndex 进行选择
                        if(MultiIndex == 0) MultiIndex = 1; 
                        for (int i = 0; i < MyListBorder.Count; i++)
                        {
                            int bit = (1 << i);
                            if ((bit & MultiIndex) != 0)
                            {
                                MyListBorder[i].IsChecked = true;
                            }
                            else
                            {
                                MyListBorder[i].IsChecked = false;
                            }
                        }
                    }
                    else
                    {
                        // 如果当前值为单选就检查 GetIndex 进行选择
                        SelectedBorder = MyListBorder[RadIndex];
                        foreach (CheckBox cb in MyListBorder)
                        {
                            if (cb == SelectedBorder)
                            {
                                cb.IsChecked = true;
                            }
                            else
                                cb.IsChecked = false;
                        }
                    }
                }
                catch(Exception)
                {
                }
               
            }
        }
        // 默认选中的颜色
       
        public CheckBox SelectedBorder;
        public event EventHandler ColorChanged;
        /// <summary>
        /// Index of the selected box in single-select mode. It is taken from the box's Tag.
        /// </summary>
        public int RadIndex = 0;
        /// <summary>
        /// Bit mask of the selected boxes in multi-select mode. Bits 0 to 6 match MyListBorder
        /// positions 0 to 6.
        /// </summary>
        public int MultiIndex = 0;
        public ObservableCollection<SolidColorBrushClass> myColorList = new ObservableCollection<SolidColorBrushClass>();
        /// <summary>
        /// Holds b1 to b7 in order, so a position in this list is the index used by RadIndex and by
        /// the bits of MultiIndex.
        /// </summary>
        public List<CheckBox> MyListBorder = new List<CheckBox>();
        public DiyColorControl()
        {
            InitializeComponent();
            MyListBorder.Add(b1);
            MyListBorder.Add(b2);
            MyListBorder.Add(b3);
            MyListBorder.Add(b4);
            MyListBorder.Add(b5);
            MyListBorder.Add(b6);
            MyListBorder.Add(b7);
        }
        protected virtual void OnColorChanged(EventArgs e,CheckBox sb)
        {
            EventHandler handler = ColorChanged;
            if (handler != null)
            {
                handler(sb, e);
            }
        }

        /// <summary>
        /// Reads the array as consecutive R, G, B triples with full alpha. For example, bytes
        /// 255,0,0 followed by 0,255,0 give red and then green. At least 21 bytes are needed to
        /// fill all seven boxes. If there are fewer, or the length is not a multiple of three, the
        /// indexing throws, the exception is swallowed, and only the boxes colored before that
        /// point keep their new brush.
        /// </summary>
        public void Bind(byte[] ColorCanven)
        {
            try
            {
                myColorList.Clear();
                for (int i = 0; i < ColorCanven.Length; i += 3)
                {
                    var brush = new SolidColorBrush();
                    brush.Color = Color.FromArgb(255, ColorCanven[i], ColorCanven[i + 1], ColorCanven[i + 2]);

                    SolidColorBrushClass colorItem = new SolidColorBrushClass();
                    colorItem.Sb = brush;

                    
                    myColorList.Add(colorItem);
                }
                // Each box first gets its brush directly. The one-way bindings below then keep it
                // updated whenever that item's Sb is replaced later.
                for (int index = 0; index < MyListBorder.Count; index++)
                {
                    // 每一个色块上 绑定颜色
                    MyListBorder[index].Background = myColorList[index].Sb;
                }
                // 鼠标轻按数据绑定
                BindingDataManager.BindMouseLightDataOneWay(myColorList[0], "Sb", b1, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[1], "Sb", b2, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[2], "Sb", b3, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[3], "Sb", b4, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[4], "Sb", b5, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[5], "Sb", b6, System.Windows.Controls.Border.BackgroundProperty);
                BindingDataManager.BindMouseLightDataOneWay(myColorList[6], "Sb", b7, System.Windows.Controls.Border.BackgroundProperty);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// This only adds check marks and never clears them, so boxes that should be unchecked must
        /// already be clear. The multi-select loop is fixed at seven bits.
        /// </summary>
        public void CheckColorBox()
        {// 用来让 当前选中的颜色 产生对号
            if (!IsMulti) MyListBorder[RadIndex].IsChecked = true;
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    int bit = (1 << i);
                    if ((bit & MultiIndex) != 0)
                    {
                        MyListBorder[i].IsChecked = true;
                    }
                }
            }
        }
        // 设置色块的鼠标事件
        private void b1_Checked(object sender, RoutedEventArgs e)
        {
            
            // 设置之前选择的RadioButton 不选中
            if ((sender as CheckBox).Tag != null)
            {
                // SelectedBorder is updated before the other boxes are unchecked. That way, when
                // b1_Unchecked runs for the previous box, it no longer equals SelectedBorder and
                // is not re-checked. ColorChanged is raised before RadIndex or MultiIndex changes.
                SelectedBorder = MyListBorder.Find(var => var.Name == (sender as CheckBox).Name);
                OnColorChanged(EventArgs.Empty, SelectedBorder);
                // 当前是否是多选模式
                if (!IsMulti)
                {// 获得当前色块的索引 在listbox里面绑定的数据集合
                    foreach (var item in MyListBorder)
                    {
                        if (item != SelectedBorder)
                        {
                            item.IsChecked = false;
                        }
                        else
                        {
                            // 当前色块的索引值
                            RadIndex = Convert.ToInt16((sender as CheckBox).Tag);
                        }
                    }
                }
                else // 多选色块更改值
                {
                    CheckedGetMultiIndex(Convert.ToInt16(SelectedBorder.Tag));
                }

            }


        }

        /// <summary>
        /// In multi-select mode, unchecking the last checked box is undone and its bit stays set,
        /// so at least one box always remains selected. Otherwise the box's bit is cleared.
        /// </summary>
        private void b1_Unchecked(object sender, RoutedEventArgs e)
        {// 当前是多选的时候
            if (IsMulti)
            {
                bool isOK = false;
                foreach (CheckBox cb in MyListBorder)
                {
                    if (cb.IsChecked == true)
                    {
                        isOK = true;
                        break;
                    }
                }
                // 选择的色块必须是选定的  不符合条件 直接无效
                if (!isOK)
                {
                    (sender as CheckBox).IsChecked = true;
                    return;
                }
                // 拿到MutliIndex 索引 进行设置
                UncheckedGetMultiIndex(Convert.ToInt16((sender as CheckBox).Tag));
            }
            else
            {// 当前是单选的时候 检车是不是对一个相同的进行点击
                // In single-select mode, clicking the selected box again cannot clear it. It is
                // re-checked at once.
                if ((sender as CheckBox) == SelectedBorder) (sender as CheckBox).IsChecked = true;
            }

        }

        /// <summary>
        /// Sets bit Index, the same as 1 &lt;&lt; Index, for indexes 0 to 6. For example, Index 3
        /// ORs in 0x08. Any other value leaves the mask unchanged.
        /// </summary>
        public void CheckedGetMultiIndex(int Index)
        {
            switch (Index)
            {
                case 0:
                    MultiIndex |= 0x01;
                    break;
                case 1:
                    MultiIndex |= 0x02;
                    break;
                case 2:
                    MultiIndex |= 0x04;
                    break;
                case 3:
                    MultiIndex |= 0x08;
                    break;
                case 4:
                    MultiIndex |= 0x10;
                    break;
                case 5:
                    MultiIndex |= 0x20;
                    break;
                case 6:
                    MultiIndex |= 0x40;
                    break;
            }
            
        }
        /// <summary>
        /// Each mask is 0xFF with the box's bit cleared, cast to byte. For example, MultiIndex 0x0D
        /// with Index 2 becomes 0x0D &amp; 0xFB = 0x09. Because the mask is at most 0xFF, any bits
        /// above bit 7 are cleared as well. An unlisted index leaves MultiIndex unchanged.
        /// </summary>
        public void UncheckedGetMultiIndex(int Index)
        {
            int index = 0;
            switch (Index)
            {
                case 0:
                    index = 0xfe;
                    MultiIndex &= (byte)index;
                    break;
                case 1:
                    index = 0xfd;
                    MultiIndex &= (byte)index;
                    break;
                case 2:
                    index = 0xfb;
                    MultiIndex &= (byte)index;
                    break;
                case 3:
                    index = 0xf7;
                    MultiIndex &= (byte)index;
                    break;
                case 4:
                    index = 0xef;
                    MultiIndex &= (byte)index;
                    break;
                case 5:
                    index = 0xdf;
                    MultiIndex &= (byte)index;
                    break;
                case 6:
                    index = 0xbf;
                    MultiIndex &= (byte)index;
                    break;
            }
            
        }
    }
    /// <summary>
    /// Binding source for one box color. Each assignment to Sb raises PropertyChanged for "Sb",
    /// which is what the one-way bindings in DiyColorControl.Bind listen to.
    /// </summary>
    public class SolidColorBrushClass : INotifyPropertyChanged
    {// 这里用于数据绑定使用
     // 定义颜色
        private SolidColorBrush sb = new SolidColorBrush();
        public SolidColorBrush Sb { get { return sb; } set { sb = value; OnPropertyChanged("Sb"); } }

        /// 数据绑定刷新的事件
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
