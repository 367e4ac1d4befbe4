using System.Configuration;

namespace Valletra.RCPlugin.RcTools.Properties
{
    /// <summary>
    /// The plug-in's user settings; Save() is inherited from ApplicationSettingsBase.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether the disc info screen reads and shows the pre-gaps of audio tracks.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowPreGap
        {
            get { return (bool)this["ShowPreGap"]; }
            set { this["ShowPreGap"] = value; }
        }
    }
}
