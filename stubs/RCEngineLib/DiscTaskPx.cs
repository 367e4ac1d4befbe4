// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System;
using System.Windows.Threading;
using RxCommon.MediaCore;

namespace RCEngineLib
{
    /// <summary>
    /// Runs a tool task (erase or finalize) on a drive. Start checks the drive and disc and
    /// returns at once; the job then runs on the dispatcher that was current at Start, raising
    /// OnStart, OnProgress steps, OnComplete or OnError, and OnEnd. The drive is busy until then.
    /// </summary>
    public class DiscTaskPx
    {
        /// <summary>Sectors a finalize needs for the lead-out.</summary>
        private const int LeadOutSectors = 6750;
        private static readonly TimeSpan TickTime = TimeSpan.FromMilliseconds(300);

        private readonly EnginePx _Engine;
        private readonly DiscToolTaskPx _ToolTask;
        private DispatcherTimer _Timer;
        private int _Steps;
        private int _Step;

        internal DiscTaskPx(EnginePx engine, DrivePx drive, DiscToolTaskPx toolTask)
        {
            _Engine = engine;
            this.drive = drive;
            _ToolTask = toolTask;
        }

        public DrivePx drive { get; }

        #region Events

        public event DiscTaskStartEvent OnStart;
        public event DiscTaskEndEvent OnEnd;
        public event DiscTaskProgressEvent OnProgress;
        public event DiscTaskCompleteEvent OnComplete;
        public event DiscTaskInsertMediaEvent OnInsertMedia;
        public event DiscTaskErrorEvent OnError;

        #endregion

        #region Start

        /// <summary>
        /// Checks the drive and disc and, when all is well, schedules the job and returns
        /// kProjectResult_OK. While there is no readable disc, OnInsertMedia is raised until it
        /// cancels (kProjectResult_Esrd) or a disc is found; an open tray is closed after each OK.
        /// </summary>
        public ProjectResultType Start()
        {
            if (drive == null)
                return ProjectResultType.kProjectResult_Drive_Null;
            if (drive.Busy)
                return ProjectResultType.kProjectResult_Task_Busy;

            bool finalize = _ToolTask.ToolType == DiscToolType.Finalize;
            NeedMediaType need = finalize ? NeedMediaType.Appendable : NeedMediaType.Erasable;
            while (true)
            {
                drive.WaitForRead();
                if (drive.HasReadableDisc)
                    break;

                bool cancel = true;
                DiscTaskInsertMediaEvent handler = OnInsertMedia;
                if (handler != null)
                    handler(drive, need, out cancel);
                if (cancel)
                    return ProjectResultType.kProjectResult_Esrd;
                if (drive.TrayState == TrayStateType.Tray_OPEN)
                    drive.Close(true);
            }

            // Another task may have taken the drive while the dispatcher was pumped above.
            if (drive.Busy)
                return ProjectResultType.kProjectResult_Task_Busy;

            if (finalize && drive.SimulatedDisc.Free < LeadOutSectors)
                return ProjectResultType.kProjectResult_ImageCreate_Not_Enough_Space;

            drive.Busy = true;
            _Steps = _ToolTask.ToolType == DiscToolType.FullErase ? 20 : 5;
            _Step = -1;
            _Timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
            _Timer.Interval = TickTime;
            _Timer.Tick += Timer_Tick;
            _Timer.Start();
            return ProjectResultType.kProjectResult_OK;
        }

        #endregion

        #region Job

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while handlers run, so a handler that pumps the dispatcher
            // (a message box, say) does not get the next step in the middle of it.
            _Timer.Stop();

            if (_Step < 0)
            {
                _Step = 0;
                DiscTaskStartEvent startHandler = OnStart;
                if (startHandler != null)
                    startHandler();

                TaskErrorPx error = CheckDisc();
                if (error != null)
                {
                    try
                    {
                        DiscTaskErrorEvent errorHandler = OnError;
                        if (errorHandler != null)
                            errorHandler(error);
                    }
                    finally
                    {
                        Finish();
                    }
                    return;
                }
                _Timer.Start();
                return;
            }

            _Step++;
            int percent = _Step * 100 / _Steps;
            int timeLeft = (int)Math.Ceiling((_Steps - _Step) * TickTime.TotalSeconds);
            DiscTaskProgressEvent progressHandler = OnProgress;
            if (progressHandler != null)
                progressHandler(new TaskProgressPx(percent, timeLeft));

            if (_Step < _Steps)
            {
                _Timer.Start();
                return;
            }

            try
            {
                ApplyResult();
                DiscTaskCompleteEvent completeHandler = OnComplete;
                if (completeHandler != null)
                    completeHandler();
            }
            finally
            {
                Finish();
            }
        }

        /// <summary>
        /// The sense data the job fails with on this disc, or null when it can run.
        /// </summary>
        private TaskErrorPx CheckDisc()
        {
            SimDisc disc = drive.SimulatedDisc;
            if (_ToolTask.ToolType == DiscToolType.Finalize)
            {
                // Not appendable: blank or already closed. Command sequence error.
                if ((disc.LogicalType & MediaLogicalType.Appendable) == 0)
                    return new TaskErrorPx(5, 0x2C, 0x00);
            }
            else
            {
                // Not rewritable: cannot format this medium.
                if (!disc.Erasable)
                    return new TaskErrorPx(5, 0x30, 0x05);
            }
            return null;
        }

        private void ApplyResult()
        {
            SimDisc disc = drive.SimulatedDisc;
            if (_ToolTask.ToolType == DiscToolType.Finalize)
            {
                // The lead-out is written and the disc is closed.
                disc.LogicalType &= ~MediaLogicalType.Appendable;
                disc.Free -= LeadOutSectors;
                disc.Used += LeadOutSectors;
            }
            else
            {
                disc.Tracks.Clear();
                disc.Free += disc.Used;
                disc.Used = 0;
                disc.LogicalType = MediaLogicalType.Blank;
            }
        }

        /// <summary>
        /// Raises OnEnd, frees the drive, and tells the engine the disc changed.
        /// </summary>
        private void Finish()
        {
            try
            {
                DiscTaskEndEvent endHandler = OnEnd;
                if (endHandler != null)
                    endHandler();
            }
            finally
            {
                drive.Busy = false;
            }
            _Engine.RaiseNewMedia(drive);
        }

        #endregion
    }
}
