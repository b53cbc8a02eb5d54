using System;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// A StoryEvent is when an action occurs between one Noun and another Noun (or 0th Noun).
	/// </summary>
	public class StoryEvent
	{
		/// <summary>
		/// Gets or sets the maximum intensity a Character can express.
		/// </summary>
		/// <value>The max intensity.</value>
		public static double MaxIntensity
		{
			get{
				return 10.0;
			}
		}

		/// <summary>
		/// The Character that ascribes the event / verb.
		/// </summary>
		/// <value>The subject.</value>
		public Character _subject { get; private set; }

		/// <summary>
		/// The direct objects for the event, if any.
		/// </summary>
		/// <value>The direct object.</value>
		public Character _directObject { get; private set; }

		/// <summary>
		/// The indirect object for the event (to or for whom the event is happening), if any specified.
		/// </summary>
		/// <value>The indirect object.</value>
		public Character _indirectObjectCharacter { get; private set; }

		/// <summary>
		/// The indirect scene object for the event, if any is specified.
		/// </summary>
		/// <value>The indirect object scene.</value>
		public Scene _indirectObjectScene { get; private set; }

		/// <summary>
		/// The indirect object event (if explained further).
		/// </summary>
		/// <value>The direct object.</value>
		public StoryEvent _indirectObjectEvent { get; private set; }

		/// <summary>
		/// The event action for the event.
		/// </summary>
		/// <value>The verb.</value>
		public Verb _verb { get; private set; }

		/// <summary>
		/// The intensity with which the event is meant to be expressed.
		/// </summary>
		/// <value>The intensity.</value>
		public double _intensity { get; private set; }

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, double intensity)
		{
			_subject = subject;
			_verb = verb;
			// The sign is dropped, so a negative intensity means the same as a positive one; the
			// check for below zero can never be true after Math.Abs.
			_intensity = Math.Abs (intensity);

			if (_intensity < 0)
				_intensity = 0;
			else if (_intensity > MaxIntensity)
				_intensity = MaxIntensity;
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, and direct object; the intensity stays 0.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, direct object, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject, double intensity)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
			_intensity = Math.Abs (intensity);

			if (_intensity < 0)
				_intensity = 0;
			else if (_intensity > MaxIntensity)
				_intensity = MaxIntensity;
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, direct object, indirectObject, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		/// <param name="indirectObject">The indirect object (where the subject is taking / getting the verb too).</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject, Character indirectObject, double intensity)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
			_indirectObjectCharacter = indirectObject;
			_intensity = Math.Min (Math.Abs (intensity), MaxIntensity);
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, direct object, indirect event, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		/// <param name="storyEvent">The indirect object (event which the subject is taking / getting the verb too).</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject, StoryEvent storyEvent, double intensity)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
			_indirectObjectEvent = storyEvent;
			_intensity = Math.Min (Math.Abs (intensity), MaxIntensity);
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, direct object, indirect scene, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		/// <param name="scene">The indirect object (scene which the subject is taking / getting the verb too).</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject, Scene scene, double intensity)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
			_indirectObjectScene = scene;
			_intensity = Math.Min (Math.Abs (intensity), MaxIntensity);
		}

		/// <summary>
		/// Instantiate a new StoryEvent with subject, verb, direct object, indirect object character, indirect object event, and intensity.
		/// </summary>
		/// <param name="subject">The character of the event.</param>
		/// <param name="verb">The verb the subject is ascribing to.</param>
		/// <param name="directObject">The direct object with which the subject is interacting.</param>
		/// <param name="indirectObjectcharacter">The indirect object (where the subject is taking / getting the verb too).</param>
		/// <param name="indirectObjectevent">The indirect object event (if having to explain further) (where the subject is taking / getting the verb too).</param>
		/// <param name="intensity">The amount of the verb specified.</param>
		public StoryEvent(Character subject, Verb verb, Character directObject, Character indirectObjectcharacter, StoryEvent indirectObjectevent, double intensity)
		{
			_subject = subject;
			_verb = verb;
			_directObject = directObject;
			_indirectObjectEvent = indirectObjectevent;
			_indirectObjectCharacter = indirectObjectcharacter;
			_intensity = Math.Min (Math.Abs (intensity), MaxIntensity);
		}

		/// <summary>
		/// Gets the direct object string -- i.e. returns an empty string if there is no direct object.
		/// </summary>
		/// <returns>The direct object string.</returns>
		private String DirectObjectString()
		{
			if (_directObject == null)
				return "";
			else
				return _directObject.Name;
		}

		/// <summary>
		/// Gets the indirect object string -- i.e. returns an empty string if there is no indirect object.
		/// </summary>
		/// <returns>The indirect object string.</returns>
		private String IndirectObjectString()
		{
			if (_indirectObjectCharacter == null)
				return "";
			else
				return _indirectObjectCharacter.Name;
		}

		/// <summary>
		/// If this story event is a narration or an inquiry, gets the StoryEvent, if any, that is what the user is inquiring about.
		/// </summary>
		/// <returns>The event.</returns>
		public StoryEvent ExtractEvent()
		{
			// Follows nested narrations down to the innermost event. A NarrateEvent with no inner
			// event throws NullReferenceException.
			if(_verb == Verb.NarrateEvent || (_verb == Verb.AskAboutEvent && _indirectObjectEvent != null))
				return _indirectObjectEvent.ExtractEvent();
			return this;
		}
	}
}
