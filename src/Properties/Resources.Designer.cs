using System.Globalization;
using System.Resources;

namespace Valletra.RCPlugin.RcTools.Properties
{
    /// <summary>
    /// The plug-in's strings from Resources.resx, public so the XAML can use them with x:Static.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Valletra.RCPlugin.RcTools.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string StrStart
        {
            get { return ResourceManager.GetString("StrStart", Culture); }
        }

        public static string RcsInUseBy
        {
            get { return ResourceManager.GetString("RcsInUseBy", Culture); }
        }

        public static string StrErasingDisc
        {
            get { return ResourceManager.GetString("StrErasingDisc", Culture); }
        }

        public static string StrEraseSuccess
        {
            get { return ResourceManager.GetString("StrEraseSuccess", Culture); }
        }

        public static string StrFinalizingDisc
        {
            get { return ResourceManager.GetString("StrFinalizingDisc", Culture); }
        }

        public static string StrFinalizeSuccess
        {
            get { return ResourceManager.GetString("StrFinalizeSuccess", Culture); }
        }

        public static string StrReadingDisc
        {
            get { return ResourceManager.GetString("StrReadingDisc", Culture); }
        }

        public static string StrNoDriveDetected
        {
            get { return ResourceManager.GetString("StrNoDriveDetected", Culture); }
        }

        public static string StrReadingPreGap
        {
            get { return ResourceManager.GetString("StrReadingPreGap", Culture); }
        }

        public static string StrPleaseWait
        {
            get { return ResourceManager.GetString("StrPleaseWait", Culture); }
        }

        public static string StrDiscMBNSectors
        {
            get { return ResourceManager.GetString("StrDiscMBNSectors", Culture); }
        }

        public static string StrSessionN
        {
            get { return ResourceManager.GetString("StrSessionN", Culture); }
        }

        public static string StrTrackAudio
        {
            get { return ResourceManager.GetString("StrTrackAudio", Culture); }
        }

        public static string StrTrackRepl
        {
            get { return ResourceManager.GetString("StrTrackRepl", Culture); }
        }

        public static string StrTrackData
        {
            get { return ResourceManager.GetString("StrTrackData", Culture); }
        }

        public static string StrTrackMode1
        {
            get { return ResourceManager.GetString("StrTrackMode1", Culture); }
        }

        public static string StrTrackMode2
        {
            get { return ResourceManager.GetString("StrTrackMode2", Culture); }
        }

        public static string StrNoDisc
        {
            get { return ResourceManager.GetString("StrNoDisc", Culture); }
        }

        public static string StrPreGap
        {
            get { return ResourceManager.GetString("StrPreGap", Culture); }
        }
    }
}
