// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System.Collections.Generic;
using RxCommon.MediaCore;

namespace RCEngineLib
{
    /// <summary>
    /// The live state of a simulated disc. Callers only ever see DiscPx snapshots of it.
    /// </summary>
    internal class SimDisc
    {
        public bool CD;
        public bool DVD;
        public bool BD;
        public bool Erasable;
        public MediaLogicalType LogicalType;
        public int Free;        // sectors
        public int Used;        // sectors
        public List<SimTrack> Tracks = new List<SimTrack>();
    }

    internal class SimTrack
    {
        public int Session;
        public TrackType TrackType;
        public string Title;
        public int Start;       // sectors
        public int Length;      // sectors
        public int Pregap;      // sectors
    }
}
