using System.Windows.Controls;

namespace InteractiveFiction.UI.Views
{
    /// <summary>
    /// The game's page; its DataContext is the GameViewModel that it shows.
    /// </summary>
    public class GamePage : UserControl
    {
    }
}
