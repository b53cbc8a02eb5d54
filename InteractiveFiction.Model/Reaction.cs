using System;
using System.Collections.Generic;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// An abstract reaction, separate by the type of event that happened.
	/// </summary>
	public class Reaction
	{
		/// <summary>
		/// Gets the person reacting for the Reaction object.
		/// </summary>
		/// <value>The person reacting.</value>
		public Character PersonReacting { get; private set; }

		/// <summary>
		/// Gets or sets the anger fear change.
		/// </summary>
		/// <value>The anger fear change.</value>
		public double AngerFearChange {
			get{
				return _angerFearChange;
			}
			set{
				// The incoming value is scaled by verb significance on every set, so
				// read-modify-write adds scale again. With significance 2, setting 3 stores 6, and
				// adding 1 later stores (6+1)*2 = 14.
				_angerFearChange = value * _verbSignificance;
			}
		}
		private double _angerFearChange;

		/// <summary>
		/// Gets or sets the joy sadness change.
		/// </summary>
		/// <value>The joy sadness change.</value>
		public double JoySadnessChange {
			get{
				return _joySadnessChange;
			}
			set{
				_joySadnessChange = value * _verbSignificance;
			}
		}
		private double _joySadnessChange;
		//More-negative means more sadness, more-positive means more joy

		/// <summary>
		/// Gets or sets the health change.
		/// </summary>
		/// <value>The health change.</value>
		public double HealthChange {
			get{
				return _healthChange;
			}
			set{
				// Negative is pain or death, positive is courage or health; the same significance
				// scaling applies on each set.
				_healthChange = value * _verbSignificance;
			}
		}
		private double _healthChange;
		//More-negative means more pain/death.  More-positive means more courage/health.

		/// <summary>
		/// List of all the characters and change in how virtuous or malicious they are.
		/// </summary>
		/// <value>Per person dictionary changing a Character's virtuous / malicious perception.</value>
		public Dictionary<Character, double> PerVirtueChange { get; private set;}

		/// <summary>
		/// List of all the characters and change in how weak or powerful they are.
		/// </summary>
		/// <value>Per person dictionary changing a Character's weak / powerful perception.</value>
		public Dictionary<Character, double> PerPowerChange { get; private set;}

		/// <summary>
		/// List of all the characters and change in how much they like or hate them.
		/// </summary>
		/// <value>Per person dictionary changing a Character's enemy / friend perception.</value>
		public Dictionary<Character, double> FriendshipChange { get; private set;}

		/// <summary>
		/// How significantly this reaction is towards changing the reacter's perception.
		/// </summary>
		private double _relaxation = 1.0;

		/// <summary>
		/// How significantly this event's verb is in perception changes.
		/// </summary>
		private double _verbSignificance = 1.0;

		/// <summary>
		/// Significance is made non-negative, so it scales magnitude only and never flips the sign
		/// of a change.
		/// </summary>
		public Reaction (Character personReacting, double verbSignificane)
		{
			PersonReacting = personReacting;
			PerVirtueChange = new Dictionary<Character, double> ();
			PerPowerChange = new Dictionary<Character, double> ();
			FriendshipChange = new Dictionary<Character, double> ();
			_verbSignificance = Math.Abs (verbSignificane);
		}

		/// <summary>
		/// Adds a new per virtue change.
		/// </summary>
		/// <param name="character">The character to add virtue change perception.</param>
		/// <param name="change">The amount the character should +/- in their virtue.</param>
		public void AddPerVirtueChange(Character character, double change)
		{
			// Dictionary.Add throws if this character already has a change in this reaction; at
			// most one entry per character.
			PerVirtueChange.Add (character, change * _verbSignificance);
		}

		/// <summary>
		/// Adds a new per power change.
		/// </summary>
		/// <param name="character">The character to add power change perception.</param>
		/// <param name="change">The amount the character should +/- in their power.</param>
		public void AddPerPowerChange(Character character, double change)
		{
			PerPowerChange.Add (character, change * _verbSignificance);
		}

		/// <summary>
		/// Adds a new friendship change.
		/// </summary>
		/// <param name="character">The character to add a friendship perception to.</param>
		/// <param name="change">The amount the character's friendship should +/- in their power.</param>
		public void AddFriendshipChange(Character character, double change)
		{
			FriendshipChange.Add (character, change * _verbSignificance);
		}

		/// <summary>
		/// Gets the principle character remembered in reaction.  The one that has the highest perception change.
		/// </summary>
		/// <value>The principle character remembered.</value>
		public Character PrincipleCharacterRemembered
		{
			get{
				//Get highest from list
				//Get highest from all lists (i.e. compare lists)
				//Return highest overall
				Character maxVirtue = new Character("", false); //Blank character in case no one has anything to pick from.
				double maxVirtueValue = 0.0;
				Character maxPower = new Character("", false); //Blank character in case no one has anything to pick from.
				double maxPowerValue = 0.0;
				Character maxFriend = new Character("", false); //Blank character in case no one has anything to pick from.
				double maxFriendValue = 0.0;

				// Uses magnitude, so a large negative change counts as much as a large positive
				// one. Ties keep the first entry found.
				foreach(KeyValuePair<Character, double> pair in PerVirtueChange)
				{
					if(Math.Abs(pair.Value) > maxVirtueValue)
					{
						maxVirtueValue = Math.Abs(pair.Value);
						maxVirtue = pair.Key;
					}
				}

				foreach(KeyValuePair<Character, double> pair in PerPowerChange)
				{
					if(Math.Abs(pair.Value) > maxPowerValue)
					{
						maxPowerValue = Math.Abs(pair.Value);
						maxPower = pair.Key;
					}
				}

				foreach(KeyValuePair<Character, double> pair in FriendshipChange)
				{
					if(Math.Abs(pair.Value) > maxFriendValue)
					{
						maxFriendValue = Math.Abs(pair.Value);
						maxFriend = pair.Key;
					}
				}

				// On equal magnitudes, virtue wins over friendship, and friendship over power.
				if (maxVirtueValue != 0.0 && maxVirtueValue >= maxPowerValue && maxVirtueValue >= maxFriendValue)
					return maxVirtue;
				else if (maxFriendValue != 0.0 && maxFriendValue >= maxVirtueValue && maxFriendValue >= maxPowerValue)
					return maxFriend;
				else if (maxPowerValue != 0.0 && maxPowerValue >= maxFriendValue && maxPowerValue >= maxVirtueValue)
					return maxPower;
				else
					return new Character("Null", false); //NOTE: this shouldn't ever happen because changes are always made
			}
		}

		/// <summary>
		/// Relax the specified character's reaction to this Event, as time passes.
		/// </summary>
		/// <param name="relaxationConstant">Relaxation constant.  (0, 1) to relax.</param>
		public void Relax(Double relaxationConstant)
		{
			// Relaxation compounds: two calls with 0.5 leave a weight of 0.25. It affects only
			// Significance, not the stored changes.
			_relaxation = _relaxation * relaxationConstant;
		}

		/// <summary>
		/// Changes the anger fear reaction.
		/// </summary>
		/// <param name="angerFear">Angry fear ±</param>
		public void ChangeAngerFearReaction(double angerFear)
		{
			// Only the addition is scaled; the stored total already is.
			_angerFearChange = _angerFearChange + angerFear * _verbSignificance;
		}

		/// <summary>
		/// Changes the joy sadness reaction.
		/// </summary>
		/// <param name="joySadness">Joy sadness ±</param>
		public void ChangeJoySadnessReaction(double joySadness)
		{
			_joySadnessChange = _joySadnessChange + joySadness * _verbSignificance;
		}

		/// <summary>
		/// Returns the perception that makes up most of the changes in perception.
		/// </summary>
		/// <value>The principle perception change.</value>
		public Perception PrinciplePerceptionChanged
		{
			get{
				double maxVirtue = 0.0;
				double maxEvil = 0.0;
				double maxFriend = 0.0;
				double maxEnemy = 0.0;
				double maxPower = 0.0;
				double maxWeak = 0.0;

				foreach(KeyValuePair<Character, double> pair in PerVirtueChange)
				{
					// Positive and negative values are tracked separately. A value that beats the
					// current maximum positive is never tested for the negative side.
					if (pair.Value > maxVirtue)
						maxVirtue = pair.Value;
					else if (pair.Value < -maxEvil)
						maxEvil = Math.Abs (pair.Value);
				}

				foreach(KeyValuePair<Character, double> pair in FriendshipChange)
				{
					if (pair.Value > maxFriend)
						maxFriend = pair.Value;
					else if (pair.Value < -maxEnemy)
						maxEnemy = Math.Abs (pair.Value);
				}

				foreach(KeyValuePair<Character, double> pair in PerPowerChange)
				{
					if (pair.Value > maxPower)
						maxPower = pair.Value;
					else if (pair.Value < -maxWeak)
						maxWeak = Math.Abs (pair.Value);
				}

				// Ties resolve in order Good, Evil, Friend, Enemy, Powerful, Weak. None is
				// returned only when every change is zero.
				if (maxVirtue != 0.0 && maxVirtue >= maxEvil && maxVirtue >= maxFriend && maxVirtue >= maxEnemy && maxVirtue >= maxPower && maxVirtue >= maxWeak)
					return Perception.Good;
				else if (maxEvil != 0.0 && maxEvil >= maxVirtue && maxEvil >= maxFriend && maxEvil >= maxEnemy && maxEvil >= maxPower && maxEvil >= maxWeak)
					return Perception.Evil;
				else if (maxFriend != 0.0 && maxFriend >= maxEvil && maxFriend >= maxVirtue && maxFriend >= maxEnemy && maxFriend >= maxPower && maxFriend >= maxWeak)
					return Perception.Friend;
				else if (maxEnemy != 0.0 && maxEnemy >= maxEvil && maxEnemy >= maxFriend && maxEnemy >= maxVirtue && maxEnemy >= maxPower && maxEnemy >= maxWeak)
					return Perception.Enemy;
				else if (maxPower != 0.0 && maxPower >= maxEvil && maxPower >= maxFriend && maxPower >= maxVirtue && maxPower >= maxVirtue && maxPower >= maxWeak)
					return Perception.Powerful;
				else if (maxWeak != 0.0 && maxWeak >= maxEvil && maxWeak >= maxFriend && maxWeak >= maxVirtue && maxWeak >= maxPower && maxWeak >= maxVirtue)
					return Perception.Weak;
				else
					return Perception.None;
			}
		}

		/// <summary>
		/// Gets the significance of the reaction, to how much of a memory it should be.
		/// </summary>
		/// <value>The significance.</value>
		public double Significance
		{
			get{
				// Sum of all change magnitudes, weighted by relaxation. Anger 2, sadness -3 and
				// one friendship change of 1 at relaxation 0.5 give (2+3+1)*0.5 = 3.
				Double value = Math.Abs(AngerFearChange) + Math.Abs(JoySadnessChange);
				foreach(KeyValuePair<Character, double> pair in FriendshipChange)
				{
					value += Math.Abs(pair.Value);
				}
				foreach(KeyValuePair<Character, double> pair in PerVirtueChange)
				{
					value += Math.Abs(pair.Value);
				}
				foreach(KeyValuePair<Character, double> pair in PerPowerChange)
				{
					value += Math.Abs(pair.Value);
				}

				return value * _relaxation;
			}
		}

		/// <summary>
		/// The principle emotion felt in the reaction, if any.
		/// </summary>
		/// <value>The principle emotion felt.</value>
		public Emotion PrincipleEmotionFelt
		{
			get{
				// On equal magnitudes, anger/fear wins over joy/sadness, which wins over health.
				if (AngerFearChange != 0.0 && 
					Math.Abs(AngerFearChange) >= Math.Abs(JoySadnessChange) &&
					Math.Abs(AngerFearChange) >= Math.Abs(HealthChange))
				{
					if (AngerFearChange > 0.0)
						return Emotion.Anger;
					else
						return Emotion.Fear;
				}
				else if(JoySadnessChange != 0.0 &&
					Math.Abs(JoySadnessChange) >= Math.Abs(AngerFearChange) &&
					Math.Abs(JoySadnessChange) >= Math.Abs(HealthChange))
				{
					if (JoySadnessChange > 0.0)
						return Emotion.Joy;
					else
						return Emotion.Sadness;
				}
				//Deliberately else if
				else if(HealthChange != 0.0)
				{
					if(HealthChange > 0.0)
						return Emotion.Health;
					else
						return Emotion.Pain;
				}
				else
					return Emotion.None;
			}
		}
	}
}
