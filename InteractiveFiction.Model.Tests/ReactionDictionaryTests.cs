/*
 * Checks how ReactionDictionary.ReactionToEvent turns a StoryEvent into an EventReaction for a
 * perceiving character. It also checks how an EventReaction summarizes, weights and relaxes its
 * changes, and how a Personality absorbs a reaction and reports its dominant trait. The facts get
 * characters either from GenerateWorld.DefaultWorld, looked up by name, or build them by hand
 * through Observer and the Personality constructor. They then compare the results with exact
 * values or with signs. TestDeathReaction and TestAffrontReaction build nine-observer grids and
 * read back the changes that ReactionToEvent reports for each observer.
 */
namespace InteractiveFiction.Model.Tests
{
    using System;
    using System.Linq;
    using Xunit;

    public class ReactionDictionaryTests
    {
        /// <summary>
        /// Builds nine observers, crossing a first Personality value of -1, 1 or 0 with a
        /// Friendship toward the victim of -1, 1 or 0, and reads each one's JoySadnessChange for
        /// the victim's death.
        /// </summary>
        public static void TestDeathReaction()
        {
            // Human character with no personality.
            Character victim = new Character("Dead guy", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));

            // Set up a bunch of people who feel different ways towards the victim.
            Character baddyNoLike = new Character("Baddy No Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyNoLike.Personality.Friendship.Add(victim, -1);
            Character baddyLike = new Character("Baddy Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyLike.Personality.Friendship.Add(victim, 1);
            Character baddyNoCare = new Character("Baddy No Care", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyNoCare.Personality.Friendship.Add(victim, 0);

            Character goodyNoLike = new Character("Goody No Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyNoLike.Personality.Friendship.Add(victim, -1);
            Character goodyLike = new Character("Goody Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyLike.Personality.Friendship.Add(victim, 1);
            Character goodyNoCare = new Character("Goody No Care", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyNoCare.Personality.Friendship.Add(victim, 0);

            Character neutralNoLike = new Character("Neutral No Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralNoLike.Personality.Friendship.Add(victim, -1);
            Character neutralLike = new Character("Neutral Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralLike.Personality.Friendship.Add(victim, 1);
            Character neutralNoCare = new Character("Neutral No Care", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralNoCare.Personality.Friendship.Add(victim, 0);

            // The death event names only the victim; the trailing 1 is passed the same way as in
            // the attack test.
            StoryEvent deathEvent = new StoryEvent(victim, Verb.Die, 1);

            // Test: you die
            double joyChange1 = ReactionDictionary.ReactionToEvent(deathEvent, baddyNoLike).JoySadnessChange;
            double joyChange2 = ReactionDictionary.ReactionToEvent(deathEvent, baddyLike).JoySadnessChange;
            double joyChange3 = ReactionDictionary.ReactionToEvent(deathEvent, baddyNoCare).JoySadnessChange;
            double joyChange4 = ReactionDictionary.ReactionToEvent(deathEvent, goodyNoLike).JoySadnessChange;
            double joyChange5 = ReactionDictionary.ReactionToEvent(deathEvent, goodyLike).JoySadnessChange;
            double joyChange6 = ReactionDictionary.ReactionToEvent(deathEvent, goodyNoCare).JoySadnessChange;
            double joyChange7 = ReactionDictionary.ReactionToEvent(deathEvent, neutralNoLike).JoySadnessChange;
            double joyChange8 = ReactionDictionary.ReactionToEvent(deathEvent, neutralLike).JoySadnessChange;
            double joyChange9 = ReactionDictionary.ReactionToEvent(deathEvent, neutralNoCare).JoySadnessChange;
        }

        /// <summary>
        /// Uses the same nine-way grid as TestDeathReaction, here with Friendship toward
        /// attackerGuy, and gives each observer a zero PerPower entry for victimGuy. For each
        /// observer it reads joy, anger and the friendship change toward victimGuy, calling
        /// ReactionToEvent anew for every value.
        /// </summary>
        public static void TestAffrontReaction()
        {
            Character attackerGuy = new Character("John", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            Character victimGuy = new Character("Phil", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));

            Character baddyNoLike = new Character("Baddy No Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyNoLike.Personality.Friendship.Add(attackerGuy, -1);
            // The victim's PerPower entry is the same instance passed to the Attack event below.
            baddyNoLike.Personality.PerPower.Add(victimGuy, 0);

            Character baddyLike = new Character("Baddy Like", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyLike.Personality.Friendship.Add(attackerGuy, 1);
            baddyLike.Personality.PerPower.Add(victimGuy, 0);

            Character baddyNoCare = new Character("Baddy No Care", false, new Personality(-1, 0, 0, 0, 0, true, 0, 0));
            baddyNoCare.Personality.Friendship.Add(attackerGuy, 0);
            baddyNoCare.Personality.PerPower.Add(victimGuy, 0);

            Character goodyNoLike = new Character("Goody No Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyNoLike.Personality.Friendship.Add(attackerGuy, -1);
            goodyNoLike.Personality.PerPower.Add(victimGuy, 0);

            Character goodyLike = new Character("Goody Like", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyLike.Personality.Friendship.Add(attackerGuy, 1);
            goodyLike.Personality.PerPower.Add(victimGuy, 0);

            Character goodyNoCare = new Character("Goody No Care", false, new Personality(1, 0, 0, 0, 0, true, 0, 0));
            goodyNoCare.Personality.Friendship.Add(attackerGuy, 0);
            goodyNoCare.Personality.PerPower.Add(victimGuy, 0);

            Character neutralNoLike = new Character("Neutral No Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralNoLike.Personality.Friendship.Add(attackerGuy, -1);
            neutralNoLike.Personality.PerPower.Add(victimGuy, 0);

            Character neutralLike = new Character("Neutral Like", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralLike.Personality.Friendship.Add(attackerGuy, 1);
            neutralLike.Personality.PerPower.Add(victimGuy, 0);

            Character neutralNoCare = new Character("Neutral No Care", false, new Personality(0, 0, 0, 0, 0, true, 0, 0));
            neutralNoCare.Personality.Friendship.Add(attackerGuy, 0);
            neutralNoCare.Personality.PerPower.Add(victimGuy, 0);

            // victimGuy takes the first position, which holds the acting character in the other
            // events built in this file (maria in the insult). attackerGuy takes the target
            // position.
            StoryEvent attackEvent = new StoryEvent(victimGuy, Verb.Attack, attackerGuy, 1);

            double joyChange1 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoLike).JoySadnessChange;
            double angerChange1 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoLike).AngerFearChange;
            double friendChange1 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoLike).FriendshipChange[victimGuy];
            double joyChange2 = ReactionDictionary.ReactionToEvent(attackEvent, baddyLike).JoySadnessChange;
            double angerChange2 = ReactionDictionary.ReactionToEvent(attackEvent, baddyLike).AngerFearChange;
            double friendChange2 = ReactionDictionary.ReactionToEvent(attackEvent, baddyLike).FriendshipChange[victimGuy];
            double joyChange3 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoCare).JoySadnessChange;
            double angerChange3 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoCare).AngerFearChange;
            double friendChange3 = ReactionDictionary.ReactionToEvent(attackEvent, baddyNoCare).FriendshipChange[victimGuy];
            double joyChange4 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoLike).JoySadnessChange;
            double angerChange4 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoLike).AngerFearChange;
            double friendChange4 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoLike).FriendshipChange[victimGuy];
            double joyChange5 = ReactionDictionary.ReactionToEvent(attackEvent, goodyLike).JoySadnessChange;
            double angerChange5 = ReactionDictionary.ReactionToEvent(attackEvent, goodyLike).AngerFearChange;
            double friendChange5 = ReactionDictionary.ReactionToEvent(attackEvent, goodyLike).FriendshipChange[victimGuy];
            double joyChange6 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoCare).JoySadnessChange;
            double angerChange6 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoCare).AngerFearChange;
            double friendChange6 = ReactionDictionary.ReactionToEvent(attackEvent, goodyNoCare).FriendshipChange[victimGuy];
            double joyChange7 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoLike).JoySadnessChange;
            double angerChange7 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoLike).AngerFearChange;
            double friendChange7 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoLike).FriendshipChange[victimGuy];
            double joyChange8 = ReactionDictionary.ReactionToEvent(attackEvent, neutralLike).JoySadnessChange;
            double angerChange8 = ReactionDictionary.ReactionToEvent(attackEvent, neutralLike).AngerFearChange;
            double friendChange8 = ReactionDictionary.ReactionToEvent(attackEvent, neutralLike).FriendshipChange[victimGuy];            
            double joyChange9 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoCare).JoySadnessChange;
            double angerChange9 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoCare).AngerFearChange;
            double friendChange9 = ReactionDictionary.ReactionToEvent(attackEvent, neutralNoCare).FriendshipChange[victimGuy];
        }

        /// <summary>
        /// Builds an onlooker whose first Personality value is the given virtue and whose only
        /// Friendship entry is the given value toward target, with every other numeric Personality
        /// value zero. Two observers made this way therefore differ only in those two numbers.
        /// </summary>
        private static Character Observer(double virtue, double friendshipWithTarget, Character target)
        {
            Character observer = new Character("Observer", false, new Personality(virtue, 0, 0, 0, 0, true, 0, 0));
            observer.Personality.Friendship.Add(target, friendshipWithTarget);
            return observer;
        }

        [Fact]
        public void ReactionToEventAnswersEveryVerbItLists()
        {
            // Mrs. Barclay perceives every event below, and told supplies the nested-event
            // argument of the six-argument constructor.
            World world = GenerateWorld.DefaultWorld("Gerald");
            Character perceiver = world.Characters["Mrs. Barclay"];
            StoryEvent told = new StoryEvent(world.Characters["Doctor Bloom"], Verb.Attack, world.Characters["Servant"], 3);
            // These six verbs are expected to have no reaction rule, and every other Verb value
            // must produce a reaction. Adding a verb to the enum therefore fails this fact until
            // the verb either gets a rule or joins this list.
            Verb[] unlisted = { Verb.Wait, Verb.ProposeIssue, Verb.GoodResponse, Verb.EvilResponse, Verb.NoResponse, Verb.Aquit };

            foreach (Verb verb in Enum.GetValues(typeof(Verb)))
            {
                // The six-argument constructor fills in actor, target, a third character, a nested
                // event and strength at once, so one event shape is handed to every verb,
                // whichever of those fields it reads.
                StoryEvent storyEvent = new StoryEvent(world.Characters["Maria Von Reinburg"], verb, world.Characters["Mr. Barclay"], world.Characters["Colonol Katsup"], told, 5);
                // Assert.Throws<Exception> matches only that exact type, not a subclass, and the
                // message must match word for word. For a listed verb, _storyEvent must be the
                // very instance passed in.
                if (unlisted.Contains(verb))
                    Assert.Equal("Unable to react to event. Verb type not found.", Assert.Throws<Exception>(() => ReactionDictionary.ReactionToEvent(storyEvent, perceiver)).Message);
                else
                    Assert.Same(storyEvent, ReactionDictionary.ReactionToEvent(storyEvent, perceiver)._storyEvent);
            }
        }

        [Fact]
        public void ReactionToEventFollowsItsRules()
        {
            // These lookups by name must keep matching the characters that the default world
            // defines.
            World world = GenerateWorld.DefaultWorld("Gerald");
            Character maria = world.Characters["Maria Von Reinburg"], barclay = world.Characters["Mr. Barclay"], wife = world.Characters["Mrs. Barclay"];

            // An actor never judges its own act.
            Assert.Throws<Exception>(() => ReactionDictionary.ReactionToEvent(new StoryEvent(maria, Verb.Insult, barclay, 5), maria));

            // A death saddens a friend of the dead, and leaves one who dislikes them as much unmoved.
            StoryEvent death = new StoryEvent(barclay, Verb.Die, 1);
            // Observer gives both onlookers neutral virtue, so only the friendship of 1 or -1
            // toward Mr. Barclay differs.
            Assert.True(ReactionDictionary.ReactionToEvent(death, Observer(0, 1, barclay)).JoySadnessChange < 0);
            Assert.Equal(0, ReactionDictionary.ReactionToEvent(death, Observer(0, -1, barclay)).JoySadnessChange);

            // An affront gives the offender the perceived power that the target loses.
            EventReaction insult = ReactionDictionary.ReactionToEvent(new StoryEvent(maria, Verb.Insult, barclay, 2), wife);
            // These are exact values for an insult of strength 2 seen by Mrs. Barclay, so a change
            // to the insult rule or to the default world she comes from can shift them.
            Assert.Equal(4, insult.PerPowerChange[maria]);
            Assert.Equal(-4, insult.PerPowerChange[barclay]);
            Assert.True(insult.FriendshipChange[maria] < 0);
            // An accusation costs the accused virtue instead.
            EventReaction accusation = ReactionDictionary.ReactionToEvent(new StoryEvent(maria, Verb.AccuseOfMurder, barclay, wife, 1), wife);
            Assert.Equal(-4, accusation.PerVirtueChange[barclay]);

            // A compliment pleases only a friend of the one complimented.
            StoryEvent compliment = new StoryEvent(maria, Verb.Compliment, barclay, 2);
            Assert.True(ReactionDictionary.ReactionToEvent(compliment, wife).JoySadnessChange > 0);
            // The positive value for Mrs. Barclay and the zero for Doctor Bloom rest on how the
            // default world sets each one's feelings toward Mr. Barclay.
            Assert.Equal(0, ReactionDictionary.ReactionToEvent(compliment, world.Characters["Doctor Bloom"]).JoySadnessChange);

            // A bribe wins a selfish onlooker's friendship and loses a virtuous one's.
            StoryEvent bribe = new StoryEvent(maria, Verb.Bribe, barclay, 2);
            // Both onlookers have friendship 0 toward Mr. Barclay, so only the virtue of -1 or 1
            // separates them.
            Assert.True(ReactionDictionary.ReactionToEvent(bribe, Observer(-1, 0, barclay)).FriendshipChange[maria] > 0);
            Assert.True(ReactionDictionary.ReactionToEvent(bribe, Observer(1, 0, barclay)).FriendshipChange[maria] < 0);

            // A narration, or a question, about an unheard event makes the onlooker judge it first.
            foreach (Verb telling in new[] { Verb.NarrateEvent, Verb.AskAboutEvent })
            {
                // told is built anew on each pass, because reusing one instance would let the
                // second verb's ContainsKey check succeed on the entry left by the first pass
                // alone.
                StoryEvent told = new StoryEvent(maria, Verb.Attack, barclay, 3);
                // The player tells Mrs. Barclay about told, so she is both the target of the
                // telling and its perceiver.
                ReactionDictionary.ReactionToEvent(new StoryEvent(world.Player, telling, wife, told, 5), wife);
                Assert.True(wife.EventHistory.ContainsKey(told));
            }

            // Clamp is called with the value first, then the two bounds: 7 between 0 and 1 comes
            // back as 1, and a lower bound of 1 above an upper bound of 0 throws.
            Assert.Equal(1, ReactionDictionary.Clamp(7, 0, 1));
            Assert.Throws<Exception>(() => ReactionDictionary.Clamp(0.5, 1, 0));
        }

        [Fact]
        public void ReactionSummariesPickTheStrongestChange()
        {
            // With no changes set, the remembered character is a placeholder whose Name is "Null",
            // not a null reference, since reading Name succeeds.
            Character a = new Character("A", false), b = new Character("B", false);
            EventReaction reaction = new EventReaction(a, new StoryEvent(a, Verb.Wait, 0), 1);
            Assert.Equal(Emotion.None, reaction.PrincipleEmotionFelt);
            Assert.Equal(Perception.None, reaction.PrinciplePerceptionChanged);
            Assert.Equal("Null", reaction.PrincipleCharacterRemembered.Name);

            // A health change of -1 alone gives Pain, and a joy change of -3 set afterwards
            // outweighs it, so Sadness wins.
            reaction.HealthChange = -1;
            Assert.Equal(Emotion.Pain, reaction.PrincipleEmotionFelt);
            reaction.JoySadnessChange = -3;
            Assert.Equal(Emotion.Sadness, reaction.PrincipleEmotionFelt);
            // Anger or fear wins a tie with joy or sadness, by its sign.
            reaction.AngerFearChange = -3;
            Assert.Equal(Emotion.Fear, reaction.PrincipleEmotionFelt);
            reaction.AngerFearChange = 3;
            Assert.Equal(Emotion.Anger, reaction.PrincipleEmotionFelt);

            // A friendship change of 1 toward a loses to a power change of -2 toward b, so the
            // perception is Weak and b is remembered.
            reaction.FriendshipChange.Add(a, 1);
            reaction.PerPowerChange.Add(b, -2);
            Assert.Equal(Perception.Weak, reaction.PrinciplePerceptionChanged);
            Assert.Same(b, reaction.PrincipleCharacterRemembered);
            // Virtue wins a tie.
            reaction.PerVirtueChange.Add(a, -2);
            Assert.Equal(Perception.Evil, reaction.PrinciplePerceptionChanged);
            Assert.Same(a, reaction.PrincipleCharacterRemembered);

            // Significance adds the sizes of the emotions and perceptions, not health, and fades
            // as the reaction relaxes.
            Assert.Equal(3 + 3 + 1 + 2 + 2, reaction.Significance);
            // Relaxing by 0.5 takes the significance from 11 to 5.5.
            reaction.Relax(0.5);
            Assert.Equal(5.5, reaction.Significance);

            // A later change adds its scaled amount to the total, which is not scaled again.
            EventReaction weighted = new EventReaction(a, new StoryEvent(a, Verb.Wait, 0), 2);
            weighted.ChangeAngerFearReaction(1);
            weighted.ChangeAngerFearReaction(1);
            weighted.ChangeJoySadnessReaction(-1);
            weighted.ChangeJoySadnessReaction(-1);
            Assert.Equal(4, weighted.AngerFearChange);
            Assert.Equal(-4, weighted.JoySadnessChange);
        }

        [Fact]
        public void PersonalityAppliesReactionsWithinItsBounds()
        {
            Character other = new Character("Other", false);
            Personality personality = new Personality(0, 0, 0.5, -0.5, 0, false, 0, 0);
            personality.Friendship.Add(other, 0);
            personality.PerPower.Add(other, 0);
            personality.PerVirtue.Add(other, 0.2);

            EventReaction reaction = new EventReaction(other, new StoryEvent(other, Verb.Wait, 0), 1);
            reaction.AngerFearChange = 0.2;
            reaction.JoySadnessChange = 0.3;
            reaction.FriendshipChange.Add(other, 5);
            reaction.PerPowerChange.Add(other, -5);
            // ApplyReaction changes this personality in place, so the second call below starts
            // from the state that the first call left.
            personality.ApplyReaction(reaction);

            // Temperament adds to a change, which is then held to its range.
            Assert.Equal(0.7, personality.AngerFear, 10);
            Assert.Equal(0.1, personality.JoySadness, 10);
            Assert.Equal(1, personality.Friendship[other]);
            Assert.Equal(-1, personality.PerPower[other]);
            // A temperament cancels a change against it but never reverses it.
            reaction.AngerFearChange = -0.2;
            // With the relation changes cleared, the second ApplyReaction applies only emotion
            // changes, so Friendship and PerPower keep their values of 1 and -1 for the Regard
            // check.
            reaction.FriendshipChange.Clear();
            reaction.PerPowerChange.Clear();
            personality.ApplyReaction(reaction);
            Assert.Equal(0.7, personality.AngerFear, 10);

            // Regard and GeneralEmotion are checked against sums drawn from the state reached
            // above, so they move with any change in how ApplyReaction treats the earlier values.
            Assert.Equal(0.2 - 1 + 2, personality.Regard(other), 10);
            Assert.Equal(0.2 - 0.7, personality.GeneralEmotion, 10);
            // Relax(0.9) takes AngerFear from 0.7 to 0.63, nine tenths of its value.
            personality.Relax(0.9);
            Assert.Equal(0.63, personality.AngerFear, 10);
            Assert.Equal(1.1, personality.HealthyDead, 10);
            personality.StartEmotional(-0.3, 0.5);
            Assert.Equal(0.2, personality.GeneralEmotion, 10);
            // An injury of 3 is enough to leave this personality Dead.
            personality.Injure(3);
            Assert.True(personality.Dead);
            // Personality has its own Clamp, which also throws when given a lower bound of 1 above
            // an upper bound of -1.
            Assert.Throws<Exception>(() => personality.Clamp(0, 1, -1));
        }

        [Fact]
        public void PersonalityTraitsAndGenerators()
        {
            // These cases show the trait following whichever of the first two values has the
            // larger size, read by its sign. In the Selfishness case -1 outweighs 0.5, in the
            // Powerful case 0.5 outweighs -0.2, a tie at 0.5 goes to Virtue, and all zeros give
            // None.
            Assert.Equal(Trait.Virtue, new Personality(0.5, -0.5, 0, 0, 0, true, 0, 0).DominantTrait());
            Assert.Equal(Trait.Selfishness, new Personality(-1, 0.5, 0, 0, 0, true, 0, 0).DominantTrait());
            Assert.Equal(Trait.Powerful, new Personality(-0.2, 0.5, 0, 0, 0, true, 0, 0).DominantTrait());
            Assert.Equal(Trait.Weak, new Personality(0, -0.3, 0, 0, 0, true, 0, 0).DominantTrait());
            Assert.Equal(Trait.None, new Personality(0, 0, 0, 0, 0, true, 0, 0).DominantTrait());

            // A fixed seed makes the fifty generated personalities repeat on every run. The Jaffar
            // and Servent draws after the loop depend on how many numbers the loop has already
            // taken from this same generator.
            Random random = new Random(7);
            for (int i = 0; i < 50; i++)
            {
                Personality generated = Personality.GenerateRandom(random);
                // Assert.InRange is inclusive, so a value of exactly -0.999 or 0.999 still passes.
                Assert.InRange(generated.VirtueSelfishness, -0.999, 0.999);
                Assert.InRange(generated.AccordPower, -0.999, 0.999);
                Assert.True(generated.FitFeeble > 0);
            }
            Assert.Equal(Trait.Selfishness, Personality.Jaffar(random).DominantTrait());
            Assert.Equal(Trait.Weak, Personality.Servent(random).DominantTrait());
        }
    }
}
