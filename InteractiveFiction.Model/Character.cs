/*
 * Models a story character that records how it reacted to events and scenes, queues events aimed
 * at it while on stage, and turns them into response events. Callers add StoryEvents to Stimuli
 * and record each one with ThinkAboutEvent before calling Update. Update sends each stimulus
 * through RespondTo to a handler chosen by verb, then clears the queue and relaxes the personality
 * and stored reactions. Several handlers read EventHistory[stimulus], so a stimulus not yet passed
 * to ThinkAboutEvent makes the Dictionary indexer throw KeyNotFoundException. Responses are
 * computed from Personality scores and its per-character Friendship, PerPower and PerVirtue maps.
 */
using System;
using System.Collections.Generic;
namespace InteractiveFiction.Model
{
	/// <summary>
	/// Gets its Name from Noun through the base(name) call in each constructor.
	/// </summary>
	public class Character : Noun
	{
		/// <summary>
		/// Builds a character with every Personality score set to zero; Guest is set true whatever
		/// is passed, and OnStage starts false, so Enter must be called before it can take part.
		/// </summary>
		public Character(string name, bool player)
			: base(name)
		{
			Player = player;
			Guest = true;
			this.Personality = new Personality(0, 0, 0, 0, 0, false, 0, 0 );
			EventHistory = new Dictionary<StoryEvent, EventReaction>();
			SceneHistory = new Dictionary<Scene, SceneReaction>();
			Stimuli = new List<StoryEvent>();
			OnStage = false;
		}

		/// <summary>
		/// Player is not assigned here, so it keeps the bool default of false; the noble argument
		/// is stored as Guest.
		/// </summary>
		public Character(string name, bool noble, Personality personality)
			: base(name)
		{
			Guest = noble;
			this.Personality = personality;
			EventHistory = new Dictionary<StoryEvent, EventReaction>();
			SceneHistory = new Dictionary<Scene, SceneReaction>();
			Stimuli = new List<StoryEvent>();
			OnStage = false;
		}

		#region Member Variables

		private bool _killer;
		private bool _onStage;
		private bool _player;
		private bool _guest;
		private bool _welcomed;
		private bool _dead;
		/// <summary>
		/// TriumphOverAccuser requires this to be zero or below and writes 0 back when it finishes.
		/// </summary>
		private int _convictedIndex;
		private long _timesAgreedOrDefended;
		private Personality _personality;
		/// <summary>
		/// Keyed by the event itself; Add is used to fill it, so recording the same event twice
		/// throws ArgumentException.
		/// </summary>
		private Dictionary<StoryEvent, EventReaction> _eventHistory;
		private Dictionary<Scene, SceneReaction> _sceneHistory;
		/// <summary>
		/// Events waiting for a response; both Update and Enter clear it.
		/// </summary>
		private List<StoryEvent> _stimuli;


		public bool Killer
		{
			get { return _killer; }
			set { _killer = value; }
		}

		/// <summary>
		/// Changed only by Enter and Exit; RespondTo ignores stimuli whose subject has this flag
		/// false.
		/// </summary>
		public bool OnStage
		{
			get { return _onStage; }
			private set { _onStage = value; }
		}

		public bool Player
		{
			get { return _player; }
			private set { _player = value; }
		}

		public bool Guest
		{
			get { return _guest; }
			private set { _guest = value; }
		}

		public bool Welcomed
		{
			get { return _welcomed; }
			set { _welcomed = value; }
		}

		public bool Dead
		{
			get { return _dead; }
			set { _dead = value; }
		}

		public int ConvictedIndex
		{
			get { return _convictedIndex; }
			set { _convictedIndex = value; }
		}

		public long TimesAgreedOrDefended
		{
			get { return _timesAgreedOrDefended; }
			set { _timesAgreedOrDefended = value; }
		}

		public Personality Personality
		{
			get { return _personality; }
			private set { _personality = value; }
		}

		public Dictionary<StoryEvent, EventReaction> EventHistory
		{
			get { return _eventHistory; }
			private set { _eventHistory = value; }
		}

		public Dictionary<Scene, SceneReaction> SceneHistory
		{
			get { return _sceneHistory; }
			private set { _sceneHistory = value; }
		}

		/// <summary>
		/// Update enumerates this list with foreach, so adding to it while Update runs would throw
		/// InvalidOperationException.
		/// </summary>
		public List<StoryEvent> Stimuli
		{
			get { return _stimuli; }
			set { _stimuli = value; }
		}

		#endregion


		/// <summary>
		/// Returns every response event produced this turn; the caller is responsible for acting on
		/// them.
		/// </summary>
		public List<StoryEvent> Update(Scene scene, bool initiativeAllowed)
		{
			List<StoryEvent> ret = new List<StoryEvent>();

			// A character with no health left emits a single Die event at maximum intensity
			// instead of responding; Dead is only read here, and the early return leaves Stimuli
			// queued and skips Relax.
			if (Personality.HealthyDead <= 0)
			{
				if (!Dead)
					ret.Add(new StoryEvent(this, Verb.Die, StoryEvent.MaxIntensity));
				return ret;
			}

			List<StoryEvent> response;
			foreach (StoryEvent stimulus in this.Stimuli)
			{
				response = RespondTo(stimulus);
				foreach (StoryEvent action in response)
					ret.Add(action);
			}
			// Cleared only after all responses are collected, so each queued stimulus is answered
			// exactly once.
			this.Stimuli.Clear();

			if (initiativeAllowed)
			{
			}

			// Runs once per Update that reaches this point, letting emotions decay between turns.
			this.Relax();
			return ret;
		}

		/// <summary>
		/// Records this character's reaction to an event. The reaction is stored in EventHistory,
		/// which later handlers need in order to look up the event.
		/// </summary>
		public void ThinkAboutEvent(StoryEvent storyEvent)
		{
			EventReaction reaction;
			// The character's own actions get a fixed reaction with a small JoySadnessChange of
			// .1, which is stored but not passed to ApplyReaction.
			if (storyEvent._subject == this)
			{
				reaction = new EventReaction(this, storyEvent, 1);
				reaction.JoySadnessChange = .1;
				EventHistory.Add(storyEvent, reaction);
			}
			else
			{
				// Reactions to other characters' events come from ReactionDictionary and change
				// the Personality before they are stored.
				reaction = ReactionDictionary.ReactionToEvent(storyEvent, this);
				this.Personality.ApplyReaction(reaction);
				EventHistory.Add(storyEvent, reaction);
				if (storyEvent._directObject == this)
				{
					Emotion emotionFelt = reaction.PrincipleEmotionFelt;
				}
			}

			// Overwrites the self entries after every event: self-friendship 1, perceived own
			// power and virtue equal to its own scores. This is why a character accused itself
			// later argues against the accusation at full intensity.
			this.Personality.Friendship[this] = 1;
			this.Personality.PerPower[this] = this.Personality.PowerWeakness;
			this.Personality.PerVirtue[this] = this.Personality.VirtueSelfishness;
		}

		/// <summary>
		/// Stores a new scene reaction; calling this twice for the same scene throws, because
		/// Dictionary.Add rejects the duplicate key.
		/// </summary>
		public void CompileOverallImpression(Scene scene)
		{
			SceneReaction reaction = new SceneReaction(this, scene, 1);
			SceneHistory.Add(scene, reaction);
		}

		/// <summary>
		/// Drops anything queued while offstage, so events from before the entrance are never
		/// answered.
		/// </summary>
		public void Enter()
		{
			if (OnStage)
				throw new Exception("Onstage character " + this.Name + " tried to enter stage.");
			OnStage = true;
			Stimuli.Clear();
		}

		/// <summary>
		/// Throws if the character is already offstage, mirroring the check in Enter.
		/// </summary>
		public void Exit()
		{
			if(!OnStage)
				throw new Exception("Offstage character " + this.Name + " tried to exit stage.");
			OnStage = false;
		}


		#region Response Methods

		/// <summary>
		/// Chooses a response by verb. Stimuli from offstage subjects produce nothing, and any verb
		/// without a case reaches the default and throws, so only the verbs listed here may be
		/// queued in Stimuli.
		/// </summary>
		private List<StoryEvent> RespondTo(StoryEvent stimulus)
		{
			if (!stimulus._subject.OnStage)
				return new List<StoryEvent>();

			if (stimulus._subject == this)
				throw new Exception(Name + " tried to respond to its own action.");
			List<StoryEvent> ret;

			switch (stimulus._verb)
			{
				case Verb.Insult:
					ret = RespondToAffront(stimulus);
					break;
				case Verb.LaughAt:
					ret = RespondToAffront(stimulus);
					break;
				case Verb.Threaten:
					ret = RespondToAffront(stimulus);
					break;
				// The Express*OfPerson verbs count as affronts or compliments only when this
				// character is the person talked about; in any other case a queued event of this
				// kind throws.
				case Verb.ExpressWeaknessOfPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToAffront(stimulus);
					else
						throw new Exception("ExpressWeaknessOfPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.ExpressEvilOfPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToAffront(stimulus);
					else
						throw new Exception("ExpressEvilOfPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.ExpressEnmityWithPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToAffront(stimulus);
					else
						throw new Exception("ExpressEnmityWithPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.Attack:
					ret = RespondToAttack(stimulus);
					break;
				case Verb.AskAboutPerson:
					ret = RespondToPersonQuestion(stimulus);
					break;
				case Verb.AskAboutEvent:
					ret = RespondToEventQuestion(stimulus);
					break;
				case Verb.AskAboutRecentEvents:
					ret = RespondToRecentEventsQuestion(stimulus);
					break;
				case Verb.Welcome:
					ret = RespondToWelcome(stimulus);
					break;
				case Verb.Compliment:
					ret = RespondToCompliment(stimulus);
					break;
				case Verb.ExpressFriendshipWithPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToCompliment(stimulus);
					else
						throw new Exception("ExpressFriendshipWithPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.ExpressVirtueOfPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToCompliment(stimulus);
					else
						throw new Exception("ExpressVirtueOfPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.ExpressPowerOfPerson:
					if (stimulus._indirectObjectCharacter == this)
						ret = RespondToCompliment(stimulus);
					else
						throw new Exception("ExpressPowerOfPerson listed as stimulus for " + Name + " when they were not the one being talked about.");
					break;
				case Verb.Bribe:
					List<StoryEvent> bribeReturn = new List<StoryEvent>();
					// Respect for a briber is the friendship the bribe bought, plus the briber's
					// perceived power, minus own power. Example: change 1.5, PerPower 2,
					// PowerWeakness 1 gives 2.5, so Bow or Curtsy (the briber seems stronger),
					// plus a Compliment because 2.5 > 2.
					double respct = EventHistory[stimulus].FriendshipChange[stimulus._subject] + Personality.PerPower[stimulus._subject] - Personality.PowerWeakness;
					// When respect is not positive, the raw friendship change alone chooses the
					// reaction: above -1 Ignore, above -2 LaughAt, otherwise Insult, each at the
					// respct intensity.
					if (respct > 0)
					{
						if (Personality.PowerWeakness >= Personality.PerPower[stimulus._subject])
							bribeReturn.Add(new StoryEvent(this, Verb.Thanks, stimulus._subject, respct));
						else if (Personality.Gender)
							bribeReturn.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, respct));
						else
							bribeReturn.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, respct));
						if (respct > 2)
							bribeReturn.Add(new StoryEvent(this, Verb.Compliment, stimulus._subject, respct));
					}
					else if (EventHistory[stimulus].FriendshipChange[stimulus._subject] > -1)
						bribeReturn.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, respct));
					else if (EventHistory[stimulus].FriendshipChange[stimulus._subject] > -2)
						bribeReturn.Add(new StoryEvent(this, Verb.LaughAt, stimulus._subject, respct));
					else
						bribeReturn.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, respct));
					ret = bribeReturn;
					break;
				case Verb.Die:
					List<StoryEvent> deathReturn = new List<StoryEvent>();
					// Strong dislike (regard below -3) gives Rejoice at intensity 1. Otherwise
					// Lament at 4 + regard - HoldBelowZero(JoySadness) + VirtueSelfishness; e.g.
					// regard 1, JoySadness -2, virtue 0.5 gives 7.5, while a positive JoySadness
					// adds nothing.
					if (this.Personality.Regard(stimulus._subject) < -3)
						deathReturn.Add(new StoryEvent(this, Verb.Rejoice, stimulus._subject, 1));
					else
						deathReturn.Add(new StoryEvent(this, Verb.Lament, stimulus._subject, 4 + Personality.Regard(stimulus._subject) - HoldBelowZero(Personality.JoySadness) + Personality.VirtueSelfishness ));
					ret = deathReturn;
					break;
				// Answers with an Exit event at intensity 0; OnStage changes only when something
				// calls Exit().
				case Verb.MoveAlong:
					List<StoryEvent> moveAlongReturn = new List<StoryEvent>();
					moveAlongReturn.Add(new StoryEvent(this, Verb.Exit, 0));
					ret = moveAlongReturn;
					break;
				// The accused is the stimulus's direct object and the victim its indirect object
				// character; a friend of the accused (friendship at least 1) always argues against
				// the accuser at maximum intensity.
				case Verb.AccuseOfMurder:
					List<StoryEvent> accusationReturn = new List<StoryEvent>();
					if (Personality.Friendship[stimulus._directObject] >= 1)
					{
						accusationReturn.Add(new StoryEvent(this, Verb.ArgueAgainst, stimulus._subject, stimulus, StoryEvent.MaxIntensity));
						ret = accusationReturn;
						break;
					}
					// check for an observed attack by the accused on the victim
					bool observed = false;
					foreach (KeyValuePair<StoryEvent, EventReaction> item in EventHistory)
					{
						if (item.Key._verb == Verb.Attack && item.Key._subject == stimulus._directObject && item.Key._directObject == stimulus._indirectObjectCharacter)
						{
							accusationReturn.Add(new StoryEvent(this, Verb.AgreeWith, stimulus._subject, stimulus, StoryEvent.MaxIntensity));
							observed = true;
							break;
						}
					}
					if (!observed)
					{
						// Sides with whichever party it likes and trusts more. Example: regard 2
						// and virtue 1 for the accuser, regard 0 and virtue -1 for the accused
						// give 4, so AgreeWith at 4; a zero or negative score gives ArgueAgainst
						// with that score as intensity.
						double accuse = Personality.Regard(stimulus._subject) + Personality.PerVirtue[stimulus._subject] - Personality.Regard(stimulus._directObject) - Personality.PerVirtue[stimulus._directObject];
						if (accuse > 0)
							accusationReturn.Add(new StoryEvent(this, Verb.AgreeWith, stimulus._subject, stimulus, accuse));
						else
							accusationReturn.Add(new StoryEvent(this, Verb.ArgueAgainst, stimulus._subject, stimulus, accuse));
					}
					ret = accusationReturn;
					break;
				default:
					throw new Exception("A verb type was unaccounted for in Character.RespondTo()");
			}

			return ret;
		}

		/// <summary>
		/// Answers a question about a third person. A reluctance score can end the answer early;
		/// otherwise it gives its strongest opinion of that person and narrates its most
		/// significant memory involving them.
		/// </summary>
		private List<StoryEvent> RespondToPersonQuestion(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			// Reluctance rises with own power and half of AngerFear, and falls with friendship for
			// the asker, the asker's power, half of JoySadness and twice the virtue score.
			// Example: PowerWeakness 2, AngerFear 2, VirtueSelfishness -1, the rest 0 gives -3 + 3
			// + 2 = 2.
			double unwillingness = -3 + (Personality.PowerWeakness + Personality.AngerFear / 2) - 
				(Personality.Friendship[stimulus._subject] + Personality.PerPower[stimulus._subject] +
				Personality.JoySadness / 2 + (Personality.VirtueSelfishness * 2));
			// Added on top of the refusal below, so with the example's score of 2 and power 2 >
			// 0.5 the character both laughs and then, since 2 is not above 2, ignores the asker.
			if (unwillingness > 1 && Personality.PowerWeakness > Personality.PerPower[stimulus._subject] + .5)
				ret.Add(new StoryEvent(this, Verb.LaughAt, stimulus._subject, unwillingness));
			if (unwillingness > 2)
			{
				ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, unwillingness));
				return ret;
			}
			else if (unwillingness > 1)
			{
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, unwillingness));
				return ret;
			}

			// The opinion with the largest magnitude picks the statement, and its sign picks the
			// positive or negative verb. The comparisons are strict, so a tie for the largest
			// (e.g. regard 2, virtue -2, power 0) produces no opinion.
			double regardOfTarget = Personality.Friendship[stimulus._indirectObjectCharacter];
			double virtueOfTarget = Personality.PerVirtue[stimulus._indirectObjectCharacter];
			double powerOfTarget = Personality.PerPower[stimulus._indirectObjectCharacter];

			if (Math.Abs(regardOfTarget) > Math.Abs(virtueOfTarget) && Math.Abs(regardOfTarget) > Math.Abs(powerOfTarget))
				if (regardOfTarget > 0)
					ret.Add(new StoryEvent(this, Verb.ExpressFriendshipWithPerson, stimulus._subject, stimulus._indirectObjectCharacter, regardOfTarget));
				else
					ret.Add(new StoryEvent(this, Verb.ExpressEnmityWithPerson, stimulus._subject, stimulus._indirectObjectCharacter, -regardOfTarget));
			else if (Math.Abs(virtueOfTarget) > Math.Abs(regardOfTarget) && Math.Abs(virtueOfTarget) > Math.Abs(powerOfTarget))
				if (virtueOfTarget > 0)
					ret.Add(new StoryEvent(this, Verb.ExpressVirtueOfPerson, stimulus._subject, stimulus._indirectObjectCharacter, virtueOfTarget));
				else
					ret.Add(new StoryEvent(this, Verb.ExpressEvilOfPerson, stimulus._subject, stimulus._indirectObjectCharacter, -virtueOfTarget));

			else if (Math.Abs(powerOfTarget) > Math.Abs(virtueOfTarget) && Math.Abs(powerOfTarget) > Math.Abs(regardOfTarget))
				if (powerOfTarget > 0)
					ret.Add(new StoryEvent(this, Verb.ExpressPowerOfPerson, stimulus._subject, stimulus._indirectObjectCharacter, powerOfTarget));
				else
					ret.Add(new StoryEvent(this, Verb.ExpressWeaknessOfPerson, stimulus._subject, stimulus._indirectObjectCharacter, -powerOfTarget));

			// Starting at zero means only memories with positive Significance qualify, and an
			// equal later memory does not replace an earlier one.
			double intensityOfTargetMemory = 0.0;
			StoryEvent eventOfTargetMemory = null;
			// Finds the most significant memory involving the person asked about. Expressions
			// about the person and narrations of them do not count when the person is only the
			// direct object.
			foreach (KeyValuePair<StoryEvent, EventReaction> item in this.EventHistory)
			{
				if (item.Value.Significance > intensityOfTargetMemory)
				{
					if (item.Key._subject == stimulus._indirectObjectCharacter || (item.Key._directObject == stimulus._indirectObjectCharacter && !ExpressionVerb(item.Key._verb) && item.Key._verb != Verb.NarrateEvent ) || item.Key._indirectObjectCharacter == stimulus._indirectObjectCharacter)
					{
						eventOfTargetMemory = item.Key;
						intensityOfTargetMemory = item.Value.Significance;
					}
				}
			}
			if (eventOfTargetMemory != null)
			{
				// Both the narration and the emotional comment that follows use half the
				// remembered event's intensity.
				ret.Add(new StoryEvent(this, Verb.NarrateEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity/2));
				switch (this.EventHistory[eventOfTargetMemory].PrincipleEmotionFelt)
				{
					case Emotion.Anger:
						ret.Add(new StoryEvent(this, Verb.ExpressAngerWithEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity / 2));
						break;
					case Emotion.Fear:
						ret.Add(new StoryEvent(this, Verb.ExpressFearWithEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity / 2));
						break;
					case Emotion.Joy:
						ret.Add(new StoryEvent(this, Verb.ExpressJoyWithEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity / 2));
						break;
					case Emotion.Sadness:
						ret.Add(new StoryEvent(this, Verb.ExpressSadnessWithEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity / 2));
						break;
					default:
						ret.Add(new StoryEvent(this, Verb.ExpressNeutralityWithEvent, stimulus._subject, eventOfTargetMemory, eventOfTargetMemory._intensity / 2));
						break;
				}
			}
			// Reached empty only when no opinion won outright and no qualifying memory exists, so
			// the asker still gets a neutral answer.
			if (!(ret.Count > 0))
				ret.Add(new StoryEvent(this, Verb.ExpressNeutralityWithPerson, stimulus._subject, stimulus._indirectObjectCharacter,0 ));
			return ret;
		}

		private List<StoryEvent> RespondToEventQuestion(StoryEvent stimulus)
		{
			// Same reluctance gate as the person question. The emotion comes from the stored
			// reaction to the event asked about, but intensities come from the change recorded for
			// the question event itself, so both must be in EventHistory.
			if (stimulus._verb != Verb.AskAboutEvent)
				throw new Exception(Name + " tried to respond to a question about a person without the proper stimulus storyEvent.");
			List<StoryEvent> ret = new List<StoryEvent>();
			double unwillingness = -3 + (Personality.PowerWeakness + Personality.AngerFear / 2) -
				(Personality.Friendship[stimulus._subject] + Personality.PerPower[stimulus._subject] + Personality.JoySadness / 2 + (Personality.VirtueSelfishness*2));
			if (unwillingness > 1 && Personality.PowerWeakness > Personality.PerPower[stimulus._subject] + .5)
				ret.Add(new StoryEvent(this, Verb.LaughAt, stimulus._subject, unwillingness));
			if (unwillingness > 2)
			{
				ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, unwillingness));
				return ret;
			}
			else if (unwillingness > 1)
			{
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, unwillingness));
				return ret;
			}
			
			if (EventHistory[stimulus._indirectObjectEvent].PrincipleEmotionFelt == Emotion.Anger)
				ret.Add(new StoryEvent(this, Verb.ExpressAngerWithEvent, stimulus._subject, stimulus._indirectObjectEvent, Math.Abs(EventHistory[stimulus].AngerFearChange)));
			else if (EventHistory[stimulus._indirectObjectEvent].PrincipleEmotionFelt == Emotion.Fear)
				ret.Add(new StoryEvent(this, Verb.ExpressFearWithEvent, stimulus._subject, stimulus._indirectObjectEvent, Math.Abs(EventHistory[stimulus].AngerFearChange)));
			else if (EventHistory[stimulus._indirectObjectEvent].PrincipleEmotionFelt == Emotion.Joy)
				ret.Add(new StoryEvent(this, Verb.ExpressJoyWithEvent, stimulus._subject, stimulus._indirectObjectEvent, Math.Abs(EventHistory[stimulus].JoySadnessChange)));
			else
				if (EventHistory[stimulus._indirectObjectEvent].PrincipleEmotionFelt == Emotion.Sadness)
				ret.Add(new StoryEvent(this, Verb.ExpressSadnessWithEvent, stimulus._subject, stimulus._indirectObjectEvent, Math.Abs(EventHistory[stimulus].JoySadnessChange)));
			else
				ret.Add(new StoryEvent(this, Verb.ExpressNeutralityWithEvent, stimulus._subject, stimulus._indirectObjectEvent, 0));
			return ret;
		}

		private List<StoryEvent> RespondToRecentEventsQuestion(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			double unwillingness = -3 + (Personality.PowerWeakness + Personality.AngerFear / 2) -
				(Personality.Friendship[stimulus._subject] + Personality.PerPower[stimulus._subject] + Personality.JoySadness / 2 + (Personality.VirtueSelfishness * 2));
			if (unwillingness > 1 && Personality.PowerWeakness > Personality.PerPower[stimulus._subject] + .5)
				ret.Add(new StoryEvent(this, Verb.LaughAt, stimulus._subject, unwillingness));
			if (unwillingness > 2)
			{
				ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, unwillingness));
				return ret;
			}
			else if (unwillingness > 1)
			{
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, unwillingness));
				return ret;
			}

			// If no memory has positive Significance, the question itself is the event narrated,
			// which is why it must already be in EventHistory.
			StoryEvent maxEvent = stimulus;
			double maxSig = 0;
			foreach (KeyValuePair<StoryEvent, EventReaction> item in EventHistory)
			{
				if (item.Value.Significance > maxSig)
				{
					maxSig = item.Value.Significance;
					maxEvent = item.Key;
				}
			}
			ret.Add(new StoryEvent(this, Verb.NarrateEvent, stimulus._subject, maxEvent, 0));
			
			if (EventHistory[maxEvent].PrincipleEmotionFelt == Emotion.Anger)
				ret.Add(new StoryEvent(this, Verb.ExpressAngerWithEvent, stimulus._subject, maxEvent, Math.Abs(EventHistory[maxEvent].AngerFearChange)));
			else if (EventHistory[maxEvent].PrincipleEmotionFelt == Emotion.Fear)
				ret.Add(new StoryEvent(this, Verb.ExpressFearWithEvent, stimulus._subject, maxEvent, Math.Abs(EventHistory[maxEvent].AngerFearChange)));
			else if (EventHistory[maxEvent].PrincipleEmotionFelt == Emotion.Joy)
				ret.Add(new StoryEvent(this, Verb.ExpressJoyWithEvent, stimulus._subject, maxEvent, Math.Abs(EventHistory[maxEvent].JoySadnessChange)));
			else
				if (EventHistory[maxEvent].PrincipleEmotionFelt == Emotion.Sadness)
				ret.Add(new StoryEvent(this, Verb.ExpressSadnessWithEvent, stimulus._subject, maxEvent, Math.Abs(EventHistory[maxEvent].JoySadnessChange)));
			else
				ret.Add(new StoryEvent(this, Verb.ExpressNeutralityWithEvent, stimulus._subject, maxEvent, Math.Abs(EventHistory[maxEvent].AngerFearChange)));
			return ret;
		}

		/// <summary>
		/// Decides who counts as the real aggressor. It compares regard for the attacked plus any
		/// positive virtue (clamped to 0..9999) against regard for the attacker. Example: regard 1
		/// + virtue 2 = 3 &gt;= 2.5 keeps the roles, while attacker regard 4 swaps them. The list
		/// comes back empty, so an Attack stimulus yields no response event.
		/// </summary>
		private List<StoryEvent> RespondToAttack(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			Character attacker = new Character("null", false),
				victim = new Character("null", false);
			if (Personality.Regard(stimulus._directObject) + Personality.Clamp(Personality.VirtueSelfishness, 0, 9999) >= Personality.Regard(stimulus._subject))
			{
				attacker = stimulus._subject;
				victim = stimulus._directObject;
			}
			else
			{
				attacker = stimulus._directObject;
				victim = stimulus._subject;
			}
			double thoughtsOfVictim = Personality.Regard(victim) - Personality.Regard(attacker);
			return ret;
		}

		private List<StoryEvent> RespondToAffront(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			// Amusement is significance times how much more powerful this character feels than the
			// offender; anger is significance times AngerFear minus virtue minus friendship for
			// the offender.
			double affrontAmusement = EventHistory[stimulus].Significance * (Personality.PowerWeakness - Personality.PerPower[stimulus._subject]);
			double affrontAnger = EventHistory[stimulus].Significance * (Personality.AngerFear - Personality.VirtueSelfishness - Personality.Friendship[stimulus._subject]);
			// Example: significance 2, power 1 vs 0, AngerFear 3 gives amusement 2 and anger 6;
			// anger wins and exceeds 4, so Threaten at 8. When exactly one score is zero and the
			// other positive, no earlier branch matches and the final else gives Ignore.
			if (affrontAmusement > 0 && affrontAnger > 0)
			{
				if (affrontAmusement >= affrontAnger)
					ret.Add(new StoryEvent(this, Verb.LaughAt, stimulus._subject, affrontAmusement + affrontAnger));
				else
					if (affrontAnger <= 4)
						ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, affrontAmusement + affrontAnger));
					else
						ret.Add(new StoryEvent(this, Verb.Threaten, stimulus._subject, affrontAmusement + affrontAnger));
			}
			else if (affrontAmusement > 0 && affrontAnger < 0)
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, affrontAmusement));
			else if (affrontAmusement < 0 && affrontAnger > 0)
			{
				if (Math.Abs(affrontAmusement) >= Math.Abs(affrontAnger))
					ret.Add(new StoryEvent(this, Verb.Fume, stimulus._subject, affrontAnger));
				else
					ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, affrontAnger));
			}
			else if (affrontAmusement <= 0 && affrontAnger <= 0)
				ret.Add(new StoryEvent(this, Verb.Quail, stimulus._subject, affrontAmusement));
			else
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, affrontAmusement));
			return ret;
		}

		/// <summary>
		/// Goodwill is JoySadness plus regard for the complimenter: below -2 Insult at intensity 1,
		/// below 0 Ignore. Otherwise Thanks when this character is at least as powerful as it
		/// thinks the complimenter is, else Bow or Curtsy by Gender.
		/// </summary>
		private List<StoryEvent> RespondToCompliment(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			double goodwill = Personality.JoySadness + Personality.Regard(stimulus._subject);
			if (goodwill < -2)
				ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject, 1));
			else if (goodwill < 0)
				ret.Add(new StoryEvent(this, Verb.Ignore, stimulus._subject, goodwill));
			else if (Personality.PowerWeakness >= Personality.PerPower[stimulus._subject])
				ret.Add(new StoryEvent(this, Verb.Thanks, stimulus._subject, goodwill));
			else if (Personality.Gender)
				ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, goodwill));
			else
				ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, goodwill));
			return ret;
		}

		/// <summary>
		/// Checks that the threat comes from another character and is aimed at this one, then
		/// returns null; Threaten stimuli reach RespondToAffront through RespondTo.
		/// </summary>
		private StoryEvent RespondToThreat(StoryEvent stimulus)
		{
			if (stimulus._subject == this || stimulus._directObject != this)
				throw new Exception(Name + " tried to respond to a threat by " + stimulus._subject.Name + " incorrectly");
			return null;
		}

		/// <summary>
		/// Welcomes with non-negative friendship get a courteous answer at intensity 5. Negative
		/// friendship gets a reaction set by the dominant trait: Virtue still bows or curtsies,
		/// Selfishness insults, Powerful threatens, Weak quails. Any other trait bows or curtsies
		/// whatever the friendship.
		/// </summary>
		private List<StoryEvent> RespondToWelcome(StoryEvent stimulus)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			
			// DominantTrait() is called again for each branch, so it must give the same answer on
			// repeated calls within one response.
			if (Personality.DominantTrait() == Trait.Virtue)
			{
				if (Personality.Friendship[stimulus._subject] >= 0)
					ret.Add(new StoryEvent(this, Verb.Compliment, stimulus._subject, 5));
				else
				{
					if (Personality.Gender)
						ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, 5));
					else
						ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, 5));
				}
			}
			else if (Personality.DominantTrait() == Trait.Selfishness)
			{
				if (Personality.Friendship[stimulus._subject] >= 0)
				{
					if (Personality.Gender)
						ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, 5));
					else
						ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, 5));
				}				
				else
					ret.Add(new StoryEvent(this, Verb.Insult, stimulus._subject));
			}

			else if (Personality.DominantTrait() == Trait.Powerful)
			{
				if (Personality.Friendship[stimulus._subject] >= 0)
				{
					if (Personality.Gender)
						ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, 5));
					else
						ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, 5));
				}				
				else
					ret.Add(new StoryEvent(this, Verb.Threaten, stimulus._subject));
			}

			else if (Personality.DominantTrait() == Trait.Weak)
			{
				if (Personality.Friendship[stimulus._subject] >= 0)
				{
					if (Personality.Gender)
						ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, 5));
					else
						ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, 5));
				}	
				else
					ret.Add(new StoryEvent(this, Verb.Quail, stimulus._subject));
			}
			else
			{
				if (Personality.Gender)
					ret.Add(new StoryEvent(this, Verb.Bow, stimulus._subject, 5));
				else
					ret.Add(new StoryEvent(this, Verb.Curtsy, stimulus._subject, 5));
			}

			return ret;
		}

		private void Relax()
		{
			// Passes the same factor to the personality and to every stored reaction, so moods and
			// memories fade together once per Update.
			double degree = .9;
			this.Personality.Relax(degree);
			foreach (KeyValuePair<StoryEvent, EventReaction> item in EventHistory)
			{
				item.Value.Relax(degree);
			}
		}

		#endregion

		
		/// <summary>
		/// True for the thirteen Express* verbs listed; the memory search in
		/// RespondToPersonQuestion uses it to skip statements about a person when that person is
		/// only the direct object.
		/// </summary>
		private bool ExpressionVerb(Verb verb)
		{
			return (verb == Verb.ExpressAngerWithEvent ||
				verb == Verb.ExpressEnmityWithPerson ||
				verb == Verb.ExpressEvilOfPerson ||
				verb == Verb.ExpressFactAboutPerson ||
				verb == Verb.ExpressFearWithEvent ||
				verb == Verb.ExpressFriendshipWithPerson ||
				verb == Verb.ExpressJoyWithEvent ||
				verb == Verb.ExpressNeutralityWithEvent ||
				verb == Verb.ExpressNeutralityWithPerson ||
				verb == Verb.ExpressPowerOfPerson ||
				verb == Verb.ExpressSadnessWithEvent ||
				verb == Verb.ExpressVirtueOfPerson ||
				verb == Verb.ExpressWeaknessOfPerson);
		}

		#region Mashing Methods

		/// <summary>
		/// Merges two lists in order, first list first, keeping one copy of each element as judged
		/// by StoryEvent's Equals; duplicates inside either list are dropped too.
		/// </summary>
		private List<StoryEvent> CombineActionLists(List<StoryEvent> actions1, List<StoryEvent> actions2)
		{
			List<StoryEvent> ret = new List<StoryEvent>();
			foreach (StoryEvent action in actions1)
			{
				if (!ret.Contains(action))
					ret.Add(action);
			}
			foreach (StoryEvent action in actions2)
			{
				if (!ret.Contains(action))
					ret.Add(action);
			}
			return ret;
		}
		#endregion

		#region Unclassified Methods
		/// <summary>
		/// Thanks the character who argued against a murder accusation of this one and insults the
		/// person that argument was aimed at. It requires ConvictedIndex not above zero.
		/// </summary>
		public List<StoryEvent> TriumphOverAccuser()
		{
			if (ConvictedIndex > 0)
				throw new Exception(Name + " tried to triumph over accusers when convictedIndex is greater than zero.");
			List<StoryEvent> ret = new List<StoryEvent>();
			Character accuser = new Character("ERROR IN CHARACHTER.UPDATE() (accuser)", false);
			Character ally = new Character("ERROR IN CHARACHTER.UPDATE() (ally)", false);
			// Every match overwrites accuser and ally, so the last matching memory in enumeration
			// order wins; with no match, the events are addressed to the placeholder characters
			// created above.
			foreach (KeyValuePair<StoryEvent, EventReaction> memory in EventHistory)
			{
				if (memory.Key._verb == Verb.ArgueAgainst)
				{
					if (memory.Key._indirectObjectEvent._verb == Verb.AccuseOfMurder)
					{
						if (memory.Key._indirectObjectEvent._directObject == this)
						{
							accuser = memory.Key._directObject;
							ally = memory.Key._subject;
						}
					}
				}
			}

			ret.Add(new StoryEvent(this, Verb.Thanks, ally, StoryEvent.MaxIntensity));
			ret.Add(new StoryEvent(this, Verb.Insult, accuser, StoryEvent.MaxIntensity));
			ConvictedIndex = 0;
			return ret;
		}

		#endregion

		/// <summary>
		/// Clamps negatives to zero: -2 becomes 0, 3 stays 3.
		/// </summary>
		public static double HoldAboveZero(double value)
		{
			if (value < 0)
				value = 0;
			return value;
		}

		/// <summary>
		/// Clamps positives to zero: 3 becomes 0, -2 stays -2; the Lament intensity in RespondTo
		/// uses this to count only a negative JoySadness.
		/// </summary>
		public static double HoldBelowZero(double value)
		{
			if (value > 0)
				value = 0;
			return value;
		}
	}
}
