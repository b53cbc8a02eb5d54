using InteractiveFiction.Model;
using Interpreter;

namespace InteractiveFiction.UI.ViewModels
{
    /// <summary>
    /// One line of the play script: the event and its narrated line.
    /// </summary>
    public class ScriptLine
    {
        public ScriptLine(StoryEvent storyEvent, bool newSpeaker, World world)
        {
            StoryEvent = storyEvent;
            NewSpeaker = newSpeaker;
            WriteEvent = new Manuscript(world).EventToString(storyEvent);
        }

        public StoryEvent StoryEvent { get; private set; }

        // True where the speaker differs from the line before, so the page shows the speaker's name.
        public bool NewSpeaker { get; private set; }

        public string WriteEvent { get; private set; }
    }
}
