/*
 * Drives the erase-disc task screen: it keeps a disc-description label in step with the selected
 * drive, starts the job through StartBurn and turns the disc task's callbacks into progress,
 * completion and error views. Engine media events and combo box changes both lead into
 * UpdateDiscTypeInfo, which compares drive indexes so that events for other drives are ignored.
 * Each task callback fills ProgressData, CompleteData or ErrorData and then sets TaskUIState,
 * which picks the view shown. Success, error, a declined media prompt and a failed start all reach
 * UnlockJobs, which releases the locked paths and clears Busy; Done and error Cancel also
 * re-enable the controls.
 */
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using ValletraCentralFx.Framework;
using ValletraCentralFx.Properties;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcTools
{
    public partial class EraseDiscTask : RcTaskUI
    {
        #region data members
        /// <summary>
        /// Backing field for DiscTypeInfo; it is null until the first update and is set to empty
        /// when no drive is selected.
        /// </summary>
        private string _DiscTypeInfo = null; // SB0015878 - text for label above drive combo box
        private EnginePx _EnginePx = null;
        private DriveList _DriveList = null;
        private DiscToolTaskPx _ToolTask = null;
        /// <summary>
        /// The disc task whose callbacks this screen handles; discTask_OnProgress and
        /// ShowStartupError read it, so it must be set before they run.
        /// </summary>
        private DiscTaskPx _DiscTask = null;
        /// <summary>
        /// Result of the last start attempt; ShowStartupError chooses its message from this value,
        /// so it has to be assigned before that call.
        /// </summary>
        private ProjectResultType _ProjectResult = ProjectResultType.kProjectResult_OK;
        #endregion

        #region ui event handlers
        /// <summary>
        /// A new drive choice refreshes the text for that drive, whatever engine events came
        /// before.
        /// </summary>
        private void DriveCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDiscTypeInfo();
        }

        /// <summary>
        /// Shows the reading-disc text while the engine reads media, but only when the event's
        /// drive index matches the selected drive; a later OnNewMedia or OnNoMedia replaces it.
        /// </summary>
        private void _EnginePx_OnReading(DrivePx drive)
        {
            // SB0015878 - Indicate engine has detected media change on the selected drive
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null && drive.index == _DriveList.GetSelectedDrive().index)
                DiscTypeInfo = ValletraCentralFx.Properties.Resources.RcsReadingDisc;
        }
        private void _EnginePx_OnNewMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }
        private void _EnginePx_OnNoMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }
        // SB0015878 - update disc type info text
        private void UpdateDiscTypeInfo()
        {

            // Without a drive list the text stays as it was; with one, an empty selection passes
            // null and the overload clears the text.
            if (_DriveList != null)
                UpdateDiscTypeInfo(_DriveList.GetSelectedDrive());
        }
        private void UpdateDiscTypeInfo(DrivePx drive)
        {
            // The text is shown only when the event's drive is the selected one, matched by index.
            // No selection clears the text to empty; an event for any other drive leaves it
            // unchanged.
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null && drive != null && drive.index == _DriveList.GetSelectedDrive().index)
            {
                // The description is built from the selected drive's physical disc info, with the
                // insert-disc prompt passed to the helper alongside it.
                DiscPx dp = _DriveList.GetSelectedDrive().get_Disc(DiscInfoType.kDiscInfo_Physical);
                DiscTypeInfo = DiscTaskHelper.GetDiscTypeString(dp, ValletraCentralFx.Properties.Resources.RcsPleaseInsertDisc);
            }
            else if (_DriveList == null || _DriveList.GetSelectedDrive() == null || drive == null)
                DiscTypeInfo = string.Empty;
        }
        /// <summary>
        /// Cancel is turned off and speed values hidden before the progress view appears, so the
        /// running erase offers no cancel button.
        /// </summary>
        protected void discTask_OnStart()
        {
            ProgressData.IsCancelEnabled = false;
            ProgressData.SpeedValuesVisibility = Visibility.Hidden;
            TaskUIState = TaskUIState.WorkingWithProgress;
        }
        /// <summary>
        /// Releases the path lock and Busy flag when the engine ends the task; TaskUIState is not
        /// changed here.
        /// </summary>
        protected void discTask_OnEnd()
        {
            UnlockJobs();
        }
        /// <summary>
        /// Each progress event rewrites drive text, percent, seconds left and caption, so the view
        /// keeps no state of its own between events.
        /// </summary>
        protected void discTask_OnProgress(TaskProgressPx progress)
        {
            ProgressData.DriveText = _DiscTask.drive.GetDescription(PluginMgr.Current.Language);
            ProgressData.Percent = progress.Percent;
            ProgressData.SecondsLeft = progress.TimeLeft;
            ProgressData.Text = Properties.Resources.StrErasingDisc;
        }
        /// <summary>
        /// After an erase only the Done button is offered; labeling, making another and saving are
        /// hidden.
        /// </summary>
        protected void discTask_OnComplete()
        {
            CompleteData.ShowDone = true;
            CompleteData.ShowDiscLabeler = false;
            CompleteData.ShowMakeAnother = false;
            CompleteData.ShowSave = false;
            CompleteData.Text = Properties.Resources.StrEraseSuccess;
            TaskUIState = TaskUIState.Finished;
        }
        /// <summary>
        /// Any answer other than OK sets cancel and releases the lock and Busy flag at once, before
        /// the engine sees the cancel.
        /// </summary>
        protected void discTask_OnInsertMedia(DrivePx drive, NeedMediaType mediaType, out bool cancel)
        {
            MessageBoxResult res = CommonBurnDlg.PromptForMedia(this, drive, mediaType);
            if (res == MessageBoxResult.OK)
            {
                // Yes there is media
                cancel = false;
            }
            else
            {
                // User wants to say cancel
                UnlockJobs();
                cancel = true;
            }
        }
        /// <summary>
        /// The message comes from the sense codes: ASC 0x30 with ASCQ 0x00, 0x02, 0x04, 0x05 or
        /// 0x06 gives the incompatible-media text; ASC 0x30 with, say, ASCQ 0x01, or any other ASC,
        /// gives the general erase error.
        /// </summary>
        protected void discTask_OnError(TaskErrorPx error)
        {
            StringBuilder errorText = new StringBuilder();

            const uint kASCIncompatibleMediaCode = 0x30;
            if (kASCIncompatibleMediaCode == error.ASC)
            {
                const uint kASCQCantWriteInFormattedState = 0x00;
                const uint kASCQCantReadInBlankState = 0x02;
                const uint kASCQCantFormatThisDiscType = 0x04;
                const uint kASCQFormattedForDifferentCapacity = 0x05;
                const uint kASCQFormattedForDifferentDesign = 0x06;

                // Check for corner-case errors that aren't DirectCD-related
                if (kASCQCantWriteInFormattedState == error.ASCQ || kASCQCantReadInBlankState == error.ASCQ || kASCQCantFormatThisDiscType == error.ASCQ || kASCQFormattedForDifferentCapacity == error.ASCQ || kASCQFormattedForDifferentDesign == error.ASCQ)
                    errorText.Append(ValletraCentralFx.Properties.Resources.RcsErrIncompatibleMedia);
                else
                    // If none of conditions above exist, we're just dealing with a regular DirectCD disc
                    errorText.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);
            }
            else
                errorText.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);

            ErrorData.Text = errorText.ToString();
            // Try and Cancel are offered, the sense details go to the advanced section, and the
            // state moves to Error before the lock is released.
            ErrorData.ErrorButtons = ErrorButtons.TryCancel;
            ErrorData.ShowAdvanced = true;
            ErrorData.AdvancedText = DiscTaskHelper.GetSenseError(error);
            ErrorData.ShowExplain = true;
            TaskUIState = TaskUIState.Error;
            UnlockJobs();
        }
        /// <summary>
        /// Done and error Cancel both return to the initial view and re-enable every control that
        /// EnableControls covers.
        /// </summary>
        protected void cmdBindingCompleteDone_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UnlockJobs();
            TaskUIState = TaskUIState.Initial;
            EnableControls(true);
        }
        protected void cmdBindingErrorCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UnlockJobs();
            TaskUIState = TaskUIState.Initial;
            EnableControls(true);
        }
        private void cmdBindingErrorExplain_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Help.LaunchHelp("RC_Online_Help.chm::/RC_main_recording_error.html");
        }
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The request counts as handled only when the parameter is HelpArgs, and then takes
            // the launch call's own result.
            if (e.Parameter != null && e.Parameter is HelpArgs)
                ((HelpArgs)e.Parameter).Handled = Help.LaunchHelp("Tools.chm::/rc_tools_erase.html");
        }
        private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
                ((HelpArgs)e.Parameter).Handled = Help.LaunchTutorial("Erasing_disc.htm");
        }
        private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Marked handled first; the activation storyboard runs only when animations are
            // enabled, and focus moves to the drive box either way.
            e.Handled = true;
            if (Valletra.PluginFramework.PluginMgr.Current.EnableAnimations)
            {
                // TryFindResource gives null when no resource is named Activation, so the result
                // is checked before Begin.
                Storyboard showHide = TryFindResource("Activation") as Storyboard;
                if (null != showHide)
                    showHide.Begin(this, true);
            }
            DriveCombobox.Focus();  // Set initial focus to the first control in the TaskUI
        }
        protected void OnEjectButtonClicked(object sender, RoutedEventArgs e)
        {
            // Eject the select drive
            DrivePx drive = _DriveList.GetSelectedDrive();
            CommonBurnDlg.HandleEjectButtonClick(drive, this);
        }
        protected void OnBurnButtonClick(object sender, RoutedEventArgs e)
        {
            // Make sure there's a drive!!!!
            if (_DriveList.GetSelectedDrive() == null)
            {
                // With no selected drive the user gets an error box and nothing starts, so
                // StartBurn is only reached with a drive selected.
                MessageBoxWindow.Show(RxCertificates.ProductName, ValletraCentralFx.Properties.Resources.RcsNoDriveDetected, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Burn the data disc
            StartBurn();
        }
        #endregion
        /// <summary>
        /// The plugin UI lock is taken and released around StartBurnCore only, not around the whole
        /// run.
        /// </summary>
        protected void StartBurn()
        {
            PluginMgr.Current.LockUI(true);
            StartBurnCore();
            PluginMgr.Current.LockUI(false);
        }
        /// <summary>
        /// Shared teardown for end, error, declined media, Done, Cancel and startup-error paths.
        /// </summary>
        protected void UnlockJobs()
        {
            // Unlock the paths used on the project.
            UnlockPaths();

            // Clear the busy flag.
            Busy = false;
        }
        /// <summary>
        /// Toggles the burn button, drive box, both erase-mode choices and the eject button
        /// together.
        /// </summary>
        protected void EnableControls(bool enable)
        {
            _BurnButton.IsEnabled = enable;
            DriveCombobox.IsEnabled = enable;
            _QuickErase.IsEnabled = enable;
            _FullErase.IsEnabled = enable;
            _EjectButton.IsEnabled = enable;
        }
        /// <summary>
        /// Builds the startup-failure view from _ProjectResult after clearing any earlier error
        /// data.
        /// </summary>
        protected void ShowStartupError()
        {
            ErrorData.Reset();
            bool doUnlock = true;
            switch (_ProjectResult)
            {
                case (ProjectResultType.kProjectResult_Drive_Null):
                case (ProjectResultType.kProjectResult_Drive_Not_Available):
                    ErrorData.Text = ValletraCentralFx.Properties.Resources.RcsNoDriveDetected;
                    ErrorData.ErrorButtons = ErrorButtons.TryCancel;
                    break;
                // Busy and Esrd show no error text: the lock and Busy flag are left as they are
                // and the view returns to Initial.
                case (ProjectResultType.kProjectResult_Busy):
                case (ProjectResultType.kProjectResult_Esrd):
                    doUnlock = false;
                    break;
                case (ProjectResultType.kProjectResult_Task_Busy):
                    ErrorData.ErrorButtons = ErrorButtons.Cancel;
                    ErrorData.Text = DiscTaskHelper.CreateDriveBusyString(_DiscTask);
                    break;
                // Any other result, e.g. kProjectResult_ImageCreate_Not_Enough_Space, shows the
                // erase error, a blank line, then the enum name; an OK result shows the erase
                // error alone.
                default:
                    StringBuilder sb = new StringBuilder();
                    sb.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);
                    if (ProjectResultType.kProjectResult_OK != _ProjectResult)
                    {
                        sb.AppendLine();
                        sb.AppendLine();
                        sb.Append(_ProjectResult.ToString());
                    }
                    ErrorData.Text = sb.ToString();
                    ErrorData.ErrorButtons = ErrorButtons.TryCancel;
                    break;
            }
            if (doUnlock)
                UnlockJobs();
            if (doUnlock)
                TaskUIState = TaskUIState.ErrorStartingTask;
            else
                TaskUIState = TaskUIState.Initial;
        }
        #region Public Properties
        /// <summary>
        /// Bound text for the label above the drive box; every set raises a change notice, even
        /// when the value is the same.
        /// </summary>
        public string DiscTypeInfo
        {
            get { return _DiscTypeInfo; }
            set
            {
                _DiscTypeInfo = value;
                NotifyPropertyChanged("DiscTypeInfo");
            }
        }
        #endregion
    }
}
