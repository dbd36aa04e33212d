/*
 * Helpers that attach WPF bindings from code, plus two value converters for the UI. One converter
 * turns a DPI level index into its label. The other turns image bytes into a BitmapImage. Neither
 * converter supports converting back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using G90Pro.MainTab;
using G90Pro.Cmd;
using System.IO;
using G90Pro.Control;
using Newtonsoft.Json;

namespace G90Pro.Help
{// 数据绑定类
    public class BindingDataManager
    {// 鼠标提示  数据绑定类 需要传递 绑定源 绑定源的变量名  被绑定的控件  绑定的属性
        /// <summary>
        /// Binds PropertyType on BeBindCtrl two-way to the property named VarName on SourceObjec.
        /// Because of the PropertyChanged trigger, each change to the control is written back to
        /// the source at once.
        /// </summary>
        public static void BindMouseLightData(object SourceObjec, string VarName, FrameworkElement BeBindCtrl, DependencyProperty PropertyType)
        {
            Binding myBinding;
            myBinding = new Binding()
            {
                Source = SourceObjec,
                Path = new PropertyPath(VarName),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(BeBindCtrl, PropertyType, myBinding);
        }
        /// <summary>
        /// One-way version: changes flow only from the source property to the target. The target
        /// only needs to be a DependencyObject, not a FrameworkElement.
        /// </summary>
        public static void BindMouseLightDataOneWay(object SourceObjec, string VarName, DependencyObject BeBindCtrl, DependencyProperty PropertyType)
        {
            Binding myBinding;
            myBinding = new Binding()
            {
                Source = SourceObjec,
                Path = new PropertyPath(VarName),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(BeBindCtrl, PropertyType, myBinding);
        }

    }

    public class DPIConventi : IValueConverter
    {
        /// <summary>
        /// Maps a DPI level index to its label text, for example 4 gives "1000". Null gives null,
        /// and non-numeric or unlisted values give an empty string.
        /// </summary>
        public object Convert(object value, Type targettype, object obj, System.Globalization.CultureInfo culture)
        {
            string Str = string.Empty;
            if (value == null) return null;
            int DpiIdx = 0;
            // The value is parsed from its string form, so both the integer 4 and the string "4"
            // map to "1000". Level 0 and negative levels fall through to an empty string.
            if (int.TryParse(value.ToString(), out DpiIdx))
            {
                switch (DpiIdx)
                {
                    case 10:
                        Str = "4000";
                        break;
                    case 1:
                        Str = "250";
                        break;
                    case 2:
                        Str = "500";
                        break;
                    case 3:
                        Str = "750";
                        break;
                    case 4:
                        Str = "1000";
                        break;
                    case 5:
                        Str = "1250";
                        break;
                    case 6:
                        Str = "1500";
                        break;
                    case 7:
                        Str = "1750";
                        break;
                    case 8:
                        Str = "2000";
                        break;
                    case 9:
                        Str = "3000";
                        break;
                }
            }
            return Str;
        }

        public object ConvertBack(object value, Type targettype, object obj, System.Globalization.CultureInfo culture)
        {
            // Returning UnsetValue tells the binding that no value is produced, so nothing is
            // written back to the source.
            return DependencyProperty.UnsetValue;
        }
    }

    public class IconConventi : IValueConverter
    {
        public object Convert(object value, Type targettype, object obj, System.Globalization.CultureInfo culture)
        {

            if (value == null) return null;
            // The value must be a byte array holding encoded image data. Any other non-null type
            // fails at the cast.
            MemoryStream Pic = new MemoryStream((byte[])value);
            // The stream is rewound to the start so the decoder reads the image from its first
            // byte.
            Pic.Seek(0, SeekOrigin.Begin);
            BitmapImage img = new BitmapImage();
            img.BeginInit(); img.StreamSource = Pic; img.EndInit();
            return img;


        }

        public object ConvertBack(object value, Type targettype, object obj, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }

}
