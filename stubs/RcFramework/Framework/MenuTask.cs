// Stands in for the host application's framework, which is not available.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// A task the host shows as a menu entry. The host reads SubMenuItems when it shows the
    /// submenu, then calls Initialize with the picked entry's value and Execute.
    /// </summary>
    public class MenuTask : IRcTask
    {
        public MenuTask()
        {
            SubMenuItems = new ObservableCollection<KeyValuePair<String, Object>>();
        }

        public string Key { get; set; }
        public string DisplayName { get; set; }

        public ObservableCollection<KeyValuePair<String, Object>> SubMenuItems { get; protected set; }

        public virtual void Initialize(object parameter) { }

        public virtual void Execute() { }
    }
}
