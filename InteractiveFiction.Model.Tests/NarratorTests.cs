namespace InteractiveFiction.Model.Tests
{
    using System;
    using Interpreter;
    using Xunit;

    /// <summary>
    /// What the narrator does: Manuscript.EventToString, Sentences and Utils, on the default cast.
    /// </summary>
    public class NarratorTests
    {
        private World world = GenerateWorld.DefaultWorld("Gerald");

        private Character Cast(string name)
        {
            return world.Characters[name];
        }

        [Fact]
        public void EventToStringFillsThePlaceholders()
        {
            Manuscript manuscript = new Manuscript(world);
            Character barclay = Cast("Mr. Barclay"), maria = Cast("Maria Von Reinburg"), katsup = Cast("Colonol Katsup");

            // object is the other person, or "me" for the subject itself; intensity picks the line.
            Assert.Equal("Welcome, Gerald! It's good to see you! ", manuscript.EventToString(new StoryEvent(barclay, Verb.Welcome, world.Player, 5)));
            Assert.Equal("me, my friend! Do come in. ", manuscript.EventToString(new StoryEvent(barclay, Verb.Welcome, barclay, 10)));
            // characteris, charactergender and characterpronoun, for a woman and for the listener.
            Assert.Equal("Ah, Maria Von Reinburg is a good woman. ", manuscript.EventToString(new StoryEvent(barclay, Verb.ExpressVirtueOfPerson, katsup, maria, 0)));
            Assert.Equal("Do not fear Maria Von Reinburg. she is no threat to you. ", manuscript.EventToString(new StoryEvent(barclay, Verb.ExpressWeaknessOfPerson, katsup, maria, 4)));
            Assert.Equal("Colonol Katsup, you are a bad man. ", manuscript.EventToString(new StoryEvent(barclay, Verb.ExpressEvilOfPerson, katsup, katsup, 10)));
            Assert.Equal("Hold him. I'll call the police. ", manuscript.EventToString(new StoryEvent(maria, Verb.Convict, barclay, 10)));
            // "event" retells the asked event from the speaker to the one asked.
            StoryEvent entrance = new StoryEvent(world.Player, Verb.Enter, 0);
            Assert.Equal("Colonol Katsup, what did you think of when I came in? ", manuscript.EventToString(new StoryEvent(world.Player, Verb.AskAboutEvent, katsup, entrance, 5)));
            // A verb with no lines is narrated as an error line rather than thrown.
            Assert.Equal("ERROR IN SCRIPT.GETTEMPLATE! ", manuscript.EventToString(new StoryEvent(world.Player, Verb.Wait, 0)));
        }

        [Fact]
        public void EventToStringNarratesTheLastEnmityLine()
        {
            // The last line once ended in a space, which gave an empty word that could not be read.
            Manuscript manuscript = new Manuscript(world);
            StoryEvent enmity = new StoryEvent(Cast("Mr. Barclay"), Verb.ExpressEnmityWithPerson, Cast("Doctor Bloom"), Cast("Maria Von Reinburg"), 10);
            Assert.Equal("she is a bad woman. ", manuscript.EventToString(enmity));
        }

        [Fact]
        public void NarrateEventRetellsFromTalkerToListener()
        {
            Character barclay = Cast("Mr. Barclay"), maria = Cast("Maria Von Reinburg"), bloom = Cast("Doctor Bloom");
            StoryEvent attack = new StoryEvent(maria, Verb.Attack, barclay, 10);

            Assert.Equal("Maria Von Reinburg attacked Mr. Barclay", Sentences.NarrateEvent(attack, bloom, world.Player));
            Assert.Equal("I attacked you", Sentences.NarrateEvent(attack, maria, barclay));
            Assert.Equal("you attacked me", Sentences.NarrateEvent(attack, barclay, maria));
            // The talker's friendship takes "am"; a listener talked about takes "were".
            Assert.Equal("I told Doctor Bloom that I am friends with you", Sentences.NarrateEvent(new StoryEvent(barclay, Verb.ExpressFriendshipWithPerson, bloom, maria, 1), barclay, maria));
            Assert.Equal("Mr. Barclay told Doctor Bloom that you were evil", Sentences.NarrateEvent(new StoryEvent(barclay, Verb.ExpressEvilOfPerson, bloom, maria, 1), world.Player, maria));
            // A nested event is retold to the same pair.
            StoryEvent narration = new StoryEvent(bloom, Verb.NarrateEvent, world.Player, attack, 0);
            Assert.Equal("Doctor Bloom talked about when Maria Von Reinburg attacked you", Sentences.NarrateEvent(narration, world.Player, barclay));
            // A role that the event leaves empty reads NULL.
            Assert.Equal("Mr. Barclay thanked NULL", Sentences.NarrateEvent(new StoryEvent(barclay, Verb.Thanks, 1), maria, bloom));
            Assert.Throws<Exception>(() => Sentences.NarrateEvent(new StoryEvent(barclay, Verb.Wait, 0), maria, bloom));
        }

        [Fact]
        public void StringTemplatePicksTheActorsLine()
        {
            Character barclay = Cast("Mr. Barclay"), maria = Cast("Maria Von Reinburg");
            StoryEvent insult = new StoryEvent(maria, Verb.Insult, barclay, 2);

            // With a narrator, the event is retold.
            Assert.Equal("I insulted Mr. Barclay", Sentences.StringTemplate(insult, maria, world.Player));
            // Without one, intensity picks the line, and the top of the range picks the last.
            Assert.Equal("object, you're such a prick.", Sentences.StringTemplate(insult, null, null));
            Assert.Equal("(slaps object)", Sentences.StringTemplate(new StoryEvent(maria, Verb.Insult, barclay, StoryEvent.MaxIntensity), null, null));
            Assert.Equal("Thank you.", Sentences.StringTemplate(new StoryEvent(barclay, Verb.Thanks, maria, 3), null, null));
            // Arguments and accusations take their own lines.
            StoryEvent accusation = new StoryEvent(world.Player, Verb.AccuseOfMurder, maria, barclay, 5);
            Assert.Equal("I know who killed character! It was object!", Sentences.StringTemplate(accusation, null, null));
            Assert.Equal("object is right!", Sentences.StringTemplate(new StoryEvent(barclay, Verb.AgreeWith, world.Player, accusation, 3), null, null));
            Assert.Equal("Object, you lie!", Sentences.StringTemplate(new StoryEvent(maria, Verb.ArgueAgainst, world.Player, accusation, 5), null, null));
            // Compliments follow the gender of the person complimented.
            Assert.Equal("object, you're a good man.", Sentences.StringTemplate(new StoryEvent(maria, Verb.Compliment, barclay, 5), null, null));
            Assert.Equal("My, what a lovely neckelace, object. It looks good on you.", Sentences.StringTemplate(new StoryEvent(barclay, Verb.Compliment, maria, 5), null, null));
            Assert.Throws<Exception>(() => Sentences.StringTemplate(new StoryEvent(barclay, Verb.Wait, 0), null, null));
        }

        [Fact]
        public void VerbToStringGivesTheTense()
        {
            Sentences sentences = new Sentences();
            Assert.Equal("eats", sentences.VerbToString(Verb.Eat, true));
            Assert.Equal("ate", sentences.VerbToString(Verb.Eat, false));
            Assert.Equal("talked so ill of", sentences.VerbToString(Verb.ExpressEvilOfPerson, false));
            Assert.Throws<Exception>(() => sentences.VerbToString(Verb.Wait, true));
        }

        [Fact]
        public void UtilsPicksArticlesAndHave()
        {
            Assert.Equal("The study", Utils.Article("study", true, true));
            Assert.Equal(" the study", Utils.Article("study", true, false));
            Assert.Equal("An apple", Utils.Article("apple", false, true));
            Assert.Equal(" a poker", Utils.Article("poker", false, false));
            Assert.Equal("You have ", Utils.ConjugateHave(world.Player, true));
            Assert.Equal("Mr. Barclay has ", Utils.ConjugateHave(Cast("Mr. Barclay"), false));
        }
    }
}
