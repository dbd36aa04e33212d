using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace G90Pro.Cmd
{
    /// <summary>
    /// 驱动实体类  ！！！！不能删除任何属性  都影响到沟通键鼠数据
    /// </summary>
    public class DriverEntity:INotifyPropertyChanged
    {
        /// <summary>
        /// Only ProfileIcon raises PropertyChanged. The DPI, light, rate and wheel values are plain
        /// fields, and they change without notifying anything.
        /// </summary>
        public ObservableCollection<KeySetting> Key_List { get; set; } = new ObservableCollection<KeySetting>();
        public bool IsChooseLink { get; set; }
        public string linkName { get; set; }

        /// <summary>
        /// 宏定义列表
        /// </summary>
        public List<Macro> MacroList { get; set; } = new List<Macro>();//宏定义
        /// <summary>
        /// 光源设置
        /// </summary>
        public LightSetting Light_Setting;//灯光设置

        /// <summary>
        /// DPI图标
        /// </summary>
        public int DPI1_X;
        public int DPI1_Y;
        public int DPI2_X;
        public int DPI2_Y;
        public int DPI3_X;
        public int DPI3_Y;
        public int DPI4_X;
        public int DPI4_Y;
        public int DPI5_X;
        public int DPI5_Y;
        public int DPI6_X;
        public int DPI6_Y;
        public int DPI7_X;
        public int DPI7_Y;
        public int DPI8_X;
        public int DPI8_Y;
        /// <summary>
        /// DPI等级
        /// </summary>
        public int DPIOne;
        public int DPITwo;
        public int DPIThree;
        public int DPIFour;
        public int DPIFive;
        public int DPISix;
        public int DPISeven;

        private byte[] profileIcon;
        private ObservableCollection<GameMacro> gameMacroList;

        /// <summary>
        /// 当前DPI
        /// </summary>
        public int CurrentDPILv;
        /// <summary>
        /// 报告时间
        /// </summary>
        public int ReportRate;
        /// <summary>
        /// LED灯A开关
        /// </summary>
        public int LightLEDZA;
        /// <summary>
        /// 鼠标灯logo开关
        /// </summary>
        public int LightLogo;
        /// <summary>
        /// LED灯B开关
        /// </summary>
        public int LightLEDZB;
        /// <summary>
        /// 双击延时
        /// </summary>
        public int DoubleClick;
        /// <summary>
        /// 滚轮速度
        /// </summary>
        public int WheelSpeed;
        /// <summary>
        /// DPI开关
        /// </summary>
        public int DPISwitch;
        /// <summary>
        /// 瞄准位移修正
        /// </summary>
        public int AngleSnap;
        /// <summary>
        /// 鼠标回报率
        /// </summary>
        public int MousePoint;
        /// <summary>
        /// 鼠标精准度
        /// </summary>
        public int MouseSpeedaccuracy;
        /// <summary>
        /// 滚轮格数
        /// </summary>
        public int WheelPage;
        /// <summary>
        /// 升降测试
        /// </summary>
        public int Height;

        /// <summary>
        /// 配置方案
        /// </summary>
        private string profileName;

        /// <summary>
        /// 宏列表
        /// </summary>
        public ObservableCollection<GameMacro> GameMacroList
        {
            get { return gameMacroList; }
            // Replacing the list raises no PropertyChanged, unlike ProfileIcon.
            set
            {
                gameMacroList = value;
            }
        }

        /// <summary>
        /// 当前配置名称
        /// </summary>
        public string ProfileName
        {
            get { return profileName; }
            set
            {
                profileName = value;
            }
        }
        /// <summary>
        /// 属性变化时候 触发该事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变化时 传的值
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 当前配置方案头像
        /// </summary>
        public byte[] ProfileIcon
        {
            get { return profileIcon; }
            set
            {
                // The event is raised on every assignment, even when the same array is set again.
                profileIcon = value;
                this.OnPropertyChanged("ProfileIcon");
            }
        }
    }
}
