using System.Windows;
using System.Windows.Controls;

namespace InteractiveFiction.UI.Views
{
    /// <summary>
    /// Shows the App's settings: speech on or off.
    /// </summary>
    public class SettingsWindow : ChildWindow
    {
        public SettingsWindow()
        {
            DataContext = ((App)Application.Current).Settings;
        }
    }
}
