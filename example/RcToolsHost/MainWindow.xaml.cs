/*
 * Builds the host window that lists the plug-in's tasks and drives them through routed commands.
 * Three screens and the eject menu task are stored in the plug-in manager's task list before
 * services-started is raised and the status line is first drawn. Each screen sits in its own tab.
 * Any state or progress change on a screen redraws the status line, which always shows the
 * selected tab's screen. The Done, Explain, Cancel, Help and Tutorial buttons send their command
 * to that screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcTools;
using ValletraCentralFx.Framework;

namespace RcToolsHost
{
    /// <summary>
    /// The host's window: the Eject menu, a tab for each screen, and a status line with the
    /// current screen's state and its Done, Explain and Cancel buttons.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kept so the Eject menu can rebuild its items from this task each time it opens.
        /// </summary>
        private readonly MenuTask _EjectTask;

        public MainWindow()
        {
            InitializeComponent();

            AddScreen(new DiscDriveInfoTask(), "DiscDriveInfo", "Disc and Drive Info");
            AddScreen(new EraseDiscTask(), "EraseDisc", "Erase Disc");
            AddScreen(new FinalizeDiscTask(), "FinalizeDisc", "Finalize Disc");

            // EjectMenuTask is internal: load it from its type name, as a host loads a plug-in's task.
            Type ejectType = typeof(EraseDiscTask).Assembly.GetType("Valletra.RCPlugin.RcTools.EjectMenuTask", true);
            // With throwOnError true, GetType throws if the type is absent, so the window never
            // runs without an eject task.
            _EjectTask = (MenuTask)Activator.CreateInstance(ejectType);
            Register(_EjectTask, "EjectMenu", "Eject");

            PluginMgr.Current.RaiseServicesStarted(StartupKind.ServicesReady);
            UpdateStatus();
        }

        private RcTaskUI Current
        {
            // Needs a selected tab, and every tab is built by AddScreen with an RcTaskUI as its
            // content. With no selection this throws, which is why UpdateStatus checks first.
            get { return (RcTaskUI)((TabItem)Tabs.SelectedItem).Content; }
        }

        private void Register(IRcTask task, string key, string displayName)
        {
            // Key and name are set on the task before it is stored under that same key.
            task.Key = key;
            task.DisplayName = displayName;
            PluginMgr.Current.TaskList[key] = task;
        }

        private void AddScreen(RcTaskUI screen, string key, string displayName)
        {
            Register(screen, key, displayName);
            screen.PropertyChanged += delegate { UpdateStatus(); };
            // Progress changes are raised on ProgressData, not on the screen, so both sources are
            // watched.
            screen.ProgressData.PropertyChanged += delegate { UpdateStatus(); };
            Tabs.Items.Add(new TabItem { Header = displayName, Content = screen });
        }

        private void UpdateStatus()
        {
            if (Tabs.SelectedItem == null)
            {
                return;
            }
            RcTaskUI screen = Current;
            string text = screen.TaskUIState.ToString();
            // States not listed show only their name. For example, WorkingWithProgress with text
            // "Erasing" and 40 gives "WorkingWithProgress: Erasing 40%".
            switch (screen.TaskUIState)
            {
                case TaskUIState.WorkingWithProgress:
                    text += ": " + screen.ProgressData.Text + " " + screen.ProgressData.Percent + "%";
                    break;
                case TaskUIState.Finished:
                    text += ": " + screen.CompleteData.Text;
                    break;
                case TaskUIState.Error:
                case TaskUIState.ErrorStartingTask:
                    text += ": " + screen.ErrorData.Text + " " + screen.ErrorData.AdvancedText;
                    break;
            }
            StatusText.Text = text;
            DoneButton.IsEnabled = screen.TaskUIState == TaskUIState.Finished;
            // Explain and Cancel are both enabled only in the two error states.
            ExplainButton.IsEnabled = CancelButton.IsEnabled =
                screen.TaskUIState == TaskUIState.Error || screen.TaskUIState == TaskUIState.ErrorStartingTask;
        }

        private void OnTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of the screens' own lists bubble up here too.
            if (e.OriginalSource == Tabs)
            {
                // The newly selected screen is activated before the status line reads its state.
                TaskUICommands.Activate.Execute(null, Current);
                UpdateStatus();
            }
        }

        private void OnEjectMenuOpened(object sender, RoutedEventArgs e)
        {
            // Submenu openings of nested items bubble here too and are ignored.
            if (e.OriginalSource != EjectMenu)
            {
                return;
            }
            // Rebuilt on every opening so the items follow SubMenuItems as it is right now.
            EjectMenu.Items.Clear();
            foreach (KeyValuePair<String, Object> entry in _EjectTask.SubMenuItems)
            {
                MenuItem item = new MenuItem { Header = entry.Key, Tag = entry.Value };
                item.Click += delegate
                {
                    // The entry's value, carried in Tag, is passed to Initialize before Execute
                    // runs.
                    _EjectTask.Initialize(item.Tag);
                    _EjectTask.Execute();
                };
                EjectMenu.Items.Add(item);
            }
        }

        private void OnDone(object sender, RoutedEventArgs e)
        {
            TaskUICommands.CompleteDone.Execute(null, Current);
        }

        private void OnExplain(object sender, RoutedEventArgs e)
        {
            TaskUICommands.ErrorExplain.Execute(null, Current);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            TaskUICommands.ErrorCancel.Execute(null, Current);
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            HelpArgs args = new HelpArgs();
            TaskUICommands.Help.Execute(args, Current);
            // Handled stays false unless the screen handled the request, and only then does the
            // fallback message show.
            if (!args.Handled)
            {
                MessageBox.Show(this, "No help file was found.", Title);
            }
        }

        private void OnTutorial(object sender, RoutedEventArgs e)
        {
            HelpArgs args = new HelpArgs();
            TaskUICommands.Tutorial.Execute(args, Current);
            if (!args.Handled)
            {
                MessageBox.Show(this, "No tutorial was found.", Title);
            }
        }
    }
}
