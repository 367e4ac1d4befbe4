/*
 * Code-behind for the erase-disc task screen. The constructor takes the RCEngine service, wraps
 * the drive combo box in a drive list and keeps DiscTypeInfo in step with the selected drive
 * through engine media events and selection changes. The burn button runs StartBurn, which locks
 * the UI while StartBurnCore builds a quick or full erase job, attaches the discTask_On* handlers,
 * takes the drive's path lock and starts the task. Those handlers then move TaskUIState through
 * WorkingWithProgress to Finished or Error. UnlockJobs, which releases the path locks and clears
 * Busy, is reached on end, on error, on a cancelled media prompt and from the Done and Cancel
 * commands.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcBurnSupport;
using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using RCEngineLib;
using ValletraCentralFx.Framework;
using ValletraCentralFx.Properties;
using RcToolsRes = Valletra.RCPlugin.RcTools.Properties.Resources;
using RxCommon.Utils;

namespace Valletra.RCPlugin.RcTools
{
    /// <summary>
    /// Interaction logic for EraseDiscTask.xaml
    /// </summary>
    public partial class EraseDiscTask : RcTaskUI
    {
        public EraseDiscTask()
        {
            // Must run first, because DriveCombobox and the other named controls used below are
            // created by it.
            InitializeComponent();

            // The engine service and the drive list over the drive combo box.
            _EnginePx = PluginMgr.Current.ServiceList["RCEngine"] as EnginePx;
            // The drive list wraps the combo box, so every later GetSelectedDrive call reads the
            // current combo selection.
            _DriveList = new DriveList(DriveCombobox);

            // Watch for state changes on all engines.
            _EnginePx.OnReading += new DrivePxReadingEvent(_EnginePx_OnReading);
            // New-media and no-media events both go through UpdateDiscTypeInfo(drive), which
            // reacts only when that drive is the selected one.
            _EnginePx.OnNewMedia += new DrivePxNewMediaEvent(_EnginePx_OnNewMedia);
            _EnginePx.OnNoMedia += new DrivePxNoMediaEvent(_EnginePx_OnNoMedia);

            // Any change in the drive selection will update the form
            DriveCombobox.SelectionChanged += new SelectionChangedEventHandler(DriveCombobox_SelectionChanged);

            // The first drive is already selected, so show its disc now.
            UpdateDiscTypeInfo();
        }
        
        void DriveCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDiscTypeInfo();
        }

        void _EnginePx_OnReading(DrivePx drive)
        {
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null)
            {
                // Events from drives other than the selected one are ignored; drives are matched
                // by index, not by reference.
                if (drive.index == _DriveList.GetSelectedDrive().index)
                {
                    DiscTypeInfo = ValletraCentralFx.Properties.Resources.RcsReadingDisc;
                }
            }
        }

        void _EnginePx_OnNewMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }

        void _EnginePx_OnNoMedia(DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }

        private void UpdateDiscTypeInfo()
        {
            if (_DriveList != null)
            {
                // With nothing selected, the overload receives null and clears the text.
                UpdateDiscTypeInfo(_DriveList.GetSelectedDrive());
            }
        }
        private void UpdateDiscTypeInfo(DrivePx drive)
        {
            // A null drive or an empty selection empties the text, while a drive that is not
            // selected leaves it unchanged. For example, if drive 1 raises NewMedia while drive 0
            // is selected, nothing changes.
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null && drive != null)
            {
                if (drive.index == _DriveList.GetSelectedDrive().index)
                {
                    // The disc is read from the selected drive, which has the same index as the
                    // drive that raised the event.
                    DiscPx disc = _DriveList.GetSelectedDrive().get_Disc();
                    DiscTypeInfo = DiscTaskHelper.GetDiscTypeString(disc, ValletraCentralFx.Properties.Resources.RcsPleaseInsertDisc);
                }
            }
            else
            {
                DiscTypeInfo = string.Empty;
            }
        }

        #region Private variables

        private string _DiscTypeInfo;
        private EnginePx _EnginePx;
        private DriveList _DriveList;
        /// <summary>
        /// _ToolTask and _DiscTask hold the job built by the latest StartBurnCore; _DiscTask also
        /// supplies the progress drive text and the busy message.
        /// </summary>
        private DiscToolTaskPx _ToolTask;
        private DiscTaskPx _DiscTask;
        /// <summary>
        /// The outcome of the latest start attempt, which ShowStartupError reads to pick its
        /// screen.
        /// </summary>
        private ProjectResultType _ProjectResult;

        #endregion

        #region Properties

        public string DiscTypeInfo
        {
            get { return _DiscTypeInfo; }
            set
            {
                _DiscTypeInfo = value;
                // The name passed here must match the property name for bound UI to refresh.
                base.NotifyPropertyChanged("DiscTypeInfo");
            }
        }

        #endregion

        #region Engine event handlers

        protected void discTask_OnStart()
        {
            // Once the erase has begun it cannot be cancelled from the UI, and speed figures are
            // hidden because they do not apply to erasing.
            ProgressData.IsCancelEnabled = false;
            ProgressData.SpeedValuesVisibility = Visibility.Hidden;
            TaskUIState = TaskUIState.WorkingWithProgress;
        }

        protected void discTask_OnEnd()
        {
            // Releases the path lock and Busy when the task ends.
            UnlockJobs();
        }

        protected void discTask_OnProgress(TaskProgressPx progress)
        {
            // The drive text comes from the disc task built in StartBurnCore, not from the current
            // combo selection.
            ProgressData.DriveText = _DiscTask.drive.GetDescription(PluginMgr.Current.Language);
            ProgressData.Percent = progress.Percent;
            ProgressData.SecondsLeft = progress.TimeLeft;
            ProgressData.Text = RcToolsRes.StrErasingDisc;
        }

        protected void discTask_OnComplete()
        {
            CompleteData.ShowDone = true;
            CompleteData.ShowDiscLabeler = false;
            CompleteData.ShowMakeAnother = false;
            CompleteData.ShowSave = false;
            CompleteData.Text = RcToolsRes.StrEraseSuccess;

            TaskUIState = TaskUIState.Finished;
        }

        protected void discTask_OnInsertMedia(DrivePx drive, NeedMediaType mediaType, out bool cancel)
        {
            MessageBoxResult mbResult = CommonBurnDlg.PromptForMedia(this, drive, mediaType);

            // Any answer other than OK cancels the task, and the locks are released before cancel
            // is reported back.
            if (mbResult == MessageBoxResult.OK)
            {
                cancel = false;
            }
            else
            {
                UnlockJobs();
                cancel = true;
            }
        }

        protected void discTask_OnError(TaskErrorPx error)
        {
            StringBuilder sbErrorText = new StringBuilder();
            // Only ASC 48 combined with ASCQ 0, 2, 4, 5 or 6 gives the incompatible-media text;
            // everything else gets the generic erase failure. For example, ASC 48 with ASCQ 1
            // shows the erase error.
            if (error.ASC == 48)
            {
                if (error.ASCQ == 0 ||
                    error.ASCQ == 2 ||
                    error.ASCQ == 4 ||
                    error.ASCQ == 5 ||
                    error.ASCQ == 6)
                {
                    sbErrorText.Append(ValletraCentralFx.Properties.Resources.RcsErrIncompatibleMedia);
                }
                else
                {
                    // We don't have a more user friendly error, so we'll supply a custom erasevideo failure string
                    sbErrorText.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);

                }
            }
            else
            {
                // We don't have a more user friendly error, so we'll supply a custom erasevideo failure string
                sbErrorText.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);
            }

            ErrorData.Text = sbErrorText.ToString();
            ErrorData.ErrorButtons = ErrorButtons.MessageBox | ErrorButtons.ExplainCancel;
            ErrorData.ShowAdvanced = true;
            // The advanced section carries the sense details that the helper formats from the
            // error.
            ErrorData.AdvancedText = DiscTaskHelper.GetSenseError(error);
            ErrorData.ShowExplain = true;

            // The error screen is set before the locks are released.
            TaskUIState = TaskUIState.Error;
            UnlockJobs();
        }

        #endregion

        #region Command bindings

        protected void cmdBindingCompleteDone_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Done and error-Cancel both release the locks, return to the Initial screen and
            // re-enable the inputs.
            UnlockJobs();

            TaskUIState = TaskUIState.Initial;
            EnableControls(true);
        }

        protected void cmdBindingErrorCancel_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            UnlockJobs();

            TaskUIState = TaskUIState.Initial;
            EnableControls(true);
        }

        private void cmdBindingErrorExplain_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Help.LaunchHelp("RC_Online_Help.chm::/RC_main_recording_error.html");
        }

        private void cmdBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Tools.chm::/rc_tools_erase.html");
            }
        }

        private void cmdBindingTutorial_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchTutorial("Erasing_disc.htm");
            }
        }

        private void cmdBindingActivate_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Marked handled whether or not the animation runs.
            e.Handled = true;

            if (PluginMgr.Current.EnableAnimations)
            {
                System.Windows.Media.Animation.Storyboard anim = this.TryFindResource("Activation") as System.Windows.Media.Animation.Storyboard;
                if (anim != null)
                {
                    // The second argument makes the storyboard controllable, so it can be stopped
                    // or paused later.
                    anim.Begin(this, true);
                }
            }
            // Focus moves to the drive selector whether or not the animation ran.
            this.DriveCombobox.Focus();
        }

        #endregion

        #region UI Event Handlers

        protected void OnEjectButtonClicked(object sender, RoutedEventArgs e)
        {
            DrivePx drive = _DriveList.GetSelectedDrive();

            CommonBurnDlg.HandleEjectButtonClick(drive, this);
        }

        protected void OnBurnButtonClick(object sender, RoutedEventArgs args)
        {
            // Without a selected drive no job is built and no lock is taken.
            if (_DriveList.GetSelectedDrive() == null)
            {
                MessageBoxWindow.Show(RxCertificates.ProductName,
                                      ValletraCentralFx.Properties.Resources.RcsNoDriveDetected,
                                      MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // start burning
            StartBurn();
        }

        #endregion

        #region Burn core

        protected void StartBurn()
        {
            PluginMgr pluginMgr = PluginMgr.Current;

            // The UI lock covers only the synchronous setup and start in StartBurnCore; progress
            // and completion arrive later through the handlers after it is lifted.
            pluginMgr.LockUI(true);
            StartBurnCore();
            pluginMgr.LockUI(false);
        }

        /// <summary>
        /// Sets the erase up on the selected drive and starts it. Progress, completion and errors
        /// come later through the discTask_On* handlers.
        /// </summary>
        protected void StartBurnCore()
        {
            DrivePx drive = _DriveList.GetSelectedDrive();

            // Build the erase job, quick or full, and the task that runs it on the drive.
            _ToolTask = _EnginePx.CreateToolTask(_FullErase.IsChecked == true ? DiscToolType.FullErase : DiscToolType.QuickErase);
            _DiscTask = _EnginePx.CreateDiscTask(drive, _ToolTask);
            // Handlers are attached before Start, so no early start or progress event is missed.
            _DiscTask.OnStart += new DiscTaskStartEvent(discTask_OnStart);
            _DiscTask.OnEnd += new DiscTaskEndEvent(discTask_OnEnd);
            _DiscTask.OnProgress += new DiscTaskProgressEvent(discTask_OnProgress);
            _DiscTask.OnComplete += new DiscTaskCompleteEvent(discTask_OnComplete);
            _DiscTask.OnInsertMedia += new DiscTaskInsertMediaEvent(discTask_OnInsertMedia);
            _DiscTask.OnError += new DiscTaskErrorEvent(discTask_OnError);

            // Another job holding the drive's path makes the drive busy for this one.
            string owner = string.Empty;
            // The lock is taken after the task is built, so that even on a busy drive _DiscTask
            // exists for CreateDriveBusyString to describe.
            if (!PathLocker.LockPath(Key, drive.Path, ref owner))
            {
                // A locally set result routes ShowStartupError to its busy message.
                _ProjectResult = ProjectResultType.kProjectResult_Task_Busy;
                ShowStartupError();
                return;
            }

            // Busy and the disabled inputs are set only once the lock is held.
            Busy = true;
            EnableControls(false);

            _ProjectResult = _DiscTask.Start();
            if (_ProjectResult != ProjectResultType.kProjectResult_OK)
            {
                // After a failed start the inputs are re-enabled here, and ShowStartupError
                // decides whether the locks are released.
                EnableControls(true);
                ShowStartupError();
            }
        }

        /// <summary>
        /// Unlock used variables.
        /// </summary>
        protected void UnlockJobs()
        {
            UnlockPaths();

            // Busy is cleared only after the paths are released.
            Busy = false;
        }

        protected void EnableControls(bool enable)
        {
            _BurnButton.IsEnabled = enable;
            DriveCombobox.IsEnabled = enable;
            _QuickErase.IsEnabled = enable;
            _FullErase.IsEnabled = enable;
            _EjectButton.IsEnabled = enable;
        }

        protected void ShowStartupError()
        {
            // Clears text and buttons left over from an earlier error before the result's own
            // values are set.
            ErrorData.Reset();

            // Busy and Esrd (the insert-media prompt was cancelled) keep the locks and return to
            // Initial without an error screen.
            bool unlockJobs = true;
            switch (_ProjectResult)
            {
                case ProjectResultType.kProjectResult_Drive_Null:
                case ProjectResultType.kProjectResult_Drive_Not_Available:
                    // A missing drive and an unavailable drive both show the no-drive text.
                    ErrorData.Text = ValletraCentralFx.Properties.Resources.RcsNoDriveDetected;
                    ErrorData.ErrorButtons = ErrorButtons.MessageBox | ErrorButtons.ExplainCancel;
                    break;
                case ProjectResultType.kProjectResult_Busy:
                case ProjectResultType.kProjectResult_Esrd:
                    // We're expecting these errors as a result of driver state editing and the fact that Start() blocks,
                    // so we simply want to do nothing in such cases.
                    unlockJobs = false;
                    break;
                case ProjectResultType.kProjectResult_Task_Busy:
                    // A busy drive offers only the message box button, with no explain or cancel.
                    ErrorData.ErrorButtons = ErrorButtons.MessageBox;
                    ErrorData.Text = DiscTaskHelper.CreateDriveBusyString(_DiscTask);
                    break;
                // Unknown results fall through to kProjectResult_Error. For them the text is the
                // erase failure message, a blank line, then the enum name; for kProjectResult_Error
                // it is the message alone.
                default:
                case ProjectResultType.kProjectResult_Error:
                    StringBuilder sbText = new StringBuilder();
                    sbText.Append(ValletraCentralFx.Properties.Resources.RcsErrErase);
                    if (_ProjectResult != ProjectResultType.kProjectResult_Error)
                    {
                        sbText.AppendLine();
                        sbText.AppendLine();
                        sbText.Append(_ProjectResult.ToString());
                    }

                    ErrorData.Text = sbText.ToString();
                    ErrorData.ErrorButtons = ErrorButtons.MessageBox | ErrorButtons.ExplainCancel;
                    break;
            }

            if (unlockJobs)
            {
                UnlockJobs();
            }

            // The same flag that released the locks also picks the ErrorStartingTask screen.
            if (unlockJobs)
            {
                // ErrorStartingTask is shown for every result except Busy and Esrd.
                TaskUIState = TaskUIState.ErrorStartingTask;
            }
            else
            {
                TaskUIState = TaskUIState.Initial;
            }
        }

        #endregion

    }
}
