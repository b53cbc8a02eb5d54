namespace InteractiveFiction.Model.Tests
{
    using Xunit;

    /// <summary>
    /// Each test builds nine observers from a grid of three moral leanings (-1, 0, 1 as the first
    /// Personality argument) by three feelings toward one character (-1, 0, 1), so every pairing of
    /// leaning and liking gets a reaction.
    /// </summary>
    public class ReactionDictionaryTests
    {
        /// <summary>
        /// This method carries no [Fact] attribute, so the xUnit runner never discovers it; it
        /// computes the nine joy changes for a death but asserts nothing about them.
        /// </summary>
        public static void TestDeathReaction()
        {
            // Human character with no personality.
            Character victim = new Character("Dead guy", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));

            // Set up a bunch of people who feel different ways towards the victim.
            Character hatesGoodGuys = new Character("Baddy No Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            // The Friendship entry is keyed by the victim instance itself, so the event must carry
            // this same object for the observer's feeling to apply.
            hatesGoodGuys.Personality.Friendship.Add(victim, -1);
            // Names here and below do not match the values: this observer leans -1 and likes the
            // victim at 1; trust the constructor and Add arguments, not the variable names.
            Character hatesBadGuys = new Character("Baddy Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            hatesBadGuys.Personality.Friendship.Add(victim, 1);
            Character hatesBadGuys2 = new Character("Baddy No Care", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            // A friendship of zero is added explicitly rather than left out, so this case measures
            // an indifferent entry and not a missing key.
            hatesBadGuys2.Personality.Friendship.Add(victim, 0);

            // Leaning 1 with friendship -1: a positive leaning toward a disliked victim.
            Character likesBadGuys = new Character("Goody No Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesBadGuys.Personality.Friendship.Add(victim, -1);
            Character likesGoodGuys = new Character("Goody Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesGoodGuys.Personality.Friendship.Add(victim, 1);
            Character likesGoodGuys2 = new Character("Goody No Care", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesGoodGuys2.Personality.Friendship.Add(victim, 0);

            // Leaning 0 isolates friendship as the only input that differs among the last three
            // observers.
            Character likesAllGuys = new Character("Neutral No Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            likesAllGuys.Personality.Friendship.Add(victim, -1);
            Character hatesAllGuys = new Character("Neutral Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            hatesAllGuys.Personality.Friendship.Add(victim, 1);
            Character hatesAllGuys2 = new Character("Neutral No Care", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            hatesAllGuys2.Personality.Friendship.Add(victim, 0);

            // The death event names only the victim; the trailing 1 is passed the same way as in
            // the wounding test.
            StoryEvent deathEvent = new StoryEvent(victim, Verb.DIE, 1);

            // Test: you die
            double joyChange1 = ReactionDictionary.ReactionToEvent(deathEvent, hatesGoodGuys).JoySadnessChange;
            // ReactionToEvent is called once per observer, and each result is kept in its own
            // variable so the nine values can be compared side by side under a debugger.
            double joyChange2 = ReactionDictionary.ReactionToEvent(deathEvent, hatesBadGuys).JoySadnessChange;
            double joyChange3 = ReactionDictionary.ReactionToEvent(deathEvent, hatesBadGuys2).JoySadnessChange;
            double joyChange4 = ReactionDictionary.ReactionToEvent(deathEvent, likesBadGuys).JoySadnessChange;
            double joyChange5 = ReactionDictionary.ReactionToEvent(deathEvent, likesGoodGuys).JoySadnessChange;
            double joyChange6 = ReactionDictionary.ReactionToEvent(deathEvent, likesGoodGuys2).JoySadnessChange;
            double joyChange7 = ReactionDictionary.ReactionToEvent(deathEvent, likesAllGuys).JoySadnessChange;
            double joyChange8 = ReactionDictionary.ReactionToEvent(deathEvent, hatesAllGuys).JoySadnessChange;
            double joyChange9 = ReactionDictionary.ReactionToEvent(deathEvent, hatesAllGuys2).JoySadnessChange;
        }

        /// <summary>
        /// Also has no [Fact] attribute. Every observer rates the attacker by friendship and the
        /// victim by PerPower, always set to 0, so only leaning and feeling toward the attacker
        /// vary.
        /// </summary>
        public static void TestAffrontReaction()
        {
            Character attackerGuy = new Character("John", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            Character victimGuy = new Character("Phil", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));

            Character hatesGoodGuys = new Character("Baddy No Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            hatesGoodGuys.Personality.Friendship.Add(attackerGuy, -1);
            // The victim's PerPower entry is the same instance passed to the wounding event below.
            hatesGoodGuys.Personality.PerPower.Add(victimGuy, 0);

            Character hatesBadGuys = new Character("Baddy Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            hatesBadGuys.Personality.Friendship.Add(attackerGuy, 1);
            hatesBadGuys.Personality.PerPower.Add(victimGuy, 0);

            Character hatesBadGuys2 = new Character("Baddy No Care", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            hatesBadGuys2.Personality.Friendship.Add(attackerGuy, 0);
            hatesBadGuys2.Personality.PerPower.Add(victimGuy, 0);

            Character likesBadGuys = new Character("Goody No Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesBadGuys.Personality.Friendship.Add(attackerGuy, -1);
            likesBadGuys.Personality.PerPower.Add(victimGuy, 0);

            Character likesGoodGuys = new Character("Goody Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesGoodGuys.Personality.Friendship.Add(attackerGuy, 1);
            likesGoodGuys.Personality.PerPower.Add(victimGuy, 0);

            Character likesGoodGuys2 = new Character("Goody No Care", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            likesGoodGuys2.Personality.Friendship.Add(attackerGuy, 0);
            likesGoodGuys2.Personality.PerPower.Add(victimGuy, 0);

            Character likesAllGuys = new Character("Neutral No Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            likesAllGuys.Personality.Friendship.Add(attackerGuy, -1);
            likesAllGuys.Personality.PerPower.Add(victimGuy, 0);

            Character hatesAllGuys = new Character("Neutral Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            hatesAllGuys.Personality.Friendship.Add(attackerGuy, 1);
            hatesAllGuys.Personality.PerPower.Add(victimGuy, 0);

            Character hatesAllGuys2 = new Character("Neutral No Care", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            hatesAllGuys2.Personality.Friendship.Add(attackerGuy, 0);
            hatesAllGuys2.Personality.PerPower.Add(victimGuy, 0);

            // Argument order puts the victim first and the attacker third, the reverse of what a
            // subject-verb-object reading might suggest.
            StoryEvent attackEvent = new StoryEvent(victimGuy, Verb.WOUNDED, attackerGuy, 1);

            double joyChange1 = ReactionDictionary.ReactionToEvent(attackEvent, hatesGoodGuys).JoySadnessChange;
            double angerChange1 = ReactionDictionary.ReactionToEvent(attackEvent, hatesGoodGuys).AngerFearChange;
            // Indexing FriendshipChange by victimGuy throws KeyNotFoundException if the reaction
            // does not produce an entry for the victim.
            double friendChange1 = ReactionDictionary.ReactionToEvent(attackEvent, hatesGoodGuys).FriendshipChange[victimGuy];
            // Each property read calls ReactionToEvent again, so a reaction with side effects or
            // randomness could make joy, anger and friendship come from three different
            // evaluations.
            double joyChange2 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys).JoySadnessChange;
            double angerChange2 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys).AngerFearChange;
            double friendChange2 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys).FriendshipChange[victimGuy];
            double joyChange3 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys2).JoySadnessChange;
            double angerChange3 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys2).AngerFearChange;
            double friendChange3 = ReactionDictionary.ReactionToEvent(attackEvent, hatesBadGuys2).FriendshipChange[victimGuy];
            double joyChange4 = ReactionDictionary.ReactionToEvent(attackEvent, likesBadGuys).JoySadnessChange;
            double angerChange4 = ReactionDictionary.ReactionToEvent(attackEvent, likesBadGuys).AngerFearChange;
            double friendChange4 = ReactionDictionary.ReactionToEvent(attackEvent, likesBadGuys).FriendshipChange[victimGuy];
            double joyChange5 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys).JoySadnessChange;
            double angerChange5 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys).AngerFearChange;
            double friendChange5 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys).FriendshipChange[victimGuy];
            double joyChange6 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys2).JoySadnessChange;
            double angerChange6 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys2).AngerFearChange;
            double friendChange6 = ReactionDictionary.ReactionToEvent(attackEvent, likesGoodGuys2).FriendshipChange[victimGuy];
            double joyChange7 = ReactionDictionary.ReactionToEvent(attackEvent, likesAllGuys).JoySadnessChange;
            double angerChange7 = ReactionDictionary.ReactionToEvent(attackEvent, likesAllGuys).AngerFearChange;
            double friendChange7 = ReactionDictionary.ReactionToEvent(attackEvent, likesAllGuys).FriendshipChange[victimGuy];
            double joyChange8 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys).JoySadnessChange;
            double angerChange8 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys).AngerFearChange;
            double friendChange8 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys).FriendshipChange[victimGuy];            
            double joyChange9 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys2).JoySadnessChange;
            double angerChange9 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys2).AngerFearChange;
            double friendChange9 = ReactionDictionary.ReactionToEvent(attackEvent, hatesAllGuys2).FriendshipChange[victimGuy];
        }
    }
}
