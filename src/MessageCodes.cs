/// <summary>
/// Message codes; Press, Release, Hold and Repeat have the same values as KeyDown, KeyUp, CharInput
/// and DeadCharInput in KeyMessageCodes.
/// </summary>
internal static class MessageCodes
{
    internal const int Press          = 0x0100;
    internal const int ScrollVertical = 0x0115;
    internal const int Release        = 0x0101;
    internal const int Hold           = 0x0102;
    internal const int Repeat         = 0x0103;
}
