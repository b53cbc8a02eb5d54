/*
 * Builds a character's reaction to a whole scene by adding up the reactions that character
 * recorded for each of the scene's events, merging the per-character maps entry by entry.
 */
using System;
using System.Collections.Generic;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// A Character's reaction to a scene that unfolds.
	/// </summary>
	public class SceneReaction : Reaction
	{

		/// <summary>
		/// The scene the Character reacted to.
		/// </summary>
		public Scene _scene { get; private set; }

		public SceneReaction(Character personReacting, Scene scene, Double verbSignificance) : base(personReacting, verbSignificance)
		{
			_scene = scene;
			foreach(StoryEvent storyEvent in scene.Events)
			{
				// Each += reads the stored total, adds the event's value, and the setter
				// multiplies that sum by the verb significance; with significance 2 and two events
				// of 1, the total goes 2, then 6.
				AngerFearChange += personReacting.EventHistory [storyEvent].AngerFearChange;
				JoySadnessChange += personReacting.EventHistory [storyEvent].JoySadnessChange;
				HealthChange += personReacting.EventHistory [storyEvent].HealthChange;

				// Map entries are written directly rather than through AddPerVirtueChange, so they
				// are not scaled; a character named in several events gets the sum of its values.
				foreach(KeyValuePair<Character, double> pair in personReacting.EventHistory[storyEvent].PerVirtueChange)
				{
					if (PerVirtueChange.ContainsKey (pair.Key))
						PerVirtueChange [pair.Key] += pair.Value;
					else
						PerVirtueChange.Add (pair.Key, pair.Value);
				}

				foreach(KeyValuePair<Character, double> pair in personReacting.EventHistory[storyEvent].PerPowerChange)
				{
					if (PerPowerChange.ContainsKey (pair.Key))
						PerPowerChange [pair.Key] += pair.Value;
					else
						PerPowerChange.Add (pair.Key, pair.Value);
				}

				foreach(KeyValuePair<Character, double> pair in personReacting.EventHistory[storyEvent].FriendshipChange)
				{
					if (FriendshipChange.ContainsKey (pair.Key))
						FriendshipChange [pair.Key] += pair.Value;
					else
						FriendshipChange.Add (pair.Key, pair.Value);
				}
			}
		}
	}
}
