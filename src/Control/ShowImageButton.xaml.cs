using G90Pro.子界面;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace G90Pro.Control
{
    /// <summary>
    /// ShowImageButton.xaml 隐藏按钮
    /// </summary>
    public partial class ShowImageButton : Window
    {
        /// <summary>
        /// IsExit stays false for the first 1.5 s, so leaving the window in that time only
        /// reactivates the owner and does not close it.
        /// </summary>
        private bool IsExit = false;
        private ShowCmd Cmd;

        /// <summary>
        /// 隐藏按钮构造函数  鼠标移动时生成
        /// </summary>
        /// <param name="x">当前鼠标位置X</param>
        /// <param name="y">当前鼠标位置Y</param>
        public ShowImageButton(double x, double y)//构造函数 鼠标移动时生成
        {
            InitializeComponent();
            // The timer callback runs on a pool thread. The first tick sets IsExit and disposes
            // the timer, so normally only one tick is ever handled.
            timer = new System.Threading.Timer(new System.Threading.TimerCallback(MyDelegate));//隐藏时间
            timer.Change(1500, 4000);//1.5秒后执行一次MyDelegate方法，之后每4秒执行一次
            this.Top = y - 40d;//设置按钮生成位置
            this.Left = x - 150d;
        }

        /// <summary>
        /// 设置是否退出  并释放资源
        /// </summary>
        /// <param name="state"></param>
        private void MyDelegate(object state)//执行函数
        {
            // IsExit and the timer are only touched on the window's thread, through its
            // dispatcher.
            Dispatcher.BeginInvoke(new UpdateTimer(MyEventFunc));//每次调用Timer时，就去调用Delegate对象去执行MyEventFunc函数
        }

        /// <summary>
        /// 是否退出设置为true
        /// </summary>
        private void MyEventFunc()
        {
            IsExit = true;
            timer.Dispose();
        }

        private delegate void UpdateTimer();
        private System.Threading.Timer timer;

        /// <summary>
        /// 隐藏当前窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeave(object sender, MouseEventArgs e)//当鼠标离开时隐藏
        {
            // Close only after the delay has passed, and not while the settings dialog opened from
            // here is still showing.
            if (IsExit)
            {
                if (Cmd != null && !Cmd.IsVisible)
                {
                    Close();
                }
                else if (Cmd == null)
                    Close();
            }
            ((MainWindow)this.Owner).Activate();
        }

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;//取消消息冒泡事件
            this.Cmd = new ShowCmd();
            Cmd.Owner = this;
            // ShowDialog blocks until the dialog closes. Cmd stays set afterwards so mouse leave
            // can test whether it is still visible.
            Cmd.ShowDialog();
        }
    }
}
