// Replaces the burn-support library, which is not available; written from its callers.
using System;
using RCEngineLib;
using RxCommon.MediaCore;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// Texts and tests that the screens build from the engine's drives, discs and errors.
    /// </summary>
    public static class DiscTaskHelper
    {
        /// <summary>
        /// The disc's kind and state, e.g. "CD-RW, appendable" or "DVD-ROM, closed", or the given
        /// text when there is no readable disc.
        /// </summary>
        public static string GetDiscTypeString(DiscPx disc, string textWhenNoDisc)
        {
            if (disc == null || !disc.Valid)
            {
                return textWhenNoDisc;
            }

            string kind = disc.CD ? "CD" : disc.DVD ? "DVD" : disc.BD ? "BD" : "Disc";
            bool writable = (disc.LogicalType & (MediaLogicalType.Blank | MediaLogicalType.Appendable)) != 0;
            if (disc.Erasable)
            {
                kind += disc.BD ? "-RE" : "-RW";
            }
            else
            {
                kind += writable ? "-R" : "-ROM";
            }

            string state = (disc.LogicalType & MediaLogicalType.Blank) != 0 ? "blank"
                         : (disc.LogicalType & MediaLogicalType.Appendable) != 0 ? "appendable"
                         : "closed";
            return kind + ", " + state;
        }

        /// <summary>
        /// The media the drive writes, comma separated.
        /// </summary>
        public static string GetSupportedMediaString(DrivePx drive)
        {
            return String.Join(", ", drive.SupportedMedia);
        }

        /// <summary>
        /// The sense data of a failed task, e.g. "Sense key 5, ASC 30h, ASCQ 05h".
        /// </summary>
        public static string GetSenseError(TaskErrorPx error)
        {
            return String.Format("Sense key {0}, ASC {1:X2}h, ASCQ {2:X2}h", error.SenseKey, error.ASC, error.ASCQ);
        }

        /// <summary>
        /// Says that the task's drive is busy with another task.
        /// </summary>
        public static string CreateDriveBusyString(DiscTaskPx discTask)
        {
            return String.Format("The drive {0} is busy with another task. Wait until it has finished and try again.",
                                 discTask.drive.GetDescription(PluginMgr.Current.Language));
        }

        public static bool GetDiscHasAudioTracks(MediaLogicalType logicalType)
        {
            return (logicalType & MediaLogicalType.Audio) != 0;
        }

        public static bool GetDiscHasAudioAndData(MediaLogicalType logicalType)
        {
            return (logicalType & MediaLogicalType.Audio) != 0 && (logicalType & MediaLogicalType.Data) != 0;
        }
    }
}
