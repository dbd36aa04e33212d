/*
 * Gives the advanced tab its buttons, and each button opens a modal settings dialog owned by the
 * main window. AdvancedFontSetting fills the labels from the shared language list and font, and
 * the labels change only when it is called. MyMain_AdvancedSetting_event swaps in a driver entity.
 * The DPI, RP, wheel, pointer, double-click and MouseJdu dialogs read MyDriverEntity at the moment
 * their button is released, while SilenceHeightSetting is given none. Several press handlers only
 * mark the press handled, which leaves the release handlers to open the dialogs.
 */
using G90Pro.Cmd;
using G90Pro.Control;
using G90Pro.Help;
using G90Pro.子界面;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace G90Pro.MainTab
{
    /// <summary>
    /// AdvancedMain.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedMain : UserControl
    {
        /// <summary>
        /// Replaced by MyMain_AdvancedSetting_event. Each dialog gets whichever instance is current
        /// when it opens. Until then a blank light setting lets ApplyAdvanced send the DPI report.
        /// </summary>
        public DriverEntity MyDriverEntity = new DriverEntity { Light_Setting = new LightSetting { ColorBuff = new byte[21] } };
        public AdvancedMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets the label text first and then the fonts, and both read shared MyXml state that must
        /// already be filled.
        /// </summary>
        public void AdvancedFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }
        public void FontTextSetting()
        {
            // Each index picks a string from the current language list, so the list needs more
            // than 133 entries or the indexer throws.
            DPI.Text = MyXml.liCurrentLan[122];
            btnRP.Text = MyXml.liCurrentLan[128];
            Wheel.Text = MyXml.liCurrentLan[129];
            Point.Text = MyXml.liCurrentLan[131];
            DoubleClick.Text = MyXml.liCurrentLan[133];
        }
        public void MyFontStyle()
        {
            DPI.FontFamily = MyXml.myFontFamily;
            btnRP.FontFamily = MyXml.myFontFamily;
            Wheel.FontFamily = MyXml.myFontFamily;
            Point.FontFamily = MyXml.myFontFamily;
            DoubleClick.FontFamily = MyXml.myFontFamily;
        }
        public void MyMain_AdvancedSetting_event(DriverEntity en)
        {
            // Only the reference is stored, so a dialog that is already open keeps the entity it
            // was given and the next dialog opened gets this one.
            MyDriverEntity = en;
        }
        private void BigIconButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void BigIconButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void BigIconButton_MouseLeftButtonDown_3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Unlike the other dialogs here, this one is given no DriverEntity.
            SilenceHeightSetting setting = new SilenceHeightSetting();
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

        private void BigIconButton_MouseLeftButtonDown_4(object sender, MouseButtonEventArgs e)
        {
            // Marking the bubbling press handled keeps it from reaching handlers on ancestor
            // elements.
            e.Handled = true;
        }

        private void BigIconButton_MouseLeftButtonDown_5(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void DPI_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The entity goes in through Bind after construction and is read at click time, so a
            // later MyMain_AdvancedSetting_event affects only the next dialog opened.
            var dpi = new DPISetting();
            dpi.Bind(MyDriverEntity);
            dpi.Owner = Application.Current.MainWindow;
            // Owner keeps the modal dialog above the main window, and ShowDialog returns only once
            // the dialog closes.
            dpi.ShowDialog();
        }

        private void DPI_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the preview press also marks the paired bubbling MouseLeftButtonDown
            // handled, so only the release handler above acts on this button.
            e.Handled = true;
        }

        private void btnRP_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RPSetting setting = new RPSetting(MyDriverEntity);
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

        private void Wheel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RollerSetting setting = new RollerSetting(MyDriverEntity);
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

        private void Point_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MousePointerSetting setting = new MousePointerSetting(MyDriverEntity);
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

        /// <summary>
        /// Same pattern as the DPI button: the press is swallowed and the release opens RPSetting.
        /// </summary>
        private void btnRP_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void BigIconButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DoubleClickSetting setting = new DoubleClickSetting(MyDriverEntity);
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

        private void BigIconButton_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            MouseJduSetting setting = new MouseJduSetting(MyDriverEntity);
            setting.Owner = Application.Current.MainWindow;
            setting.ShowDialog();
        }

    }
}
