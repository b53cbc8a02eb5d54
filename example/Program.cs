// Does the Silverlight plug-in's part for the game and no more: creates the App, raises Startup,
// and shows the page's GameViewModel as text, passing the player's choices to it.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using InteractiveFiction.Model;
using InteractiveFiction.UI;
using InteractiveFiction.UI.ViewModels;

// Creating the App makes it Application.Current. Start raises Startup, which sets RootVisual to
// the page whose DataContext is the GameViewModel read next.
App app = new App();
app.Start();
GameViewModel game = (GameViewModel)((FrameworkElement)app.RootVisual).DataContext;

string title = game.SceneTitle;
Console.WriteLine("== " + title + " ==");
// The title is printed only when it actually changes, so a notification that leaves the title the
// same prints nothing.
game.PropertyChanged += (s, e) =>
{
    if (e.PropertyName == "SceneTitle" && game.SceneTitle != title)
    {
        title = game.SceneTitle;
        Console.WriteLine("== " + title + " ==");
    }
};
game.Script.CollectionChanged += (s, e) =>
{
    // Only added lines are printed; emptying the script on a scene change prints nothing.
    if (e.Action != NotifyCollectionChangedAction.Add)
        return;
    // A marked line shows its speaker's name.
    foreach (ScriptLine line in e.NewItems)
        Console.WriteLine((line.NewSpeaker ? line.StoryEvent._subject.Name + ": " : "    ") + line.WriteEvent);
};

while (true)
{
    Console.WriteLine("Verbs: " + Numbered(game.Verbs));
    string input = Ask("Verb [" + game.SelectedVerb + "] (or settings, fullscreen, quit): ");
    // ReadLine returns null at end of input, which ends the game just as quit does.
    if (input == null || input == "quit")
        break;
    try
    {
        if (input == "settings")
        {
            game.SettingsCommand.Execute(null);
            // The settings are read back from the window that the command just showed.
            Settings settings = (Settings)ChildWindow.Shown.DataContext;
            input = Ask("Speech is " + (settings.IsTTSEnabled ? "on" : "off") + ". Speech on or off (blank keeps it): ");
            if (input == "on" || input == "off")
                settings.IsTTSEnabled = input == "on";
            continue;
        }
        if (input == "fullscreen")
        {
            game.FullScreenCommand.Execute(null);
            Console.WriteLine("Full screen: " + (Application.Current.Host.Content.IsFullScreen ? "on" : "off"));
            continue;
        }
        // Choices are numbered from 1, and blank keeps the selected verb. Text that is not a
        // number, or is out of range, raises an error that is caught below.
        if (input != "")
            game.SelectedVerb = game.Verbs[int.Parse(input) - 1];

        // A choice list that is refilled loses its selection, as the page's boxes do.
        game.SelectedDirectObject = null;
        if (game.DirectObjects.Count > 0)
        {
            input = Ask("Person: " + Numbered(game.DirectObjects) + " (blank for none): ");
            game.SelectedDirectObject = string.IsNullOrEmpty(input) ? null : game.DirectObjects[int.Parse(input) - 1];
        }
        game.SelectedIndirectObject = null;
        if (game.IndirectObjects.Count > 0)
        {
            input = Ask("Second: " + Numbered(game.IndirectObjects) + " (blank for none): ");
            game.SelectedIndirectObject = string.IsNullOrEmpty(input) ? null : game.IndirectObjects[int.Parse(input) - 1];
            // A string choice is the entry that asks about a script line, so the lines are listed
            // and one is picked.
            if (game.SelectedIndirectObject is string)
            {
                for (int i = 0; i < game.Script.Count; i++)
                    Console.WriteLine((i + 1) + ". " + game.Script[i].StoryEvent._subject.Name + ": " + game.Script[i].WriteEvent);
                input = Ask("Line: ");
                game.SelectedScriptLine = string.IsNullOrEmpty(input) ? null : game.Script[int.Parse(input) - 1];
            }
        }
        input = Ask("Intensity 0-10 [" + game.Intensity + "]: ");
        // Blank keeps the current intensity.
        if (!string.IsNullOrEmpty(input))
            game.Intensity = double.Parse(input);
        // The turn is played with the selections made above.
        game.ActCommand.Execute(null);
    }
    catch (Exception e)
    {
        // The plug-in reports an unhandled error, and play goes on.
        Console.WriteLine("Error: " + e.Message);
    }
}

static string Ask(string prompt)
{
    Console.Write(prompt);
    return Console.ReadLine();
}

// Lists items as "1. name  2. name", using a Noun's Name and otherwise the item itself, with the
// trailing spaces trimmed.
static string Numbered(IList items)
{
    string text = "";
    for (int i = 0; i < items.Count; i++)
        text += (i + 1) + ". " + (items[i] is Noun noun ? noun.Name : items[i]) + "  ";
    return text.TrimEnd();
}
