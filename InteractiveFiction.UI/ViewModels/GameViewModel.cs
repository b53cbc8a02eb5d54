/*
 * A view model for the game screen. It builds a world, keeps the current scene's script of story
 * events, and lets the player build a sentence from a verb, a direct object and an indirect
 * object, each picked from lists the world supplies. Choosing a verb refills the direct objects
 * and clears the indirect objects. Choosing a direct object refills the indirect objects, and any
 * story-event candidates are folded into one "Line..." entry that stands for the selected script
 * line. Acting turns the selection into a StoryEvent, passes it to the world, adds the returned
 * events to the script and resets the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.ObjectModel;
using InteractiveFiction.Model;
using InteractiveFiction.Model.Tests;
using InteractiveFiction.UI.Views;
using System.Collections.Specialized;

namespace InteractiveFiction.UI.ViewModels
{
    public class GameViewModel : INotifyPropertyChanged
    {
        // Fields

        private World world = new World();
        private string sceneTitle;
        private ObservableCollection<ScriptLine> script = new ObservableCollection<ScriptLine>();

        private List<Verb> verbs = new List<Verb>();
        private Verb selectedVerb;        
        private List<Character> directObjects = new List<Character>();
        private Character selectedDirectObject;
        private List<object> indirectObjects = new List<object>();
        private object selectedIndirectObject;
        /// <summary>
        /// The script line picked in the view; it supplies the event when the indirect object is
        /// the "Line..." placeholder.
        /// </summary>
        private ScriptLine selectedScriptLine;
        /// <summary>
        /// Strength passed into each generated StoryEvent; ResetPartsOfSpeech sets it back to 5.
        /// </summary>
        private double intensity;

        private RelayCommand actCommand;
        private RelayCommand fullScreenCommand;
        private RelayCommand settingsCommand;

        /// <summary>
        /// Script additions are queued on this voice and spoken in ActCommand; both steps run only
        /// when TTS is enabled in the app settings.
        /// </summary>
        Voice voice = new Voice();

        public GameViewModel()
        {
            // Called at construction, before any world is set up here; nothing in this class uses
            // its result.
            ReactionDictionaryTests.TestAffrontReaction();

            // UpdateScene replaces this title with the world's current scene name a few lines
            // later.
            SceneTitle = "The Foyer";

            // Setup the world
            World = GenerateWorld.DefaultWorld("Gerald");

            // Subscribe to the world CurrentScene
            World.CurrentSceneChanged += (s, e) => UpdateScene();

            // The subscription fires only on later scene changes, so the first scene is loaded
            // here; this clears the script and fills the verb list.
            UpdateScene();

            // The characters are entered after the first scene is loaded, so the selection lists
            // built next are computed with them present.
            World.Characters["Mr. Barclay"].Enter();
            World.Characters["Mrs. Barclay"].Enter();
            World.Characters["Maid"].Enter();
            World.Characters["Servant"].Enter();

            // Setup the Verb, DirectObject and IndirectObject combo boxes
            ResetPartsOfSpeech();

            // Add a changed subscription to the script collection so that new events are voiced
            Script.CollectionChanged += (s, e) =>
                {
                    // Only additions are voiced; Script.Clear in UpdateScene raises a Reset
                    // change, which this check skips.
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        if (((App)Application.Current).Settings.IsTTSEnabled)
                        {
                            foreach (var scriptLine in e.NewItems)
                            {                                
                                // Lines are only queued here; ActCommand speaks them once, after
                                // it has added every event the world returned.
                                voice.EnqueueLine(((ScriptLine)scriptLine).WriteEvent);
                            }
                        }
                    }
                };

            // Define the act command
            actCommand = new RelayCommand(o =>
            {
                // Each returned event goes through AddScriptLine, in order, which sets the
                // speaker-change flag for it.
                World.Act(GenerateStoryEvent()).ForEach(e => AddScriptLine(e));
                if (((App)Application.Current).Settings.IsTTSEnabled) voice.Speak();
                // Picking the first valid verb again also refreshes the direct objects and clears
                // the indirect objects through the SelectedVerb setter.
                ResetPartsOfSpeech();
            });

            // Define the full screen command
            fullScreenCommand = new RelayCommand(o =>
                {
                    Application.Current.Host.Content.IsFullScreen = !Application.Current.Host.Content.IsFullScreen;
                });

            // Define the settings command
            settingsCommand = new RelayCommand(o =>
                {
                    // A new settings window is created and shown each time the command runs.
                    new SettingsWindow().Show();
                });

        }

        // Private Methods

        #region Updates
        private void UpdateScene()
        {
            SceneTitle = World.CurrentScene.Name;

            // Clearing raises a Reset change rather than Add, so nothing from the old scene is
            // voiced.
            Script.Clear();

            ResetPartsOfSpeech();
        }
        #endregion

        private void ResetPartsOfSpeech()
        {
            // ValidVerbs is queried again on each reset, so the list follows the world's state
            // after every act and scene change.
            Verbs = World.ValidVerbs();
            // First() throws if the world returns no valid verbs. Setting the verb through the
            // property cascades into the direct object and indirect object lists.
            SelectedVerb = Verbs.First();
            Intensity = 5;
        }

        /// <summary>
        /// Chooses the event form from the selection, most specific first: no direct object gives
        /// subject and verb; a direct object with no indirect object gives subject, verb and
        /// object.
        /// </summary>
        private StoryEvent GenerateStoryEvent()
        {
            if (SelectedDirectObject != null)
            {
                if (SelectedIndirectObject != null)
                {
                    // The indirect object's runtime type picks the StoryEvent overload. A string
                    // with no selected script line gives the event without its line, which the
                    // world drops as incomplete; any other type falls through to the exception.
                    if (SelectedIndirectObject is Character)
                        return new StoryEvent(World.Player, SelectedVerb, SelectedDirectObject, SelectedIndirectObject as Character, Intensity);
                    else if (SelectedIndirectObject is Scene)
                        return new StoryEvent(World.Player, SelectedVerb, SelectedDirectObject, SelectedIndirectObject as Scene, Intensity);
                    else if (SelectedIndirectObject is string && SelectedScriptLine != null)
                        return new StoryEvent(World.Player, SelectedVerb, SelectedDirectObject, SelectedScriptLine.StoryEvent.ExtractEvent(), Intensity);
                    else if (!(SelectedIndirectObject is string))
                        throw new Exception("Indirect object is of an invalid type.");
                }
                // Reached with no indirect object, or with "Line..." selected but no script line
                // chosen.
                return new StoryEvent(World.Player, SelectedVerb, SelectedDirectObject, Intensity);
            }
            return new StoryEvent(World.Player, SelectedVerb, Intensity);
        }

        /// <summary>
        /// The flag is true for the first line of the script and whenever the subject differs from
        /// the last line's subject. For example, events by A, A, B get true, false, true.
        /// </summary>
        private void AddScriptLine(StoryEvent storyEvent)
        {
            // The player's own Wait has no line, so it is never added to the script, neither
            // shown nor voiced.
            if (storyEvent._verb != Verb.Wait)
            {
                if (Script.Count == 0)
                    Script.Add(new ScriptLine(storyEvent, true, world));
                else if (Script.Last().StoryEvent._subject != storyEvent._subject)
                    Script.Add(new ScriptLine(storyEvent, true, world));
                else
                    Script.Add(new ScriptLine(storyEvent, false, world));
            }
        }

        // Properties

        public World World
        {
            get { return world; }
            set
            {
                world = value;
                OnPropertyChanged("World");
            }
        }

        public string SceneTitle
        {
            get { return sceneTitle; }
            set
            {
                sceneTitle = value;
                OnPropertyChanged("SceneTitle");
            }
        }

        public ObservableCollection<ScriptLine> Script
        {
            get { return script; }
            set { script = value; OnPropertyChanged("Script"); }
        }

        public List<Verb> Verbs
        {
            get { return verbs; }
            set { verbs = value; OnPropertyChanged("Verbs"); }
        }

        public List<Character> DirectObjects
        {
            get { return directObjects; }
            set { directObjects = value; OnPropertyChanged("DirectObjects"); }
        }

        public List<object> IndirectObjects
        {
            get { return indirectObjects; }
            set { indirectObjects = value; OnPropertyChanged("IndirectObjects"); }
        }

        public Verb SelectedVerb
        {
            get { return selectedVerb; }
            set
            {
                selectedVerb = value;
                // Only the direct object list is refreshed here. The selected direct object is not
                // cleared, but the indirect object list is emptied.
                DirectObjects = World.ValidDirectObjects(SelectedVerb);
                IndirectObjects = new List<object>();
                OnPropertyChanged("SelectedVerb");
            }
        }

        public Character SelectedDirectObject
        {
            get { return selectedDirectObject; }
            set
            {
                selectedDirectObject = value;
                // For example, if the valid indirects are [Maid, event1, event2], the list becomes
                // [Maid, "Line..."]. The placeholder is added once, then every StoryEvent entry is
                // removed.
                var indirects = World.ValidIndirectObjects(SelectedVerb, SelectedDirectObject);
                if (indirects.FirstOrDefault(o => o is StoryEvent) != null)
                    indirects.Add("Line...");
                indirects.RemoveAll(o => o is StoryEvent);
                IndirectObjects = indirects;
                OnPropertyChanged("SelectedDirectObject");
            }
        }

        public object SelectedIndirectObject
        {
            get { return selectedIndirectObject; }
            set
            {
                // Only stored here; GenerateStoryEvent reads it when the player acts.
                selectedIndirectObject = value;
                OnPropertyChanged("SelectedIndirectObject");
            }
        }

        public ScriptLine SelectedScriptLine
        {
            get { return selectedScriptLine; }
            set
            {
                // Kept apart from the indirect object, so a line chosen earlier still applies when
                // "Line..." is selected later.
                selectedScriptLine = value;
                OnPropertyChanged("SelectedScriptLine");
            }
        }

        public double Intensity
        {
            get { return intensity; }
            // No range is enforced here; the value goes unchanged into the next generated event.
            set { intensity = value; OnPropertyChanged("Intensity"); }
        }



        /// <summary>
        /// Bound by the view; set once in the constructor and never replaced.
        /// </summary>
        public RelayCommand ActCommand
        {
            get { return actCommand; }
        }

        public RelayCommand FullScreenCommand
        {
            get { return fullScreenCommand; }
        }

        public RelayCommand SettingsCommand
        {
            get { return settingsCommand; }
        }


        // Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propertyName)
        {
            // Raising the event only when a handler is attached avoids calling a null delegate
            // before the view binds.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
