namespace G90Pro.HID
{
    /// <summary>
    /// Kind of a game (recoil) macro. Stored as a number in GameMacroInfo.Data, so the values stay
    /// fixed. 普通压枪 sends the macro alone; 计数压枪 also sends GameMacro.MacroCount.
    /// </summary>
    public enum GameMacroType
    {
        普通压枪 = 0,
        计数压枪 = 1
    }
}
