// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Threading;

namespace RCEngineLib
{
    /// <summary>
    /// A simulated drive. The disc stays in the drive when the tray opens, so closing the tray
    /// again reads the same disc.
    /// </summary>
    public class DrivePx
    {
        /// <summary>How long the simulated read after closing the tray takes.</summary>
        private static readonly TimeSpan ReadTime = TimeSpan.FromSeconds(1);

        private readonly EnginePx _Engine;
        private readonly SimDisc _Disc;
        private TrayStateType _TrayState;
        private bool _Reading;
        private bool _PregapRead;
        private int _ReadId;
        private readonly List<DispatcherFrame> _ReadWaiters = new List<DispatcherFrame>();

        #region Constructor

        internal DrivePx(EnginePx engine, int index, string path, string fullDescription, string firmware,
            bool dvdRecorder, string[] supportedMedia, TrayStateType trayState, SimDisc disc)
        {
            _Engine = engine;
            this.index = index;
            Path = path;
            FullDescription = fullDescription;
            Firmware = firmware;
            DVDRecorder = dvdRecorder;
            SupportedMedia = supportedMedia;
            _TrayState = trayState;
            _Disc = disc;
        }

        #endregion

        #region Public properties

        /// <summary>Position in the engine's drive list, from 0.</summary>
        public int index { get; }
        public string Path { get; }
        public string FullDescription { get; }
        public string Firmware { get; }
        public bool DVDRecorder { get; }
        public string[] SupportedMedia { get; }

        public TrayStateType TrayState
        {
            get { return _TrayState; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The drive letter and colon from Path, a space, then FullDescription, e.g.
        /// "E: ACME DVDRW AD-7280S". The language is not used.
        /// </summary>
        public string GetDescription(CultureInfo language)
        {
            string letter = Path ?? string.Empty;
            int colon = letter.IndexOf(':');
            letter = colon >= 0 ? letter.Substring(0, colon + 1) : letter.TrimEnd('\\');
            return letter + " " + FullDescription;
        }

        /// <summary>
        /// Opens the tray and raises the engine's OnNoMedia. Does nothing when the tray is already
        /// open or while the drive runs a task.
        /// </summary>
        public void Eject()
        {
            if (_TrayState == TrayStateType.Tray_OPEN || Busy)
                return;

            _TrayState = TrayStateType.Tray_OPEN;
            _PregapRead = false;
            if (_Reading)
            {
                // The read in progress is dropped; its timer then does nothing.
                _Reading = false;
                _ReadId++;
                ReleaseReadWaiters();
            }
            _Engine.RaiseNoMedia(this);
        }

        /// <summary>
        /// Closes the tray, raises OnReading, and after a short read raises OnNewMedia or OnNoMedia.
        /// With wait the call returns only after the read, pumping the current dispatcher meanwhile.
        /// Does nothing when the tray is already closed.
        /// </summary>
        public void Close(bool wait)
        {
            if (_TrayState == TrayStateType.Tray_CLOSED)
                return;

            _TrayState = TrayStateType.Tray_CLOSED;
            _Reading = true;
            int readId = ++_ReadId;

            DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
            timer.Interval = ReadTime;
            timer.Tick += delegate
            {
                timer.Stop();
                if (readId != _ReadId || !_Reading)
                    return;
                _Reading = false;
                ReleaseReadWaiters();
                if (_Disc != null)
                    _Engine.RaiseNewMedia(this);
                else
                    _Engine.RaiseNoMedia(this);
            };
            timer.Start();

            _Engine.RaiseReading(this);

            if (wait)
                WaitForRead();
        }

        public DiscPx get_Disc()
        {
            return get_Disc(DiscInfoType.Standard);
        }

        /// <summary>
        /// Null while the tray is open; an invalid disc while there is no disc or the read after
        /// Close is still running; otherwise a snapshot of the disc. Pregaps are filled once the disc
        /// has been read with DiscInfoType.ReadPregap, until the tray opens.
        /// </summary>
        public DiscPx get_Disc(DiscInfoType info)
        {
            if (_TrayState == TrayStateType.Tray_OPEN)
                return null;
            if (_Reading || _Disc == null)
                return new DiscPx();
            if ((info & DiscInfoType.ReadPregap) != 0)
                _PregapRead = true;
            return new DiscPx(_Disc, _PregapRead);
        }

        #endregion

        #region Internal

        /// <summary>True while a DiscTaskPx runs on this drive.</summary>
        internal bool Busy { get; set; }

        /// <summary>The simulated disc itself (not a snapshot); null when the drive has none.</summary>
        internal SimDisc SimulatedDisc
        {
            get { return _Disc; }
        }

        /// <summary>Tray closed, read done and a disc in the drive.</summary>
        internal bool HasReadableDisc
        {
            get { return _TrayState == TrayStateType.Tray_CLOSED && !_Reading && _Disc != null; }
        }

        /// <summary>
        /// Returns once no read is running, pumping the current dispatcher meanwhile.
        /// </summary>
        internal void WaitForRead()
        {
            if (!_Reading)
                return;
            DispatcherFrame frame = new DispatcherFrame();
            _ReadWaiters.Add(frame);
            Dispatcher.PushFrame(frame);
        }

        private void ReleaseReadWaiters()
        {
            foreach (DispatcherFrame frame in _ReadWaiters)
                frame.Continue = false;
            _ReadWaiters.Clear();
        }

        #endregion
    }
}
