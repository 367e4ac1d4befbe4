// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Properties
{
    /// <summary>
    /// The host's shared strings.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Fixed English here, unlike a generated resource class, which looks each string up for
        /// the UI culture.
        /// </summary>
        public static string RcsReadingDisc
        {
            get { return "Reading disc..."; }
        }

        public static string RcsPleaseInsertDisc
        {
            get { return "Please insert a disc."; }
        }

        public static string RcsErrIncompatibleMedia
        {
            get { return "The disc in the drive cannot be used for this task."; }
        }

        public static string RcsErrErase
        {
            get { return "The disc could not be erased."; }
        }

        public static string RcsNoDriveDetected
        {
            get { return "No recorder drive was detected."; }
        }

        public static string RcsErrFinalize
        {
            get { return "The disc could not be finalized."; }
        }

        public static string RcsErrFinalizeDiscSpace
        {
            get { return "There is not enough free space on the disc to finalize it."; }
        }
    }
}
