using System.Windows;

namespace G90Pro
{
    /// <summary>
    /// Starts the main window as Application.Current.MainWindow, which the dialogs use as their
    /// owner; the window's constructor, Loaded and ContentRendered do the rest.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow = new MainWindow();
            MainWindow.Show();
        }
    }
}
