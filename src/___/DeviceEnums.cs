/*
 * Two enums: a device's operating system, and whether it is online.
 */
namespace G90Pro.子界面
{
    public enum EnumOSType
    {
        Android,
        IOS
    }

    public enum EnumDeviceState
    {
        Online,
        Offline
    }
}
