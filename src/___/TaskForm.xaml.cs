/*
 * Shows a notification built from a TaskEntity that slides up at the bottom-right of the work
 * area, waits, and slides away. Three DispatcherTimers are chained. Showtimer raises the window
 * into place and starts Staytimer. After 5 s, IfPoint starts Hidtimer unless the cursor is over
 * the window, and Hidtimer lowers the window and closes it. Moving the mouse out of the window
 * restarts Staytimer, and clicking the image button opens the task's link and starts the slide-out
 * at once.
 */
using G90Pro.Cmd;
using G90Pro.Help;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Image = System.Windows.Controls.Image;

namespace G90Pro.子界面
{
    /// <summary>
    /// TaskForm.xaml 的交互逻辑
    /// </summary>
    public partial class TaskForm : System.Windows.Window
    {
        public TaskEntity taskEntity;
        /// <summary>
        /// Laid out sequentially as two ints to match the Win32 POINT that GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT pt);

        /// <summary>
        /// Target Top at which the slide-in stops; Start sets it.
        /// </summary>
        public double StopTop { get; set; }

        public DispatcherTimer Showtimer = new DispatcherTimer();
        public DispatcherTimer Hidtimer = new DispatcherTimer();
        public DispatcherTimer Staytimer = new DispatcherTimer();

        public TaskForm(TaskEntity _taskEntity)
        {
            InitializeComponent();
            taskEntity = _taskEntity;
            BindingDataManager.BindMouseLightData(taskEntity, "TackTitle", txtNewsTitle, TextBlock.TextProperty);
            BindingDataManager.BindMouseLightData(taskEntity, "Contents", txtNews, TextBlock.TextProperty);
            // Type 1 is text only: the image is hidden and the text is widened to 257 to take its
            // place.
            if (System.Convert.ToInt16(taskEntity.TaskType) == 1)
            {
                imgNews.Visibility = Visibility.Hidden;
                txtNews.Width = 257;
                txtNews.Margin = new Thickness(5, 0, 0, 0);
            }
            else
            {
                imgNews.Visibility = Visibility.Visible;
                // Every other type builds the picture from taskEntity.img. The image source is a
                // copy, so the bitmap, which holds the file open, is disposed at once.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(taskEntity.img))
                    imgNews.Source = ChangeBitmapToImageSource(bitmap);
            }
            Start();
        }

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static System.Windows.Media.ImageSource ChangeBitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle that must be freed with DeleteObject; the WPF source
            // copies the pixels first, and a failed delete throws Win32Exception with the last
            // error.
            IntPtr hBitmap = bitmap.GetHbitmap();
            System.Windows.Media.ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(
                 hBitmap, IntPtr.Zero, Int32Rect.Empty,
                 BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return wpfBitmap;
        }

        public void Start()
        {
            Showtimer.Interval = TimeSpan.FromMilliseconds(273);
            Showtimer.Tick += ShowdispatcherTimer_Tick;

            Hidtimer.Interval = TimeSpan.FromMilliseconds(273);
            Hidtimer.Tick += HiddispatcherTimer_Tick;

            Staytimer.Interval = TimeSpan.FromMilliseconds(5000);
            Staytimer.Tick += StaydispatcherTimer_Tick;

            // The right edge meets the work area's right edge and the window starts just below the
            // primary screen; StopTop puts its bottom on the work area's bottom, e.g. a work area
            // 1040 high and a window 150 high give 890.
            Left = SystemParameters.WorkArea.Width - Width;
            Top = SystemParameters.PrimaryScreenHeight;
            StopTop = SystemParameters.WorkArea.Height - Height;

            Showtimer.Start();
        }

        /// <summary>
        /// 通知窗口移动计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowdispatcherTimer_Tick(object sender, EventArgs e)
        {

            // The loop runs until StopTop within one tick, so the window arrives in the first
            // tick. The 5 s hold in Staytimer then starts.
            while (Showtimer.IsEnabled)
            {
                if (Top > StopTop)
                {
                    Top -= 0.00273;
                }
                else
                {
                    Showtimer.Stop();
                    Staytimer.Start();
                    return;
                }
            }
        }

        /// <summary>
        /// 通知关闭计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HiddispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The target lies one window height below the current Top, e.g. 890 to 1040 for a
            // height of 150; the loop finishes within this tick, and once Stop runs the while
            // ends.
            double stopTop = Top + Height;
            while (Hidtimer.IsEnabled)
            {
                if (Top < stopTop)
                {
                    Top += 0.00273;
                }
                else
                {
                    Hidtimer.Stop();
                    Close();
                }
            }

        }

        /// <summary>
        /// 停留时间窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StaydispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each start of Staytimer gives a single 5 s check.
            Staytimer.Stop();
            IfPoint();
        }

        /// <summary>
        /// 判断是否在窗口区域
        /// </summary>
        public void IfPoint()
        {
            POINT p = new POINT();
            GetCursorPos(out p);
            Point p2 = new Point();
            // The cursor comes in device pixels, the bounds in device-independent units.
            System.Windows.DpiScale dpi = System.Windows.Media.VisualTreeHelper.GetDpi(this);
            // At 150% scaling a cursor at pixel 1800 maps to 1200.
            p2.X = p.X / dpi.DpiScaleX;
            p2.Y = p.Y / dpi.DpiScaleY;
            // While the cursor is inside the window bounds nothing starts, and the window stays
            // until uc_MouseLeave restarts the 5 s wait.
            if (!RestoreBounds.Contains(p2))
            {
                Hidtimer.Start();
            }
        }

        /// <summary>
        /// Opens taskEntity.linkUrl with Process.Start, then starts the slide-out without waiting
        /// for Staytimer.
        /// </summary>
        private void imageButton_click(object sender, EventArgs e)
        {
            //启动浏览器
            Process.Start(taskEntity.linkUrl);
            Hidtimer.Start();
        }

        private void uc_MouseLeave(object sender, MouseEventArgs e)
        {
            // Each time the mouse leaves, the 5 s wait begins again, so the window closes only if
            // the cursor is outside when Staytimer fires.
            Staytimer.Start();
        }
    }
}
