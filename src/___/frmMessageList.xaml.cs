/*
 * A window that, once loaded, fills gridList with 20 sample Device objects and closes from its
 * close button. The devices have the same model, OS, state, version, serial number and root flag.
 * Only the index suffix on Name and Manufacturer differs.
 */
using BrivoLor;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace G90Pro.子界面
{
    /// <summary>
    /// frmMessageList.xaml 的交互逻辑
    /// </summary>
    public partial class FrmMessageList : Window
    {
        public FrmMessageList()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int count = 20;
            List<Device> listDevice = new List<Device>();
            for (int i = 0; i < count; i++)
            {
                // Appending the loop index (0 to 19) to Name and Manufacturer keeps each row
                // distinguishable.
                Device device = new Device()
                {
                    Name = "MX33333333333333333333333331_" + i,
                    Manufacturer = "Meizu--" + i,
                    Mode = "M303",
                    OSType = EnumOSType.Android,
                    State = EnumDeviceState.Online,
                    Version = "4,2,1",
                    SerialNumber = "0123456789",
                    IsRoot = true
                };
                listDevice.Add(device);
            }
            // The list's GridView shows one column for each member set here.
            gridList.ItemsSource = listDevice;
        }

        private void btnClose_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnClose_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview press handled stops it from reaching further handlers, while the
            // preview release still closes the window.
            e.Handled = true;
        }
    }
}
