/*
 * Turns a StoryEvent into one line of English text. EventToString asks GetLineTemplate for a
 * template chosen by the event's verb; in most cases SelectTemplate picks one entry of a Sentences
 * array by the event's intensity. It then splits that template on spaces and passes each token
 * through ReplaceWords, which swaps placeholder words for names, pronouns and narrated events told
 * from the subject's point of view. Finally it appends the describer text for the subject.
 */
using System;
using System.Linq;
using InteractiveFiction.Model;

namespace Interpreter
{
    public class Manuscript
    {
        private World _world;
        private Sentences _sentances;
        private Random rand = new Random();

        public Manuscript(World world)
        {
            rand = new Random();
            _world = world;
        }

        /// <summary>
        /// Each token is followed by one space, so a trailing space always comes before the
        /// describer text. For example, with a direct object named Ann who is not the subject, the
        /// template "Hello object." yields "Hello Ann. " and then the describer. Two adjacent
        /// spaces in a template produce an empty token, which ReplaceWords cannot take.
        /// </summary>
        public string EventToString(StoryEvent storyEvent)
        {
            string template = GetLineTemplate(storyEvent);
            string[] words = template.Split(' ');
            template = "";

            for (int i = 0; i < words.Length; i++)
            {
                words[i] = ReplaceWords(words[i], storyEvent);

                template += words[i] + " ";
            }

            return template + Sentences.GetDescriber(storyEvent._subject);

        }

        /// <summary>
        /// Speaks from the subject's side: the subject becomes I, me or my, and for the character
        /// placeholders the direct object becomes you or your. Matching is case-insensitive on the
        /// whole token once punctuation is peeled off, so "Object" matches but "objects" does not.
        /// A token that matches nothing comes back unchanged apart from the outer Trim.
        /// </summary>
        private string ReplaceWords(string oldWord, StoryEvent storyEvent)
        {
            //Handle a leading ( and a trailing ), full stop, comma, ! or ?. Remove them from the word and add them back on later
            oldWord = oldWord.Trim();
            string start = "";
            string end = "";

            // Only one leading '(' and one trailing mark are peeled off. In "(object)." only the
            // '.' is removed and the inner ')' stays, so the token no longer matches and comes
            // back as "(object).". The token must have at least one character, because letters[0]
            // is read without a check.
            char[] letters = oldWord.ToCharArray();

            if (letters[0] == '(')
            {
                start = letters[0].ToString();
                // The marks are overwritten with spaces instead of being cut out, so the array
                // keeps its length; the Trim after the string is built drops those spaces. A
                // one-character token such as "(" ends up as an empty word and comes back as just
                // "(".
                letters[0] = ' ';
            }
            if (letters[letters.Length - 1] == ')' || letters[letters.Length - 1] == '.' || letters[letters.Length - 1] == ',' || letters[letters.Length - 1] == '!' || letters[letters.Length - 1] == '?')
            {
               end = letters[letters.Length - 1].ToString();
               letters[letters.Length - 1] = ' ';
            }

            string word = new string(letters);
            word = word.Trim();

            if (word.ToLower() == "object")
            {
                if (storyEvent._directObject == storyEvent._subject)
                    word = "me";
                else
                    word = storyEvent._directObject.Name;
            }
            else if (word.ToLower() == "object's")
            {
                // For the token "object's," the comma is held in end. With a direct object named
                // Ann this gives "Ann's,", or "my," when the direct object is the subject.
                if (storyEvent._directObject == storyEvent._subject)
                    word = "my";
                else
                    word = storyEvent._directObject.Name + "'s";
            }
            else if (word.ToLower() == "character")
            {
                // The checks run in order, so when one character is both subject and direct object
                // the text says "me" rather than "you". The same order holds in the other
                // character placeholders.
                if (storyEvent._indirectObjectCharacter == storyEvent._subject)
                    word = "me";
                else if (storyEvent._indirectObjectCharacter == storyEvent._directObject)
                    word = "you";
                else
                    word = storyEvent._indirectObjectCharacter.Name;
            }
            else if (word.ToLower() == "characteris")
            {
                if (storyEvent._indirectObjectCharacter == storyEvent._subject)
                    word = "I am";
                else if (storyEvent._indirectObjectCharacter == storyEvent._directObject)
                    word = "you are";
                else
                    word = storyEvent._indirectObjectCharacter.Name + " is";
            }
            else if (word.ToLower() == "character's")
            {
                if (storyEvent._indirectObjectCharacter == storyEvent._subject)
                    word = "my";
                else if (storyEvent._indirectObjectCharacter == storyEvent._directObject)
                    word = "your";
                else
                    word = storyEvent._indirectObjectCharacter.Name + "'s";
            }
            else if (word.ToLower() == "objectgender")
            {
                 // A true Gender gives the male word here and in every other gender or pronoun
                 // placeholder. These branches read Personality from the direct object or
                 // character without a null check.
                 if (storyEvent._directObject.Personality.Gender)
                     word = "man";
                 else
                     word = "woman";
            }
            else if (word.ToLower() == "charactergender")
            {
                if (storyEvent._indirectObjectCharacter.Personality.Gender)
                    word = "man";
                else
                    word = "woman";
            }
            else if (word.ToLower() == "objectpronoun")
            {
                // Unlike the character pronouns, this has no "you" case, since the direct object
                // is only compared with the subject.
                if (storyEvent._directObject == storyEvent._subject)
                    word = "I";
                else if (storyEvent._directObject.Personality.Gender)
                    word = "he";
                else
                    word = "she";
            }
            else if (word.ToLower() == "characterpronoun")
            {
                if (storyEvent._indirectObjectCharacter == storyEvent._subject)
                    word = "I";
                else if (storyEvent._indirectObjectCharacter == storyEvent._directObject)
                    word = "you";
                else if (storyEvent._indirectObjectCharacter.Personality.Gender)
                    word = "he";
                else
                    word = "she";
            }
            else if (word.ToLower() == "objectpronoun2")
            {
                if (storyEvent._directObject == storyEvent._subject)
                    word = "me";
                else if (storyEvent._directObject.Personality.Gender)
                    word = "him";
                else
                    word = "her";
            }
            else if (word.ToLower() == "characterpronoun2")
            {
                if (storyEvent._indirectObjectCharacter == storyEvent._subject)
                    word = "me";
                else if (storyEvent._indirectObjectCharacter == storyEvent._directObject)
                    word = "you";
                else if (storyEvent._indirectObjectCharacter.Personality.Gender)
                    word = "him";
                else
                    word = "her";
            }
            else if (word.ToLower() == "event")
            {
                //This is a bit of a special case. The event type isn't represented by a string,
                //so we pass the entire event off to the narrator function
                word = Sentences.NarrateEvent(storyEvent._indirectObjectEvent, storyEvent._subject, storyEvent._directObject);
            }

            // Puts the peeled marks back around the substituted word. For example, "(" + "he" + ""
            // gives "(he", and "" + "my" + "," gives "my,".
            return start + word + end;
        }

        /// <summary>
        /// Every case except NarrateEvent and the default picks from a Sentences array by
        /// intensity. Compliment chooses the male or female list by the direct object's gender,
        /// Serve uses DrawingRoomService and Convict uses CallPolice.
        /// </summary>
        private string GetLineTemplate(StoryEvent storyEvent)
        {
            switch (storyEvent._verb)
            {
                case Verb.Compliment:
                    if (storyEvent._directObject.Personality.Gender)
                        return SelectTemplate(Sentences.ComplimentsToMale, storyEvent._intensity);
                    return SelectTemplate(Sentences.ComplimentsToFemale, storyEvent._intensity);

                case Verb.AskAboutEvent:
                    return SelectTemplate(Sentences.AskAboutEvent, storyEvent._intensity);

                case Verb.AskAboutPerson:
                    return SelectTemplate(Sentences.AskAboutPerson, storyEvent._intensity);

                case Verb.AskAboutRecentEvents:
                    return SelectTemplate(Sentences.AskAboutRecentEvents, storyEvent._intensity);

                case Verb.Attack:
                    return SelectTemplate(Sentences.Attack, storyEvent._intensity);

                case Verb.Bribe:
                    return SelectTemplate(Sentences.Bribe, storyEvent._intensity);

                case Verb.Die:
                    return SelectTemplate(Sentences.Die, storyEvent._intensity);

                case Verb.Welcome:
                    return SelectTemplate(Sentences.Welcome, storyEvent._intensity);

                case Verb.Bow:
                    return SelectTemplate(Sentences.Bow, storyEvent._intensity);

                case Verb.Curtsy:
                    return SelectTemplate(Sentences.Curtsy, storyEvent._intensity);

                case Verb.Thanks:
                    return SelectTemplate(Sentences.Thanks, storyEvent._intensity);

                case Verb.MoveAlong:
                    return SelectTemplate(Sentences.MoveAlong, storyEvent._intensity);

                case Verb.Serve:
                    return SelectTemplate(Sentences.DrawingRoomService, storyEvent._intensity);

                case Verb.Eat:
                    return SelectTemplate(Sentences.Eat, storyEvent._intensity);

                case Verb.Enter:
                    return SelectTemplate(Sentences.Enter, storyEvent._intensity);

                case Verb.Exit:
                    return SelectTemplate(Sentences.Exit, storyEvent._intensity);

                case Verb.ExpressAngerWithEvent:
                    return SelectTemplate(Sentences.ExpressAngerEvent, storyEvent._intensity);

                case Verb.ExpressEnmityWithPerson:
                    return SelectTemplate(Sentences.ExpressEnmityWithPerson, storyEvent._intensity);

                case Verb.ExpressEvilOfPerson:
                    return SelectTemplate(Sentences.ExpressEvilOfPerson, storyEvent._intensity);

                case Verb.ExpressFearWithEvent:
                    return SelectTemplate(Sentences.ExpressFearEvent, storyEvent._intensity);

                case Verb.ExpressFriendshipWithPerson:
                    return SelectTemplate(Sentences.ExpressFriendshipWithPerson, storyEvent._intensity);

                case Verb.ExpressJoyWithEvent:
                    return SelectTemplate(Sentences.ExpressJoyEvent, storyEvent._intensity);

                case Verb.ExpressNeutralityWithEvent:
                    return SelectTemplate(Sentences.ExpressNeutralityEvent, storyEvent._intensity);

                case Verb.ExpressNeutralityWithPerson:
                    return SelectTemplate(Sentences.ExpressNeutralityWithPerson, storyEvent._intensity);

                case Verb.ExpressPowerOfPerson:
                    return SelectTemplate(Sentences.ExpressPowerOfPerson, storyEvent._intensity);

                case Verb.ExpressSadnessWithEvent:
                    return SelectTemplate(Sentences.ExpressSadnessWithEvent, storyEvent._intensity);

                case Verb.ExpressVirtueOfPerson:
                    return SelectTemplate(Sentences.ExpressVirtueOfPerson, storyEvent._intensity);

                case Verb.ExpressWeaknessOfPerson:
                    return SelectTemplate(Sentences.ExpressWeaknessOfPerson, storyEvent._intensity);

                case Verb.Fume:
                    return SelectTemplate(Sentences.Fume, storyEvent._intensity);

                case Verb.Ignore:
                    return SelectTemplate(Sentences.Ignore, storyEvent._intensity);

                case Verb.Insult:
                    return SelectTemplate(Sentences.Insult, storyEvent._intensity);

                case Verb.Lament:
                    return SelectTemplate(Sentences.Lament, storyEvent._intensity);

                case Verb.LaughAt:
                    return SelectTemplate(Sentences.LaughAt, storyEvent._intensity);

                // This narration is returned directly rather than picked by intensity.
                // EventToString still splits it into tokens, so any placeholder words inside it
                // are substituted as well.
                case Verb.NarrateEvent:
                    return Sentences.NarrateEvent(storyEvent._indirectObjectEvent, storyEvent._subject, storyEvent._directObject);

                case Verb.Quail:
                    return SelectTemplate(Sentences.Quail, storyEvent._intensity);

                case Verb.Rejoice:
                    return SelectTemplate(Sentences.Rejoice, storyEvent._intensity);

                case Verb.Threaten:
                    return SelectTemplate(Sentences.Threaten, storyEvent._intensity);

                case Verb.AccuseOfMurder:
                    return SelectTemplate(Sentences.AccuseOfMurder, storyEvent._intensity);

                case Verb.AgreeWith:
                    return SelectTemplate(Sentences.AgreeWith, storyEvent._intensity);

                case Verb.ArgueAgainst:
                    return SelectTemplate(Sentences.ArgueAgainst, storyEvent._intensity);

                case Verb.Convict:
                    return SelectTemplate(Sentences.CallPolice, storyEvent._intensity);
                // This text also goes through ReplaceWords. "SCRIPT.GETTEMPLATE!" has its '!'
                // peeled off and put back, so the message comes out unchanged before the
                // describer.
                default:
                    return "ERROR IN SCRIPT.GETTEMPLATE!";
            }
        }


        /// <summary>
        /// Maps intensity linearly onto the array's indexes and truncates. With five entries, half
        /// of StoryEvent.MaxIntensity gives 0.5 * 4 = 2, and nine tenths gives 3.6, truncated to 3.
        /// So the last entry is reached only at MaxIntensity or above, while negative intensities
        /// pick entry 0. The array must not be empty, because Length - 1 would then be -1.
        /// </summary>
        private string SelectTemplate(string[] possiblities, double intensity)
        {

            return possiblities[(int)((Clamp(intensity, 0.0, StoryEvent.MaxIntensity) / StoryEvent.MaxIntensity) * (possiblities.Length - 1))];

        }

        /// <summary>
        /// Both bounds are inclusive: a value equal to min or max comes back as it is. Being
        /// private and unreferenced elsewhere in the class, it is called only from SelectTemplate,
        /// with 0 and StoryEvent.MaxIntensity.
        /// </summary>
        private double Clamp(double value, double min, double max)
        {
            if (value > max)
                value = max;
            else if (value < min)
                value = min;
            return value;
        }
    }
}
