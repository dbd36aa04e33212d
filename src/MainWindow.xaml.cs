/*
 * Runs the main window of a mouse configuration tool. It keeps a tray icon, reads device settings
 * from a config table, searches for the HID mouse, and hides the settings controls when the device
 * is missing. Startup has two steps: the constructor builds MyHID, Cmd and the tray icon, then
 * Window_Loaded calls FindHID to attach HID events, read the config and load profiles. Device
 * events and the background threads for profile watching, news and updates reach the UI through
 * Dispatcher.Invoke. Profiles live in the static MyDataTable and CurrentProfile, and switching
 * sends the stored keys, DPI, lighting and macros to the device.
 */
using G90Pro.Cmd;
using G90Pro.Control;
using G90Pro.MainTab;
using G90Pro.Properties;
using G90Pro.子界面;
using BrivoLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Common;
using System.Diagnostics;
using G90Pro.HID;

namespace G90Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The objects must exist before BindIcon, which sets NotifyIcon's text, icon and menu.
            // InitRad fills myRadio in the order that NotFind later indexes with PageIndex.
            InitializeComponent();

            InitObject();

            BindIcon();

            InitRad();
        }
        #region RadioButton添加事件
        public void InitRad()
        {
            // The list order is the tab order NotFind relies on: myRadio[PageIndex] is checked
            // when the device is found, so PageIndex values 0 to 5 select these six buttons in
            // turn, 0 being btnMouse and 5 btnHelp.
            myRadio.Add(btnMouse);
            myRadio.Add(btnGame);
            myRadio.Add(btnLight);
            myRadio.Add(btnMacro);
            myRadio.Add(btnSetting);
            myRadio.Add(btnHelp);
        }
        #endregion
        #region 申请内存空间
        //驱动DriverEntity
        public static DriverEntity MyDirEntity = new DriverEntity();

        /// <summary>
        /// The tray icon stays hidden until CreateRegeditEvent shows it. ExitDriver and
        /// ExitDriverEvent hide it again before calling Shutdown.
        /// </summary>
        public System.Windows.Forms.NotifyIcon NotifyIcon;

        /// <summary>
        /// Static, so the static GetVID can set the VID and PID on it. It is created in InitObject
        /// and must exist before CreateRegeditEvent attaches handlers to its events.
        /// </summary>
        public static HIDCommonClass MyHID;

        /// <summary>
        /// Reads macros back from the device with GetMacro(MyHID). That read follows a found
        /// device, an empty key name, or a profile switch without macros.
        /// </summary>
        public OutBuffClass Cmd;

        public MyXml Myxml;

        public static DataTable MyKeyData;

        /// <summary>
        /// Myxml is created before MyKeyData because the key table is filled from
        /// Myxml.ConvertXMLToDataSet, once per window.
        /// </summary>
        public void InitObject()
        {
            NotifyIcon = new System.Windows.Forms.NotifyIcon();

            Myxml = new MyXml();

            Cmd = new OutBuffClass();

            MyHID = new HIDCommonClass();

            MyKeyData = Myxml.ConvertXMLToDataSet();

        }
        #endregion
        #region 绑定ico
        private System.Windows.Forms.MenuItem open;

        private System.Windows.Forms.MenuItem exit;

        public void BindIcon()
        {
            // The embedded icon set here is used only until GetIcon(DataTable) loads the one named
            // in the config table. FontTextSetting later retitles the two menu items in the
            // current language.
            NotifyIcon.Visible = false;
            NotifyIcon.Text = "Mouse Driver";
            NotifyIcon.Icon = GetIcon();
            NotifyIcon.Visible = false;

            // A left click opens the window through notifyIcon_MouseClick, and a right click shows
            // the context menu built below.
            NotifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseClick);

            open = new System.Windows.Forms.MenuItem("打开");

            open.Click += new EventHandler(Open_Click);

            exit = new System.Windows.Forms.MenuItem("关闭");

            exit.Click += new EventHandler(exit_Click);

            System.Windows.Forms.MenuItem[] MenuArr = { open, exit };

            NotifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(MenuArr);
        }
        #endregion
        #region 获得ICo
        /// <summary>
        /// Converts the embedded bitmap into an Icon by way of the native icon handle that GetHicon
        /// creates.
        /// </summary>
        public System.Drawing.Icon GetIcon()
        {
            System.Drawing.Bitmap bitmap = Properties.Resources.鼠标icon;
            IntPtr hicon = bitmap.GetHicon();
            return System.Drawing.Icon.FromHandle(hicon);
        }
        #endregion
        #region 绑定事件
        public void CreateRegeditEvent()
        {
            // Called from FindHID before the device search starts, so no HID event arrives without
            // a handler. The handlers owned by userMacro are removed before being added, so each
            // of them is attached once even if this runs again.
            NotifyIcon.Visible = true;

            MyHID.Init_event += new Common.HIDCommonClass.InitUI(MyHID_Init_event);

            MyHID.Main_event += new HIDCommonClass.Main(MyHID_Main_event);

            MyHID.Mousedown_event -= userMacro.myOutBuff.DownMacro;
            MyHID.Mousedown_event += userMacro.myOutBuff.DownMacro;

            MyHID.MouseDataList_event -= userMacro.MacroDataListBind;
            MyHID.MouseDataList_event += userMacro.MacroDataListBind;

            MyHID.MouseLightSwitch_event += new HIDCommonClass.MouseLightSwitch(MyHID_MouseLightSwitch_event);

            MyHID.MacroDel_event -= userMacro.Del;
            MyHID.MacroDel_event += userMacro.Del;

            // The timer's single job is the delayed key check: TimeEvent starts it, it fires 10 s
            // (10 × 1000 ms) later, and SynchronizationNull stops it on its first Tick.
            timer.Interval = TimeSpan.FromMilliseconds(10 * 1000);
            timer.Tick += new EventHandler(SynchronizationNull);
        }
        #endregion

        #region 界面关闭程序，用于发送关闭所有连接，确保USB连接关闭。
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window's native handle exists only from this point, so the message hook can be
            // attached here and not in the constructor.
            base.OnSourceInitialized(e);
            win_SourceInitialized(this, e);
        }

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            // FromVisual yields an HwndSource for a top-level window; the null check skips the
            // hook if there is no such source.
            HwndSource mHwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (mHwndSource != null)
            {
                //获取窗口句柄
                mHwndSource.AddHook(WndProc);

            }
        }

        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Returns IntPtr.Zero and never sets handled, so every message still gets its default
            // processing. Message 537 is rewrapped as a Windows Forms Message because that is the
            // type MyHID.OnDeviceChange takes.
            if (msg == 537)
            {
                var message = System.Windows.Forms.Message.Create(hwnd, msg, wParam, lParam);
                MyHID.OnDeviceChange(message);


            }
            #region MSG 的信息获取
            // Message 1125 carries a command in lParam: 100 exits through ExitDriver, 520 opens
            // the window as the tray Open item does, and any other value is ignored.
            if (msg == 1125)
            {
                if (lParam.ToInt32() == 100)
                {
                    ExitDriver();
                }
                else if (lParam.ToInt32() == 520)
                {
                    Open_Click(null, null);
                }
            }
            #endregion
            return IntPtr.Zero;

        }
        #endregion

        #region 创建获取HID线程
        /// <summary>
        /// Handlers are attached before the device search starts. The language list is loaded
        /// before Fonts reads MyXml.liCurrentLan. Config needs SqlPath from InitFileDir, and it
        /// starts the device search once it has set the mouse's VID and PID.
        /// </summary>
        public void FindHID()
        {
            CreateRegeditEvent();

            Myxml.InitFileDir();

            Config();

            Myxml.GetLanguageList();

            // Fills the switcher from the database and selects the row whose Apply flag is set,
            // which also sets CurrentProfile before anything is saved.
            CreateGetProfileThread();

            // Starts the background poll that switches profiles by running program. It reads the
            // switcher's selection, so it follows the step that fills it.
            CreateCheckAppThread();

            Fonts();
        }
        #endregion

        #region 所有字体文件设置
        public void FontTextSetting()
        {
            // Reads fixed indexes of MyXml.liCurrentLan, so the current language list must hold at
            // least 156 entries (155 is the highest index used here). The tray items retitled at
            // the end are the ones BindIcon created, so BindIcon must have run first.
            btnMouse.Content = MyXml.liCurrentLan[0];
            btnGame.Content = MyXml.liCurrentLan[76];
            btnLight.Content = MyXml.liCurrentLan[85];
            btnMacro.Content = MyXml.liCurrentLan[104];
            btnSetting.Content = MyXml.liCurrentLan[121];

            btnDefault.Text = MyXml.liCurrentLan[15];
            btnOK.Text = MyXml.liCurrentLan[18];

            iout.Content = MyXml.liCurrentLan[12];
            iinput.Content = MyXml.liCurrentLan[13];

            open.Text = MyXml.liCurrentLan[154];
            exit.Text = MyXml.liCurrentLan[155];

        }
        #endregion

        public void FontStyle()
        {
            string mLanguage = MyXml.CurrentLan;
            // Only English gets its own widths and margins; for any other value of
            // MyXml.CurrentLan the sizes already set on the buttons stay unchanged.
            switch (mLanguage)
            {
                case "English":
                    {
                        btnMouse.Width = 77;
                        btnGame.Width = 62;
                        btnLight.Width = 100;
                        btnMacro.Width = 100;
                        btnSetting.Width = 186;
                        btnMouse.Margin = new Thickness(20, 5, 10, 5);
                        btnLight.Margin = new Thickness(50, 5, 10, 5);
                    }
                    break;
            }
        }

        public void Fonts()
        {
            // Needs the language list loaded by Myxml.GetLanguageList, which FindHID calls just
            // before; the page setters below read the same list.
            FontTextSetting();

            FontStyle();

            MouseLight.lightMode1.LightFontSetting();

            MouseGame.GameFontSetting();

            userMacro.MacroFontSetting();

            MouseAdv.AdvancedFontSetting();

        }

        #region 获取配置文件
        public void Config()
        {
            // The worker thread only hands the whole body to the UI thread through
            // Dispatcher.Invoke, so every step runs on the UI thread and the worker just blocks
            // until it is done. The steps touch NotifyIcon, the window icon and MainLogo, which
            // need the UI thread.
            Thread mcfg = new Thread(new ThreadStart(() =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    DataTable myConfig = SQLManage.ConfigRead();

                    // Each step catches its own errors and shows its own message, so a bad Icon
                    // value does not stop the VID and PID from being read.
                    GetIcon(myConfig);

                    GetVID(myConfig);

                    CreateGetHIDThread();

                    GetKey(myConfig);

                    GetLOGO(myConfig);


                }));
            }));
            mcfg.Start();

        }

        private void GetLOGO(DataTable myConfig)
        {
            // Reads row 0 only; an empty table, a missing column or a missing file all land in the
            // catch and show one message. MainLogo loads from the DataFile/Resources folder beside
            // the application through a site-of-origin pack URI.
            try
            {
            CmdMouse.keyMain.SettingLogo(myConfig.Rows[0]["LOGO"].ToString());
         
                MainLogo.Source = new BitmapImage(new Uri("pack://SiteOfOrigin:,,,/DataFile/Resources/" + myConfig.Rows[0]["MainLOGO"].ToString()));

            }
            catch (Exception)
            {

                MessageBox.Show("Logo文件路径文件不存在。");
            }
        }

        private void GetKey(DataTable myConfig)
        {
            // Passes the KeyList column text unchanged to CmdMouse.keyMain.SettingKey; any
            // exception, an empty config table included, shows the generic data error.
            try
            {
                CmdMouse.keyMain.SettingKey(myConfig.Rows[0]["KeyList"].ToString());

            }
            catch (Exception)
            {
                MessageBox.Show("数据错误，请查看DB。");
            }
        }

        private static void GetVID(DataTable myConfig)
        {
            try
            {
                // VIDPID holds two hex numbers separated by a comma, VID first: for example
                // "1A2B,3C4D" gives MouseVID 0x1A2B and MousePID 0x3C4D. If the second part is
                // missing or not hex, the exception comes after MouseVID has been set.
                String[] vidpid = myConfig.Rows[0]["VIDPID"].ToString().Split(',');
                MyHID.MouseVID = Convert.ToInt16(vidpid[0], 16);
                MyHID.MousePID = Convert.ToInt16(vidpid[1], 16);

            }
            catch (Exception)
            {

                MessageBox.Show("VID,PID数据错误，请查看DB。");
            }
        }

        private void GetIcon(DataTable myConfig)
        {
            try
            {
                // The path is StartupPath plus DataFile/Resources plus the Icon column. The same
                // Icon then serves the tray and, through ConventIcon, the window's title bar. A
                // missing file keeps the embedded icon from BindIcon.
                string mIconPosition = System.Windows.Forms.Application.StartupPath + "/DataFile/Resources/" + myConfig.Rows[0]["Icon"].ToString();
                NotifyIcon.Icon = new System.Drawing.Icon(mIconPosition);
                Icon = ConventIcon(NotifyIcon.Icon);
            }
            catch (Exception)
            {
                MessageBox.Show("Icon路径文件不存在。");
            }
        }
        #endregion

        public ImageSource ConventIcon(System.Drawing.Icon myIcon)
        {
            // Copies the icon's native handle into a WPF BitmapSource; Int32Rect.Empty takes the
            // whole image at its own size.
            return Imaging.CreateBitmapSourceFromHIcon(
                             myIcon.Handle,
                             Int32Rect.Empty,
                             System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

        }

        public void CreateGetHIDThread()
        {
            // WindowInteropHelper.Handle is zero until the window's source exists, so this must
            // run after OnSourceInitialized. Config reaches it from Window_Loaded, which is later.
            WindowInteropHelper mHelp = new WindowInteropHelper(this);

            IntPtr mhandle = mHelp.Handle;

            MyHID.ExitfindMyDeviceMouse(mhandle);

        }

        /// <summary>
        /// Filled by InitRad; its order must match tabs 0 to 5 of tabMain, because NotFind checks
        /// myRadio[PageIndex].
        /// </summary>
        public List<RadioButton> myRadio = new List<RadioButton>();

        /// <summary>
        /// The tab to return to when the device is found. It starts at 0 and only PageIndexReader
        /// changes it, always to a value below 6, the index NotFind uses for the not-found page.
        /// </summary>
        public int PageIndex;
        #region 鼠标Init_event
        public void MyHID_Init_event(DeviceState MyDevice, bool Bootloader)
        {
            // The first search's result starts the update check (it reads what was found) and the news poll.
            if (checkNews == null)
            {
                GetUPUserInfro();
                CreateNewsThread();
            }
            // NoFind records the current tab and then either restores the window or switches to
            // the not-found page, depending on whether a mouse is detected. FindEnd calls
            // NotFind(true) whether or not a mouse was detected, and UpFW hides the controls and
            // shows tab 6.
            switch (MyDevice)
            {
                case DeviceState.NoFind:
                    {
                        PageIndexReader();
                        Show(null, null);
                        break;
                    }
                case DeviceState.FindEnd:
                    {
                        if (MyHID.myDeviceDetectedMouse)
                        {
                            // The name list and the temporary game macros are emptied before
                            // GetMacro refills them from the device, so entries from an earlier
                            // read are not kept; TimeEvent then schedules the key check 10 s
                            // later.
                            MacroMain.MarcoNames.Clear();
                            MacroMain.TempGameMacro.Clear();
                            Cmd.GetMacro(MyHID);
                            TimeEvent();
                            CheckPage();
                        }

                        NotFind(true);
                        break;
                    }
                case DeviceState.UpFW:
                    {
                        NotFind(false);
                        break;
                    }
            }
        }

        private void PageIndexReader()
        {
            // Copies tabMain's index only while MyHID.endthreadMouse is set and both the stored
            // and the current index are below 6. For example, a switch from page 3 to the
            // not-found page 6 keeps PageIndex at 3, so the next NotFind(true) returns to page 3.
            if (MyHID.endthreadMouse && PageIndex < 6)
            {
                if (tabMain.SelectedIndex < 6)
                    if (PageIndex != tabMain.SelectedIndex)
                        PageIndex = tabMain.SelectedIndex;
            }
        }
        #endregion

        #region 鼠标对应事件
        public void MyHID_Main_event(DriverEntity en)
        {
            // Dispatcher.Invoke lets this run from any thread, since the pages it updates are WPF
            // controls. MyDirEntity is replaced by the received entity before each page reads it.
            this.Dispatcher.Invoke(new Action(() =>
            {
                MyDirEntity = en;

                CmdMouse.MyMain_KeySetting_event(MyDirEntity);

                MouseAdv.MyMain_AdvancedSetting_event(MyDirEntity);

                MouseLight.MyMain_LightSetting_event(MyDirEntity);

                userMacro.AddMacroNameListData();
            }));
        }
        #endregion
        #region 灯光事件
        private void MyHID_MouseLightSwitch_event(LightSetting Light_Switch)
        {
            // Replaces only the lighting part of MyDirEntity and refreshes only the light page;
            // keys, DPI and the other settings stay as they were.
            this.Dispatcher.Invoke(new Action(() =>
            {
                MyDirEntity.Light_Setting = Light_Switch;
                MouseLight.MyMain_LightSetting_event(MyDirEntity);
            }));

        }
        #endregion
        /// <summary>
        /// 10秒检查按键
        /// </summary>
        public DispatcherTimer timer = new DispatcherTimer();
        public void TimeEvent()
        {
            // Stopping first resets the countdown, so a second call 4 s after the first still
            // waits a full 10 s before SynchronizationNull runs.
            if (timer.IsEnabled)
                timer.Stop();
            timer.Start();
        }

        #region Check检查是否按键有没选中
        public void CheckPage()
        {
            // If none of these four buttons is checked, btnMouse is checked so that a tab button
            // is selected after the device is found.
            if (btnMouse.IsChecked == false && btnLight.IsChecked == false && btnMacro.IsChecked == false && btnHelp.IsChecked == false)
            {
                btnMouse.IsChecked = true;

            }
        }
        #endregion
        #region Show隐藏全部驱动程序界面
        private void Show(object sender, EventArgs e)
        {
            // Shared by the tray paths and the NoFind branch. With a mouse detected it restores,
            // shows and activates the window; otherwise it only switches to the not-found page and
            // leaves the window's visibility as it is.
            if (MyHID.myDeviceDetectedMouse)
            {

                NotFind(true);

                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;

                Visibility = System.Windows.Visibility.Visible;
                ShowInTaskbar = true;
                Activate();
            }
            else
            {

                NotFind(false);
            }
        }
        #endregion

        public void MyNotFind_MainHidd_event()
        {
            // Hides the window and its taskbar button, without the Kernel32.FlushMemory call that
            // Hide makes.
            Visibility = System.Windows.Visibility.Hidden;
            ShowInTaskbar = false;
        }

        #region Hide隐藏全部驱动程序
        private void Hide(object sender, System.EventArgs e)
        {
            // The close button leads here: the window is only hidden, and the process keeps
            // running in the tray until ExitDriver.
            Kernel32.FlushMemory();
            ShowInTaskbar = false;
            Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion
        #region 拖动窗体
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the state check.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion
        #region NotifyIcon左键单击
        /// <summary>
        /// NotifyIcon左键单击打开驱动程序界面
        /// </summary>
        private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Open_Click(null, null);
            }
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FindHID();
        }

        #region NotifyIcon右击菜单打开
        private void Open_Click(object sender, EventArgs e)
        {
            // Shared by the tray left click, the tray Open item and message 1125 with lParam 520,
            // all of which pass null arguments. After the window is shown, SynchronizationKeyNull
            // re-reads macros if any key has a blank name.
            if (Visibility == System.Windows.Visibility.Hidden)
            {
                Show(null, null);
            }
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }
            SynchronizationKeyNull();
        }
        #endregion
        #region 最小化窗体
        private void btnMin_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled also marks the paired bubbling MouseLeftButtonDown
            // handled, so the press is not taken as a window drag as well.
            e.Handled = true;
            Kernel32.FlushMemory();
            WindowState = System.Windows.WindowState.Minimized;
        }
        #endregion

        #region NotifyIcon右击菜单退出
        private void exit_Click(object sender, EventArgs e)
        {
            ExitDriver();
        }

        public void ExitDriver()
        {
            // Hides the tray icon first so it does not remain in the notification area after
            // Shutdown ends the process.
            NotifyIcon.Visible = false;
            Application.Current.Shutdown();
        }
        #endregion
        #region 保存按键
        /// <summary>
        /// The game macros and the entity are sent before the profile is saved. Any exception shows
        /// its message instead of the success message.
        /// </summary>
        private void btnOK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Sends the settings to the device first; if that throws, SaveData is skipped and
                // the profile is not written.
                GameMacroSend();
                SQLManage.SaveData(MyDirEntity, SQLManage.SaveType.MainWin, CurrentProfile);

                OutBuffClass.ShowMsg(MyXml.liCurrentLan[17]);
            }
            catch (Exception ex)
            {
                OutBuffClass.ShowMsg(ex.Message);
            }
        }
        #endregion

        #region 关闭失去鼠标
        private void btnClose_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide(null, null);
        }

        private void btnClose_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press here keeps it from starting a drag; the release handler above
            // then hides the window.
            e.Handled = true;
        }
        #endregion


        /// <summary>
        /// 没有找到鼠标
        /// </summary>
        /// <param name="found"></param>
        public void NotFind(bool found)
        {
            // When found is true, the controls are shown and the remembered tab returns;
            // myRadio[PageIndex] needs PageIndex from 0 to 5, which PageIndexReader keeps. When it
            // is false, they are hidden and tab 6 is shown.
            ControlIsEnabled(found);
            if (found)
            {
                tabMain.SelectedIndex = PageIndex;
                myRadio[PageIndex].IsChecked = true;
            }
            else
            {
                tabMain.SelectedIndex = 6;
            }
        }

        public void ControlIsEnabled(bool show)
        {
            // Hidden, unlike Collapsed, keeps each control's space in the layout, so the window
            // does not reflow when the device comes and goes.
            if (show)
            {
                ProfileGrid.Visibility = System.Windows.Visibility.Visible;
                btnDefault.Visibility = System.Windows.Visibility.Visible;
                btnOK.Visibility = System.Windows.Visibility.Visible;
                btnDown.Visibility = System.Windows.Visibility.Visible;
                btnMouse.Visibility = System.Windows.Visibility.Visible;
                btnMacro.Visibility = System.Windows.Visibility.Visible;
                btnLight.Visibility = System.Windows.Visibility.Visible;
                btnSetting.Visibility = System.Windows.Visibility.Visible;
                btnGame.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ProfileGrid.Visibility = System.Windows.Visibility.Hidden;
                btnDefault.Visibility = System.Windows.Visibility.Hidden;
                btnOK.Visibility = System.Windows.Visibility.Hidden;
                btnDown.Visibility = System.Windows.Visibility.Hidden;
                btnMouse.Visibility = System.Windows.Visibility.Hidden;
                btnMacro.Visibility = System.Windows.Visibility.Hidden;
                btnLight.Visibility = System.Windows.Visibility.Hidden;
                btnSetting.Visibility = System.Windows.Visibility.Hidden;
                btnGame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// 编辑按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_editPro_Click(object sender, RoutedEventArgs e)
        {
            // The rename box takes the switcher's place and starts with the selected name.
            // bt_true_Click or Return in the box applies the new name, and bt_false_Click cancels.
            grid_ProfileEdit.Visibility = System.Windows.Visibility.Visible;
            ComProileSwicth.Visibility = System.Windows.Visibility.Hidden;
            DataRowView mDrv = ComProileSwicth.list.SelectedItem as DataRowView;
            txt_ProfileEdit.Text = mDrv["ProfileName"].ToString();

        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_addPro_Click(object sender, RoutedEventArgs e)
        {
            AddProfileName();
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_delePro_Click(object sender, RoutedEventArgs e)
        {
            // The last profile cannot be deleted: with one item or fewer in the switcher nothing
            // happens.
            if (ComProileSwicth.list.Items.Count > 1)
            {
                DeleteProfile();
            }
        }
        /// <summary>
        /// 导入导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_morePro_Click(object sender, RoutedEventArgs e)
        {
            Pop_Profile.IsOpen = true;

        }

        public static int GameMacroKeyCount = 0;

        private void chk_linkExe_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 加载程序执行，需将鼠标Dpi发送进驱动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void main_ContentRendered(object sender, EventArgs e)
        {
            if (MyDirEntity == null)
            {
                Debug.WriteLine("补发所有数据.................................");
                MainTab.Game.GameMacroList.Clear();
                MacroMain.TempGameMacro.Clear();
                MacroMain.MarcoNames.Clear();

                Cmd.GetMacro(MyHID);
            }
            // When the working directory differs from the executable's folder, the window starts
            // hidden in the tray; otherwise it stays visible and only flushes memory.
            if (Environment.CurrentDirectory != System.Windows.Forms.Application.StartupPath)
            {
                Hide(null, null);
            }
            else
            {
                Kernel32.FlushMemory();
            }
            // ComProileSwicth_SelectChanged does nothing until this is set, so a profile selection
            // made while loading does not clear and resend the device settings.
            CurrentStartSwicth = StartSwicthProfile.StartSwitch;
            SynchronizationKeyNull();
        }
        #region SynchronizationKeyNull
        public void SynchronizationKeyNull()
        {
            // A short-lived worker hands the check to the UI thread. If any key in MyDirEntity has
            // a name that is empty or only whitespace, macros and settings are read back from the
            // device with GetMacro.
            Thread SynchronizationK = new Thread(new ThreadStart(() =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {

                    List<KeySetting> mkl = MyDirEntity.Key_List.ToList().FindAll(var => var.KeyName.Trim().Length <= 0);
                    if (mkl.Count > 0)
                        Cmd.GetMacro(MyHID);
                }));
            }));
            SynchronizationK.Start();
        }
        public void SynchronizationNull(object sender, EventArgs e)
        {
            // Stopping the timer makes the check run once per TimeEvent. Keys whose name is empty
            // or exactly "None" get KeyID reset to DefaultID, and the whole entity is applied to
            // the device. KeyName is not trimmed here, so whitespace-only names do not match,
            // unlike in SynchronizationKeyNull.
            timer.Stop();
            Thread SynchronizationN = new Thread(new ThreadStart(() =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {

                    List<KeySetting> mkl = MyDirEntity.Key_List.ToList().FindAll(var => var.KeyName.Length <= 0 || var.KeyName == "None");
                    if (mkl.Count > 0)
                    {
                        foreach (KeySetting item in mkl)
                        {
                            item.KeyID = item.DefaultID;
                        }
                        OutBuffClass.Apply(MyDirEntity, MyHID);

                    }
                }));
            }));
            SynchronizationN.Start();
        }
        #endregion

        private void btnDown_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        public void ExitDriverEvent()
        {
            // Same steps as ExitDriver.
            NotifyIcon.Visible = false;
            Application.Current.Shutdown();
        }
        #region 获取Profile
        /// <summary>
        /// 获取所有Profile,获取上次断电时,Profile Select Index
        /// </summary>
        public void CreateGetProfileThread()
        {
            // FindHID calls this on the UI thread, where Dispatcher.Invoke runs the body at once.
            // The first row with Apply true becomes CurrentProfile and is selected; if no row has
            // Apply set, nothing is selected and CurrentProfile stays null.
            this.Dispatcher.Invoke(new Action(() =>
           {
               ComProileSwicth.list.DisplayMemberPath = "ProfileName";

               // SelectedValue then refers to the Number column, which lets later code select a
               // profile by its number.
               ComProileSwicth.list.SelectedValuePath = "Number";

               MyDataTable = SQLManage.SelectData(null, SQLManage.SaveType.ProfileSelectAll, null);
               ComProileSwicth.list.ItemsSource = MyDataTable.DefaultView;

               foreach (DataRow dr in MyDataTable.Rows)
               {
                   if (Convert.ToBoolean(dr["Apply"]))
                   {
                       CurrentProfile = dr["ProfileName"].ToString();
                       ComProileSwicth.list.SelectedValue = Convert.ToInt16(dr["Number"]);
                       chk_linkExe.IsChecked = Convert.ToBoolean(dr["IsChooseLink"]);
                       // A linked profile shows its program's file name; otherwise the language
                       // text at index 14 is shown.
                       if (chk_linkExe.IsChecked == true)
                           tbl_lb.Text = dr["linkName"].ToString();
                       else
                           tbl_lb.Text = MyXml.liCurrentLan[14];
                       MouseGame.GetallGameMacro();
                       break;
                   }
               }
           }));
        }
        #endregion

        #region 添加Profile
        public void AddProfileName()
        {
            // Picks the smallest i from 1 to 100 for which MyXml.Profile followed by i is unused,
            // and separately the smallest unused Number from 1 to 100. For example, with base text
            // B and profiles B1 and B3 numbered 1 and 2, the new profile is B2 with number 3. If
            // all 100 are taken, the suffix or the number stays 0.
            int newNumber = 0;
            int newindex = 0;
            string Addname = MyXml.Profile;
            Boolean setname_tf = false;
            Boolean setnumber_tf = false;
            for (int i = 1; i <= 100; i++)
            {
                setname_tf = true;
                for (int j = 0; j < ComProileSwicth.list.Items.Count; j++)
                {
                    string tags = Addname + i;
                    DataRowView mDr = ComProileSwicth.list.Items[j] as DataRowView;
                    if (tags == mDr["ProfileName"].ToString())
                    {
                        setname_tf = false;
                        break;
                    }
                }
                if (setname_tf == true)
                {
                    newindex = i;
                    break;
                }
            }
            for (int i = 1; i <= 100; i++)
            {
                setnumber_tf = true;
                for (int j = 0; j < ComProileSwicth.list.Items.Count; j++)
                {
                    DataRowView mDr = ComProileSwicth.list.Items[j] as DataRowView;
                    if (i == Convert.ToInt16(mDr["Number"]))
                    {
                        setnumber_tf = false;
                        break;
                    }
                }
                if (setnumber_tf == true)
                {
                    newNumber = i;
                    break;
                }
            }

            CurrentProfile = Addname + newindex;

            DriverEntity mde = new DriverEntity();

            // The row reaches MyDataTable only if the database insert succeeds. The new profile
            // takes a fresh DriverEntity's values, has no linked program, and is selected by its
            // number.
            if (SQLManage.ProfileAddDataSave(mde, CurrentProfile, newNumber))
            {
                DataRow NewDr = MyDataTable.NewRow();

                NewDr["Icon"] = mde.ProfileIcon;
                NewDr["Number"] = newNumber;
                NewDr["ProfileName"] = CurrentProfile;
                NewDr["IsChooseLink"] = false;
                NewDr["Apply"] = false;
                NewDr["linkName"] = string.Empty;
                NewDr["PID"] = 0;

                MyDataTable.Rows.Add(NewDr);

                ComProileSwicth.list.ItemsSource = MyDataTable.DefaultView;

                ComProileSwicth.list.SelectedValue = newNumber;
            }
        }


        #endregion
        #region Profile切换
        private void ComProileSwicth_SelectChanged(object sender, EventArgs e)
        {
            // Each switch first clears all macros on the device, then loads the chosen profile's
            // row from the database and sends it through DataTableToProfile.
            if (CurrentStartSwicth == StartSwicthProfile.StartSwitch)
            {
                Thread ProfileSelectChange = new Thread(new ThreadStart(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        OutBuffClass.ClearAllMacro(MyHID);
                        DataRowView mDdrv = ComProileSwicth.list.SelectedItem as DataRowView;
                        CurrentProfile = mDdrv["ProfileName"].ToString();
                        chk_linkExe.IsChecked = Convert.ToBoolean(mDdrv["IsChooseLink"]);
                        // An empty linkName shows the default text at index 14 in place of a
                        // program name.
                        tbl_lb.Text = mDdrv["linkName"].ToString().Length > 0 ? mDdrv["linkName"].ToString() : MyXml.liCurrentLan[14];
                        DataTableToProfile(SQLManage.SelectData(null, SQLManage.SaveType.Profile, CurrentProfile));


                    }));
                }));
                ProfileSelectChange.Start();
            }
        }
        #endregion

        /// <summary>
        /// Profile数据库数据赋值给驱动DriverEntity并发送
        /// </summary>
        /// <param name="Mytable"></param>
        public void DataTableToProfile(DataTable Mytable)
        {
            try
            {
                // Macros for CurrentProfile come from the database, and the game macros reloaded
                // by GetallGameMacro are appended to the same list, so ApplyMacro sends both
                // together.
                List<Macro> macrolist = SQLManage.SelectAllMacro(CurrentProfile);

                MouseGame.GetallGameMacro();

                GameMacroDataArrSend(ref macrolist);

                DriverEntity tempData = new DriverEntity();

                // Light is stored as bytes that SQLManage turns back into JSON text; that text
                // becomes the LightSetting further down.
                byte[] mlightByte = (byte[])Mytable.Rows[0]["Light"];

                string mt = SQLManage.DeSerializeDataToString(mlightByte);

                // DPIData must hold at least four numbers separated by single spaces, one per DPI
                // stage: for example "2 5 7 0" gives DPI1_X 2 up to DPI4_X 0. Two spaces in a row
                // make an empty part, and Convert then throws.
                string[] sDPI = Mytable.Rows[0]["DPIData"].ToString().Split(' ');
                tempData.DPI1_X = Convert.ToInt16(sDPI[0]);
                tempData.DPI2_X = Convert.ToInt16(sDPI[1]);
                tempData.DPI3_X = Convert.ToInt16(sDPI[2]);
                tempData.DPI4_X = Convert.ToInt16(sDPI[3]);

                tempData.CurrentDPILv = Convert.ToInt16(Mytable.Rows[0]["DPILevel"]);
                tempData.DPISwitch = Convert.ToInt16(Mytable.Rows[0]["DPISwicth"]);
                tempData.ReportRate = Convert.ToInt16(Mytable.Rows[0]["Reportrate"]);
                tempData.WheelSpeed = Convert.ToInt16(Mytable.Rows[0]["WheelLines"]);
                tempData.DoubleClick = Convert.ToInt16(Mytable.Rows[0]["DoubleClkSpeed"]);
                tempData.MousePoint = Convert.ToInt16(Mytable.Rows[0]["MouseSpeed"]);
                tempData.MouseSpeedaccuracy = Convert.ToInt16(Mytable.Rows[0]["MouseSpeedaccuracy"]);
                tempData.AngleSnap = Convert.ToInt16(Mytable.Rows[0]["PointLines"]);
                tempData.WheelPage = Convert.ToInt16(Mytable.Rows[0]["WheelPage"]);

                tempData.Light_Setting = SQLManage.DeserializeJsonToObject<LightSetting>(mt);

                // The nine keys are appended in a fixed order (left, right, middle, forward, back,
                // increase, reduce, wheel up, wheel down). Each reads its key id and four byte
                // columns that share the same prefix.
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["LeftKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["LeftByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["LeftByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["LeftByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["LeftByte4"])
                });
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["RightKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["RightByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["RightByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["RightByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["RightByte4"])
                });

                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["MidKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["MidByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["MidByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["MidByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["MidByte4"])
                });
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["ForwardKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["ForwardByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["ForwardByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["ForwardByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["ForwardByte4"])
                });

                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["BackKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["BackByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["BackByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["BackByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["BackByte4"])
                });
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["IncreaseKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["IncreaseByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["IncreaseByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["IncreaseByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["IncreaseByte4"])
                });

                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["ReduceKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["ReduceByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["ReduceByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["ReduceByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["ReduceByte4"])
                });
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["RollerUpKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["RollerUpByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["RollerUpByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["RollerUpByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["RollerUpByte4"])
                });
                tempData.Key_List.Add(new KeySetting()
                {
                    KeyID = Convert.ToByte(Mytable.Rows[0]["RollerDownKey"]),
                    Byte1 = Convert.ToByte(Mytable.Rows[0]["RollerDownByte1"]),
                    Byte2 = Convert.ToByte(Mytable.Rows[0]["RollerDownByte2"]),
                    Byte3 = Convert.ToByte(Mytable.Rows[0]["RollerDownByte3"]),
                    Byte4 = Convert.ToByte(Mytable.Rows[0]["RollerDownByte4"])
                });

                // The settings are sent before the macros, with a 200 ms pause between the two
                // sends, the same gap GameMacroSend uses.
                OutBuffClass.Apply(tempData, MyHID);
                Thread.Sleep(200);
                Cmd.ApplyMacro(macrolist);
                // ApplyMacro reads the mouse back only after sending macros; with none, read it
                // here, so that the pages and MyDirEntity hold the profile switched to.
                if (macrolist.Count == 0) Cmd.GetMacro(MyHID);

                // WheelPage is passed as true only when it equals 1, and any MouseSpeedaccuracy
                // other than 0 is passed as true.
                OutBuffClass.WheelSetting(tempData.WheelPage == 1 ? true : false, tempData.WheelSpeed);
                OutBuffClass.DoubleClickSetting(tempData.DoubleClick);
                OutBuffClass.SetMousePrecision((tempData.MouseSpeedaccuracy == 0 ? false : true));
                OutBuffClass.SetMousePointParam(tempData.MousePoint);

                // The switch is recorded in the database last. If any step above throws, this is
                // skipped and the exception reaches the caller.
                SQLManage.SaveData(null, SQLManage.SaveType.ProfileSwicth, CurrentProfile);

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Backs the switcher list. Every add, rename, delete and import edits this table and then
        /// reassigns its DefaultView as ItemsSource.
        /// </summary>
        public static DataTable MyDataTable;
        /// <summary>
        /// 删除Profile
        /// </summary>
        public void DeleteProfile()
        {
            try
            {
                // Finds the row of CurrentProfile by its name; if no row matches, Mydr stays null
                // and the delete below throws.
                DataRow Mydr = null;
                foreach (DataRow dr in MyDataTable.Rows)
                {
                    if (dr["ProfileName"].ToString() == CurrentProfile)
                    {
                        Mydr = dr;
                        break;
                    }
                }
                // The selection moves to the previous item, or from the first item to the last,
                // before the row is removed. For example, in a list of two, deleting item 0
                // selects item 1.
                if (ComProileSwicth.list.SelectedIndex > 0)
                {
                    ComProileSwicth.list.SelectedIndex = ComProileSwicth.list.SelectedIndex - 1;
                }
                else
                {
                    if (ComProileSwicth.list.Items.Count > 0)
                    {
                        ComProileSwicth.list.SelectedIndex = ComProileSwicth.list.Items.Count - 1;
                    }
                }

                // The database entry is deleted first, then the table row, and the list is rebound
                // to the updated view.
                SQLManage.SaveData(null, SQLManage.SaveType.ProfileDel, Mydr["ProfileName"].ToString());
                MyDataTable.Rows.Remove(Mydr);
                ComProileSwicth.list.ItemsSource = MyDataTable.DefaultView;


            }
            catch (Exception)
            {
                throw;
            }

        }
        #region 重命名
        private void bt_true_Click(object sender, RoutedEventArgs e)
        {
            EditProfileName();
        }
        /// <summary>
        /// 编辑Prifle名称
        /// </summary>
        private void EditProfileName()
        {

            // Renames only when no row already has the new name, using an exact, case-sensitive
            // comparison. The profile update must report at least one changed row before the macro
            // and game records and the table row take the new name. Either way, the switcher is
            // shown again and the edit box hidden.
            DataRowView mDrv = ComProileSwicth.list.SelectedItem as DataRowView;

            string ProfileName = mDrv["ProfileName"].ToString();

            string EProfileName = txt_ProfileEdit.Text;

            Boolean nameExists = false;

            foreach (DataRow dr in MyDataTable.Rows)
            {
                if (dr["ProfileName"].ToString() == EProfileName)
                {
                    nameExists = true;
                    break;
                }
            }

            if (nameExists == false)
            {
                foreach (DataRow dr in MyDataTable.Rows)
                {
                    if (dr["ProfileName"].ToString() == ProfileName)
                    {
                        int mNumber = Convert.ToInt16(dr["Number"].ToString());
                        if (SQLManage.UpdateProfileName(mNumber, EProfileName, ProfileName) > 0)
                        {
                            CurrentProfile = EProfileName;
                            SQLManage.UpdateMacroName(EProfileName, ProfileName);

                            SQLManage.UpdateGameName(EProfileName, ProfileName);

                            dr["ProfileName"] = EProfileName;
                            ComProileSwicth.list.ItemsSource = MyDataTable.DefaultView;
                        }
                        break;
                    }
                }
            }
            else
            {
                OutBuffClass.ShowMsg(EProfileName + " " + MyXml.liCurrentLan[140]);
            }

            ComProileSwicth.Visibility = System.Windows.Visibility.Visible;
            grid_ProfileEdit.Visibility = System.Windows.Visibility.Hidden;
        }


        #endregion

        private void bt_false_Click(object sender, RoutedEventArgs e)
        {
            grid_ProfileEdit.Visibility = Visibility.Hidden;
            ComProileSwicth.Visibility = System.Windows.Visibility.Visible;
        }

        private void txt_ProfileEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return in the edit box applies the rename as bt_true_Click does; every other key
            // passes through.
            if (e.Key == Key.Return)
            {
                EditProfileName();
            }
        }
        #region Refection

        #region Profile程序检测线程
        /// <summary>
        /// 创建Profile程序检测线程
        /// </summary>
        private void CreateCheckAppThread()
        {
            // A new thread is made only when none exists or the old one has stopped. IsBackground
            // lets the process exit while the endless loop still runs.
            if (checkPross == null || checkPross.ThreadState == System.Threading.ThreadState.Stopped)
            {
                try
                {
                    if (checkPross != null)
                        checkPross.Abort();

                    checkPross = new Thread(new ThreadStart(checkfunction));

                    checkPross.IsBackground = true;

                    checkPross.Start();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// The profile-watch loop started from FindHID.
        /// </summary>
        public Thread checkPross;
        /// <summary>
        /// Also used as a flag by MyHID_Init_event: while it is null, the next Init_event starts
        /// the update check and the news poll.
        /// </summary>
        public Thread checkNews;
        /// <summary>
        /// 创建我的新闻
        /// </summary>
        private void CreateNewsThread()
        {
            // Same guard as CreateCheckAppThread: a new news thread starts only if none exists or
            // the previous one has stopped.
            if (checkNews == null || checkNews.ThreadState == System.Threading.ThreadState.Stopped)
            {
                try
                {
                    if (checkNews != null)
                        checkNews.Abort();
                    checkNews = new Thread(new ThreadStart(checkfunctionNews));
                    checkNews.IsBackground = true;
                    checkNews.Start();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The loop polls every 3 s. An exception in one round is dropped and the next round runs
        /// 3 s later.
        /// </summary>
        private void checkfunction()
        {
            try
            {
                while (true)
                {

                    try { checkPro(); } catch (Exception) { }
                    Thread.Sleep(3000);
                }
            }
            catch (Exception)
            {
            }
        }

        private void checkfunctionNews()
        {
            try
            {
                // ShowNews catches its own exceptions, so this loop keeps polling every 20 s.
                while (true)
                {
                    ShowNews();
                    Thread.Sleep(20000);
                }
            }
            catch (Exception)
            {
            }
        }
        public void GetUPUserInfro()
        {
            // Runs on its own thread and uses Dispatcher.Invoke only to show dialogs. The software
            // update dialog appears only if LoadNowDriverInfro returns at least two entries, the
            // last is non-empty, the second-to-last is exactly "1", and CheckNewSoftVersion
            // reports checkVar. For example, ["x","1","y"] qualifies and ["x","0","y"] does not.
            Thread checkVer = new Thread(new ThreadStart(() =>
            {
                UpdateDriverServerer mDServer = new UpdateDriverServerer();
                mDServer.GetCustomInfro();
                List<String> userList = mDServer.LoadNowDriverInfro();
                if (userList.Count > 1)
                {
                    if (!String.IsNullOrEmpty(userList[userList.Count - 1].ToString()))
                    {
                        if (userList[userList.Count - 2].ToString() == "1")
                        {
                            DriverUpEntity mDriverUp = mDServer.CheckNewSoftVersion();
                            if (mDriverUp.checkVar)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        DriverUpdate mFormMessage = new DriverUpdate(mDriverUp);
                                        mFormMessage.Owner = this;
                                        mFormMessage.ShowDialog();

                                    }
                                    catch (Exception)
                                    {

                                        throw;
                                    }
                                }));
                            }
                        }
                    }
                }


                //检查驱动程序版本是否需要更新
                if (MyHID.MyCurrentVer == 0 && !MyHID.endthreadMouse || MyHID.isMouseUpdate)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UpdateFW mfw = new UpdateFW();
                        mfw.Owner = this;
                        mfw.ShowDialog();
                    }));
                }

            }));
            checkVer.Start();

        }


        public UpdateServer UpServer;
        public void ShowNews()
        {
            try
            {
                // UpServer is created on the first poll and reused by later ones.
                if (UpServer == null)
                    UpServer = new UpdateServer();

                TaskEntity mTask = UpServer.CheckNews();

                // A TaskForm opens without an owner and without blocking each time CheckNews
                // reports news, so several can be open at once. Any exception, including one from
                // building the form, is dropped so the polling loop goes on.
                if (mTask.GetNews)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if (mTask != null)
                            {
                                TaskForm mFormMessage = new TaskForm(mTask);

                                mFormMessage.Show();
                            }

                        }
                        catch (Exception)
                        {

                            throw;
                        }
                    }));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Profile刷新切换
        /// </summary>
        public void checkPro()
        {
            // Each returned row is a profile linked to a program. Kernel32.GetProcessByName is
            // called with the linked name minus ".exe" and its result is compared with the row's
            // stored PID. The first row where they differ is selected, unless it is already
            // selected, and the loop stops there.
            DataTable mDt = SQLManage.SelectData(null, SQLManage.SaveType.ProfileAppSwicth, null);
            if (mDt.Rows.Count > 0)
            {
                for (int i = 0; i < mDt.Rows.Count; i++)
                {
                    Boolean isChooseLink = false;

                    // An empty IsChooseLink value counts as false.
                    if (mDt.Rows[i]["IsChooseLink"].ToString().Length > 0)
                        isChooseLink = Convert.ToBoolean(mDt.Rows[i]["IsChooseLink"].ToString());

                    if (Kernel32.GetProcessByName(mDt.Rows[i]["linkName"].ToString().Replace(".exe", "")) != Convert.ToInt32(mDt.Rows[i]["PID"]))
                    {
                        // Dispatcher.Invoke is synchronous, so the lambda still sees this value of
                        // i. The new id is written to the selected switcher row, which belongs to
                        // MyDataTable.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if ((ComProileSwicth.list.SelectedItem as DataRowView)["ProfileName"].ToString() != mDt.Rows[i]["ProfileName"].ToString())
                                {
                                    ComProileSwicth.list.SelectedValue = Convert.ToInt16(mDt.Rows[i]["Number"]);
                                    (ComProileSwicth.list.SelectedItem as DataRowView)["PID"] = Kernel32.GetProcessByName(mDt.Rows[i]["linkName"].ToString().Replace(".exe", ""));


                                }
                            }
                            catch (Exception)
                            {

                                throw;
                            }

                        }));
                        break;
                    }
                }
            }
        }
        #endregion

        #region 检测程序功能判断
        /// <summary>
        /// 检查程序
        /// </summary>
        public void CheckApp()
        {
            // Binds the selected profile to an executable chosen starting from the desktop folder.
            // Only the file name is kept and PID resets to 0. The check box is unticked again if
            // the dialog is cancelled or the database update fails.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            openFileDialog1.Filter = "exe files (*.exe)|*.exe";
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == true)
            {
                //绑定程序
                string chooseProgram = System.IO.Path.GetFileName(openFileDialog1.FileName);
                DataRowView mrdv = ComProileSwicth.list.SelectedItem as DataRowView;

                mrdv["IsChooseLink"] = true;
                mrdv["linkName"] = chooseProgram;
                mrdv["PID"] = 0;

                if (SQLManage.UpdateProfileAppCheck(mrdv))
                    tbl_lb.Text = chooseProgram;
                else
                    chk_linkExe.IsChecked = false;
            }
            else
                chk_linkExe.IsChecked = false;
        }

        public void NotCheckApp()
        {
            // Clears the link on the selected profile. If the database update fails, the check box
            // is ticked again so it matches what is stored.
            string chooseProgram = string.Empty;

            DataRowView mrdv = ComProileSwicth.list.SelectedItem as DataRowView;

            mrdv["IsChooseLink"] = false;
            mrdv["linkName"] = chooseProgram;
            mrdv["PID"] = 0;

            if (SQLManage.UpdateProfileAppCheck(mrdv))
                tbl_lb.Text = MyXml.liCurrentLan[14];
            else
                chk_linkExe.IsChecked = true;
        }
        #endregion

        private void chk_linkExe_Click(object sender, RoutedEventArgs e)
        {
            // Click fires after the toggle, so IsChecked already holds the new state: ticking
            // opens the program dialog, and unticking removes the link.
            if (chk_linkExe.IsChecked == true)
                CheckApp();
            else
                NotCheckApp();
        }
        #endregion
        /// <summary>
        /// Name of the profile that saves, exports and macro loads refer to. Loading, adding,
        /// switching, renaming and importing all set it.
        /// </summary>
        public static String CurrentProfile;
        public enum ProfileSwicth
        {
            ProfileSwicth,
            ProfileInputSwicth
        }
        public enum StartSwicthProfile
        {
            StartNoSwitch,
            StartSwitch
        }
        /// <summary>
        /// Stays StartNoSwitch until main_ContentRendered; until then a changed selection in the
        /// switcher sends nothing to the device.
        /// </summary>
        public StartSwicthProfile CurrentStartSwicth = StartSwicthProfile.StartNoSwitch;

        private void ListBoxItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OutProfile();
        }

        private void ListBoxItem_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            InputProfile();
        }

        public void OutProfile()
        {
            // Suggests CurrentProfile as the file name and leaves the export of that profile to
            // SQLManage.OutProfile; cancelling the dialog does nothing.
            SaveFileDialog OutProfile = new SaveFileDialog();
            OutProfile.Filter = "db files (*.db) | *.db";
            OutProfile.FileName = CurrentProfile;

            OutProfile.RestoreDirectory = true;

            if (OutProfile.ShowDialog() == true)
            {
                string myOutFile = OutProfile.FileName;
                SQLManage.OutProfile(CurrentProfile, myOutFile);
            }
        }

        /// <summary>
        /// 导入Profile
        /// </summary>
        public void InputProfile()
        {
            try
            {
                OpenFileDialog InProfile = new OpenFileDialog();
                InProfile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                InProfile.Filter = "db files (*.db)|*.db";
                InProfile.RestoreDirectory = true;
                if (InProfile.ShowDialog() == true)
                {
                    string myInputFile = InProfile.FileName;
                    // The profile name stored inside the imported file wins over the file name
                    // read here. If a profile with that name already exists, the import stops with
                    // a message before any device macros are cleared.
                    string ProfileName = Path.GetFileNameWithoutExtension(InProfile.FileName);
                    DriverEntity mDriverE = SQLManage.InputProfile(myInputFile);
                    ProfileName = mDriverE.ProfileName;
                    foreach (DataRow dr in MyDataTable.Rows)
                    {
                        if (dr["ProfileName"].ToString() == ProfileName)
                        {
                            OutBuffClass.ShowMsg(ProfileName + " " + MyXml.liCurrentLan[140]);
                            return;
                        }
                    }
                    OutBuffClass.ClearAllMacro(MyHID);
                    int newNumber = 0;
                    Boolean setnumber_tf = false;
                    // Same smallest-free-Number search from 1 to 100 as in AddProfileName; if all
                    // numbers are taken it stays 0.
                    for (int i = 1; i <= 100; i++)
                    {
                        setnumber_tf = true;
                        for (int j = 0; j < ComProileSwicth.list.Items.Count; j++)
                        {

                            DataRowView mDr = ComProileSwicth.list.Items[j] as DataRowView;
                            if (i == Convert.ToInt16(mDr["Number"]))
                            {
                                setnumber_tf = false;
                                break;
                            }
                        }
                        if (setnumber_tf == true)
                        {
                            newNumber = i;
                            break;
                        }
                    }

                    CurrentProfile = mDriverE.ProfileName;

                    // The profile insert, the macro save and the game macro save must each succeed
                    // in turn before the row is added and selected. Unlike AddProfileName, the
                    // imported row is marked Apply true.
                    if (SQLManage.InsertProfile(mDriverE, CurrentProfile, newNumber))
                    {
                        if (Cmd.SaveInputMacro(mDriverE.MacroList, ProfileName))
                        {
                            if (Cmd.SaveGameMacro(mDriverE.GameMacroList))
                            {

                                DataRow NewDr = MyDataTable.NewRow();

                                NewDr["Number"] = newNumber;
                                NewDr["ProfileName"] = CurrentProfile;
                                NewDr["IsChooseLink"] = mDriverE.IsChooseLink;
                                NewDr["Apply"] = true;
                                NewDr["linkName"] = mDriverE.linkName;
                                NewDr["Icon"] = mDriverE.ProfileIcon;
                                NewDr["PID"] = 0;

                                MyDataTable.Rows.Add(NewDr);

                                ComProileSwicth.list.ItemsSource = MyDataTable.DefaultView;

                                ComProileSwicth.list.SelectedValue = newNumber;

                                if (mDriverE.IsChooseLink)
                                {
                                    chk_linkExe.IsChecked = true;
                                    tbl_lb.Text = mDriverE.linkName;
                                }
                                else
                                {
                                    chk_linkExe.IsChecked = false;
                                    tbl_lb.Text = MyXml.liCurrentLan[14];
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }


        }

        private void btnDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            ifMsg InMsg = new ifMsg(MyXml.liCurrentLan[16] + "?");
            InMsg.Owner = this;
            // After confirmation, keys and all other settings in MyDirEntity are reset, sent to
            // the device, shown on the light page, saved for CurrentProfile, and finally passed to
            // DefaultSystemSetting.
            if (InMsg.ShowDialog() == true)
            {
                Thread mDe = new Thread(new ThreadStart(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            DefaultKey();
                            DefualtLight();
                            OutBuffClass.Apply(MyDirEntity, MyHID);
                            MouseLight.MyMain_LightSetting_event(MyDirEntity);
                            SQLManage.SaveData(MyDirEntity, SQLManage.SaveType.All, CurrentProfile);
                            DefaultSystemSetting();
                        }
                        catch (Exception)
                        {

                            throw;
                        }
                    }));
                }));
                mDe.Start();
            }

        }

        public void DefaultKey()
        {
            // Resets only KeyID to DefaultID; each key's Byte1 to Byte4 keep their values.
            foreach (KeySetting mKey in MyDirEntity.Key_List)
            {
                mKey.KeyID = mKey.DefaultID;
            }
        }

        public void DefualtLight()
        {

            // Besides the lighting, this also resets the DPI stages, report rate, double-click,
            // wheel and pointer values to fixed constants. DefaultSystemSetting later reads the
            // wheel, double-click, precision and pointer values back from MyDirEntity.
            MyDirEntity.Light_Setting.ModeIndex = 1;
            MyDirEntity.Light_Setting.BreatherFrame = 0;
            MyDirEntity.Light_Setting.LightBreather = 4;
            MyDirEntity.Light_Setting.ColorCycleFrame = 0;

            MyDirEntity.Light_Setting.ColorIndex = 63;
            MyDirEntity.Light_Setting.CustomizeColorIndex = 63;

            MyDirEntity.Light_Setting.ColorBuff[0] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[1] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[2] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[3] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[4] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[5] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[6] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[7] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[8] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[9] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[10] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[11] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[12] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[13] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[14] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[15] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[16] = 0x00;
            MyDirEntity.Light_Setting.ColorBuff[17] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[18] = 0xFA;
            MyDirEntity.Light_Setting.ColorBuff[19] = 0x64;
            MyDirEntity.Light_Setting.ColorBuff[20] = 0x00;


            MyDirEntity.DPI1_X = 0x02;
            MyDirEntity.DPI2_X = 0x05;
            MyDirEntity.DPI3_X = 0x07;
            MyDirEntity.DPI4_X = 0x00;
            MyDirEntity.CurrentDPILv = 0x01;
            MyDirEntity.DPISwitch = 0x0F;

            MyDirEntity.ReportRate = 250;
            MyDirEntity.DoubleClick = 0x226;
            MyDirEntity.WheelSpeed = 0x03;
            MyDirEntity.WheelPage = 0x00;
            MyDirEntity.MousePoint = 0x0A;
            MyDirEntity.MouseSpeedaccuracy = 0x00;

        }

        public void LightByte()
        {
            MouseLight.lightMode1.MainDefualt();
        }
        public void DefaultSystemSetting()
        {
            // The same four calls that end DataTableToProfile, taking their values from
            // MyDirEntity.
            OutBuffClass.WheelSetting(MyDirEntity.WheelPage == 1 ? true : false, MyDirEntity.WheelSpeed);
            OutBuffClass.DoubleClickSetting(MyDirEntity.DoubleClick);
            OutBuffClass.SetMousePrecision((MyDirEntity.MouseSpeedaccuracy == 0 ? false : true));
            OutBuffClass.SetMousePointParam(MyDirEntity.MousePoint);
        }
        #region 界面TAB切换
        private void btnMouse_Checked(object sender, RoutedEventArgs e)
        {
            // Shared by the tab radio buttons: each button's Tag holds its tab index as a number.
            // The profile bar stays visible only on tab 0.
            tabMain.SelectedIndex = Convert.ToInt16((sender as RadioButton).Tag);

          
            if (tabMain.SelectedIndex > 0)
            {
                ProfileGrid.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                ProfileGrid.Visibility = System.Windows.Visibility.Visible;
            }

        }
        #endregion

        private void imageButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            imageButton mimagebutton = sender as imageButton;
            // Tags 0, 1 and 2 each open a fixed web address through Process.Start with the default
            // handler. Tag 3 and any other number do nothing, and a Tag that is not a number
            // throws.
            switch (Convert.ToInt16(mimagebutton.Tag))
            {
                case 0:
                    {
                        Process.Start("http://www.mouse-vendor.example/");
                        break;
                    }
                case 1:
                    {
                        Process.Start("http://www.mouse-vendor.example/view/zty.html");
                        break;
                    }
                case 2:
                    {
                        Process.Start("https://weibo.com/p/0000000000000000/home");
                        break;
                    }
                case 3:
                    {

                        break;
                    }
            }
        }

        private void btnFW_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a new message list window on each release, without an owner, so several can be
            // open.
            FrmMessageList mMessage = new FrmMessageList();
            mMessage.Show();
        }

        /// <summary>
        /// 发送Game按键DATA
        /// </summary>
        public void GameMacroSend()
        {
            // When OutBuffClass.IsGameMacro is set, each key with KeyID 0xC9 has the macro whose
            // id is in Byte2 deleted from the device and rebuilt from GameMacroList. The entity is
            // then applied, the rebuilt macros follow 200 ms later, and the flag is cleared.
            // Otherwise only the entity is applied.
            if (OutBuffClass.IsGameMacro)
            {
                List<Macro> mMarco = new List<Macro>();
                foreach (KeySetting ks in MyDirEntity.Key_List)
                {
                    if (ks.KeyID == 0xC9)
                    {
                        // Each delete waits 100 ms first, so with three such keys the deletes
                        // alone take at least 300 ms.
                        Thread.Sleep(100);
                        Cmd.DelMacroNoDefault(ks.Byte2, MyHID);
                        mMarco.Add(GetGameMacroData(MainTab.Game.GameMacroList.ToList().Find(var => var.MacroID == ks.Byte2)));

                    }
                }
                OutBuffClass.Apply(MyDirEntity, MyHID);
                Thread.Sleep(200);
                Cmd.ApplyMacro(mMarco);
                OutBuffClass.IsGameMacro = false;
            }
            else
                OutBuffClass.Apply(MyDirEntity, MyHID);
        }

        public Macro GetGameMacroData(GameMacro gm)
        {
            // Builds a three-step macro: events 0x04 and 0x05 with key value 1, then event 0x06
            // with PointY taken from MacroPoint. For example, a MacroDelay of 20 gives each of the
            // three steps a delay of 20, and MacroCount becomes Number.
            Macro mag = new Macro();
            ObservableCollection<LayerItem> mLayers = new ObservableCollection<LayerItem>();
            LayerItem mi = new LayerItem() { KeyValue = 1, Content = MyXml.liCurrentLan[1], MyContent = MyXml.liCurrentLan[1], EventType = 0x04, Num = 1, Delay = Convert.ToInt16(gm.MacroDelay) };
            LayerItem mi2 = new LayerItem() { KeyValue = 1, Content = MyXml.liCurrentLan[1], MyContent = MyXml.liCurrentLan[1], EventType = 0x05, Num = 2, Delay = Convert.ToInt16(gm.MacroDelay) };

            LayerItem mi3 = new LayerItem() { KeyValue = 0, Content = "", MyContent = "", EventType = 0x06, Num = 3, Delay = Convert.ToInt16(gm.MacroDelay), PointX = 0, PointY = Convert.ToInt16(gm.MacroPoint) };
            mLayers.Add(mi);
            mLayers.Add(mi2);
            mLayers.Add(mi3);

            mag.MacroID = gm.MacroID;
            mag.MacroName = gm.MacroName;
            mag.MacroItemData = new MacroDatas();
            mag.MacroItemData.MacroLayers = mLayers;
            mag.Number = Convert.ToInt16(gm.MacroCount);
            return mag;
        }

        public void GameMacroDataArrSend(ref List<Macro> gmarr)
        {
            // Appends one built macro per GameMacroList entry, in list order, to the caller's
            // list, which grows in place.
            foreach (GameMacro gm in MainTab.Game.GameMacroList)
            {
                gmarr.Add(GetGameMacroData(gm));
            }
        }
    }
}
