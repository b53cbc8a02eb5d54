/*
 * Drives the game as a user would: through an App, its Startup handler, and the GameViewModel set
 * as the page's DataContext. Start raises Startup and returns that view model. Act picks a verb
 * and runs ActCommand, which plays a turn and appends the resulting lines to Script. The tests
 * cover the opening scene, what a turn adds and resets, incomplete commands being ignored, the
 * scene change on exit, asking about a script line, speech once switched on, and full-screen
 * toggling. Each test instance creates a new App, and Application's constructor sets
 * Application.Current, so the window and host state a test reads belong to that test's App.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using InteractiveFiction.Model;
using InteractiveFiction.UI.ViewModels;
using InteractiveFiction.UI.Views;
using Xunit;

namespace InteractiveFiction.UI.Tests
{
    /// <summary>
    /// The game through App and its page, as the plug-in starts it. One class, since the App is
    /// the process's current application.
    /// </summary>
    public class GameTests
    {
        private App app = new App();

        private GameViewModel Start()
        {
            app.Start();
            // RootVisual is set only by the Startup handler, so this cast relies on Start having
            // just run.
            return (GameViewModel)((GamePage)app.RootVisual).DataContext;
        }

        private static void Act(GameViewModel game, Verb verb)
        {
            game.SelectedVerb = verb;
            // The parameter is null; the view model's selections describe the action.
            game.ActCommand.Execute(null);
        }

        [Fact]
        public void StartShowsTheFoyer()
        {
            GameViewModel game = Start();

            Assert.Equal("The Foyer", game.SceneTitle);
            // Before the player enters, the four in the foyer are on stage and the only verb
            // offered is Enter.
            Assert.Equal(new[] { "Mr. Barclay", "Mrs. Barclay", "Servant", "Maid" }, game.World.OnStageCharacters.Select(c => c.Name));
            Assert.Equal(new[] { Verb.Enter }, game.Verbs);
            Assert.Empty(game.Script);
        }

        [Fact]
        public void ATurnAddsTheCastsLinesAndResetsTheChoices()
        {
            GameViewModel game = Start();
            game.Intensity = 9;
            Act(game, Verb.Enter);

            // The player's entrance is followed by three lines from the cast, all in one turn.
            Assert.Equal(new[] { "(Enters) ", "Welcome, Gerald! It's good to see you! ", "(Bows) ", "(Curtsies) " }, game.Script.Select(l => l.WriteEvent));
            Assert.Equal(Verb.Wait, game.SelectedVerb);
            // After a turn the verb is reset to Wait and intensity to 5, whatever was chosen.
            Assert.Equal(5, game.Intensity);
            Assert.Equal(Verb.Compliment, game.Verbs[3]);
            game.SelectedVerb = Verb.Compliment;
            // Selecting Compliment fills DirectObjects with the four characters of the foyer.
            Assert.Equal(new[] { "Mr. Barclay", "Mrs. Barclay", "Servant", "Maid" }, game.DirectObjects.Select(c => c.Name));

            // A line is marked where its speaker differs from the line before.
            for (int turn = 0; turn < 4; turn++)
                Act(game, Verb.Wait);
            // Four waits must give at least one line by the same speaker as the line before;
            // otherwise the check below could not tell the two cases apart.
            Assert.Contains(game.Script, l => !l.NewSpeaker);
            for (int i = 0; i < game.Script.Count; i++)
                Assert.Equal(i == 0 || game.Script[i - 1].StoryEvent._subject != game.Script[i].StoryEvent._subject, game.Script[i].NewSpeaker);

            // A command that lacks its person does nothing.
            int lines = game.Script.Count;
            game.SelectedVerb = Verb.Compliment;
            game.SelectedDirectObject = null;
            game.ActCommand.Execute(null);
            // With a verb that needs a person and none selected, no line is added.
            Assert.Equal(lines, game.Script.Count);
        }

        [Fact]
        public void AWaitAddsNoLine()
        {
            GameViewModel game = Start();
            Act(game, Verb.Enter);
            Act(game, Verb.Wait);

            Assert.DoesNotContain(game.Script, l => l.StoryEvent._verb == Verb.Wait);
            // The next turn adds an entrance as the fifth line, after the four opening lines, and
            // the wait itself leaves no line.
            Assert.Equal("(Enters) ", game.Script[4].WriteEvent);
        }

        [Fact]
        public void LeavingAndLineChoicesInTheDrawingRoom()
        {
            GameViewModel game = Start();
            Act(game, Verb.Enter);
            // Waits until Exit is the first verb offered. The limit of 40 turns makes a game that
            // never offers it end the loop instead of hanging.
            for (int turn = 0; turn < 40 && game.Verbs[0] != Verb.Exit; turn++)
                Act(game, Verb.Wait);
            Act(game, Verb.Exit);

            // Leaving a scene changes the title and empties the script.
            Assert.Equal("The Drawing Room", game.SceneTitle);
            // The new scene starts with an empty script, so the entrance that follows is its first
            // line.
            Assert.Empty(game.Script);
            Act(game, Verb.Enter);

            // "Line..." asks about the event of the selected script line.
            game.SelectedVerb = Verb.AskAboutEvent;
            game.SelectedDirectObject = game.World.Characters["Colonol Katsup"];
            // For AskAboutEvent with a person chosen, the only second choice is the string
            // "Line...", which refers to the selected script line.
            Assert.Equal(new object[] { "Line..." }, game.IndirectObjects);
            game.SelectedIndirectObject = "Line...";
            // With no line selected, the question is incomplete and does nothing.
            int lines = game.Script.Count;
            game.ActCommand.Execute(null);
            Assert.Equal(lines, game.Script.Count);
            // The full choice is set again before the line is picked and the command run.
            game.SelectedVerb = Verb.AskAboutEvent;
            game.SelectedDirectObject = game.World.Characters["Colonol Katsup"];
            game.SelectedIndirectObject = "Line...";
            game.SelectedScriptLine = game.Script[0];
            game.ActCommand.Execute(null);

            ScriptLine question = game.Script.Single(l => l.StoryEvent._verb == Verb.AskAboutEvent);
            // Assert.Same shows that the question's indirect event is the very StoryEvent object
            // of the first line.
            Assert.Same(game.Script[0].StoryEvent, question.StoryEvent._indirectObjectEvent);
            Assert.Equal("Colonol Katsup, what did you think of when I came in? ", question.WriteEvent);
        }

        /// <summary>
        /// Needs a Unix-like system: the script is made executable with a Unix file mode, and PATH
        /// entries are joined with ':'.
        /// </summary>
        [Fact]
        [UnsupportedOSPlatform("windows")]
        public void SpeechReadsTheNewLinesOnceSwitchedOn()
        {
            // A program in espeak-ng's place writes down what it is asked to read.
            string folder = Directory.CreateTempSubdirectory().FullName;
            string heard = Path.Combine(folder, "heard");
            // The script appends its first argument to the file heard on each call, so the file
            // lists what was read, one line per call, in order.
            File.WriteAllText(Path.Combine(folder, "espeak-ng"), "#!/bin/sh\necho \"$1\" >> " + heard + "\n");
            File.SetUnixFileMode(Path.Combine(folder, "espeak-ng"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first makes its script the espeak-ng found by name when a process
            // is started.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                GameViewModel game = Start();
                Act(game, Verb.Enter);
                // With speech off, the first turn reads nothing, so the file is never created.
                Assert.False(File.Exists(heard));

                game.SettingsCommand.Execute(null);
                // SettingsCommand is expected to show a SettingsWindow, whose DataContext is the
                // App's Settings.
                SettingsWindow window = Assert.IsType<SettingsWindow>(ChildWindow.Shown);
                ((Settings)window.DataContext).IsTTSEnabled = true;
                Act(game, Verb.Wait);

                // Only the lines after the first turn's four are read, each once and in script
                // order.
                Assert.Equal(game.Script.Skip(4).Select(l => l.WriteEvent), File.ReadAllLines(heard));
            }
            finally
            {
                // PATH is restored even if an assertion fails, so other tests start programs from
                // the usual places.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void FullScreenSwitchesTheHostsState()
        {
            GameViewModel game = Start();
            game.FullScreenCommand.Execute(null);
            // Each execution flips the host's IsFullScreen.
            Assert.True(Application.Current.Host.Content.IsFullScreen);
            game.FullScreenCommand.Execute(null);
            Assert.False(Application.Current.Host.Content.IsFullScreen);
        }
    }
}
