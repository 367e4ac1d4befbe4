// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System;

namespace RCEngineLib
{
    public enum TrayStateType
    {
        Tray_OPEN,
        Tray_CLOSED
    }

    [Flags]
    public enum DiscInfoType
    {
        Standard = 1,
        ReadPregap = 2,
        kDiscInfo_Physical = 4
    }

    [Flags]
    public enum NeedMediaType
    {
        None = 0,
        Erasable = 1,
        Appendable = 2
    }

    public enum DiscToolType
    {
        QuickErase,
        FullErase,
        Finalize
    }

    public enum ProjectResultType
    {
        kProjectResult_OK,
        kProjectResult_Error,
        kProjectResult_Drive_Null,
        kProjectResult_Drive_Not_Available,
        kProjectResult_Busy,
        kProjectResult_Esrd,
        kProjectResult_Task_Busy,
        kProjectResult_ImageCreate_Not_Enough_Space
    }
}
