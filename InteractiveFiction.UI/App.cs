using System.Windows;
using InteractiveFiction.UI.ViewModels;
using InteractiveFiction.UI.Views;

namespace InteractiveFiction.UI
{
    /// <summary>
    /// The game's start: the plug-in creates it and raises Startup, which shows the game's page.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            Settings = new Settings();
            this.Startup += this.Application_Startup;
        }

        public Settings Settings { get; private set; }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new GamePage { DataContext = new GameViewModel() };
        }
    }

    /// <summary>
    /// The settings that the settings window shows.
    /// </summary>
    public class Settings
    {
        // Speech is off until the settings window switches it on.
        public bool IsTTSEnabled { get; set; }
    }
}
