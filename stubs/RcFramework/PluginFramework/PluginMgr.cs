// Stands in for the host application's framework, which is not available.
using System.Globalization;
using System.Windows;
using RxCommon.Utils;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// The host's plug-in manager: services, tasks and a few UI helpers.
    /// </summary>
    public class PluginMgr
    {
        private static readonly PluginMgr _Current = new PluginMgr();

        private readonly ServiceList _ServiceList = new ServiceList();
        private readonly TaskList _TaskList = new TaskList();

        private PluginMgr()
        {
            EnableAnimations = true;
        }

        public static PluginMgr Current
        {
            get { return _Current; }
        }

        public delegate void ServicesStartedDelegate(StartupKind startupKind);

        public event ServicesStartedDelegate OnServicesStarted;

        /// <summary>
        /// The host calls this after adding services and tasks.
        /// </summary>
        public void RaiseServicesStarted(StartupKind startupKind)
        {
            ServicesStartedDelegate handler = OnServicesStarted;
            if (handler != null)
            {
                handler(startupKind);
            }
        }

        public ServiceList ServiceList
        {
            get { return _ServiceList; }
        }

        public TaskList TaskList
        {
            get { return _TaskList; }
        }

        public CultureInfo Language
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        public bool EnableAnimations { get; set; }

        public MessageBoxResult ShowMessageBox(Window owner, string text, MessageBoxButton buttons, MessageBoxImage image)
        {
            if (owner != null)
            {
                return MessageBox.Show(owner, text, RxCertificates.ProductName, buttons, image);
            }
            return MessageBox.Show(text, RxCertificates.ProductName, buttons, image);
        }

        /// <summary>
        /// Disables (true) or enables (false) the main window, when there is one.
        /// </summary>
        public void LockUI(bool lockUI)
        {
            Window main = (Application.Current != null) ? Application.Current.MainWindow : null;
            if (main != null)
            {
                main.IsEnabled = !lockUI;
            }
        }
    }
}
