using System.IO.Packaging;
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Forms;
using BrivoLor;
using System.IO.Ports;
using System.IO;
using System.Diagnostics;
using Path = System.IO.Path;


namespace G90Pro.MainTab
{
    /// <summary>
    /// HelpMain.xaml 的交互逻辑
    /// </summary>
    public partial class HelpMain : System.Windows.Controls.UserControl
    {
        private string HelpPdf = "\\Help.pdf";
        public HelpMain()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Runs each time the Help tab is shown: the mouse's firmware version as UpdateFW shows
        /// it, one hex digit a part (0x11 gives V1.1).
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            FwVer.Text = "V" + string.Join(".", MainWindow.MyHID.FWver.ToString("X2").ToCharArray());
        }

        /// <summary>
        /// Saves a copy of the help file into a folder the user picks.
        /// </summary>
        private void btnDownDir_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string help = GetHelpFile(HelpPdf);
            if (help.Length == 0) return;
            FolderBrowserDialog dir = new FolderBrowserDialog();
            if (dir.ShowDialog() == DialogResult.OK)
                File.Copy(help, Path.Combine(dir.SelectedPath, Path.GetFileName(help)), true);
        }


        /// <summary>
        /// Opens the help file in the program Windows has for PDF files.
        /// </summary>
        private void btnHelp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string help = GetHelpFile(HelpPdf);
            if (help.Length > 0)
                Process.Start(help);
        }

        /// <summary>
        /// Returns the help file's full path, or an empty string when neither folder has it;
        /// callers must check for empty.
        /// </summary>
        public string GetHelpFile(string HelpFileName)
        {
            string TempFileName = string.Empty;
            // Plain concatenation, not Path.Combine, so the name must carry its own leading
            // separator, as HelpPdf does.
            string UserHelpPath = ((MainWindow)System.Windows.Application.Current.MainWindow).Myxml.UserHelpFileFolderDir + HelpFileName;
            string HelpPath = ((MainWindow)System.Windows.Application.Current.MainWindow).Myxml.HelpFileFolderDir + HelpFileName;
            // User folder first, so a copy there overrides the default.
            if(File.Exists(UserHelpPath))
            {
                TempFileName = UserHelpPath;
            }
            else if(File.Exists(HelpPath))
            {
                TempFileName = HelpPath;
            }
            return TempFileName;
        }
    }
}
