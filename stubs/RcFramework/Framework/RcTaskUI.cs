// Stands in for the host application's framework, which is not available.
using System.ComponentModel;
using System.Windows.Controls;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// Base of a task screen the host shows; the host switches screens on TaskUIState.
    /// </summary>
    public class RcTaskUI : UserControl, INotifyPropertyChanged, IRcTask
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly ProgressData _ProgressData;
        private readonly CompleteData _CompleteData;
        private readonly ErrorData _ErrorData;
        private TaskUIState _TaskUIState;

        public RcTaskUI()
        {
            _ProgressData = new ProgressData();
            _CompleteData = new CompleteData();
            _ErrorData = new ErrorData();
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public TaskUIState TaskUIState
        {
            get { return _TaskUIState; }
            set
            {
                _TaskUIState = value;
                NotifyPropertyChanged("TaskUIState");
            }
        }

        public ProgressData ProgressData
        {
            get { return _ProgressData; }
        }

        public CompleteData CompleteData
        {
            get { return _CompleteData; }
        }

        public ErrorData ErrorData
        {
            get { return _ErrorData; }
        }

        public bool Busy { get; set; }

        // Set by the host when it registers the task.
        public string Key { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Releases every path PathLocker holds under this task's Key.
        /// </summary>
        public void UnlockPaths()
        {
            PathLocker.UnlockPaths(Key);
        }
    }
}
