// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// The screen a task shows: its own controls, progress, done, or an error.
    /// </summary>
    public enum TaskUIState
    {
        Undefined,
        Initial,
        WorkingWithProgress,
        Finished,
        Error,
        ErrorStartingTask
    }
}
