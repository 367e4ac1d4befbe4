// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.FxRes
{
    /// <summary>
    /// Pack URIs of the host's disc and track icons (16x16 PNGs in this assembly).
    /// </summary>
    public static class FxImages
    {
        private const string Prefix = "pack://application:,,,/RcFramework;component/Images/";

        public static string NoDisc
        {
            get { return Prefix + "NoDisc.png"; }
        }

        public static string CDROM
        {
            get { return Prefix + "CDROM.png"; }
        }

        public static string CDR
        {
            get { return Prefix + "CDR.png"; }
        }

        public static string CDRW
        {
            get { return Prefix + "CDRW.png"; }
        }

        public static string DVDROM
        {
            get { return Prefix + "DVDROM.png"; }
        }

        public static string DVDR
        {
            get { return Prefix + "DVDR.png"; }
        }

        public static string DVDRW
        {
            get { return Prefix + "DVDRW.png"; }
        }

        public static string BD
        {
            get { return Prefix + "BD.png"; }
        }

        public static string Session
        {
            get { return Prefix + "Session.png"; }
        }

        public static string TrackAudio
        {
            get { return Prefix + "TrackAudio.png"; }
        }

        public static string TrackMode1
        {
            get { return Prefix + "TrackMode1.png"; }
        }

        public static string TrackMode2
        {
            get { return Prefix + "TrackMode2.png"; }
        }

        public static string TrackData
        {
            get { return Prefix + "TrackData.png"; }
        }
    }
}
