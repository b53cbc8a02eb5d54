// A plain stand-in for the Silverlight runtime, which can't be had here. It holds only the members
// that the game's files call; a host program (example/) does the plug-in's part: it creates the
// Application, raises Startup and shows the page's DataContext.
using System;

namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new Interop.SilverlightHost();
        }

        public static Application Current { get; private set; }

        public Interop.SilverlightHost Host { get; private set; }

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;

        // The plug-in raises Startup once the application is created; the host program calls this.
        public void Start()
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs());
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Content = new Content();
        }

        public Content Content { get; private set; }
    }

    public class Content
    {
        public bool IsFullScreen { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
    }

    public class ChildWindow : FrameworkElement
    {
        // The plug-in draws the window shown last over the page; the host program reads it here.
        public static ChildWindow Shown { get; private set; }

        public void Show()
        {
            Shown = this;
        }
    }
}

// Namespaces that the game imports but does not use.
namespace System.Windows.Documents
{
    internal class Unused
    {
    }
}

namespace System.Windows.Ink
{
    internal class Unused
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal class Unused
    {
    }
}
