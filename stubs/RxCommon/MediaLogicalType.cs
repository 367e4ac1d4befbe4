// Stand-in for the host's common media library, which is not available.
using System;

namespace RxCommon.MediaCore
{
    /// <summary>
    /// What a disc holds and whether it can still be written. A disc that is neither Blank nor
    /// Appendable is closed. Audio and Data tell audio and data content apart.
    /// </summary>
    [Flags]
    public enum MediaLogicalType
    {
        None = 0,
        Blank = 1,
        Appendable = 2,
        DLA = 4,
        PacketWriting = 8,
        Audio = 16,
        Data = 32
    }
}
