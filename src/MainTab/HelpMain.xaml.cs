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

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnDownDir_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }


        private void btnHelp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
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
            string TmpPath1 = ((MainWindow)System.Windows.Application.Current.MainWindow).Myxml.UserHelpFileFolderDir + HelpFileName;
            string TmpPath2 = ((MainWindow)System.Windows.Application.Current.MainWindow).Myxml.HelpFileFolderDir + HelpFileName;
            // User folder first, so a copy there overrides the default.
            if(File.Exists(TmpPath1))
            {
                TempFileName = TmpPath1;
            }
            else if(File.Exists(TmpPath2))
            {
                TempFileName = TmpPath2;
            }
            return TempFileName;
        }
    }
}
