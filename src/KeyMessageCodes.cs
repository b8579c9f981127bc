// Window message codes for keyboard and dialog handling
//
internal static class KeyMessageCodes
{
    /// <summary>
    /// Keyboard and dialog message values, each named in its trailing comment.
    /// </summary>
    internal const int KeyDown        = 0x0100; // WM_KEYDOWN
    internal const int KeyUp          = 0x0101; // WM_KEYUP
    internal const int CharInput      = 0x0102; // WM_CHAR
    internal const int DeadCharInput  = 0x0103; // WM_DEADCHAR
    internal const int SysKeyDown     = 0x0104; // WM_SYSKEYDOWN
    internal const int InitDialog     = 0x0110; // WM_INITDIALOG
    internal const int CommandMessage = 0x0111; // WM_COMMAND
}
