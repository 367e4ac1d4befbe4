// Stand-in for the burning engine: simulates drives and discs from an XML file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using RxCommon.MediaCore;

namespace RCEngineLib
{
    /// <summary>
    /// The engine: the list of simulated drives, their media events, and the factory for tool
    /// tasks. The drives and their discs are read once from an XML file such as:
    /// <code>
    /// &lt;drives&gt;
    ///   &lt;drive path="E:\" description="ACME DVDRW AD-7280S" firmware="1.02" dvdRecorder="true"
    ///          media="CD-R,CD-RW,DVD-R,DVD-RW" tray="closed"&gt;
    ///     &lt;disc kind="CD" erasable="true" logicalType="Appendable, Audio, Data" free="200000" used="130000"&gt;
    ///       &lt;track session="1" type="Audio" title="Intro" start="0" length="15000" pregap="150"/&gt;
    ///     &lt;/disc&gt;
    ///   &lt;/drive&gt;
    /// &lt;/drives&gt;
    /// </code>
    /// All events are raised on the thread that drives the simulation (the dispatcher thread).
    /// </summary>
    public class EnginePx
    {
        private readonly List<DrivePx> _Drives = new List<DrivePx>();

        #region Constructor

        /// <summary>
        /// Loads the drives from the XML file. A missing or malformed file throws.
        /// </summary>
        public EnginePx(string drivesXmlPath)
        {
            XDocument doc = XDocument.Load(drivesXmlPath);
            foreach (XElement driveElem in doc.Root.Elements("drive"))
            {
                _Drives.Add(ReadDrive(driveElem, _Drives.Count));
            }
        }

        #endregion

        #region Events

        public event DrivePxReadingEvent OnReading;
        public event DrivePxNewMediaEvent OnNewMedia;
        public event DrivePxNoMediaEvent OnNoMedia;

        internal void RaiseReading(DrivePx drive)
        {
            DrivePxReadingEvent handler = OnReading;
            if (handler != null)
                handler(drive);
        }

        internal void RaiseNewMedia(DrivePx drive)
        {
            DrivePxNewMediaEvent handler = OnNewMedia;
            if (handler != null)
                handler(drive);
        }

        internal void RaiseNoMedia(DrivePx drive)
        {
            DrivePxNoMediaEvent handler = OnNoMedia;
            if (handler != null)
                handler(drive);
        }

        #endregion

        #region Public methods

        public int DriveCount
        {
            get { return _Drives.Count; }
        }

        /// <summary>
        /// The drive at index, or null when index is out of range.
        /// </summary>
        public DrivePx get_Drive(int index)
        {
            if (index < 0 || index >= _Drives.Count)
                return null;
            return _Drives[index];
        }

        public DiscToolTaskPx CreateToolTask(DiscToolType type)
        {
            return new DiscToolTaskPx(type);
        }

        /// <summary>
        /// A task that runs toolTask on drive. drive may be null (Start then reports
        /// kProjectResult_Drive_Null); toolTask may not.
        /// </summary>
        public DiscTaskPx CreateDiscTask(DrivePx drive, DiscToolTaskPx toolTask)
        {
            if (toolTask == null)
                throw new ArgumentNullException("toolTask");
            return new DiscTaskPx(this, drive, toolTask);
        }

        #endregion

        #region XML reading

        private DrivePx ReadDrive(XElement elem, int index)
        {
            string path = (string)elem.Attribute("path") ?? string.Empty;
            string description = (string)elem.Attribute("description") ?? string.Empty;
            string firmware = (string)elem.Attribute("firmware") ?? string.Empty;
            bool dvdRecorder = ReadBool(elem, "dvdRecorder");
            string[] media = ((string)elem.Attribute("media") ?? string.Empty)
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToArray();
            TrayStateType tray = string.Equals((string)elem.Attribute("tray"), "open", StringComparison.OrdinalIgnoreCase)
                ? TrayStateType.Tray_OPEN
                : TrayStateType.Tray_CLOSED;

            XElement discElem = elem.Element("disc");
            SimDisc disc = discElem != null ? ReadDisc(discElem) : null;

            return new DrivePx(this, index, path, description, firmware, dvdRecorder, media, tray, disc);
        }

        private static SimDisc ReadDisc(XElement elem)
        {
            SimDisc disc = new SimDisc();
            string kind = ((string)elem.Attribute("kind") ?? "CD").Trim().ToUpperInvariant();
            disc.CD = kind == "CD";
            disc.DVD = kind == "DVD";
            disc.BD = kind == "BD";
            disc.Erasable = ReadBool(elem, "erasable");
            string logicalType = (string)elem.Attribute("logicalType");
            disc.LogicalType = string.IsNullOrEmpty(logicalType)
                ? MediaLogicalType.None
                : (MediaLogicalType)Enum.Parse(typeof(MediaLogicalType), logicalType);
            disc.Free = ReadInt(elem, "free", 0);
            disc.Used = ReadInt(elem, "used", 0);

            foreach (XElement trackElem in elem.Elements("track"))
            {
                SimTrack track = new SimTrack();
                track.Session = ReadInt(trackElem, "session", 1);
                string type = (string)trackElem.Attribute("type");
                track.TrackType = string.IsNullOrEmpty(type)
                    ? TrackType.Mode1
                    : (TrackType)Enum.Parse(typeof(TrackType), type);
                track.Title = (string)trackElem.Attribute("title") ?? string.Empty;
                track.Start = ReadInt(trackElem, "start", 0);
                track.Length = ReadInt(trackElem, "length", 0);
                track.Pregap = ReadInt(trackElem, "pregap", 0);
                disc.Tracks.Add(track);
            }
            return disc;
        }

        private static bool ReadBool(XElement elem, string name)
        {
            string value = (string)elem.Attribute(name);
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || value == "1";
        }

        private static int ReadInt(XElement elem, string name, int defaultValue)
        {
            string value = (string)elem.Attribute(name);
            if (string.IsNullOrEmpty(value))
                return defaultValue;
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
