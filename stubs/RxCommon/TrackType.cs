// Stand-in for the host's common media library, which is not available.

namespace RxCommon.MediaCore
{
    public enum TrackType
    {
        Audio,
        Mode1,
        Mode2
    }
}
