using System.Windows;
using System.Windows.Controls;
using RcPluginFramework;
using ValletraCentralFx.Framework;
using Valletra.RCPlugin.RcTools.Properties;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using RxCommon.MediaCore;
using RxCommon.Utils;
using ValletraCentralFx.FxRes;
using Valletra.WPF.Utils;

namespace Valletra.RCPlugin.RcTools
{
    /// <summary>
    /// Interaction logic for DiscDriveInfoTask.xaml
    /// </summary>
    public partial class DiscDriveInfoTask : RcTaskUI
    {
    }
}
