/*
 * Holds the game's canned dialogue lines and turns StoryEvent objects into text. StringTemplate is
 * the entry point: with no narrator it picks an in-character line for the event's verb from one of
 * the string arrays through SelectLine, scaled by the event's intensity. With a narrator, or for a
 * NarrateEvent verb, it hands off to NarrateEvent, which builds a past-tense summary sentence.
 * That summary calls back into StringTemplate for nested events, so the two methods recurse down a
 * chain of events. Placeholder words such as object and character are left in the returned text
 * for the caller to fill in.
 */
namespace Interpreter {
    using System;
    using InteractiveFiction.Model;

    /// <summary>
    /// Every member except VerbToString is static and is used without an instance. VerbToString is
    /// an instance method, so calling it needs a Sentences object.
    /// </summary>
    public class Sentences {
        #region Strings
        /// <summary>
        /// A single fixed block of opening text, separate from the arrays, so SelectLine never
        /// reads it. It uses \r\n line breaks, and a blank line between paragraphs.
        /// </summary>
        public static string PartyInro = "Morning. All stand outside in the cold and dark. The body of the king lies in his coffin. \r\n" +
"The eulogy is over and the bards are leaving. Suddenly, the queen stands.\r\n\r\n" +
"Queen Maria: Let this day be one to be remembered! Let it be known that yestereve my dear husband was\r\n" +
"taken from us, not by the hand of time, but by the hand of another! Yes! Murder! My son now takes the throne\r\n" +
"and thus I charge him! Find the one! Find the killer! And if it be one of you here, let him despair!\r\n\r\n" +
"After a minute of silence, the guests walk one by one inside the castle hall, where refreshements are laid\r\n" +
"out for them. Soon, they begin to talk amoungst themselves.\r\n";

        /// <summary>
        /// In the line arrays, the word object stands for whoever the line is aimed at. In the
        /// person arrays, character, characteris, charactergender, characterpronoun and
        /// characterpronoun2 stand for the person being talked about. These words are replaced
        /// by Manuscript; nothing in this class replaces them.
        /// </summary>
        public static string[] Welcome = { "Come in, object! I'm glad you've come.",
                                           "Welcome, object! It's good to see you!",
                                           "object, my friend! Do come in."};
            
        /// <summary>
        /// With two entries, an intensity below half of StoryEvent.MaxIntensity gives (i/Max)*2
        /// &lt; 1 and picks the first line. Half and above picks the second.
        /// </summary>
        public static string[] MoveAlong = { "Now come along, everyone. This way.",
                                               "Hmm. Something doesn't feel right. Let's try to find our hosts."};
            
        /// <summary>
        /// SelectLine spreads intensity across the ten entries in order, so higher intensity
        /// picks lines further down this list.
        /// </summary>
        public static string[] DrawingRoomService = { "Welcome, everyone. Please have a seat and enjoy one another's company.",
                                                        "(Serves object a drink.)",
                                                        "In a few minutes Mr. Barclay has a special announcement for everyone.",
                                                        "(Places some sweets on a table)",
                                                        "Mr. Barclay should be here soon. Please be patient.",
                                                        "(Serves object a drink.)",
                                                        "(Hurries to get more sandwiches)",
                                                        "Mr. Barclay must be delayed. I'm sure he won't be long.",
                                                        "(Nervously arranges some pillows on the sofa.)",
                                                        "I'm going to go check on Mr. Barclay. Please excuse me."};
            
        /// <summary>
        /// Entries in parentheses are stage actions rather than speech, and the same convention
        /// holds in the other arrays. Here a lower intensity gives the plain curtsy and the upper
        /// half gives the reverent one.
        /// </summary>
        public static string[] Curtsy = { "(Curtsies)",
                                            "(Curtsies reverently)"};
            
        /// <summary>
        /// Chosen the same way as Curtsy: the first entry covers the lower half of the intensity
        /// range and the second covers the upper half.
        /// </summary>
        public static string[] Bow = { "(Bows)",
                                         "(Bows reverently)"};
            
        /// <summary>
        /// With a single entry, every intensity maps to index 0.
        /// </summary>
        public static string[] Die = { "(Falls dead)" };
            
        /// <summary>
        /// Five entries, each covering a fifth of the range. An intensity at 45% of MaxIntensity
        /// gives 0.45*5 = 2.25, which truncates to index 2, "Fantastic!".
        /// </summary>
        public static string[] Rejoice = { "(smiles)",
                                             "(laughs)",
                                             "Fantastic!",
                                             "Wonderful! Just wonderful!",
                                             "Fabulous!"};
            
        /// <summary>
        /// Seven entries run from mild regret to wailing. An intensity at half of MaxIntensity
        /// gives 0.5*7 = 3.5, so index 3, "(cries softly)".
        /// </summary>
        public static string[] Lament = { "Well, that's a shame.",
                                            "Oh dear.",
                                            "(tears up)",
                                            "(cries softly)",
                                            "No!",
                                            "(sobs)",
                                            "(wails)"};
            
        /// <summary>
        /// Six entries, so each covers one sixth of the intensity range. At 50% of MaxIntensity the
        /// index is 3, "(curses)".
        /// </summary>
        public static string[] Fume = { "(frowns)",
                                          "(mutters)",
                                          "That's not right!",
                                          "(curses)",
                                          "(Jumps up and down in fury)",
                                          "Damn it, this can't be happening!"};
            
        /// <summary>
        /// Six entries ordered from slight unease to collapse. Only an intensity of at least five
        /// sixths of MaxIntensity reaches the last line.
        /// </summary>
        public static string[] Quail = { "(looks down)",
                                           "(frantically looks about)",
                                           "Oh no... Please...",
                                           "Help! Help me!",
                                           "(quails)",
                                           "(gets down on hands and knees, sobbing)"};
            
        /// <summary>
        /// StringTemplate picks this array when the complimented character's Personality.Gender is
        /// false.
        /// </summary>
        public static string[] ComplimentsToFemale = { "You look great, object.",
                                                         "My, what a lovely neckelace, object. It looks good on you."};
            
        /// <summary>
        /// StringTemplate picks this array when the complimented character's Personality.Gender is
        /// true.
        /// </summary>
        public static string[] ComplimentsToMale = { "That is a nice coat, object.",
                                                       "object, you're a good man." };
            
        /// <summary>
        /// With one entry, the Thanks verb always gives this line, whatever the intensity.
        /// </summary>
        public static string[] Thanks = { "Thank you." };
            
        /// <summary>
        /// Eight entries rise in severity, and the last is a physical action that still names
        /// object. An intensity of 7/8 of MaxIntensity or more is needed to reach it.
        /// </summary>
        public static string[] Insult = { "object, just lay off, will you?",
                                            "object, you're such a prick.",
                                            "You sicken me, object!",
                                            "object, you're disgusting!",
                                            "You can go jump in a lake, object",
                                            "Shut up!",
                                            "Go to Hell!",
                                            "(slaps object)"};
            
        /// <summary>
        /// The only Bribe line, so intensity has no effect on the result.
        /// </summary>
        public static string[] Bribe = { "Say, object, I think we could be very good friends. How do a few Ben Franklins sound?" };
            
        /// <summary>
        /// The lower half of the intensity range gives general laughter. The upper half aims the
        /// laugh at object.
        /// </summary>
        public static string[] LaughAt = { "(Laughs)",
                                             "(Laughs at object)"};
            
        /// <summary>
        /// A single line, so the Ignore verb always produces this text.
        /// </summary>
        public static string[] Ignore = { "(Ignores object)"};
            
        /// <summary>
        /// Six threats ordered from a warning to an explicit threat of killing. Since each covers a
        /// sixth of the intensity range, adding lines changes which intensities pick the existing
        /// ones.
        /// </summary>
        public static string[] Threaten = { "You had better watch yourself, object.",
                                              "If I were you, object, I would watch your back.",
                                              "You had better tread carefully, object.",
                                              "(Shakes fist and menaces object)",
                                              "I'll see you burn, object.",
                                              "object, I'm gonna kill you."};
            
        public static string[] SmallTalk = { "What a day, eh object?",
                                               "Man, the weather's been nice these past few days."};
            
        /// <summary>
        /// Uses both placeholders: object is the person asked and character is the person asked
        /// about.
        /// </summary>
        public static string[] AskAboutPerson = { "object, could you tell me about character?",
                                                    "What do you know of character, object?" };
            
        /// <summary>
        /// Besides object, the line holds the word event, which nothing in this class replaces.
        /// </summary>
        public static string[] AskAboutEvent = { "object, what did you think of when event?" };
            
        /// <summary>
        /// Four entries, from a casual greeting to an urgent demand. An intensity of 3/4 of
        /// MaxIntensity or more picks the demand.
        /// </summary>
        public static string[] AskAboutRecentEvents = { "How's it going, object?",
                                                          "object, what's been happening around here?",
                                                          "object, tell me about these past few days.",
                                                          "object, it is imperative that you tell me what you know of recent events!"};
            
        /// <summary>
        /// The Express...Event arrays give the speaker's reaction only. The event itself is not
        /// named in these lines; it appears only in the narrated form built by NarrateEvent.
        /// </summary>
        public static string[] ExpressAngerEvent = { "It was kind of irritating.",
                                                       "I was really ticked off.",
                                                       "I'm still angry about it."};
            
        public static string[] ExpressFearEvent = { "That was aweful.",
                                                      "I was shaking!",
                                                      "It was terrifying."};
            
        public static string[] ExpressJoyEvent = { "It was a good thing to do.",
                                                     "It was nice enough.",
                                                     "I was pretty happy about it."};
            
        public static string[] ExpressSadnessWithEvent = { "I was a little teary-eyed.",
                                                             "It was an upsetting thing.",
                                                             "I'm still upset good about it."};
            
        public static string[] ExpressNeutralityEvent = { "I didn't think a whole lot of it." };
            
        /// <summary>
        /// Placeholders such as characteris begin with the text character. If the caller did a
        /// plain replacement of character before characteris, it would also change the start of
        /// characteris and leave a stray "is" behind.
        /// </summary>
        public static string[] ExpressVirtueOfPerson = { "Ah, characteris a good charactergender." };
            
        public static string[] ExpressEvilOfPerson = { "I don't really trust character.",
                                                         "object, characteris a bad charactergender." };
            
        public static string[] ExpressPowerOfPerson = { "Ah, characteris a dangerous charactergender.",
                                                          "object, tread carefully around character."};
            
        /// <summary>
        /// Uses both characterpronoun and characterpronoun2. The second is a distinct placeholder
        /// for the object form, and it contains the first as a prefix, so the same
        /// replacement-order concern applies.
        /// </summary>
        public static string[] ExpressWeaknessOfPerson = { "characteris nothing but a coward.",
                                                             "Do not fear character. characterpronoun is no threat to you.",
                                                             "character has no fire in characterpronoun belly.",
                                                             "character? Ha! Don't even speak of characterpronoun2. We should talk of more serious matters."};
            
        public static string[] ExpressFriendshipWithPerson = { "characteris a friend of mine.",
                                                                 "characteris my most trusted companion.",
                                                                 "character? I love that charactergender with all my heart."};
            
        /// <summary>
        /// Refers to the person only through pronoun placeholders, never through the name.
        /// </summary>
        public static string[] ExpressEnmityWithPerson = { "characterpronoun and I have our differences.",
                                                             "I don't really like characterpronoun2.",
                                                             "characterpronoun is a bad charactergender."};
            
        public static string[] ExpressNeutralityWithPerson = { "I don't really know characterpronoun2." };
            
        public static string[] Enter = { "(Enters)"};
            
        /// <summary>
        /// Three exit lines. The top third of the intensity range gives the running exit.
        /// </summary>
        public static string[] Exit = { "(Exits)",
                                          "Excuse me. (exits)",
                                          "(Runs offstage)"};
            
        /// <summary>
        /// Four entries, each covering a quarter of the intensity range.
        /// </summary>
        public static string[] Eat = { "(bites into an apple)",
                                         "(eats some a granola bar)",
                                         "(chews some gum)",
                                         "(consumes some bread)"};
            
        /// <summary>
        /// Four attacks rising in violence. An intensity at 75% of MaxIntensity gives 0.75*4 = 3,
        /// the knife line.
        /// </summary>
        public static string[] Attack = { "(punches object)",
                                            "(strikes object)",
                                            "(beats object with a poker)",
                                            "(impales object with knife)"};
            
        /// <summary>
        /// In this line, character is the murder victim and object is the person accused.
        /// </summary>
        public static string[] AccuseOfMurder = { "I know who killed character! It was object!"};
        public static string[] ArgueAgainst = { "I don't believe you, object!", 
                                                  "Why should I believe that, object?", 
                                                  "Object, you lie!", 
                                                  "I don't believe this. object, just shut your mouth." };
            
        /// <summary>
        /// Four entries from doubt to open praise of object. The upper quarter of the intensity
        /// range picks the praise.
        /// </summary>
        public static string[] AgreeWith = { "Truly?", 
                                               "object is right!", 
                                               "I knew it!", 
                                               "object, you're so clever. What would we do without you?" };

        public static string[] CallPolice = { "Hold objectpronoun2. I'll call the police." };
            #endregion

        /// <summary>
        /// Every line array passes through here with the event's intensity unchanged. An empty
        /// array makes the upper bound array.Length - 1 equal -1, so the lookup throws.
        /// </summary>
        public static string SelectLine(string[] array, double intensity) {
            // Index is the intensity's share of StoryEvent.MaxIntensity scaled to the array length
            // and truncated toward zero. Example: with 4 entries and MaxIntensity 10, intensity 6
            // gives (6/10)*4 = 2.4, so entry 2. Each entry covers an equal slice of the range, so
            // order arrays from mildest to strongest. MaxIntensity and above pick the last entry;
            // a negative intensity throws.
            return array[Math.Min((int)((intensity / StoryEvent.MaxIntensity) * (array.Length)), array.Length - 1)];
        }
        
        /// <summary>
        /// Renders one event as text. Given a narrator, it returns a past-tense summary from
        /// NarrateEvent, and narratee decides who is "you". With a null narrator, it returns the
        /// line the event's subject would say or do. In that branch narratee is unused, except that
        /// the NarrateEvent verb recasts the event's own subject and direct object as the talker
        /// and listener.
        /// </summary>
        public static string StringTemplate(StoryEvent storyEvent, Character narrator, Character narratee) {
            // Every branch below either assigns phrase or throws, so the return always has a
            // value.
            string phrase;

            // When a narrator is present the verb is not checked here. NarrateEvent has its own
            // switch and throws for verbs it does not cover.
            if (narrator != null) {
                phrase = NarrateEvent(storyEvent, narrator, narratee);
            } else {
                // Each case maps a verb to its line array. The array's order then decides which
                // line the intensity selects.
                switch (storyEvent._verb) {
                    case Verb.Enter: phrase = SelectLine(Enter, storyEvent._intensity); break;
                    case Verb.Exit: phrase = SelectLine(Exit, storyEvent._intensity); break;
                    case Verb.Die: phrase = SelectLine(Die, storyEvent._intensity); break;
                    case Verb.Eat: phrase = SelectLine(Eat, storyEvent._intensity); break;
                    case Verb.Fume: phrase = SelectLine(Fume, storyEvent._intensity); break;
                    case Verb.Quail: phrase = SelectLine(Quail, storyEvent._intensity); break;
                    case Verb.Rejoice: phrase = SelectLine(Rejoice, storyEvent._intensity); break;
                    case Verb.Lament: phrase = SelectLine(Lament, storyEvent._intensity); break;
                    case Verb.Welcome: phrase = SelectLine(Welcome, storyEvent._intensity); break;
                    case Verb.Bow: phrase = SelectLine(Bow, storyEvent._intensity); break;
                    case Verb.Curtsy: phrase = SelectLine(Curtsy, storyEvent._intensity); break;
                    case Verb.MoveAlong: phrase = SelectLine(MoveAlong, storyEvent._intensity); break;
                    // The Serve verb draws from DrawingRoomService, whose ten lines grow more
                    // anxious as intensity rises.
                    case Verb.Serve: phrase = SelectLine(DrawingRoomService, storyEvent._intensity); break;
                    case Verb.Attack: phrase = SelectLine(Attack, storyEvent._intensity); break;
                    case Verb.Bribe: phrase = SelectLine(Bribe, storyEvent._intensity); break;
                    // The compliment lines follow the gender of the person complimented.
                    case Verb.Compliment: phrase = SelectLine(storyEvent._directObject.Personality.Gender ? ComplimentsToMale : ComplimentsToFemale, storyEvent._intensity); break;
                    case Verb.Ignore: phrase = SelectLine(Ignore, storyEvent._intensity); break;
                    case Verb.Insult: phrase = SelectLine(Insult, storyEvent._intensity); break;
                    case Verb.LaughAt: phrase = SelectLine(LaughAt, storyEvent._intensity); break;
                    case Verb.Threaten: phrase = SelectLine(Threaten, storyEvent._intensity); break;
                    case Verb.AskAboutEvent: phrase = SelectLine(AskAboutEvent, storyEvent._intensity); break;
                    case Verb.AskAboutPerson: phrase = SelectLine(AskAboutPerson, storyEvent._intensity); break;
                    case Verb.AskAboutRecentEvents: phrase = SelectLine(AskAboutRecentEvents, storyEvent._intensity); break;
                    // The nested event is told from the viewpoint of this event's subject to its
                    // direct object. For example, if A tells B about when C attacked A, the nested
                    // sentence becomes "C attacked me", because A is the talker.
                    case Verb.NarrateEvent: phrase = NarrateEvent(storyEvent._indirectObjectEvent, storyEvent._subject, storyEvent._directObject); break;
                    case Verb.ExpressAngerWithEvent: phrase = SelectLine(ExpressAngerEvent, storyEvent._intensity); break;
                    case Verb.ExpressJoyWithEvent: phrase = SelectLine(ExpressJoyEvent, storyEvent._intensity); break;
                    case Verb.ExpressSadnessWithEvent: phrase = SelectLine(ExpressSadnessWithEvent, storyEvent._intensity); break;
                    case Verb.ExpressFearWithEvent: phrase = SelectLine(ExpressFearEvent, storyEvent._intensity); break;
                    case Verb.ExpressNeutralityWithEvent: phrase = SelectLine(ExpressNeutralityEvent, storyEvent._intensity); break;
                    case Verb.ExpressEnmityWithPerson: phrase = SelectLine(ExpressEnmityWithPerson, storyEvent._intensity); break;
                    case Verb.ExpressFriendshipWithPerson: phrase = SelectLine(ExpressFriendshipWithPerson, storyEvent._intensity); break;
                    case Verb.ExpressVirtueOfPerson: phrase = SelectLine(ExpressVirtueOfPerson, storyEvent._intensity); break;
                    case Verb.ExpressEvilOfPerson: phrase = SelectLine(ExpressEvilOfPerson, storyEvent._intensity); break;
                    case Verb.ExpressPowerOfPerson: phrase = SelectLine(ExpressPowerOfPerson, storyEvent._intensity); break;
                    case Verb.ExpressWeaknessOfPerson: phrase = SelectLine(ExpressWeaknessOfPerson, storyEvent._intensity); break;
                    case Verb.ExpressNeutralityWithPerson: phrase = SelectLine(ExpressNeutralityWithPerson, storyEvent._intensity); break;
                    case Verb.ArgueAgainst: phrase = SelectLine(ArgueAgainst, storyEvent._intensity); break;
                    case Verb.AgreeWith: phrase = SelectLine(AgreeWith, storyEvent._intensity); break;
                    case Verb.AccuseOfMurder: phrase = SelectLine(AccuseOfMurder, storyEvent._intensity); break;
                    case Verb.Thanks: phrase = SelectLine(Thanks, storyEvent._intensity); break;
                    // Any verb not listed above, SmallTalk among them if the enum has it, ends
                    // here with an exception rather than a default line.
                    default: throw new Exception("a verb type in Sentances.NarrateEvent() is not accounted for.");
                }
            }

            return phrase;
        }

        public static string NarrateEvent(StoryEvent storyEvent, Character talker, Character listener) {
            // These defaults survive into the sentence only when the matching role on the event is
            // null.
            string subject = "NULL";
            string directObject = "NULL";
            string indirectObject = "NULL";
            string pronounSubject = "NULL";
            // beVerbPast becomes "were" only when the indirect object is the listener, which gives
            // "you were". Every other case keeps "was".
            string beVerbPast = "was";
            // beVerb is used only by the friendship case. It becomes "am" for the talker and "are"
            // for the listener, and is otherwise "is".
            string beVerb = "is";

            // Characters are matched to talker and listener with ==. If the talker and listener
            // are the same object, the talker check runs first and wins.
            if (storyEvent._subject != null) {
                if (storyEvent._subject == talker) {
                    subject = "I";
                    pronounSubject = "I";
                    beVerb = "am";
                } else if (storyEvent._subject == listener) {
                    subject = "you";
                    pronounSubject = "you";
                    beVerb = "are";
                } else {
                    // A third party is named, and its pronoun comes from Personality.Gender: true
                    // gives he and false gives she.
                    subject = storyEvent._subject.Name;
                    if (storyEvent._subject.Personality.Gender) {
                        pronounSubject = "he";
                    } else {
                        pronounSubject = "she";
                    }
                }
            }

            // The direct object follows the same order of checks: talker first, then listener,
            // then name.
            if (storyEvent._directObject != null) {
                if (storyEvent._directObject == talker) {
                    directObject = "me";
                } else if (storyEvent._directObject == listener) {
                    directObject = "you";
                } else {
                    directObject = storyEvent._directObject.Name;
                }
            }

            if (storyEvent._indirectObjectCharacter != null) {
                if (storyEvent._indirectObjectCharacter == talker) {
                    indirectObject = "I";
                } else if (storyEvent._indirectObjectCharacter == listener) {
                    indirectObject = "you";
                    beVerbPast = "were";
                } else {
                    indirectObject = storyEvent._indirectObjectCharacter.Name;
                }
            }

            // The intransitive cases use only subject, and the transitive cases add directObject.
            // The cases that embed an event recurse through StringTemplate.
            switch (storyEvent._verb) {
                case Verb.Enter: return subject + " came in";
                case Verb.Exit: return subject + " left";
                case Verb.Die: return subject + " died";
                case Verb.Eat: return subject + " ate";
                case Verb.Fume: return subject + " fumed";
                case Verb.Quail: return subject + " quailed";
                case Verb.Rejoice: return subject + " rejoiced";
                case Verb.Lament: return subject + " lamented";
                case Verb.MoveAlong: return subject + " asked the guests to move along.";
                case Verb.Serve: return subject + " served the guests.";
                case Verb.Attack: return subject + " attacked " + directObject;
                case Verb.Bribe: return subject + " bribed " + directObject;
                case Verb.Compliment: return subject + " complimented " + directObject;
                case Verb.Ignore: return subject + " ignored " + directObject;
                case Verb.Insult: return subject + " insulted " + directObject;
                case Verb.LaughAt: return subject + " laughed at " + directObject;
                case Verb.Threaten: return subject + " threatened " + directObject;
                case Verb.Welcome: return subject + " welcomed " + directObject;
                case Verb.Bow: return subject + " bowed to " + directObject;
                case Verb.Curtsy: return subject + " curtsied to " + directObject;
                case Verb.Thanks: return subject + " thanked " + directObject;
                // The recursive call passes the talker as narrator. A non-null talker therefore
                // makes the nested event a past-tense summary as well, while a null talker makes
                // it a picked line. The nested _indirectObjectEvent must be set, or the recursion
                // fails on it.
                case Verb.AskAboutEvent: return subject + " asked " + directObject + " about when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.AskAboutPerson: return subject + " asked " + directObject + " about " + indirectObject;
                case Verb.AskAboutRecentEvents: return subject + " asked " + directObject + " about for news.";
                // Chains of NarrateEvent events nest one clause per level. The recursion stops at
                // the first nested event whose verb has no inner event.
                case Verb.NarrateEvent: return subject + " talked about when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressAngerWithEvent: return subject + " fumed to " + directObject + " about when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressJoyWithEvent: return subject + " rejoiced with " + directObject + " about when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressSadnessWithEvent: return subject + " told " + directObject + " about how sad it was when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressFearWithEvent: return subject + " talked to " + directObject + " about how scary it was when " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressNeutralityWithEvent: return subject + " told " + directObject + " that there was nothing significant about how " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ExpressEnmityWithPerson: return subject + " told " + directObject + " that " + pronounSubject + " doesn't like " + indirectObject;
                case Verb.ExpressFriendshipWithPerson: return subject + " told " + directObject + " that " + pronounSubject + " " + beVerb + " friends with " + indirectObject;
                // Example: when the listener is the indirect object and the subject is a third
                // party named Tom, the result is "Tom told you that you were a principled person".
                case Verb.ExpressVirtueOfPerson: return subject + " told " + directObject + " that " + indirectObject + " " + beVerbPast + " a principled person";
                case Verb.ExpressEvilOfPerson: return subject + " told " + directObject + " that " + indirectObject + " " + beVerbPast + " evil";
                case Verb.ExpressPowerOfPerson: return subject + " told " + directObject + " that " + indirectObject + " " + beVerbPast + " dangerous";
                case Verb.ExpressWeaknessOfPerson: return subject + " told " + directObject + " that " + indirectObject + " " + beVerbPast + " weak";
                case Verb.ExpressNeutralityWithPerson: return subject + " told " + directObject + " that there was nothing special about " + indirectObject;
                // Unlike the in-character line, which names the victim through character, the
                // narrated form takes the victim from the indirect object and the accused from the
                // direct object.
                case Verb.AccuseOfMurder: return subject + " accused " + directObject + " of murdering " + indirectObject;
                // pronounSubject refers to this event's subject, so the sentence reads as if that
                // subject quoted the nested event. The nested event is itself rendered with the
                // same talker and listener.
                case Verb.AgreeWith: return subject + " agreed with " + directObject + " about how " + pronounSubject + " said that " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                case Verb.ArgueAgainst: return subject + " argued against " + directObject + " about how " + pronounSubject + " said that " + StringTemplate(storyEvent._indirectObjectEvent, talker, listener);
                default: throw new Exception("a verb type in Sentances.NarrateEvent() is not accounted for.");
            }
        }

        public static string GetDescriber(Character character) {
            return "";
        }
        /// <summary>
        /// Returns the verb as a present-tense third-person form or a past form, for the fourteen
        /// verbs listed. The Express... phrases end in a preposition, so the caller must append the
        /// person after them.
        /// </summary>
        public String VerbToString(Verb verb, bool presentTense) {
            switch (verb) {
                case Verb.Exit: if (presentTense) { return "exits"; } else { return "exited"; }
                case Verb.Enter: if (presentTense) { return "enters"; } else { return "entered"; }
                case Verb.Attack: if (presentTense) { return "attacks"; } else { return "attacked"; }
                case Verb.AskAboutPerson: if (presentTense) { return "asks"; } else { return "asked"; }
                case Verb.Bribe: if (presentTense) { return "bribes"; } else { return "bribed"; }
                case Verb.Compliment: if (presentTense) { return "compliments"; } else { return "complimented"; }
                case Verb.Eat: if (presentTense) { return "eats"; } else { return "ate"; }
                case Verb.ExpressEnmityWithPerson: if (presentTense) { return "expresses such enmity with"; } else { return "expressed such enmity with"; }
                case Verb.ExpressEvilOfPerson: if (presentTense) { return "talks so ill of"; } else { return "talked so ill of"; }
                case Verb.ExpressFriendshipWithPerson: if (presentTense) { return "expresses such friendship with"; } else { return "expressed such friendship with"; }
                case Verb.ExpressNeutralityWithPerson: if (presentTense) { return "expresses such little regard for"; } else { return "expressed such little regard for"; }
                case Verb.ExpressVirtueOfPerson: if (presentTense) { return "says so well of"; } else { return "said so well of"; }
                case Verb.Insult: if (presentTense) { return "insults"; } else { return "insulted"; }
                case Verb.Threaten: if (presentTense) { return "threatens"; } else { return "threatened"; }

                // Verbs without a case here, including the event-wrapping ones such as
                // NarrateEvent, throw instead of returning text.
                default: throw new Exception("Unable to convert verb to string.");
            }
        }
    }
}
