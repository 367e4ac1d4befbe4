// Stand-in for the burning engine: simulates drives and discs from an XML file.

namespace RCEngineLib
{
    public delegate void DrivePxReadingEvent(DrivePx drive);
    public delegate void DrivePxNewMediaEvent(DrivePx drive);
    public delegate void DrivePxNoMediaEvent(DrivePx drive);

    public delegate void DiscTaskStartEvent();
    public delegate void DiscTaskEndEvent();
    public delegate void DiscTaskProgressEvent(TaskProgressPx progress);
    public delegate void DiscTaskCompleteEvent();
    public delegate void DiscTaskInsertMediaEvent(DrivePx drive, NeedMediaType mediaType, out bool cancel);
    public delegate void DiscTaskErrorEvent(TaskErrorPx error);
}
