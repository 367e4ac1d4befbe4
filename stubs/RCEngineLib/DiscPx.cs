// Stand-in for the burning engine: simulates drives and discs from an XML file.
using RxCommon.MediaCore;

namespace RCEngineLib
{
    /// <summary>
    /// A snapshot of a simulated disc, taken when DrivePx.get_Disc was called. It does not follow
    /// later changes to the disc.
    /// </summary>
    public class DiscPx
    {
        private readonly TrackPx[] _Tracks;

        /// <summary>An invalid disc: no disc in the drive, or the drive is still reading.</summary>
        internal DiscPx()
        {
            _Tracks = new TrackPx[0];
        }

        internal DiscPx(SimDisc disc, bool readPregap)
        {
            Valid = true;
            CD = disc.CD;
            DVD = disc.DVD;
            BD = disc.BD;
            Erasable = disc.Erasable;
            LogicalType = disc.LogicalType;
            Free = disc.Free;
            Used = disc.Used;
            _Tracks = new TrackPx[disc.Tracks.Count];
            for (int i = 0; i < _Tracks.Length; i++)
                _Tracks[i] = new TrackPx(disc.Tracks[i], readPregap);
        }

        public bool Valid { get; }
        public bool CD { get; }
        public bool DVD { get; }
        public bool BD { get; }
        public bool Erasable { get; }
        public MediaLogicalType LogicalType { get; }

        public int TrackCount
        {
            get { return _Tracks.Length; }
        }

        /// <summary>Track n, counted from 1 to TrackCount; null outside that range.</summary>
        public TrackPx get_Track(int n)
        {
            if (n < 1 || n > _Tracks.Length)
                return null;
            return _Tracks[n - 1];
        }

        /// <summary>Free sectors.</summary>
        public int Free { get; }
        /// <summary>Used sectors.</summary>
        public int Used { get; }

        /// <summary>Free space in KB, 2 KB a sector.</summary>
        public int FreeKB
        {
            get { return Free * 2; }
        }

        /// <summary>Used space in KB, 2 KB a sector.</summary>
        public int UsedKB
        {
            get { return Used * 2; }
        }
    }
}
