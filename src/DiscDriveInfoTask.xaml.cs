using System;
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;
using ValletraCentralFx.Framework;
using Valletra.RCPlugin.RcTools.Properties;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using RxCommon.MediaCore;
using RxCommon.Utils;
using ValletraCentralFx.FxRes;
using Valletra.WPF.Utils;
using System.Windows.Threading;

namespace Valletra.RCPlugin.RcTools
{
    /// <summary>
    /// Interaction logic for DiscDriveInfoTask.xaml
    /// </summary>
    public partial class DiscDriveInfoTask : RcTaskUI
    {
        public DiscDriveInfoTask()
        {
            InitializeComponent();

            // The drive fields show _DriveInfo; the disc fields and the track list show _DiscInfo.
            _DriveInfo = new DriveInfo();
            _DiscInfo = new DiscInfo();
            _Manufacturer.DataContext = _Firmware.DataContext = _SupportedMedia.DataContext = _DriveInfo;
            _DiscType.DataContext = _NumberOfTracks.DataContext = _FreeSpace.DataContext = _UsedSpace.DataContext = _DiscInfo;
            _DiscInfoTable.DataContext = _DiscInfo;

            // The host's disc and track icons.
            _NoDisc_ImagePath = FxImages.NoDisc;
            _CDROM_ImagePath = FxImages.CDROM;
            _CDR_ImagePath = FxImages.CDR;
            _CDRW_ImagePath = FxImages.CDRW;
            _DVDROM_ImagePath = FxImages.DVDROM;
            _DVDR_ImagePath = FxImages.DVDR;
            _DVDRW_ImagePath = FxImages.DVDRW;
            _BD_ImagePath = FxImages.BD;
            _Session_ImagePath = FxImages.Session;
            _Track_Audio_ImagePath = FxImages.TrackAudio;
            _Track_Mode1_ImagePath = FxImages.TrackMode1;
            _Track_Mode2_ImagePath = FxImages.TrackMode2;
            _Track_Data_ImagePath = FxImages.TrackData;

            // Watch for media changes on all drives of the engine.
            _EnginePx = PluginMgr.Current.ServiceList["RCEngine"] as EnginePx;
            _EnginePx.OnNewMedia += new DrivePxNewMediaEvent(enginePx_OnNewMedia);
            _EnginePx.OnNoMedia += new DrivePxNoMediaEvent(enginePx_OnNoMedia);
            _EnginePx.OnReading += new DrivePxReadingEvent(enginePx_OnReading);

            // Updates run from a short one-shot timer, so several requests make one update.
            _IntervalTimer = new DispatcherTimer();
            _IntervalTimer.Interval = TimeSpan.FromMilliseconds(100);
            _IntervalTimer.Tick += new EventHandler(OnTimer);

            // The drive list fills the combo box and selects its first drive; a later selection
            // starts the timer.
            _DriveList = new DriveList(DriveCombobox);
            DriveCombobox.SelectionChanged += new SelectionChangedEventHandler(OnDriveSelectionChanged);

            // Fill the screen for the selected drive once it opens.
            _IntervalTimer.Start();
        }
    }
}
