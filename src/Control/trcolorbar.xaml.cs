/*
 * One colour-channel slider with a digits-only text box and a caption. slider1 and labTrText take
 * this control as DataContext and read Color and TrText from it. Every slider change raises
 * MyColor_Event without arguments, so listeners read the values themselves. Pressing Enter clamps
 * numbers above 255 or below 0 and moves focus to the slider. Img loads the tick picture named by
 * Temp from the application's Resources folder.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Runtime.CompilerServices;
namespace G90Pro.Control
{
    /// <summary>
    /// TrColorBar.xaml 的交互逻辑
    /// </summary>
    public partial class TrColorBar : UserControl,INotifyPropertyChanged 
    {
        public delegate void ColorEvent();
        private BitmapImage img;
        private string temp;
        private string trText;
        public static DependencyProperty TempProperty = DependencyProperty.Register("Temp", typeof(string), typeof(DPIControl), new PropertyMetadata(""));
        public static DependencyProperty TrTextProperty = DependencyProperty.Register("TrText", typeof(string), typeof(DPIControl), new PropertyMetadata(""));
        public event ColorEvent MyColor_Event;
        public BitmapImage Img
        {
            get
            {
                // Every read builds a new BitmapImage from the pack URI Resources/ plus Temp.
                Img = new BitmapImage(new Uri(@"pack://application:,,,/Resources/" + this.Temp));
                return img;
            }
            set { img = value; }
            
        }
        public string Temp
        {
            get
            {
                // An empty or null name falls back to Tick_red.png, so Img always has a file name
                // to load.
                if (string.IsNullOrEmpty(temp))
                    temp = @"Tick_red.png";
                return temp;
            }
            set
            {
                temp = value;
            }
        }
        public string TrText
        {
            get {
                return trText;
            }
            set
            {
                trText = value;
                OnPropertyChanged("TrText");
            }
        }

        private SolidColorBrush color;

        public SolidColorBrush Color
        {
            get { return color; }
            set { color = value;OnPropertyChanged("Color"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public TrColorBar()
        {
            InitializeComponent();
            // Gives the XAML bindings of the slider and caption this control's Color and TrText as
            // their source.
            slider1.DataContext = this;
            labTrText.DataContext = this;


        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The event passes no value, so handlers read the slider or Color themselves.
            if (MyColor_Event != null)
                MyColor_Event();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    int rgb;
                    if (Int32.TryParse(txtrgb.Text, out rgb))
                    {
                        // Only out-of-range numbers are pushed to the slider here. Values from 0
                        // to 255 are left as typed.
                        if (rgb > 255) slider1.Value = 255;
                        if (rgb < 0) slider1.Value = 0;
                    }
                    // Enter moves focus from the text box to the slider, whether or not the text
                    // parsed.
                    slider1.Focus();
                    break;
                default: break;
            }
        }
    }
}
