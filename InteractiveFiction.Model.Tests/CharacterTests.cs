/*
 * Checks how a Character remembers events, answers its stimuli, sums up a scene and answers its
 * accuser, each on a world built by GenerateWorld.DefaultWorld. Characters are fetched by name
 * through Cast and then driven directly. Events are either thought about at once with
 * ThinkAboutEvent, or queued in Stimuli and answered by Update. xUnit makes a new instance for
 * each test, so each test gets its own world, and changes to a character's personality or history
 * in one test don't reach another.
 */
namespace InteractiveFiction.Model.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// A character's memory and replies, on the default cast.
    /// </summary>
    public class CharacterTests
    {
        private World world = GenerateWorld.DefaultWorld("Gerald");

        private Character Cast(string name)
        {
            return world.Characters[name];
        }

        [Fact]
        public void ThinkAboutEventRemembersAndFeels()
        {
            Character wife = Cast("Mrs. Barclay"), barclay = Cast("Mr. Barclay");

            // One's own act is remembered with a little joy and judged no further.
            StoryEvent serve = new StoryEvent(wife, Verb.Serve, barclay, 5);
            wife.ThinkAboutEvent(serve);
            // The reaction is stored in EventHistory under the event itself, so the same
            // StoryEvent instance is the key for reading it back.
            Assert.Equal(0.1, wife.EventHistory[serve].JoySadnessChange);

            // Another's act is judged, and the judgement changes the character.
            StoryEvent death = new StoryEvent(barclay, Verb.Die, 10);
            wife.ThinkAboutEvent(death);
            Assert.Equal(Emotion.Sadness, wife.EventHistory[death].PrincipleEmotionFelt);
            Assert.True(wife.Personality.JoySadness < 0);
            // Her friendship toward herself is expected to stay at 1 after the sadness.
            Assert.Equal(1, wife.Personality.Friendship[wife]);
            // A second thought about the same event is expected to throw ArgumentException, so an
            // event enters EventHistory at most once.
            Assert.Throws<ArgumentException>(() => wife.ThinkAboutEvent(death));
        }

        [Fact]
        public void UpdateRepliesToEachStimulus()
        {
            Character maid = Cast("Maid"), barclay = Cast("Mr. Barclay");
            // Both enter first, so each is on stage when the stimuli are answered.
            maid.Enter();
            barclay.Enter();

            maid.Stimuli.Add(new StoryEvent(barclay, Verb.Welcome, maid, 5));
            maid.Stimuli.Add(new StoryEvent(barclay, Verb.MoveAlong, 0));
            // Starting from these values, the test expects AngerFear to read 0.9 after the update,
            // compared to ten decimal places.
            maid.Personality.StartEmotional(1, 0);
            List<StoryEvent> replies = maid.Update(world.CurrentScene, true);

            // Replies come back in the order the stimuli were added: the welcome is answered with
            // a curtsy aimed at its speaker, and the request to move along with an exit.
            Assert.Equal(new[] { Verb.Curtsy, Verb.Exit }, replies.Select(r => r._verb));
            Assert.Same(barclay, replies[0]._directObject);
            // Update is expected to consume the stimuli it answers.
            Assert.Empty(maid.Stimuli);
            Assert.Equal(0.9, maid.Personality.AngerFear, 10);

            // No reply to one who has left; a stimulus of one's own act, or a remark meant for
            // someone else, is a routing error.
            maid.Stimuli.Add(new StoryEvent(Cast("Servant"), Verb.Insult, maid, 5));
            Assert.Empty(maid.Update(world.CurrentScene, true));
            maid.Stimuli.Add(new StoryEvent(maid, Verb.Insult, barclay, 5));
            // Assert.Throws checks the exact type, so this expects Exception itself and not a
            // subclass.
            Assert.Throws<Exception>(() => maid.Update(world.CurrentScene, true));
            // Clears what the throwing update left behind, so the next case is tested on its own.
            maid.Stimuli.Clear();
            maid.Stimuli.Add(new StoryEvent(barclay, Verb.ExpressWeaknessOfPerson, maid, Cast("Servant"), 5));
            Assert.Throws<Exception>(() => maid.Update(world.CurrentScene, true));

            // One at the end of its health only dies, and its stimuli wait.
            maid.Personality.Injure(5);
            // After Injure(5) the only reply is Die.
            Assert.Equal(new[] { Verb.Die }, maid.Update(world.CurrentScene, true).Select(r => r._verb));
            // The one stimulus still queued, the remark the update before threw on, is left in
            // place rather than answered.
            Assert.Single(maid.Stimuli);
        }

        [Fact]
        public void AnAccusationIsArguedOrAgreedWith()
        {
            Character maria = Cast("Maria Von Reinburg"), barclay = Cast("Mr. Barclay"), maid = Cast("Maid");
            // The player enters, so the accuser is on stage when the accused and the witness
            // answer.
            world.Player.Enter();
            StoryEvent accusation = new StoryEvent(world.Player, Verb.AccuseOfMurder, maria, barclay, 5);

            // The accused, a friend of herself, argues against it; a witness of the attack agrees.
            maria.Stimuli.Add(accusation);
            // Single also asserts that there is exactly one reply.
            StoryEvent argued = maria.Update(world.CurrentScene, true).Single();
            // The maid is given a memory of the attack directly, before she hears the accusation.
            maid.ThinkAboutEvent(new StoryEvent(maria, Verb.Attack, barclay, 10));
            maid.Stimuli.Add(accusation);
            StoryEvent agreed = maid.Update(world.CurrentScene, true).Single();

            Assert.Equal(Verb.ArgueAgainst, argued._verb);
            Assert.Equal(Verb.AgreeWith, agreed._verb);
            Assert.All(new[] { argued, agreed }, reply =>
            {
                Assert.Same(accusation, reply._indirectObjectEvent);
                Assert.Same(world.Player, reply._directObject);
                // Both replies carry intensity 10, although the accusation carried 5.
                Assert.Equal(10, reply._intensity);
            });
        }

        [Fact]
        public void CompileOverallImpressionSumsTheScene()
        {
            Character wife = Cast("Mrs. Barclay"), barclay = Cast("Mr. Barclay"), maria = Cast("Maria Von Reinburg");
            Scene scene = world.CurrentScene;
            foreach (Character character in new[] { wife, barclay, maria })
                scene.CompleteAction(new StoryEvent(character, Verb.Enter, 0));
            scene.CompleteAction(new StoryEvent(maria, Verb.Insult, barclay, 2));
            scene.CompleteAction(new StoryEvent(maria, Verb.Threaten, barclay, 3));

            wife.CompileOverallImpression(scene);

            SceneReaction impression = wife.SceneHistory[scene];
            // The sums read wife.EventHistory for every scene event, so the test also expects her
            // to hold a memory of each completed action, entrances included.
            Assert.Equal(scene.Events.Sum(e => wife.EventHistory[e].AngerFearChange), impression.AngerFearChange, 10);
            // GetValueOrDefault counts an event with no entry for the character as 0.
            Assert.Equal(scene.Events.Sum(e => wife.EventHistory[e].PerPowerChange.GetValueOrDefault(maria)), impression.PerPowerChange[maria], 10);
            Assert.Same(maria, impression.PrincipleCharacterRemembered);
        }

        [Fact]
        public void TriumphOverAccuserThanksTheDefenderAndInsultsTheAccuser()
        {
            Character bloom = Cast("Doctor Bloom"), wife = Cast("Mrs. Barclay");
            StoryEvent accusation = new StoryEvent(world.Player, Verb.AccuseOfMurder, bloom, Cast("Mr. Barclay"), 5);
            // Bloom remembers the wife arguing against the player's accusation of him, which gives
            // him both a defender and an accuser.
            bloom.ThinkAboutEvent(new StoryEvent(wife, Verb.ArgueAgainst, world.Player, accusation, 5));

            bloom.ConvictedIndex = 1;
            // With ConvictedIndex at 1, the call is expected to throw.
            Assert.Throws<Exception>(() => bloom.TriumphOverAccuser());
            bloom.ConvictedIndex = -1;
            List<StoryEvent> triumph = bloom.TriumphOverAccuser();

            Assert.Equal(new[] { "Thanks Mrs. Barclay", "Insult Gerald" }, triumph.Select(e => e._verb + " " + e._directObject.Name));
            // After the triumph, ConvictedIndex is expected to read 0.
            Assert.Equal(0, bloom.ConvictedIndex);
        }
    }
}
