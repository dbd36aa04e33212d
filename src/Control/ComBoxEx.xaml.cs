/*
 * A WPF user control that, when its list selection changes, sets its image to an icon taken from
 * the resources and then raises SelectChanged. It also offers an OnPropertyChanged helper for
 * binding notifications.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System;
using System.ComponentModel;
using System.Windows.Interop;
using System.Data;

namespace G90Pro.Control
{
    /// <summary>
    /// ComBoxEx.xaml 的交互逻辑
    /// </summary>
    public partial class ComBoxEx : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }//PropertyChanged?不是三目运算符，而域if是一样的作用

        private void list_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The resource bitmap is copied into a new Bitmap for conversion, and both are
            // disposed once the conversion returns.
            using (System.Drawing.Bitmap res = Properties.Resources.icon_set_3x)
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(res))
                this.img.Source = 子界面.TaskForm.ChangeBitmapToImageSource(bmp);
            // Raised after the image is set, so subscribers see the new icon.
            OnSelectChanged(EventArgs.Empty);
        }
        public event EventHandler SelectChanged;

        public ComBoxEx()
        {
            InitializeComponent();
            
        }

       
        protected virtual void OnSelectChanged(EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            SelectChanged?.Invoke(this, e);
        }

    }
}
