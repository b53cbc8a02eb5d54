using System;
using System.Collections.Generic;
using System.Linq;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// Handles the relationships between the Characters and Scenes throughout the course of the story.
	/// </summary>
	public class World
	{
		/// <summary>
		/// All the characters currently in the story.
		/// </summary>
		public Dictionary<String, Character> Characters { get; private set; }

		/// <summary>
		/// The user's character for the game.
		/// </summary>
		public Character Player {
			// Returns the first character flagged as the player; if none is flagged, a new
			// throwaway "error" player is built on every call, so edits to it are lost.
			get{
				if (Characters.Count > 0) {
					foreach(KeyValuePair<String, Character> pair in Characters) {
						if (pair.Value.Player)
							return pair.Value;
					}
				}
				// Callers such as Act and ValidVerbs read Personality from this result, so it must
				// never be null.
				return new Character ("error", true);
			}
		}

		/// <summary>
		/// The current scene the story is on.  The event handler allows the UI to update the image and
		/// background music when this changes.
		/// </summary>
		private Scene _currentScene;
		public event EventHandler CurrentSceneChanged;
		public Scene CurrentScene {
			get{
				return _currentScene;
			}
			private set{
				// The field is assigned before the handler fires, so a subscriber reading
				// CurrentScene sees the new scene.
				_currentScene = value;
				if(CurrentSceneChanged != null)
					CurrentSceneChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// True if the game is finished and no more events will be updated.  False otherwise.
		/// </summary>
		public bool GameFinished { get; private set; }

		/// <summary>
		/// The characters that are currently on stage for the story.
		/// </summary>
		public List<Character> OnStageCharacters {
			get{
				List<Character> returnList = new List<Character> ();
				foreach(KeyValuePair<String, Character> pair in Characters) {
					// Dead characters are left out even if still flagged on stage.
					if (pair.Value.OnStage && !pair.Value.Dead)
						returnList.Add (pair.Value);
				}
				return returnList;
			}
		}

		/// <summary>
		/// All the scenes up to the current scene.
		/// </summary>
		public List<Scene> SceneHistory { get; private set; }

		/// <summary>
		/// Whether or not The story was won by the user.
		/// </summary>
		public bool GameWon { get; private set; }

		/// <summary>
		/// Default constructor for the World object.
		/// </summary>
		public World ()
		{
			Characters = new Dictionary<string, Character> ();
			// CurrentScene is assigned while no handler can yet be attached, so the first scene
			// raises no change event.
			CurrentScene = new Scene (this, SceneType.FoyerGreeting, "The Foyer");
			SceneHistory = new List<Scene> ();
			GameWon = false;
			GameFinished = false;
		}

		/// <summary>
		/// Updates the Story to react to a user's input.
		/// </summary>
		/// <returns>The list of scene changes that occur after the command was updated.</returns>
		/// <param name="inputEvent">User input event to cause a change in the world.</param>
		public List<StoryEvent> Act(StoryEvent inputEvent) 
		{
			// A command missing a required object is dropped with no events and no change to scene
			// or history.
			if (!CommandValid (inputEvent))
				return new List<StoryEvent> ();

			// Once the player's health reaches zero or below, any valid command ends the game. It
			// is still recorded in the scene before the scene is closed and filed.
			if (Player.Personality.HealthyDead <= 0.0) 
			{
				GameFinished = true;
				CurrentScene.CompleteAction (inputEvent);
				CurrentScene.Finish ();
				SceneHistory.Add (CurrentScene);
				// GameFinished is set first so NextScene picks an ending scene; GameWon stays as
				// it was, so this leads to the Game Over scene unless the game was already won.
				CurrentScene = NextScene ();
				return new List<StoryEvent> ();
			}

			// Exit closes the current scene. Only the final scene ends the game instead of
			// advancing.
			if (inputEvent._verb == Verb.Exit) 
			{
				CurrentScene.CompleteAction (inputEvent);
				CurrentScene.Finish ();
				SceneHistory.Add (CurrentScene);
				if(CurrentScene.Type == SceneType.FinalScene)
					GameFinished = true;
				else
					CurrentScene = NextScene();

				// Exit and death report no events to the caller; only an ordinary update returns
				// the scene's events.
				return new List<StoryEvent> ();
			}
			else
				return CurrentScene.Update (inputEvent);
		}

		/// <summary>
		/// All valid verbs for the Player in the current Scene.
		/// </summary>
		/// <returns>The verbs list for valid Verbs.</returns>
		public List<Verb> ValidVerbs()
		{
			return new ValidVerbs ().GetVerbs (CurrentScene, Player);
		}

		/// <summary>
		/// All the valid direct objecs for a Verb in the world, based on the current Scene.
		/// </summary>
		/// <returns>The list of all valid direct objects.</returns>
		/// <param name="verb">The Verb to ask for its valid direct objects.</param>
		public List<Character> ValidDirectObjects(Verb verb)
		{
			return new ValidDirectObjects ().GetValidDirectObjects (verb, CurrentScene, Player);
		}

		/// <summary>
		/// All the valid indirect objects for a Verb in the world, based on the current Scene.
		/// </summary>
		/// <returns>The list of all valid indirect objects.</returns>
		/// <param name="verb">The Verb to ask for its valid indirect objects.</param>
		public List<object> ValidIndirectObjects(Verb verb, Character directObject)
		{
			ValidIndirectObjects vio = new ValidIndirectObjects ();
			List<object> validObjects = new List<object> ();
			// Characters come first; past and current scene events are added only for verbs that
			// take an event.
			validObjects.AddRange(vio.GetValidIndirectCharacterObjects(verb, CurrentScene, Player, directObject));
			if (SceneHistory != null && TakesEventIndirectObject (verb)) 
			{
				// Scenes are added in history order, so older events come before events of the
				// current scene.
				foreach(Scene scene in SceneHistory)
					validObjects.AddRange(scene.Events);
			}
			if (CurrentScene != null && TakesEventIndirectObject (verb))
				validObjects.AddRange (CurrentScene.Events);
			return validObjects;
		}

		/// <summary>
		/// All types of Verbs that take a StoryEvent as an indirect object.
		/// </summary>
		/// <returns>True if the Verb takes a story event indirect object.</returns>
		/// <param name="verb">The Verb to check if takes a StoryEvent indirect object.</param>
		private bool TakesEventIndirectObject(Verb verb)
		{
			// This list must match the verbs CommandValid requires an event for, or commands the
			// UI offers would be rejected.
			switch (verb) 
			{
			case Verb.AskAboutEvent:
			case Verb.ExpressAngerWithEvent:
			case Verb.ExpressFearWithEvent:
			case Verb.ExpressJoyWithEvent:
			case Verb.AgreeWith:
			case Verb.ArgueAgainst:
			case Verb.ExpressNeutralityWithEvent:
			case Verb.ExpressSadnessWithEvent:
			case Verb.NarrateEvent:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Gets the next scene to move to from the CurrentScene, if the game is not over.
		/// </summary>
		/// <returns>The next scene.</returns>
		public Scene NextScene()
		{
			// The ending checks come before the room switch, so a finished game never advances to
			// another room.
			if (GameFinished && GameWon) 
			{
				// The outgoing scene is renamed to the caption that fits where the story is
				// heading.
				CurrentScene.Name = "Congratulations! The murderer was caught!";
				return new Scene (this, SceneType.Congratulations, "Congratulations!");
			} 
			else if(GameFinished && !GameWon)
			{
				CurrentScene.Name = "Game Over! You accused the wrong person!";
				return new Scene (this, SceneType.GameOver, "Game Over!");
			}
			else
			{
				// Only the Foyer and Drawing Room have a next room; any other type throws,
				// including the final scene if reached here.
				switch (CurrentScene.Type) 
				{
				case SceneType.FoyerGreeting:
					CurrentScene.Name = "The Drawing Room";
					return new Scene (this, SceneType.DrawingRoom, "The Drawing Room");
				case SceneType.DrawingRoom:
					CurrentScene.Name = "The Study";
					Scene outsideChatter = new Scene (this, SceneType.Study, "The Study");
					// The Study opens with a scripted quarrel. These names must exist in
					// Characters or the indexer throws KeyNotFoundException.
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Mr. Barclay"], Verb.Enter, 0));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Maria Von Reinburg"], Verb.Enter, 0));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Maid"], Verb.Enter, 0));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Maria Von Reinburg"], Verb.Insult, Characters ["Mr. Barclay"], StoryEvent.MaxIntensity));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Mr. Barclay"], Verb.LaughAt, Characters ["Maria Von Reinburg"], StoryEvent.MaxIntensity));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Maria Von Reinburg"], Verb.Threaten, Characters ["Mr. Barclay"], StoryEvent.MaxIntensity));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Mr. Barclay"], Verb.Insult, Characters ["Maria Von Reinburg"], StoryEvent.MaxIntensity));
					outsideChatter.CompleteAction (new StoryEvent (Characters ["Maria Von Reinburg"], Verb.Attack, Characters ["Mr. Barclay"], StoryEvent.MaxIntensity));
					// Maria's pending stimuli from the scripted fight are dropped, so she does not
					// react to her own staged scene.
					Characters ["Maria Von Reinburg"].Stimuli.Clear ();
					foreach(KeyValuePair<String, Character> pair in Characters)
					{
						// After the script, every other non-player character not yet on stage is
						// brought in with an Enter event.
						if(!pair.Value.Player && !pair.Value.OnStage)
							outsideChatter.CompleteAction(new StoryEvent(pair.Value, Verb.Enter, 0));
					}
					return outsideChatter;
				default:
					throw new Exception ("CurrentScene.Type's scene type is unaccounted for.");
				}
			}
		}

		/// <summary>
		/// Completes the game.
		/// </summary>
		/// <param name="gameWon">If set to <c>true</c> game won.</param>
		public void FinishGame(Boolean gameWon)
		{
			GameFinished = true;
			GameWon = gameWon;

			//Empty charactr stimuli
			foreach (KeyValuePair<String, Character> pair in Characters) 
			{
				// Stimuli are cleared so no character reacts to anything after the game ends.
				pair.Value.Stimuli.Clear ();
			}
		}

		/// <summary>
		/// Whether the command given is a valid commnad in the world.
		/// </summary>
		/// <returns><c>true</c> if command is valid, else <c>false</c>.</returns>
		/// <param name="command">The command to check for validity.</param>
		private Boolean CommandValid(StoryEvent command)
		{
			ValidDirectObjects vdo = new ValidDirectObjects ();
			ValidIndirectObjects vio = new ValidIndirectObjects ();

			//Check direct object
			if (command._directObject == null && vdo.TakesDirectObject (command._verb))
				return false;

			//Check indirect object character
			if (command._indirectObjectCharacter == null && vio.TakesIndirectCharacterObject (command._verb))
				return false;

			//Check indirect object event
			if (command._indirectObjectEvent == null && TakesEventIndirectObject (command._verb))
				return false;

			// Only checks that required slots are filled, not that the objects are valid for the
			// current scene.
			return true;
		}
	}
}
