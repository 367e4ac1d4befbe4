/*
 * Holds the bindable models behind the disc and drive info page and the page logic that fills
 * them. Media events for the selected drive, a drive selection and the pre-gap checkbox each start
 * a one-shot timer, and its tick runs UpdateDriveInfo. UpdateDriveInfo re-reads the drive fields
 * only when the selected drive's path changes, then calls UpdateDiscInfo, which queries the
 * engine's disc object and rebuilds the track list. That list is flat: a disc header row, then a
 * session header row each time the session number changes, then one row per track. Pre-gaps need a
 * second disc query, which runs at most once per medium, as tracked by _PreGapHandled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Valletra.PluginFramework;
using ValletraCentralFx.Framework;
using Valletra.RCPlugin.RcTools.Properties;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using RxCommon.MediaCore;
using RxCommon.Utils;
using ValletraCentralFx.FxRes;
using Valletra.WPF.Utils;
using System.ComponentModel;

namespace Valletra.RCPlugin.RcTools
{
    /// <summary>
    /// Model behind the disc fields and the track table. Every setter stores the value and raises
    /// PropertyChanged with the property's own name so the bound controls refresh. All values are
    /// text that is already formatted, not numbers.
    /// </summary>
    public class DiscInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tracks starts as an empty collection, so AddTrack, ClearTracks and Clear never meet a
        /// null list unless a caller assigns null through the setter.
        /// </summary>
        public DiscInfo()
        {
            Tracks = new ObservableCollection<TrackInfo>();
        }

        private string _DiscType;
        public string DiscType
        {
            get { return _DiscType; }
            set
            {
                _DiscType = value;
                OnPropertyChanged("DiscType");
            }
        }

        private string _NumberOfTracks;
        public string NumberOfTracks
        {
            get { return _NumberOfTracks; }
            set
            {
                _NumberOfTracks = value;
                OnPropertyChanged("NumberOfTracks");
            }
        }

        private string _FreeSpace;
        public string FreeSpace
        {
            get { return _FreeSpace; }
            set
            {
                _FreeSpace = value;
                OnPropertyChanged("FreeSpace");
            }
        }

        private string _UsedSpace;
        public string UsedSpace
        {
            get { return _UsedSpace; }
            set
            {
                _UsedSpace = value;
                OnPropertyChanged("UsedSpace");
            }
        }

        /// <summary>
        /// The ObservableCollection raises its own collection-changed events, so adding, removing
        /// or clearing rows updates the bound table without OnPropertyChanged. Only replacing the
        /// whole collection goes through the setter's notification.
        /// </summary>
        private ObservableCollection<TrackInfo> _Tracks;
        public ObservableCollection<TrackInfo> Tracks
        {
            get { return _Tracks; }
            set
            {
                _Tracks = value;
                OnPropertyChanged("Tracks");
            }
        }

        public void AddTrack(TrackInfo track)
        {
            Tracks.Add(track);
        }

        public void RemoveTrack(TrackInfo track)
        {
            Tracks.Remove(track);
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing. For example, with 3 rows, indexes
        /// 3 and -1 both give null, and index 2 gives the last row.
        /// </summary>
        public TrackInfo GetTrack(int index)
        {
            if (index >= Tracks.Count || index < 0)
            {
                return null;
            }

            return Tracks[index];
        }

        public void ClearTracks()
        {
            Tracks.Clear();
        }

        /// <summary>
        /// Raises the event only when a handler is attached. The string must match the property
        /// name exactly, or the binding will not pick up the change.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Resets each text field to an empty string, not null, and each reset raises its own
        /// notification. It also empties the rows, so UpdateDiscInfo can rebuild the table from
        /// scratch.
        /// </summary>
        public void Clear()
        {
            DiscType = string.Empty;
            NumberOfTracks = string.Empty;
            FreeSpace = string.Empty;
            UsedSpace = string.Empty;
            Tracks.Clear();
        }
    }

    /// <summary>
    /// Model behind the drive fields. UpdateDriveInfo writes it only when the selected drive's path
    /// differs from the one last shown, or clears it when there is no drive.
    /// </summary>
    public class DriveInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DriveInfo()
        {
        }

        private string _Manufacturer;
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set
            {
                _Manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }

        private string _Firmware;
        public string Firmware
        {
            get { return _Firmware; }
            set
            {
                _Firmware = value;
                OnPropertyChanged("Firmware");
            }
        }

        private string _SupportedMedia;
        public string SupportedMedia
        {
            get { return _SupportedMedia; }
            set
            {
                _SupportedMedia = value;
                OnPropertyChanged("SupportedMedia");
            }
        }

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Blanks all three fields. A following assignment to Manufacturer can then set the
        /// no-drive text on its own.
        /// </summary>
        public void Clear()
        {
            Manufacturer = "";
            Firmware = "";
            SupportedMedia = "";
        }
    }

    /// <summary>
    /// Kind of a row in the flat track list: the single disc header comes first, and session
    /// headers sit between the track rows of different sessions.
    /// </summary>
    public enum TrackInfoType
    {
        DiscHeader,
        SessionHeader,
        AudioTrack,
        DataTrack
    }

    /// <summary>
    /// One row of the track table. Header rows set only ImagePath, Description and InfoType, so
    /// their Start and Length cells stay empty.
    /// </summary>
    public class TrackInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public TrackInfo()
        {
        }

        private string _ImagePath;
        public string ImagePath
        {
            get { return _ImagePath; }
            set
            {
                _ImagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        private TrackInfoType _InfoType;
        public TrackInfoType InfoType
        {
            get { return _InfoType; }
            set
            {
                _InfoType = value;
                OnPropertyChanged("InfoType");
            }
        }

        private string _PreGap;
        public string PreGap
        {
            get { return _PreGap; }
            set
            {
                _PreGap = value;
                OnPropertyChanged("PreGap");
            }
        }

        /// <summary>
        /// Set only for audio tracks, and only when pre-gaps are shown. UpdateDiscInfo sets PreGap
        /// and this flag before StartAddress and before adding the row, so the first read of
        /// StartAddress already gives the combined text.
        /// </summary>
        private bool _IncludePreGap;
        public bool IncludePreGap
        {
            get { return _IncludePreGap; }
            set
            {
                _IncludePreGap = value;
                OnPropertyChanged("IncludePreGap");
            }
        }

        private string _StartAddress;
        /// <summary>
        /// The Start column's text: "pregap - start" when IncludePreGap is set (the column header
        /// then reads "Pre-Gap - Start"), else the start alone.
        /// </summary>
        public string StartAddress
        {
            // With IncludePreGap set, PreGap "150" and start "0", the cell reads "150 - 0". With
            // the flag clear it reads "0".
            get { return IncludePreGap ? PreGap + " - " + _StartAddress : _StartAddress; }
            set
            {
                _StartAddress = value;
                OnPropertyChanged("StartAddress");
            }
        }

        private string _Length;
        public string Length
        {
            get { return _Length; }
            set
            {
                _Length = value;
                OnPropertyChanged("Length");
            }
        }

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }

    /// <summary>
    /// Interaction logic for DiscDriveInfoTask.xaml
    /// </summary>
    public partial class DiscDriveInfoTask : RcTaskUI
    {
        /// <summary>
        /// The ShowPreGap checkbox writes to Settings.Default through a two-way binding, and
        /// OnShowPreGapsClicked saves it; this saves it again if the page is garbage collected.
        /// </summary>
        ~DiscDriveInfoTask()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Engine service taken from the plugin manager. Its media events fire for any drive, so
        /// the handlers compare the drive's index with the selected drive's.
        /// </summary>
        private EnginePx _EnginePx;
        /// <summary>
        /// One-shot timer: OnTimer stops it before updating, so a burst of requests made within its
        /// 100 ms interval leads to a single UpdateDriveInfo.
        /// </summary>
        private DispatcherTimer _IntervalTimer;
        /// <summary>
        /// True once the pre-gap query has run for the current medium. A new medium, a no-media
        /// event for the selected drive, or a change of drive path resets it. Until then, later
        /// refreshes use only the standard query.
        /// </summary>
        private bool _PreGapHandled;
        /// <summary>
        /// Path of the drive whose fields are shown, or empty when there is no drive.
        /// UpdateDiscInfo fills the disc data only for a drive with this path.
        /// </summary>
        private string _CurrentDrivePath;
        /// <summary>
        /// Icon paths, filled in the constructor from the host's images. GetImagePath and the track
        /// rows choose among these.
        /// </summary>
        private string _NoDisc_ImagePath;
        private string _CDROM_ImagePath;
        private string _CDR_ImagePath;
        private string _CDRW_ImagePath;
        private string _DVDROM_ImagePath;
        private string _DVDR_ImagePath;
        private string _DVDRW_ImagePath;
        private string _BD_ImagePath;
        private string _Session_ImagePath;
        private string _Track_Audio_ImagePath;
        private string _Track_Mode1_ImagePath;
        private string _Track_Mode2_ImagePath;
        private string _Track_Data_ImagePath;
        /// <summary>
        /// Wraps the drive combo box and gives the selected engine drive, or null when none is
        /// selected.
        /// </summary>
        private DriveList _DriveList;
        private DriveInfo _DriveInfo;
        private DiscInfo _DiscInfo;

        // Command Bindings

        private void cmdBindingErrorCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Leaving the error state goes back to Undefined. The assert only checks, in debug
            // builds, that the page was in the error state.
            Debug.Assert(TaskUIState == TaskUIState.Error,
                    "The state of the task is not TaskUIState.Error!");
            TaskUIState = TaskUIState.Undefined;
        }

        /// <summary>
        /// Handled gets LaunchHelp's result, so the caller learns whether the request was served.
        /// </summary>
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // when help button is clicked, e.Parameter is a HelpArgs object
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Tools.chm::/rc_tools_info.html");
            }
        }

        private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // when help button is clicked, e.Parameter is a HelpArgs object
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchTutorial("Disc_info.htm");
            }
        }

        /// <summary>
        /// Marks the command as handled so it stops routing, and puts keyboard focus on the drive
        /// list.
        /// </summary>
        private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            DriveCombobox.Focus();
        }

        // Event Handlers

        protected void enginePx_OnNewMedia(DrivePx drive)
        {
            // Drives are matched by index, not by object, because the event passes the engine's
            // drive object. A new medium in another drive changes nothing on screen.
            DrivePx selectedDrive = _DriveList.GetSelectedDrive();
            if (selectedDrive != null && selectedDrive.index == drive.index)
            {
                _PreGapHandled = false;
                _IntervalTimer.Start();
            }
        }

        protected void enginePx_OnNoMedia(DrivePx drive)
        {
            // A removed medium is handled like a new one: the refresh rebuilds the list, which
            // then holds only the no-disc row.
            enginePx_OnNewMedia(drive);
        }

        /// <summary>
        /// Only shows the reading text for the selected drive. No refresh is scheduled here.
        /// </summary>
        protected void enginePx_OnReading(DrivePx drive)
        {
            DrivePx selectedDrive = _DriveList.GetSelectedDrive();
            if (selectedDrive != null && drive != null && selectedDrive.index == drive.index)
            {
                _DiscInfo.DiscType = Properties.Resources.StrReadingDisc;
            }
        }

        /// <summary>
        /// Stopping first makes the timer fire once per Start. A DispatcherTimer ticks on the UI
        /// thread, so the update can touch the controls directly.
        /// </summary>
        protected void OnTimer(object sender, EventArgs e)
        {
            _IntervalTimer.Stop();

            UpdateDriveInfo();
        }

        protected void OnShowPreGapsClicked(object sender, RoutedEventArgs e)
        {
            // The checkbox binding has already written the new ShowPreGap value by the time the
            // deferred update reads it, and is saved here.
            Settings.Default.Save();
            _IntervalTimer.Start();
        }

        /// <summary>
        /// Reselecting the drive that is already shown does nothing. A different path, no drive
        /// shown yet, or an added item that is not a DriveItem schedules a refresh.
        /// </summary>
        protected void OnDriveSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                DriveItem item = e.AddedItems[0] as DriveItem;
                if (item != null)
                {
                    if (item.Path != _CurrentDrivePath || String.IsNullOrEmpty(_CurrentDrivePath))
                    {
                        _IntervalTimer.Start();
                    }
                }
                else
                {
                    _IntervalTimer.Start();
                }
            }
        }

        /// <summary>
        /// The shared burn dialog helper handles ejecting the selected drive, which may be null.
        /// </summary>
        protected void OnEjectButtonClicked(object sender, RoutedEventArgs e)
        {
            DrivePx drive = _DriveList.GetSelectedDrive();
            CommonBurnDlg.HandleEjectButtonClick(drive, this);
        }

        // Local Helpful Methods

        protected void AppendListString(StringBuilder list, string data)
        {
            // Uses ", " as the default separator.
            AppendListString(list, data, ", ");
        }

        /// <summary>
        /// Writes the separator only between non-empty parts. Starting from "", adding "01" gives
        /// "01", then adding "Audio" gives "01 - Audio", and adding an empty string leaves the text
        /// unchanged. A null builder is ignored.
        /// </summary>
        protected void AppendListString(StringBuilder list, string data, string seperator)
        {
            if (list != null)
            {
                if (list.Length != 0 && !String.IsNullOrEmpty(data))
                {
                    list.Append(seperator);
                }
                list.Append(data);
            }
        }

        // Helpful Update Methods

        protected void UpdateDriveInfo()
        {
            // The drive list and checkbox stay disabled, and the wait cursor shows, while the disc
            // queries run on the UI thread. This keeps the selection from changing mid-update.
            EnableControls(false);

            Mouse.OverrideCursor = Cursors.Wait;

            DrivePx pSelected = _DriveList.GetSelectedDrive();
            if (pSelected != null)
            {
                // Drive fields are re-read only for a new path. Clearing _PreGapHandled lets the
                // new drive's disc get its pre-gap query.
                if (pSelected.Path != _CurrentDrivePath)
                {
                    _PreGapHandled = false;
                    
                    _DriveInfo.Clear();
                    _CurrentDrivePath = pSelected.Path;
                    _DriveInfo.Manufacturer = pSelected.FullDescription;
                    _DriveInfo.Firmware = pSelected.Firmware;
                    _DriveInfo.SupportedMedia = DiscTaskHelper.GetSupportedMediaString(pSelected);
                }
            }
            else
            {
                // An empty path plus a null drive makes UpdateDiscInfo clear the disc fields and
                // rows.
                _DriveInfo.Clear();
                _CurrentDrivePath = "";
                _DriveInfo.Manufacturer = Properties.Resources.StrNoDriveDetected;
            }

            // Runs in both branches; pSelected may be null here.
            UpdateDiscInfo(pSelected);

            Mouse.OverrideCursor = null;

            EnableControls(true);
        }

        protected void UpdateDiscInfo(DrivePx drive)
        {
            if (drive != null)
            {
                // UpdateDriveInfo has just stored this drive's path, so this normally matches;
                // when it does not, nothing on screen changes.
                if (drive.Path == _CurrentDrivePath)
                {
                    _DiscInfo.Clear();

                    Busy = true;
                    // The track table now holds no rows, and the disc type shows the reading text
                    // while the blocking query runs.
                    _DiscInfo.DiscType = Properties.Resources.StrReadingDisc;

                    // The standard query comes first, because whether pre-gaps are eligible
                    // depends on this disc's validity and its audio tracks.
                    DiscPx pDisc = drive.get_Disc(DiscInfoType.Standard);
                    if (pDisc != null)
                    {
                        // This flag also sets the column header and the StartAddress format, even
                        // when the pre-gap query is skipped because it already ran for this
                        // medium.
                        bool bShowPreGap = IsEligibleForPreGapQuery(pDisc);

                        UpdateColumnTitles(bShowPreGap);

                        if (bShowPreGap)
                        {
                            // if we are to have pregaps, query them at this point
                            // if the query fails, then we'll just continue with the standard disc that we have.

                            DiscPx pPreGapResults = GetPreGapDiscIfNeeded(drive, pDisc);
                            // A null result means either that the query was skipped or that it
                            // failed; in both cases the standard disc stays in use.
                            if (null != pPreGapResults)
                            {
                                pDisc = pPreGapResults;
                            }
                        }

                        // An invalid disc gets the single no-disc row in the else branch below.
                        if (pDisc.Valid)
                        {
                            // add disc header and all tracks and sessions
                            _DiscInfo.NumberOfTracks = pDisc.TrackCount.ToString();
                            _DiscInfo.DiscType = DiscTaskHelper.GetDiscTypeString(pDisc, String.Empty);

                            // Calculate disc space
                            int nFreeMB = pDisc.FreeKB / 1024;
                            // Tenths are taken from the remainder below one MB, truncated. For
                            // example, FreeKB 1536 gives 1 MB with remainder 512, and 512 × 10 /
                            // 1024 = 5 tenths, while 1100 KB gives 1 MB and 760 / 1024 = 0 tenths.
                            int nFreeTenths = (pDisc.FreeKB - nFreeMB * 1024) * 10 / 1024;
                            int nUsedMB = pDisc.UsedKB / 1024;
                            int nUsedTenths = (pDisc.UsedKB - nUsedMB * 1024) * 10 / 1024;
                            int nFreeSectors = pDisc.Free;
                            int nUsedSectors = pDisc.Used;
                            // Tests the Appendable and Blank bits as flags. A disc that is neither
                            // writable nor DLA shows zero free space, whatever the engine reports.
                            bool isWritable = (pDisc.LogicalType & MediaLogicalType.Appendable) != 0 ||
                                              (pDisc.LogicalType & MediaLogicalType.Blank) != 0;
                            if (!GetDiscIsDLA(pDisc) && !isWritable)
                            {
                                nFreeSectors = 0;
                                nFreeTenths = 0;
                                nFreeMB = 0;
                            }

                            // The resource format takes MB, tenths and sectors, in that order. The
                            // same format serves free and used space.
                            _DiscInfo.FreeSpace = String.Format(Properties.Resources.ResourceManager.GetString("StrDiscMBNSectors"), nFreeMB, nFreeTenths, nFreeSectors);
                            _DiscInfo.UsedSpace = String.Format(Properties.Resources.ResourceManager.GetString("StrDiscMBNSectors"), nUsedMB, nUsedTenths, nUsedSectors);

                            // ------------ Disc Header
                            TrackInfo thisTrack = new TrackInfo();
                            // The disc header is always the first row. Its text repeats the disc
                            // type.
                            thisTrack.ImagePath = GetImagePath(pDisc);
                            thisTrack.Description = _DiscInfo.DiscType;
                            thisTrack.InfoType = TrackInfoType.DiscHeader;

                            _DiscInfo.AddTrack(thisTrack);
                            
                            // ------------ Each Track and Session
                            int nCurrentSession = 0;    // 0 is invalid, because the first valid session should be 1
                            // Track numbers run from 1 to TrackCount inclusive. A null track adds
                            // no row and does not change the session tracking.
                            for (int n = 1; n <= pDisc.TrackCount; n++)
                            {
                                TrackPx pTrack = pDisc.get_Track(n);
                                if (pTrack != null)
                                {
                                    thisTrack = new TrackInfo();
                                    StringBuilder sbDisplay = new StringBuilder();
                                    // The row text starts with the two-digit track number, so
                                    // track 3 gives "03".
                                    AppendListString(sbDisplay, n.ToString("D2"), " - ");
                                    // nCurrentSession starts at 0, so the first track always gets
                                    // a session header. After that, a header row is added before
                                    // each track whose session differs from the previous one. The
                                    // numbered text in sbDisplay carries over to the fresh track
                                    // row.
                                    if (nCurrentSession != pTrack.Session)
                                    {
                                        // session header
                                        thisTrack.ImagePath = _Session_ImagePath;
                                        thisTrack.Description = String.Format(Properties.Resources.StrSessionN, pTrack.Session);
                                        thisTrack.InfoType = TrackInfoType.SessionHeader;

                                        _DiscInfo.AddTrack(thisTrack);

                                        // set up for Track Info
                                        thisTrack = new TrackInfo();
                                        nCurrentSession = pTrack.Session;
                                    }

                                    if (pTrack.TrackType == TrackType.Audio)
                                    {
                                        if (bShowPreGap)
                                        {
                                            thisTrack.PreGap = pTrack.Pregap;
                                            thisTrack.IncludePreGap = true;
                                        }

                                        String strN = pTrack.title;
                                        if (String.IsNullOrEmpty(strN))
                                        {
                                            // An untitled audio track on a disc with both audio
                                            // and data gets the generic audio label. Otherwise it
                                            // is labeled with its number through the StrTrackRepl
                                            // format.
                                            if (DiscTaskHelper.GetDiscHasAudioAndData(pDisc.LogicalType))
                                            {
                                                // if this is CDROM XA and it is an audio track in Session 1, then call it...
                                                strN = Properties.Resources.StrTrackAudio;
                                            }
                                            else
                                            {
                                                strN = string.Format(Properties.Resources.ResourceManager.GetString("StrTrackRepl"), n);
                                            }
                                        }

                                        thisTrack.ImagePath = _Track_Audio_ImagePath;

                                        AppendListString(sbDisplay, strN, " - ");      // n - Audio Track

                                        thisTrack.InfoType = TrackInfoType.AudioTrack;
                                    }

                                    // This is not an else to the audio branch. On a DVD it
                                    // replaces the image and row type set above and appends the
                                    // data label after any audio text already added.
                                    if (pDisc.DVD)
                                    {
                                        thisTrack.ImagePath = _Track_Data_ImagePath;

                                        AppendListString(sbDisplay, Properties.Resources.StrTrackData, " - ");    // n - Data Track

                                        thisTrack.InfoType = TrackInfoType.DataTrack;
                                    }
                                    else if (pTrack.TrackType == TrackType.Mode1)
                                    {
                                        thisTrack.ImagePath = _Track_Mode1_ImagePath;

                                        AppendListString(sbDisplay, Properties.Resources.StrTrackMode1, " - ");   // n - Mode 1 Track

                                        thisTrack.InfoType = TrackInfoType.DataTrack;
                                    }
                                    else if (pTrack.TrackType == TrackType.Mode2)
                                    {
                                        thisTrack.ImagePath = _Track_Mode2_ImagePath;

                                        AppendListString(sbDisplay, Properties.Resources.StrTrackMode2, " - ");   // n - Mode 2 Track

                                        thisTrack.InfoType = TrackInfoType.DataTrack;
                                    }

                                    // Start and Length are copied as the engine's text.
                                    // StartAddress comes after IncludePreGap, so the first read of
                                    // the cell shows the combined text.
                                    thisTrack.Description = sbDisplay.ToString();
                                    thisTrack.StartAddress = pTrack.Start;
                                    thisTrack.Length = pTrack.Length;

                                    _DiscInfo.AddTrack(thisTrack);
                                }
                            }
                        }
                        else
                        {
                            // Clears the reading text and any fields set so far. GetImagePath
                            // gives the no-disc icon for an invalid disc, so the table shows a
                            // single no-disc row.
                            _DiscInfo.Clear();

                            // invalid disc
                            TrackInfo thisTrack = new TrackInfo();
                            thisTrack.ImagePath = GetImagePath(pDisc);
                            thisTrack.Description = Properties.Resources.StrNoDisc;
                            thisTrack.InfoType = TrackInfoType.DiscHeader;

                            _DiscInfo.AddTrack(thisTrack);
                        }
                    }
                    else
                    {
                        // No disc object: GetImagePath(null) falls back to the no-disc icon.
                        _DiscInfo.Clear();

                        TrackInfo thisTrack = new TrackInfo();
                        thisTrack.ImagePath = GetImagePath(pDisc);
                        thisTrack.Description = Properties.Resources.StrNoDisc;
                        thisTrack.InfoType = TrackInfoType.DiscHeader;

                        _DiscInfo.AddTrack(thisTrack);
                    }

                    Busy = false;
                }
            }
            else
            {
                // With no drive, all disc fields and rows are emptied.
                _DiscInfo.Clear();
            }
        }

        /// <summary>
        /// Needs a valid disc, at least one audio track, and the ShowPreGap setting on. Any null or
        /// invalid disc gives false.
        /// </summary>
        protected bool IsEligibleForPreGapQuery(DiscPx disc)
        {
            bool retVal = false;

            // there is no point is querying for the disc twice if no audio tracks are present
            if (disc != null && disc.Valid &&
                DiscTaskHelper.GetDiscHasAudioTracks(disc.LogicalType) && Settings.Default.ShowPreGap)
            {
                retVal = true;
            }
            return retVal;
        }

        protected void UpdateColumnTitles(bool showPreGap)
        {
            // If the grid view resource is not found, the headers stay as they are. Column 1 is
            // taken to be the Start column that StartAddress fills.
            GridView gridView = (GridView)TryFindResource("DIT_GridView");

            if (gridView != null)
            {
                if (showPreGap)
                {
                    GridViewColumn gridViewColumn = gridView.Columns[1];
                    StringBuilder sbShow = new StringBuilder();
                    // Builds "Pre-Gap - Start" from the two localized labels, matching the "pregap
                    // - start" text of the cells.
                    AppendListString(sbShow, Properties.Resources.StrPreGap, " - ");
                    AppendListString(sbShow, Properties.Resources.StrStart, " - ");
                    gridViewColumn.Header = sbShow.ToString(); //"Pre-Gap - Start";
                }
                else
                {
                    GridViewColumn gridViewColumn = gridView.Columns[1];
                    gridViewColumn.Header = Properties.Resources.StrStart; //"Start";
                }
            }
        }
        
        protected DiscPx GetPreGapDiscIfNeeded(DrivePx drive, DiscPx disc)
        {
            DiscPx outDisc = null;

            // Runs only once per medium. _PreGapHandled is set whatever the query returns, so a
            // failed query is not retried until a new medium or drive resets the flag.
            if (disc != null && disc.Valid && !_PreGapHandled && IsEligibleForPreGapQuery(disc))
            {
                // if we are to have pregaps, query them at this point
                // if the query fails, then we'll just continue with the standard disc that we have.
                if (_DiscInfo != null)
                {
                    // These texts stay on screen while the slower pre-gap query blocks.
                    // UpdateDiscInfo replaces them once the disc is read.
                    _DiscInfo.DiscType = Properties.Resources.StrReadingPreGap;
                    _DiscInfo.NumberOfTracks = Properties.Resources.StrPleaseWait;
                }

                // Repeats the standard read with the pre-gap flag added, so the result can replace
                // the first disc object completely.
                outDisc = drive.get_Disc(DiscInfoType.Standard | DiscInfoType.ReadPregap);
                _PreGapHandled = true;
            }

            return outDisc;
        }

        /// <summary>
        /// Compares the whole logical type for equality, unlike the bit test for Appendable and
        /// Blank in UpdateDiscInfo. A null disc gives false.
        /// </summary>
        protected bool GetDiscIsDLA(DiscPx disc)
        {
            bool bIsDLA = false;

            if (disc != null)
            {
                bIsDLA = disc.LogicalType == MediaLogicalType.DLA;
            }

            return bIsDLA;
        }

        /// <summary>
        /// Exact comparison with PacketWriting; a null disc gives false.
        /// </summary>
        protected bool GetDiscIsPacketWriting(DiscPx disc)
        {
            bool bIsPacketWriting = false;

            if (disc != null)
            {
                bIsPacketWriting = disc.LogicalType == MediaLogicalType.PacketWriting;
            }

            return bIsPacketWriting;
        }

        /// <summary>
        /// Exact comparison with Blank; a null disc gives false.
        /// </summary>
        protected bool GetDiscIsBlank(DiscPx disc)
        {
            bool bIsBlank = false;

            if (disc != null)
            {
                bIsBlank = disc.LogicalType == MediaLogicalType.Blank;
            }

            return bIsBlank;
        }

        /// <summary>
        /// Blank or appendable CD and DVD media get the RW icon when erasable and the R icon
        /// otherwise. Other CD and DVD media get the ROM icon, and BD gets a single icon. Null,
        /// invalid or unknown discs fall back to the no-disc icon.
        /// </summary>
        protected string GetImagePath(DiscPx disc)
        {
            String imagePath = "";

            if (disc != null)
            {
                MediaLogicalType nLogicalType = disc.LogicalType;

                if (disc.Valid)
                {
                    if (disc.CD)
                    {
                        if (nLogicalType == MediaLogicalType.Appendable || nLogicalType == MediaLogicalType.Blank)
                        {
                            imagePath = disc.Erasable ? _CDRW_ImagePath : _CDR_ImagePath;
                        }
                        else
                        {
                            imagePath = _CDROM_ImagePath;
                        }
                    }
                    else if (disc.DVD)
                    {
                        if (nLogicalType == MediaLogicalType.Appendable || nLogicalType == MediaLogicalType.Blank)
                        {
                            imagePath = disc.Erasable ? _DVDRW_ImagePath : _DVDR_ImagePath;
                        }
                        else
                        {
                            imagePath = _DVDROM_ImagePath;
                        }
                    }
                    else if (disc.BD)
                    {
                        imagePath = _BD_ImagePath;
                    }
                }
            }
            
            if (string.IsNullOrEmpty(imagePath))
            {
                imagePath = _NoDisc_ImagePath;
            }

            return imagePath;
        }

        /// <summary>
        /// Both controls start updates, so they are disabled together during a refresh and enabled
        /// together afterwards.
        /// </summary>
        protected void EnableControls(bool enable)
        {
            DriveCombobox.IsEnabled = enable;
            _ShowPreGaps.IsEnabled = enable;
        }
    }
}
