/*
 * Holds descriptive data for one device (name, model, maker, serial number, OS type, connection
 * state, version and root flag) and adds read-only display strings derived from it.
 */
namespace G90Pro.子界面
{
    public class Device
    {
        /// <summary>
        /// 设备名称，系统序列号
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 机型
        /// </summary>
        public string Mode { get; set; }
        /// <summary>
        /// 生产厂商
        /// </summary>
        public string Manufacturer { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }

        public EnumOSType OSType { get; set; }
        /// <summary>
        /// 设备连接状态
        /// </summary>
        public EnumDeviceState State { get; set; }
        public string StateDesc
        {
            get { return "aaa"; }
        }

        public string Version { get; set; }
        public bool IsRoot { get; set; }
        /// <summary>
        /// Maps the IsRoot flag to one of two fixed display labels, the first when true and the
        /// second when false.
        /// </summary>
        public string IsRootDesc
        {
            get
            {
                if (IsRoot)
                {
                    return "已Root";
                }
                else
                {
                    return "未Root";
                }
            }
        }
        /// <summary>
        /// Returns Name, so controls that show the object directly display the device name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
