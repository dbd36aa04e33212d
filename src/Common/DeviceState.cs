namespace Common
{
    /// <summary>
    /// What the device search found, passed to HIDCommonClass.Init_event: no mouse, the mouse
    /// ready for settings, or the mouse in firmware-update mode.
    /// </summary>
    public enum DeviceState
    {
        NoFind,
        FindEnd,
        UpFW
    }
}
