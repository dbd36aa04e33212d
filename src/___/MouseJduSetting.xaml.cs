/*
 * Shows the driver entity's AngleSnap value as one of two checked buttons. Save writes the chosen
 * value back to the entity, sends it to the device through OutBuffClass.JDSetting on
 * MainWindow.MyHID, and stores it for the current profile through SQLManage.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using G90Pro.Cmd;

namespace G90Pro.子界面
{
    /// <summary>
    /// MouseJduSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MouseJduSetting : Window
    {
        public int TempJdu = 0;
        public DriverEntity myDriveren;
        public MouseJduSetting(DriverEntity _myDriveren)
        {
            InitializeComponent();
            myDriveren = _myDriveren;
            Bind(myDriveren.AngleSnap);
        }

        /// <summary>
        /// Clears both buttons first, so only 0 or 1 ends up marked; any other value, such as 2,
        /// leaves neither checked.
        /// </summary>
        public void Bind(int check)
        {
            btnopen.IsChecked = false;
            btnclose.IsChecked = false;
            switch (check)
            {
                case 0: btnclose.IsChecked = true;
                    break;
                case 1: btnopen.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Handles the press so it goes no further; closing waits for the button-up.
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If neither button is checked, TempJdu keeps its last value, which is 0 before any
            // save.
            if (btnopen.IsChecked == true)
            {
                TempJdu = 1;
            }
            else if (btnclose.IsChecked == true)
            {
                TempJdu = 0;
            } 
            // The entity is updated first because both the device call and the save read from it.
            myDriveren.AngleSnap = TempJdu;
            OutBuffClass.JDSetting(myDriveren, MainWindow.MyHID);
            SQLManage.SaveData(myDriveren, SQLManage.SaveType.MouseJdu, MainWindow.CurrentProfile);
            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// Default only checks btnclose, the choice that saves 0. Nothing is sent or stored until
        /// Save.
        /// </summary>
        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnclose.IsChecked = true;
        }
    }
}
