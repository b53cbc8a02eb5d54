using System;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// Event reaction that takes place, when a Character reacts to a StoryEvent.
	/// </summary>
	public class EventReaction : Reaction
	{
		/// <summary>
		/// The story event that caused a change in the world.
		/// </summary>
		public StoryEvent _storyEvent { get; private set; }

		/// <summary>
		/// The subject of the event published.
		/// </summary>
		public Character Subject { 
			get{
				// Subject and the object getters below read the wrapped event directly, so they
				// show its current values.
				return _storyEvent._subject;
			}
		}

		/// <summary>
		/// The direct object of the event published.
		/// </summary>
		public Character DirectObject {
			get{
				return _storyEvent._directObject;
			}
		}

		/// <summary>
		/// The indirect object of the event published.
		/// </summary>
		public Character IndirectObject {
			get{
				return _storyEvent._indirectObjectCharacter;
			}
		}

		/// <summary>
		/// Stores the event only; the base class fills in the changes.
		/// </summary>
		public EventReaction (Character personReacting, StoryEvent storyEvent, Double verbSignificance) : base(personReacting, verbSignificance)
		{
			_storyEvent = storyEvent;
		}
	}
}
