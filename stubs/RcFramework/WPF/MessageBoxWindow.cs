// Stands in for the host application's framework, which is not available.
using System.Windows;

namespace Valletra.WPF.Windows
{
    /// <summary>
    /// The host's message box, shown over the main window when there is one.
    /// </summary>
    public static class MessageBoxWindow
    {
        public static MessageBoxResult Show(string title, string text, MessageBoxButton buttons, MessageBoxImage image)
        {
            Window main = (Application.Current != null) ? Application.Current.MainWindow : null;
            if (main != null)
            {
                return MessageBox.Show(main, text, title, buttons, image);
            }
            return MessageBox.Show(text, title, buttons, image);
        }
    }
}
