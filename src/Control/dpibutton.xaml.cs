/*
 * Lets the user type a DPI value for one level, snaps it to a supported step and reports it to the
 * parent control. Each key press in the text box restarts a one-second DispatcherTimer. When the
 * timer ticks, ConventNumber reads the text box, clamps or rounds the number up to a DPIArray
 * entry, and raises DPIValue_Event with the value and this control's Tag as the level index. The
 * PreviewTextInput filter keeps typed text to digits, and SetIck drives the check box that marks
 * the selected level.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Runtime.CompilerServices;
using System.Windows.Threading;
namespace G90Pro.Control
{
    /// <summary>
    /// DPIButton.xaml 的交互逻辑
    /// </summary>
    public partial class DPIButton : UserControl,INotifyPropertyChanged 
    {
        public DPIButton()
        {
            InitializeComponent();
            // Each key press restarts this one-second interval, so ConventNumber runs once, one
            // second after the last key.
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            timer.Tick += new EventHandler(timer_Tick);
        }
        //定义一个定时器
        public System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Only txt_KeyDown sets this, so ConventNumber has no text box to read before the first
        /// key press.
        /// </summary>
        TextBox txt;
        /// <summary>
        /// The setter also raises PropertyChanged, but WPF bindings and XAML write selectedProperty
        /// directly and skip this setter.
        /// </summary>
        public bool selected//选项判断
        {
            get
            {
                return (bool)GetValue(selectedProperty);
            }
            set
            {
                SetValue(selectedProperty, value);
                OnPropertyChanged("selected");
            }
        }
        /// <summary>
        /// Ascending order matters: ConventNumber takes the first entry at or above the typed
        /// number as the smallest step that fits.
        /// </summary>
        public static int[] DPIArray = { 250, 500, 750, 1000, 1250, 1500, 1750, 2000, 3000, 4000 };
        #region
        //dpi值变化的委托
        public delegate void DPIValue(string LVDpi, string Index);
        /// <summary>
        /// Carries the snapped DPI as a string and this control's Tag as the level index.
        /// </summary>
        public event DPIValue DPIValue_Event;
        //选项的依赖属性
        public static DependencyProperty selectedProperty = DependencyProperty.Register("selected", typeof(bool), typeof(DPIButton), new PropertyMetadata(false));

        //此属性在xaml文件中修改控件显示的 ‘等级’
        public string Lv
        {
            get { return (string)GetValue(LvProperty); }
            set { SetValue(LvProperty, value); }
        }
        public static DependencyProperty LvProperty = DependencyProperty.Register("Lv", typeof(string), typeof(DPIButton), new PropertyMetadata("等级"));
        //此属性在xaml文件中修改控件显示dpi值得属性
        public string LvValue
        {
            get { return (string)GetValue(LvValueProperty); }
            set { SetValue(LvValueProperty, value); }
        }
        public static DependencyProperty LvValueProperty = DependencyProperty.Register("LvValue", typeof(string), typeof(DPIButton), new PropertyMetadata("100"));
        //属性改变的委托函数
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// 设置选择按钮触发状态
        /// </summary>
        /// <param name="isCheck"></param>
        public void SetIck(bool isCheck)
        {
            ck.IsChecked=isCheck;
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            txt = sender as TextBox;
            // Stop before Start so a running countdown begins again from the full second.
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Rounds up to the next step. For example, 800 becomes 1000, 100 or 0 becomes 250, and
        /// 5000 is clamped to 4000. Text that does not parse raises no event.
        /// </summary>
        public void ConventNumber()
        {
            int pressNumber = 0;
            if (Int32.TryParse(txt.Text, out pressNumber))
            {
                // Because 4000 is the last DPIArray entry, the else branch always finds a match.
                if (pressNumber > 4000)
                    pressNumber = 4000;
                else
                {
                    foreach (var each in DPIArray)
                    {
                        if (each >= pressNumber)
                        {
                            pressNumber = each;
                            break;
                        }
                    }
                }

                // Tag must be set, since its string is sent as the level index.
                if (DPIValue_Event != null) DPIValue_Event(pressNumber.ToString(), this.Tag.ToString());
            }
        }
        public void timer_Tick(object sender, EventArgs e)
        {
            ConventNumber();
            // Stopping here makes one burst of typing produce one tick.
            timer.Stop();
        }

        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex("[^0-9]+");
            // Any character outside 0-9 marks the input handled, so only digits reach the text
            // box.
            e.Handled = re.IsMatch(e.Text);
        }
    }
}
