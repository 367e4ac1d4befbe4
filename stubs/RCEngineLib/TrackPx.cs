// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System.Globalization;
using RxCommon.MediaCore;

namespace RCEngineLib
{
    /// <summary>
    /// One track of a DiscPx snapshot. Start, Length and Pregap are "mm:ss:ff" (75 frames a
    /// second), converted from sectors.
    /// </summary>
    public class TrackPx
    {
        internal TrackPx(SimTrack track, bool readPregap)
        {
            Session = track.Session;
            TrackType = track.TrackType;
            title = track.Title;
            Start = ToMsf(track.Start);
            Length = ToMsf(track.Length);
            Pregap = readPregap ? ToMsf(track.Pregap) : string.Empty;
        }

        public int Session { get; }
        public TrackType TrackType { get; }
        /// <summary>The track title, empty when the disc has none.</summary>
        public string title { get; }
        public string Start { get; }
        public string Length { get; }
        /// <summary>Empty unless the disc was read with DiscInfoType.ReadPregap since the tray opened.</summary>
        public string Pregap { get; }

        internal static string ToMsf(int sectors)
        {
            if (sectors < 0)
                sectors = 0;
            int frames = sectors % 75;
            int seconds = (sectors / 75) % 60;
            int minutes = sectors / 75 / 60;
            return string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}", minutes, seconds, frames);
        }
    }
}
