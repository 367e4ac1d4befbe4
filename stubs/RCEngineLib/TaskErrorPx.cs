// Stand-in for the burning engine: simulates drives and discs from an XML file.

namespace RCEngineLib
{
    /// <summary>
    /// SCSI sense data of a failed task.
    /// </summary>
    public class TaskErrorPx
    {
        internal TaskErrorPx(uint senseKey, uint asc, uint ascq)
        {
            SenseKey = senseKey;
            ASC = asc;
            ASCQ = ascq;
        }

        public uint SenseKey { get; }
        public uint ASC { get; }
        public uint ASCQ { get; }
    }
}
