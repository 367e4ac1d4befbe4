// Replaces the burn-support library, which is not available; written from its callers.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// The drives of the engine that PluginMgr holds as "RCEngine"; empty when there is none.
    /// Given a screen's drive combo box, it becomes the box's items with the first drive selected.
    /// </summary>
    public class DriveList : ObservableCollection<DriveItem>
    {
        private readonly EnginePx _EnginePx;
        private readonly ComboBox _ComboBox;

        public DriveList()
            : this(null)
        {
        }

        public DriveList(ComboBox comboBox)
        {
            _EnginePx = PluginMgr.Current.ServiceList["RCEngine"] as EnginePx;
            if (_EnginePx != null)
            {
                for (int i = 0; i < _EnginePx.DriveCount; i++)
                {
                    DrivePx drive = _EnginePx.get_Drive(i);
                    Add(new DriveItem(drive.GetDescription(PluginMgr.Current.Language), drive.Path, drive.index));
                }
            }

            _ComboBox = comboBox;
            if (_ComboBox != null)
            {
                _ComboBox.ItemsSource = this;
                if (Count > 0)
                {
                    _ComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The engine's drive at that index, or null.
        /// </summary>
        public DrivePx GetDrive(int engineIndex)
        {
            return (_EnginePx != null) ? _EnginePx.get_Drive(engineIndex) : null;
        }

        /// <summary>
        /// The drive of the combo box's selected item, or null when nothing is selected or there
        /// is no combo box.
        /// </summary>
        public DrivePx GetSelectedDrive()
        {
            DriveItem item = (_ComboBox != null) ? _ComboBox.SelectedItem as DriveItem : null;
            return (item != null) ? GetDrive(item.EngineIndex) : null;
        }
    }
}
