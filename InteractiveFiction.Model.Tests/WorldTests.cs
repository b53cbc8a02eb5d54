/*
 * Drives a world built by GenerateWorld.DefaultWorld for the player "Gerald" by acting
 * StoryEvents, then checks the returned events, the offered verbs and objects, and the characters'
 * state. StartGame puts the staff on stage, and PlayScene enters, waits and exits, so tests chain
 * PlayScene calls to reach later scenes. Two played scenes lead to the Study, and entering it
 * brings on the death that makes AccuseOfMurder available. Every test builds its own world, so no
 * state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace InteractiveFiction.Model.Tests
{
    public class WorldTests
    {
        /// <summary>
        /// The ten characters, the player among them, and the opinions that DefaultWorld sets.
        /// </summary>
        [Fact]
        public void WorldIsCreatedCorrectly()
        {
            World world = GenerateWorld.DefaultWorld("Gerald");

            Assert.Equal(10, world.Characters.Count);
            Assert.Equal("Gerald", world.Player.Name);
            // Exactly one character may have Player set.
            Assert.Single(world.Characters.Values, c => c.Player);
            // The names are compared as a sequence, so the order in which Characters.Values yields
            // the guests matters, not just which ones they are. The staff are not guests.
            Assert.Equal(new[] { "Lady Bradbury", "Doctor Bloom", "Professor Squid", "Colonol Katsup", "Maria Von Reinburg", "Gerald" },
                world.Characters.Values.Where(c => c.Guest).Select(c => c.Name));
            Assert.Equal("The Foyer", world.CurrentScene.Name);
            Assert.Empty(world.OnStageCharacters);

            Character barclay = world.Characters["Mr. Barclay"], maria = world.Characters["Maria Von Reinburg"];
            Assert.Equal(1, barclay.Personality.Friendship[world.Characters["Mrs. Barclay"]]);
            Assert.Equal(0.7, world.Characters["Maid"].Personality.Friendship[world.Characters["Servant"]]);
            Assert.Equal(-0.5, world.Characters["Colonol Katsup"].Personality.Friendship[world.Characters["Professor Squid"]]);
            Assert.Equal(-2, barclay.Personality.Friendship[maria]);
            Assert.Equal(-2, maria.Personality.Friendship[barclay]);
            // Everyone else starts at 0, oneself at 1, and the perceived traits mix the other's
            // own with the onlooker's accord.
            Assert.Equal(0, maria.Personality.Friendship[world.Player]);
            Assert.Equal(1, maria.Personality.Friendship[maria]);
            // The doubles are compared exactly, so DefaultWorld must compute the same sum and
            // halving; for example, a virtue of 0.4 and an accord of 0.2 give 0.3.
            Assert.Equal((barclay.Personality.VirtueSelfishness + maria.Personality.AccordVirtue) * 0.5, maria.Personality.PerVirtue[barclay]);
            Assert.Equal(maria.Personality.PowerWeakness, maria.Personality.PerPower[maria]);
            // Naming the player after a character who already exists is rejected, which keeps the
            // names in Characters unique.
            Assert.Throws<ArgumentException>(() => GenerateWorld.DefaultWorld("Maid"));
        }

        /// <summary>
        /// Starts the game as the game's screen does: the staff are on stage in the Foyer.
        /// </summary>
        private static World StartGame()
        {
            World world = GenerateWorld.DefaultWorld("Gerald");
            // The world starts with no one on stage, so these four Enter calls set the Foyer's
            // opening cast; they call Character.Enter directly rather than going through
            // world.Act.
            foreach (string name in new[] { "Mr. Barclay", "Mrs. Barclay", "Maid", "Servant" })
                world.Characters[name].Enter();
            return world;
        }

        /// <summary>
        /// The player enters the current scene, waits until leaving is the only choice, and leaves.
        /// </summary>
        private static void PlayScene(World world)
        {
            world.Act(new StoryEvent(world.Player, Verb.Enter, 5));
            // The cap of 40 turns ends the loop even if Exit never becomes the only verb; Exit is
            // still acted, and the callers' scene assertions then catch a scene that did not move
            // on.
            for (int turn = 0; turn < 40 && !world.ValidVerbs().SequenceEqual(new[] { Verb.Exit }); turn++)
                world.Act(new StoryEvent(world.Player, Verb.Wait, 5));
            world.Act(new StoryEvent(world.Player, Verb.Exit, 5));
        }

        [Fact]
        public void EnteringTheFoyerIsAnsweredByTheWelcome()
        {
            World world = StartGame();
            // Until the player enters, Enter is the only verb offered.
            Assert.Equal(new[] { Verb.Enter }, world.ValidVerbs());

            List<StoryEvent> events = world.Act(new StoryEvent(world.Player, Verb.Enter, 5));

            // The returned list starts with the player's own event, followed by the answers in a
            // fixed order: the welcome, then the bow, then the curtsy.
            Assert.Equal(new[] { "Gerald Enter", "Mr. Barclay Welcome", "Servant Bow", "Maid Curtsy" }, events.Select(e => e._subject.Name + " " + e._verb));
            // Skip(1) leaves out the player's own Enter; each answer must be aimed at the player.
            Assert.All(events.Skip(1), e => Assert.Same(world.Player, e._directObject));
            Assert.True(world.Player.OnStage);
            Assert.Equal(new[] { Verb.Wait, Verb.AskAboutPerson, Verb.AskAboutRecentEvents, Verb.Compliment, Verb.Bow }, world.ValidVerbs());
            // Only the others on stage can be complimented; asking about a person offers the rest.
            Assert.DoesNotContain(world.Player, world.ValidDirectObjects(Verb.Compliment));
            Assert.Empty(world.ValidDirectObjects(Verb.Wait));
            Character maid = world.Characters["Maid"];
            // The maid is not offered as a person to ask the maid about.
            Assert.DoesNotContain(maid, world.ValidIndirectObjects(Verb.AskAboutPerson, maid));
        }

        [Fact]
        public void ACommandThatLacksItsPersonIsDropped()
        {
            World world = StartGame();
            world.Act(new StoryEvent(world.Player, Verb.Enter, 5));
            // The log is counted after entering, so the comparison below measures only the two
            // incomplete commands.
            int logged = world.CurrentScene.Events.Count;

            // A Compliment with no direct object, and an AskAboutPerson with no person to ask
            // about, each return no events and add nothing to the scene's log.
            Assert.Empty(world.Act(new StoryEvent(world.Player, Verb.Compliment, 5)));
            Assert.Empty(world.Act(new StoryEvent(world.Player, Verb.AskAboutPerson, world.Characters["Maid"], 5)));
            Assert.Equal(logged, world.CurrentScene.Events.Count);
        }

        [Fact]
        public void LeavingMovesOnThroughTheScenes()
        {
            World world = StartGame();
            List<SceneType> scenes = new List<SceneType>();
            // The handler is attached before the first PlayScene, so both scene changes are
            // recorded.
            world.CurrentSceneChanged += (s, e) => scenes.Add(world.CurrentScene.Type);

            // Mr. Barclay welcomes each guest in turn, then moves everyone along.
            PlayScene(world);
            Assert.Equal(SceneType.DrawingRoom, world.CurrentScene.Type);
            Assert.All(world.Characters.Values.Where(c => c.Guest), c => Assert.True(c.Welcomed));
            // The finished Foyer sits at index 0 of SceneHistory, so a scene is added to the
            // history when it is left.
            Assert.Contains(world.SceneHistory[0].Events, e => e._verb == Verb.MoveAlong && e._subject.Name == "Mr. Barclay");

            // Mrs. Barclay serves, and Professor Squid moves everyone along.
            PlayScene(world);
            Assert.Equal(SceneType.Study, world.CurrentScene.Type);
            Assert.Contains(world.SceneHistory[1].Events, e => e._verb == Verb.Serve && e._subject.Name == "Mrs. Barclay");
            Assert.Contains(world.SceneHistory[1].Events, e => e._verb == Verb.MoveAlong && e._subject.Name == "Professor Squid");

            // The quarrel happens off stage, and Mr. Barclay falls dead when the player comes in.
            Assert.False(world.Player.OnStage);
            List<StoryEvent> events = world.Act(new StoryEvent(world.Player, Verb.Enter, 5));
            Assert.Contains(events, e => e._verb == Verb.Die && e._subject.Name == "Mr. Barclay");
            Assert.True(world.Characters["Mr. Barclay"].Dead);
            Assert.True(world.Characters["Maria Von Reinburg"].Killer);
            // AccuseOfMurder must come first among the offered verbs.
            Assert.Equal(Verb.AccuseOfMurder, world.ValidVerbs().First());
            // The dead Mr. Barclay is the only victim offered for an accusation.
            Assert.Equal(new[] { world.Characters["Mr. Barclay"] }, world.ValidIndirectObjects(Verb.AccuseOfMurder, world.Characters["Maid"]));
            // The subscriber reads the scene being entered.
            Assert.Equal(new[] { SceneType.DrawingRoom, SceneType.Study }, scenes);
        }

        [Theory]
        [InlineData("Maria Von Reinburg", true, SceneType.Congratulations)]
        [InlineData("Doctor Bloom", false, SceneType.GameOver)]
        public void AccusingTheKillerWinsAndAnyoneElseLoses(string accused, bool won, SceneType ending)
        {
            World world = StartGame();
            // Two played scenes and an entry into the Study set up the accusation.
            PlayScene(world);
            PlayScene(world);
            world.Act(new StoryEvent(world.Player, Verb.Enter, 5));

            // The accused is the direct object and the victim the indirect object.
            List<StoryEvent> events = world.Act(new StoryEvent(world.Player, Verb.AccuseOfMurder, world.Characters[accused], world.Characters["Mr. Barclay"], 5));

            // The cast agrees or argues, and the accused is convicted.
            Assert.Contains(events, e => e._verb == Verb.AgreeWith || e._verb == Verb.ArgueAgainst);
            Assert.Contains(events, e => e._verb == Verb.Convict && e._directObject.Name == accused);
            Assert.True(world.GameFinished);
            Assert.Equal(won, world.GameWon);
            // Once the game is finished, only Exit is offered, and the ending scene is reached on
            // leaving.
            Assert.Equal(new[] { Verb.Exit }, world.ValidVerbs());
            world.Act(new StoryEvent(world.Player, Verb.Exit, 5));
            Assert.Equal(ending, world.CurrentScene.Type);
        }

        [Fact]
        public void AnAcquittalEndsTheArgument()
        {
            World world = StartGame();
            PlayScene(world);
            PlayScene(world);
            world.Act(new StoryEvent(world.Player, Verb.Enter, 5));
            Character bloom = world.Characters["Doctor Bloom"];
            // Doctor Bloom's grief at the death, told aloud, wins most of the cast to his side.
            world.Act(new StoryEvent(world.Player, Verb.AskAboutRecentEvents, bloom, 5));

            List<StoryEvent> events = world.Act(new StoryEvent(world.Player, Verb.AccuseOfMurder, bloom, world.Characters["Mr. Barclay"], 5));

            // An acquittal leaves the game running.
            Assert.False(world.GameFinished);
            // Doctor Bloom answers in this exact order: he argues, then thanks, then insults.
            Assert.Equal(new[] { Verb.ArgueAgainst, Verb.Thanks, Verb.Insult }, events.Where(e => e._subject == bloom).Select(e => e._verb));
            // He triumphs once; the next turn goes on as usual.
            Assert.DoesNotContain(world.Act(new StoryEvent(world.Player, Verb.Wait, 5)), e => e._subject == bloom);
        }

        [Fact]
        public void AskingAboutAnEventTheAskedDidNotSeeIsAnswered()
        {
            World world = StartGame();
            PlayScene(world);
            world.Act(new StoryEvent(world.Player, Verb.Enter, 5));
            Character katsup = world.Characters["Colonol Katsup"];
            // The player came into the Foyer before the Colonel did.
            StoryEvent entrance = world.SceneHistory[0].Events.First(e => e._subject == world.Player && e._verb == Verb.Enter);
            // The Colonel had not seen the player's entrance, yet it is still offered as an event
            // to ask him about.
            Assert.Contains(entrance, world.ValidIndirectObjects(Verb.AskAboutEvent, katsup));
            Assert.False(katsup.EventHistory.ContainsKey(entrance));

            List<StoryEvent> events = world.Act(new StoryEvent(world.Player, Verb.AskAboutEvent, katsup, entrance, 5));

            Assert.Contains(events, e => e._subject == katsup && e._directObject == world.Player);
            // Asking about the event adds it to the Colonel's EventHistory, matching the narration
            // rule checked in ReactionToEventFollowsItsRules.
            Assert.True(katsup.EventHistory.ContainsKey(entrance));
        }
    }
}
