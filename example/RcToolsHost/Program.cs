using System;
using System.IO;
using System.Windows;
using RCEngineLib;
using Valletra.PluginFramework;

namespace RcToolsHost
{
    /// <summary>
    /// A short host that does the host application's part: it starts the engine, loads the
    /// plug-in's tasks and shows them.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The simulated drives: drives.xml beside the program, or the file given.
            string drivesXml = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "drives.xml");

            Application app = new Application();
            PluginMgr.Current.ServiceList["RCEngine"] = new EnginePx(drivesXml);
            app.Run(new MainWindow());
        }
    }
}
