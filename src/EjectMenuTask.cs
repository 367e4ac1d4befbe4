/*
 * Builds a submenu of optical drives and opens or closes the tray of the one the user picks.
 * Building waits until the RCEngine service is running: the constructor either subscribes to the
 * services-started event or, if the service is already present, runs that handler at once. The
 * handler creates the drive list, fills the submenu from it and rebuilds the submenu whenever the
 * list changes. Initialize stores the chosen engine index, and Execute then locks the drive's
 * path, toggles the tray and unlocks it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Media.Animation;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcBurnSupport;
using RCEngineLib;
using ValletraCentralFx.Framework;

namespace Valletra.RCPlugin.RcTools
{
    class EjectMenuTask : MenuTask
    {
        /// <summary>
        /// Null until services have started; both _SetupSubMenuItems and Execute check for that.
        /// </summary>
        DriveList _DriveList;

        #region Constructor

        public EjectMenuTask()
            : base()
        {
            // Monitor the services started event so we can refresh things once RCEngine is running
            PluginMgr.Current.OnServicesStarted += new PluginMgr.ServicesStartedDelegate(Current_OnServicesStarted);

            // If the submenu is empty, that means the services have already been started
            if (SubMenuItems.Count == 0 && PluginMgr.Current.ServiceList["RCEngine"] != null)
            {
                Current_OnServicesStarted(StartupKind.ServicesReady);
            }
        }

        void Current_OnServicesStarted(StartupKind startupKind)
        {
            _DriveList = new DriveList();

            _SetupSubMenuItems();

            // Subscribing after the first build means each later change to the drive list replaces
            // the submenu again.
            _DriveList.CollectionChanged += new NotifyCollectionChangedEventHandler(_DriveList_CollectionChanged);
        }

        void _DriveList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rebuilt the collection
            _SetupSubMenuItems();
        }

        void _SetupSubMenuItems()
        {
            ObservableCollection<KeyValuePair<String, Object>> Items = new ObservableCollection<KeyValuePair<String, Object>>();
            if (_DriveList != null)
            {
                foreach (DriveItem item in _DriveList)
                {
                    // The drive's description is the display text, and its engine index is the
                    // value; Initialize accepts an int, which is the type stored here.
                    Items.Add(new KeyValuePair<String, Object>(item.Description, item.EngineIndex));
                }
            }
            // A new collection is assigned each time rather than edited in place; with no drive
            // list the submenu becomes empty.
            SubMenuItems = Items;
        }

        #endregion


        #region MenuTask overrides

        /// <summary>
        /// -1 means no drive is chosen, and Execute does nothing while the index is negative.
        /// </summary>
        private int _EngineIndex = -1;
        public override void Initialize(object parameter)
        {
            _EngineIndex = -1;
            // A null or non-int parameter leaves the index at -1, so a following Execute is a
            // no-op.
            if (parameter is int)
            {
                _EngineIndex = (int)parameter;
            }
        }

        public override void Execute()
        {
            if (_EngineIndex >= 0 && _DriveList != null)
            {
                DrivePx drive = _DriveList.GetDrive(_EngineIndex);
                if (drive != null)
                {
                    // Check if the drive is still locked
                    string owner = string.Empty;
                    // On failure, owner receives the key of the task holding the path, which is
                    // then used to look up its display name.
                    if (!PathLocker.LockPath(Key, drive.Path, ref owner))
                    {
                        string drivestr = drive.GetDescription(PluginMgr.Current.Language);
                        string jobstr = PluginMgr.Current.TaskList[owner].DisplayName;

                        string inuse = string.Format(Properties.Resources.RcsInUseBy, drivestr, jobstr);
                        PluginMgr.Current.ShowMessageBox(null, inuse, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        return;
                    }

                    // Open or close the drive.
                    if (drive.TrayState == RCEngineLib.TrayStateType.Tray_CLOSED)
                    {
                        drive.Eject();
                    }
                    else if (drive.TrayState == RCEngineLib.TrayStateType.Tray_OPEN)
                    {
                        drive.Close(true);
                    }

                    // Unlock the path
                    PathLocker.UnlockPath(Key, drive.Path);
                }
            }
        }
        #endregion
    }
}
