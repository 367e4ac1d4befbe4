// Replaces the burn-support library, which is not available; written from its callers.
using System.Windows;
using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// Dialogs and buttons that the burning screens share.
    /// </summary>
    public static class CommonBurnDlg
    {
        /// <summary>
        /// Asks, over the owner's window, for the needed disc in the drive; OK means it is in.
        /// </summary>
        public static MessageBoxResult PromptForMedia(FrameworkElement owner, DrivePx drive, NeedMediaType mediaType)
        {
            string disc = (mediaType & NeedMediaType.Erasable) != 0 ? "an erasable disc"
                        : (mediaType & NeedMediaType.Appendable) != 0 ? "an appendable disc"
                        : "a disc";
            string text = string.Format("Please insert {0} into drive {1}, then click OK.",
                                        disc, drive.GetDescription(PluginMgr.Current.Language));
            return PluginMgr.Current.ShowMessageBox(Window.GetWindow(owner), text, MessageBoxButton.OKCancel, MessageBoxImage.Information);
        }

        /// <summary>
        /// Opens a closed tray and closes an open one; with no drive, says that none was detected.
        /// </summary>
        public static void HandleEjectButtonClick(DrivePx drive, FrameworkElement owner)
        {
            if (drive == null)
            {
                PluginMgr.Current.ShowMessageBox(Window.GetWindow(owner), ValletraCentralFx.Properties.Resources.RcsNoDriveDetected,
                                                 MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (drive.TrayState == TrayStateType.Tray_CLOSED)
            {
                drive.Eject();
            }
            else
            {
                drive.Close(false);
            }
        }
    }
}
