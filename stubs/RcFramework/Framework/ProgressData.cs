// Stands in for the host application's framework, which is not available.
using System.ComponentModel;
using System.Windows;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// What the host's progress screen and status line show; every set notifies.
    /// </summary>
    public class ProgressData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _IsCancelEnabled;
        public bool IsCancelEnabled
        {
            get { return _IsCancelEnabled; }
            set
            {
                _IsCancelEnabled = value;
                OnPropertyChanged("IsCancelEnabled");
            }
        }

        private Visibility _SpeedValuesVisibility;
        public Visibility SpeedValuesVisibility
        {
            get { return _SpeedValuesVisibility; }
            set
            {
                _SpeedValuesVisibility = value;
                OnPropertyChanged("SpeedValuesVisibility");
            }
        }

        private string _DriveText;
        public string DriveText
        {
            get { return _DriveText; }
            set
            {
                _DriveText = value;
                OnPropertyChanged("DriveText");
            }
        }

        private int _Percent;
        public int Percent
        {
            get { return _Percent; }
            set
            {
                _Percent = value;
                OnPropertyChanged("Percent");
            }
        }

        private int _SecondsLeft;
        public int SecondsLeft
        {
            get { return _SecondsLeft; }
            set
            {
                _SecondsLeft = value;
                OnPropertyChanged("SecondsLeft");
            }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                OnPropertyChanged("Text");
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
}
