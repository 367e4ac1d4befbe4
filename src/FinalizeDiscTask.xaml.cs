/*
 * Drives the finalize-disc task screen: on construction it subscribes to the engine's media
 * events, builds the drive list on the combo box and fills the DVD note and disc description for
 * the current selection. StartBurn locks the plugin UI around StartBurnCore, which creates the
 * finalize job and its disc task, attaches the callbacks, locks the drive path and starts the
 * task. The callbacks then fill ProgressData, CompleteData or ErrorData and set TaskUIState, which
 * picks the view shown. Success, error, a declined media prompt and a failed start all pass
 * through UnlockJobs, which releases the locked paths and clears Busy; Done and error Cancel also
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
using RxCommon.Utils;

namespace Valletra.RCPlugin.RcTools
{
    /// <summary>
    /// Interaction logic for FinalizeDiscTask.xaml
    /// </summary>
    public partial class FinalizeDiscTask : RcTaskUI
    {
        #region data members
        /// <summary>
        /// Backing field for DiscTypeInfo; first set in the constructor, then by engine events and
        /// selection changes.
        /// </summary>
        private string _DiscTypeInfo = null; // SB0015864 - text for label above drive combo box
        private EnginePx _EnginePx = null;
        private DriveList _DriveList = null;
        /// <summary>
        /// The finalize job built in StartBurnCore; each start replaces it together with _DiscTask.
        /// </summary>
        private DiscToolTaskPx _ToolTask = null;
        /// <summary>
        /// Task created by the last StartBurnCore; progress text and the drive-busy message read
        /// it, so it must exist before either runs.
        /// </summary>
        private DiscTaskPx _DiscTask = null;
        /// <summary>
        /// Last start result; ShowStartupError reads it, so StartBurnCore sets it before every call
        /// to that method.
        /// </summary>
        private ProjectResultType _ProjectResult = ProjectResultType.kProjectResult_OK;
        #endregion

        #region constructor
        public FinalizeDiscTask()
        {
            InitializeComponent();

            // Watch for media changes on all drives of the engine.
            _EnginePx = PluginMgr.Current.ServiceList["RCEngine"] as EnginePx;
            // These are subscribed before _DriveList exists; the handlers check _DriveList for
            // null, which covers an event arriving in that gap.
            _EnginePx.OnReading += new DrivePxReadingEvent(_EnginePx_OnReading);
            _EnginePx.OnNewMedia += new DrivePxNewMediaEvent(_EnginePx_OnNewMedia);
            _EnginePx.OnNoMedia += new DrivePxNoMediaEvent(_EnginePx_OnNoMedia);

            // The drive list fills the combo box and selects its first drive.
            _DriveList = new DriveList(DriveCombobox);
            // The handler is attached after the drive list is built, so the constructor makes both
            // refresh calls itself below instead of relying on a selection event.
            DriveCombobox.SelectionChanged += new SelectionChangedEventHandler(OnDriveSelectionChanged);

            // Show the DVD note and the disc text for the drive selected from the start.
            SetupInstructions();
            UpdateDiscTypeInfo();
        }
        #endregion

        #region ui event handlers
        /// <summary>
        /// Shows the reading-disc text only when the event's drive index matches the selected
        /// drive; a later OnNewMedia or OnNoMedia replaces it.
        /// </summary>
        private void _EnginePx_OnReading(DrivePx drive)
        {
            // SB0015864 - Indicate engine has detected media change on the selected drive
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null && drive.index == _DriveList.GetSelectedDrive().index)
            {
                DiscTypeInfo = ValletraCentralFx.Properties.Resources.RcsReadingDisc;
            }
        }
        private void _EnginePx_OnNewMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }
        private void _EnginePx_OnNoMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }
        // SB0015864 - update disc type info text
        private void UpdateDiscTypeInfo()
        {

            // Without a drive list the text stays as it was; with one, an empty selection passes
            // null and the overload clears the text.
            if (_DriveList != null)
                UpdateDiscTypeInfo(_DriveList.GetSelectedDrive());
        }
        private void UpdateDiscTypeInfo(DrivePx drive)
        {
            // The text is shown only for events on the selected drive, matched by index. No
            // selection clears the text; an event for any other drive leaves it unchanged.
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
        /// Speed values and cancel are turned off before the progress view is shown, so a running
        /// finalize offers no cancel button.
        /// </summary>
        protected void discTask_OnStart()
        {
            ProgressData.SpeedValuesVisibility = Visibility.Hidden;
            ProgressData.IsCancelEnabled = false;
            TaskUIState = TaskUIState.WorkingWithProgress;
        }
        /// <summary>
        /// Releases the path lock and Busy flag when the engine ends the task; TaskUIState is left
        /// to the other handlers.
        /// </summary>
        protected void discTask_OnEnd()
        {
            UnlockJobs();
        }
        /// <summary>
        /// Each event rewrites drive text, percent, seconds left and caption, so nothing is kept
        /// between events.
        /// </summary>
        protected void discTask_OnProgress(TaskProgressPx progress)
        {
            ProgressData.DriveText = _DiscTask.drive.GetDescription(PluginMgr.Current.Language);
            ProgressData.Percent = progress.Percent;
            ProgressData.SecondsLeft = progress.TimeLeft;
            ProgressData.Text = Properties.Resources.StrFinalizingDisc;
        }
        /// <summary>
        /// After finalizing only Done is offered; labeling, making another and saving are hidden.
        /// </summary>
        protected void discTask_OnComplete()
        {
            CompleteData.ShowDone = true;
            CompleteData.ShowDiscLabeler = false;
            CompleteData.ShowMakeAnother = false;
            CompleteData.ShowSave = false;
            CompleteData.Text = Properties.Resources.StrFinalizeSuccess;
            TaskUIState = TaskUIState.Finished;
        }
        /// <summary>
        /// Any answer other than OK sets cancel and releases the lock and Busy flag at once.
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
        /// ASC 0x30 with ASCQ 0x00, 0x02, 0x04, 0x05 or 0x06 gives the incompatible-media text; ASC
        /// 0x30 with, say, ASCQ 0x03, or any other ASC, gives the general finalize error.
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
                    errorText.Append(ValletraCentralFx.Properties.Resources.RcsErrFinalize);
            }
            else
                errorText.Append(ValletraCentralFx.Properties.Resources.RcsErrFinalize);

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
        /// Done and error Cancel both return to the initial view and re-enable the burn button,
        /// drive box and eject button.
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
                ((HelpArgs)e.Parameter).Handled = Help.LaunchHelp("Tools.chm::/rc_tools_final.html");
        }
        private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
                ((HelpArgs)e.Parameter).Handled = Help.LaunchTutorial("Finalize.htm");
        }
        private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Activation plays no storyboard here; it only marks the command handled and focuses
            // the drive box.
            e.Handled = true;
            DriveCombobox.Focus();  // Set initial focus to the first control in the RcTaskUI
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
                // StartBurnCore always finds a drive here.
                MessageBoxWindow.Show(RxCertificates.ProductName, ValletraCentralFx.Properties.Resources.RcsNoDriveDetected, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Burn the data disc
            StartBurn();
        }
        #endregion

        #region protected methods

        /// <summary>
        /// The plugin UI lock covers only the setup and start in StartBurnCore, not the whole
        /// finalize run.
        /// </summary>
        protected void StartBurn()
        {
            PluginMgr.Current.LockUI(true);
            StartBurnCore();
            PluginMgr.Current.LockUI(false);
        }

        /// <summary>
        /// Sets the finalize job up on the selected drive and starts it. Progress, completion and
        /// errors come later through the discTask_On* handlers.
        /// </summary>
        protected void StartBurnCore()
        {
            // OnBurnButtonClick has already checked for a selection; drive.Path below needs a
            // non-null drive.
            DrivePx drive = _DriveList.GetSelectedDrive();

            // Build the finalize job and the task that runs it on the drive.
            _ToolTask = _EnginePx.CreateToolTask(DiscToolType.Finalize);
            // Every callback is attached before Start, so events raised from the start on reach
            // this screen.
            _DiscTask = _EnginePx.CreateDiscTask(drive, _ToolTask);
            _DiscTask.OnStart += new DiscTaskStartEvent(discTask_OnStart);
            _DiscTask.OnEnd += new DiscTaskEndEvent(discTask_OnEnd);
            _DiscTask.OnProgress += new DiscTaskProgressEvent(discTask_OnProgress);
            _DiscTask.OnComplete += new DiscTaskCompleteEvent(discTask_OnComplete);
            _DiscTask.OnInsertMedia += new DiscTaskInsertMediaEvent(discTask_OnInsertMedia);
            _DiscTask.OnError += new DiscTaskErrorEvent(discTask_OnError);

            // Another job holding the drive's path makes the drive busy for this one.
            string owner = string.Empty;
            // When the lock fails, the created task is never started and ShowStartupError shows
            // the drive-busy text with only a Cancel button.
            if (!PathLocker.LockPath(Key, drive.Path, ref owner))
            {
                _ProjectResult = ProjectResultType.kProjectResult_Task_Busy;
                ShowStartupError();
                return;
            }

            // Busy is set and the controls disabled before Start, so both are already in place
            // when the first callbacks run.
            Busy = true;
            EnableControls(false);

            _ProjectResult = _DiscTask.Start();
            // A failed start re-enables the controls; ShowStartupError then releases the lock and
            // Busy flag unless the result is Busy or Esrd.
            if (ProjectResultType.kProjectResult_OK != _ProjectResult)
            {
                EnableControls(true);
                ShowStartupError();
            }
        }

        /// <summary>
        /// A new selection refreshes both the DVD note and the disc description.
        /// </summary>
        protected void OnDriveSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetupInstructions();
            //// SB0015864 - need to call UpdateDiscTypeInfo on selection change
            UpdateDiscTypeInfo();
        }
        protected void SetupInstructions()
        {
            DrivePx drive = _DriveList.GetSelectedDrive();
            // With no selected drive the label keeps its current visibility; otherwise it is shown
            // only for a DVD recorder.
            if (drive != null)
            {
                // Are we dealing with DVD-RW or DVD+RW discs?
                _Step1bLabel.Visibility = (drive.DVDRecorder) ? Visibility.Visible : Visibility.Hidden;
            }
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
        /// Toggles the burn button, drive box and eject button together.
        /// </summary>
        protected void EnableControls(bool enable)
        {
            _BurnButton.IsEnabled = enable;
            DriveCombobox.IsEnabled = enable;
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
                // Not enough space gets its own message and keeps Try and Cancel, unlike the
                // default case.
                case (ProjectResultType.kProjectResult_ImageCreate_Not_Enough_Space):
                    // SB0016508 - Need a special message for not enough space
                    ErrorData.ErrorButtons = ErrorButtons.TryCancel;
                    ErrorData.Text = ValletraCentralFx.Properties.Resources.RcsErrFinalizeDiscSpace;
                    break;
                // Any other result, e.g. kProjectResult_Drive_Busy_Other, shows the finalize
                // error, a blank line, then the enum name, with only Cancel; an OK result shows
                // the finalize error alone.
                default:
                    StringBuilder sb = new StringBuilder();
                    sb.Append(ValletraCentralFx.Properties.Resources.RcsErrFinalize);
                    if (ProjectResultType.kProjectResult_OK != _ProjectResult)
                    {
                        sb.AppendLine();
                        sb.AppendLine();
                        sb.Append(_ProjectResult.ToString());
                    }
                    ErrorData.Text = sb.ToString();
                    ErrorData.ErrorButtons = ErrorButtons.Cancel;
                    break;
            }
            if (doUnlock)
                UnlockJobs();
            if (doUnlock)
                TaskUIState = TaskUIState.ErrorStartingTask;
            else
                TaskUIState = TaskUIState.Initial;
        }
        #endregion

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
