/*
 * Turns one StoryEvent into an EventReaction for one onlooker. ReactionToEvent picks a weight,
 * import, from the verb. It then either fills the reaction itself or passes it to one of four
 * shared helpers, for affronts, accusations, threats and compliments. A reaction holds changes to
 * joy/sadness, anger/fear, and per-character friendship, virtue and power. The event-talk verbs
 * also touch the onlooker's own state: they may call ThinkAboutEvent, and they adjust the stored
 * reaction in EventHistory. Most formulas index the onlooker's Friendship, PerVirtue and PerPower
 * by character, so each character an event names needs an entry there.
 */
using System;

namespace InteractiveFiction.Model
{
    /// <summary>
    /// Holds no fields; every member is static and works only from its arguments and the characters
    /// passed in.
    /// </summary>
    public class ReactionDictionary
    {
        /// <summary>
        /// Clamps negatives to 0, so a negative regard or trait cannot flip the sign of a change.
        /// </summary>
        public static double HoldAboveZero(double value)
        {
            // Example: -0.5 becomes 0, while 0.3 is returned unchanged.
            if (value < 0)
                value = 0;
            return value;
        }

        /// <summary>
        /// Mirror of HoldAboveZero: 0.4 becomes 0, while -0.3 is returned unchanged.
        /// </summary>
        public static double HoldBelowZero(double value)
        {
            if (value > 0)
                value = 0;
            return value;
        }

        /// <summary>
        /// Works out how one onlooker's feelings and opinions shift after an event. import scales
        /// each verb's weight: 0.2 for a bow, up to 5 for a death.
        /// </summary>
        public static EventReaction ReactionToEvent(StoryEvent storyEvent, Character perceiver)
        {
            // An actor never judges its own action; callers must skip the subject.
            if (perceiver == storyEvent._subject)
                throw new Exception("Character " + perceiver.Name + " tried to react to its own actions.");

            // Each case that uses import assigns it before reading it. The zero-weight cases pass
            // 0 straight to EventReaction instead.
            double import;
            EventReaction result;

            // Every case returns, so control leaves the switch only for a verb with no case.
            switch (storyEvent._verb)
            {
                // A death is weighed by friendship with the subject, the one who died, not with a
                // direct object.
                case Verb.Die:
                    import = 5.0;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Example: intensity 1 and import 5, with friendship 1 and virtue 0, gives -5
                    // * (1 + 1 + 0) = -10 joy.
                    result.JoySadnessChange = -(storyEvent._intensity * import) * (1 + perceiver.Personality.Friendship[storyEvent._subject] + perceiver.Personality.VirtueSelfishness);
                    return result;

                // Ignore, LaughAt and Insult use the same formula. Only the weight differs, 0.25,
                // 1 and 2, so at equal intensity an insult counts eight times an ignore.
                case Verb.Ignore:
                    import = 0.25;
                    return ReactToAffront(storyEvent, perceiver, import);
                case Verb.LaughAt:
                    import = 1.0;
                    return ReactToAffront(storyEvent, perceiver, import);
                case Verb.Insult:
                    import = 2.0;
                    return ReactToAffront(storyEvent, perceiver, import);
                // Threaten and Attack share ReactToThreat. The weights 3 and 4 are the only
                // difference between them.
                case Verb.Threaten:
                    import = 3.0;
                    return ReactToThreat(storyEvent, perceiver, import);
                case Verb.Attack:
                    import = 4.0;
                    return ReactToThreat(storyEvent, perceiver, import);
                // Compliment and the three courtesies share ReactToCompliment. A bow, a thanks or
                // a curtsy weighs a fifth of a compliment.
                case Verb.Compliment:
                    import = 1.0;
                    return ReactToCompliment(storyEvent, perceiver, import);
                case Verb.Bow:
                    import = 0.2;
                    return ReactToCompliment(storyEvent, perceiver, import);
                case Verb.Thanks:
                    import = 0.2;
                    return ReactToCompliment(storyEvent, perceiver, import);
                case Verb.Curtsy:
                    import = 0.2;
                    return ReactToCompliment(storyEvent, perceiver, import);
                case Verb.Bribe:
                    import = 1.0;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // A selfish onlooker, with negative virtue, likes the briber more, and a
                    // virtuous one likes it less. Either way the briber loses virtue by at least
                    // intensity * import.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.VirtueSelfishness);
                    // Example, intensity 1: an onlooker with virtue 0.5 gives friendship -0.5 and
                    // virtue -1.5. One with virtue -0.5 gives friendship +0.5 and virtue only -1,
                    // because HoldAboveZero drops its negative virtue.
                    result.PerVirtueChange.Add(storyEvent._subject, storyEvent._intensity * import * -(1 + HoldAboveZero(perceiver.Personality.VirtueSelfishness)));
                    return result;
                case Verb.Quail:
                    import = 0.25;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Quailing costs the subject perceived power. At intensity 1 it changes by
                    // -0.25.
                    result.PerPowerChange.Add(storyEvent._subject, -storyEvent._intensity * import);
                    return result;
                case Verb.Fume:
                    import = 0.25;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Fuming is the opposite of quailing. At intensity 1 the subject gains 0.25
                    // perceived power.
                    result.PerPowerChange.Add(storyEvent._subject, storyEvent._intensity * import);
                    return result;

                // An accusation has an affront's weight, but the accused loses virtue rather than
                // power.
                case Verb.AccuseOfMurder:
                    import = 4.0;
                    return ReactToAccusation(storyEvent, perceiver, import);
                case Verb.AgreeWith:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // The change lands on the direct object, the one agreed with, not on the
                    // speaker. If the onlooker's regard for the speaker is negative it is held at
                    // 0, so the agreement has no effect. Example: intensity 1 and regard 0.6 give
                    // 0.5 * 1 * 0.6 = +0.3 power.
                    result.PerPowerChange.Add(storyEvent._directObject, import * storyEvent._intensity * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                case Verb.ArgueAgainst:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Same as AgreeWith with the sign flipped. At regard 0.6 and intensity 1, the
                    // one argued against loses 0.3 power.
                    result.PerPowerChange.Add(storyEvent._directObject, -import * storyEvent._intensity * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Lament and Rejoice get weight 0 and set no changes.
                case Verb.Lament:
                    return new EventReaction(perceiver, storyEvent, 0);
                case Verb.Rejoice:
                    return new EventReaction(perceiver, storyEvent, 0);

                //Reactions to other characters emotions
                case Verb.NarrateEvent:
                    import = 2.0;
                    // No change fields are set here. A narration matters only when it brings news:
                    // an unheard event is then judged through ThinkAboutEvent. Retelling a known
                    // event returns an empty reaction.
                    result = new EventReaction(perceiver, storyEvent, import);
                    // An event the onlooker has not yet heard of is first judged so the
                    // EventHistory lookups below succeed.
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    return result;
                // Weight 0, and no change fields are set. Its only effect is judging an unheard
                // event.
                case Verb.AskAboutEvent:
                    result = new EventReaction(perceiver, storyEvent, 0);
                    // A question tells of its event as a narration does, so the asked event is
                    // judged first when the onlooker has not yet heard of it.
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    return result;
                case Verb.ExpressAngerWithEvent:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    // Friendship follows whether the onlooker already felt the same anger. Its own
                    // anger then moves toward the speaker's, weighted by how much it regards the
                    // speaker.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.EventHistory[storyEvent._indirectObjectEvent].AngerFearChange);
                    // This alters the reaction stored in the onlooker's EventHistory, not the
                    // returned result, so the onlooker's own feeling about the event moves at
                    // once. Example: intensity 1, stored anger 0.4 and regard 0.6 give friendship
                    // +0.2 and a stored shift of +0.3.
                    perceiver.EventHistory[storyEvent._indirectObjectEvent].ChangeAngerFearReaction(storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Anger and fear share one axis, so a fearful remark uses AngerFearChange with
                // both signs flipped.
                case Verb.ExpressFearWithEvent:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    // A speaker wins friendship when the onlooker's stored value is already
                    // negative, on the fear side. Example: stored -0.4 at intensity 1 gives +0.2.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.EventHistory[storyEvent._indirectObjectEvent].AngerFearChange);
                    // The stored reaction is pulled toward fear by up to 0.5 * intensity, scaled
                    // by regard for the speaker held at 0 or above.
                    perceiver.EventHistory[storyEvent._indirectObjectEvent].ChangeAngerFearReaction(-storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Same pattern as anger, but on the joy/sadness axis of the stored reaction.
                case Verb.ExpressJoyWithEvent:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.EventHistory[storyEvent._indirectObjectEvent].JoySadnessChange);
                    perceiver.EventHistory[storyEvent._indirectObjectEvent].ChangeJoySadnessReaction(storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Mirror of joy: shared sadness earns friendship, and the stored reaction moves
                // toward sadness.
                case Verb.ExpressSadnessWithEvent:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    if (!perceiver.EventHistory.ContainsKey(storyEvent._indirectObjectEvent))
                        perceiver.ThinkAboutEvent(storyEvent._indirectObjectEvent);
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.EventHistory[storyEvent._indirectObjectEvent].JoySadnessChange);
                    perceiver.EventHistory[storyEvent._indirectObjectEvent].ChangeJoySadnessReaction(-storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // A neutral remark on an event changes nothing and judges nothing, even for an
                // unheard event.
                case Verb.ExpressNeutralityWithEvent:
                    return new EventReaction(perceiver, storyEvent, 0);

                case Verb.ExpressEnmityWithPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Agreeing with the onlooker's view of the third person earns friendship. The
                    // third person's standing then shifts in proportion to the speaker's regard.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.Friendship[storyEvent._indirectObjectCharacter]);
                    // Example: regard 0.8 for the speaker at intensity 1 gives the third person
                    // -0.4 friendship. A disliked speaker's enmity is held at 0 and has no effect.
                    result.FriendshipChange.Add(storyEvent._indirectObjectCharacter, -storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Mirror of enmity. The speaker gains friendship when the onlooker already likes
                // the third person, and the third person gains friendship by regard for the
                // speaker.
                case Verb.ExpressFriendshipWithPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.Personality.Friendship[storyEvent._indirectObjectCharacter]);
                    result.FriendshipChange.Add(storyEvent._indirectObjectCharacter, storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                case Verb.ExpressEvilOfPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Speaking ill of someone the onlooker thinks bad earns friendship. Example:
                    // PerVirtue -0.5 at intensity 1 gives +0.25 toward the speaker.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.PerVirtue[storyEvent._indirectObjectCharacter]);
                    result.PerVirtueChange.Add(storyEvent._indirectObjectCharacter, -storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Mirror of ExpressEvilOfPerson. Praise of someone the onlooker thinks virtuous
                // earns friendship, and it raises that person's perceived virtue.
                case Verb.ExpressVirtueOfPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.Personality.PerVirtue[storyEvent._indirectObjectCharacter]);
                    result.PerVirtueChange.Add(storyEvent._indirectObjectCharacter, storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                case Verb.ExpressWeaknessOfPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    // Calling someone weak earns friendship when the onlooker already sees them as
                    // weak, meaning PerPower is negative.
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.PerPower[storyEvent._indirectObjectCharacter]);
                    result.PerPowerChange.Add(storyEvent._indirectObjectCharacter, -storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;
                // Mirror of ExpressWeaknessOfPerson, working on perceived power.
                case Verb.ExpressPowerOfPerson:
                    import = 0.5;
                    result = new EventReaction(perceiver, storyEvent, import);
                    result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.Personality.PerPower[storyEvent._indirectObjectCharacter]);
                    result.PerPowerChange.Add(storyEvent._indirectObjectCharacter, storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Regard(storyEvent._subject)));
                    return result;

                // Convict returns an empty reaction of weight 0.
                case Verb.Convict:
                    return new EventReaction(perceiver, storyEvent, 0);

                //Events that do not affect perception.
                case Verb.ExpressNeutralityWithPerson:
                case Verb.Welcome:
                case Verb.Serve:
                case Verb.MoveAlong:
                case Verb.ExpressFactAboutPerson:
                case Verb.Enter:
                case Verb.Exit:
                case Verb.AskAboutPerson:
                case Verb.AskAboutRecentEvents:
                case Verb.Eat:
                    return new EventReaction(perceiver, storyEvent, 0);
            }
            // Reached for any verb not listed above, so every new Verb must be given a case.
            throw new Exception("Unable to react to event. Verb type not found.");
        }

        /// <summary>
        /// Shared by Ignore, LaughAt and Insult. The offender gains perceived power and the target
        /// loses the same amount.
        /// </summary>
        private static EventReaction ReactToAffront(StoryEvent storyEvent, Character perceiver, double import)
        {
            // Several events can touch the same onlooker, so each call builds a fresh reaction.
            EventReaction result = new EventReaction(perceiver, storyEvent, import);
            // Example: friendship 1 with the target, virtue 0, insult at intensity 1 gives joy -(1
            // * 2) * 1 = -2. If friendship is 0 and virtue is negative, the onlooker is pleased by
            // the affront.
            result.JoySadnessChange = -(storyEvent._intensity * import) * (perceiver.Personality.Friendship[storyEvent._directObject] + perceiver.Personality.VirtueSelfishness);
            // Anger only arises when the onlooker is friendly to the target, and it grows with its
            // own aggression and shrinks with the offender's perceived power.
            result.AngerFearChange = storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Friendship[storyEvent._directObject]) * (0.5 + perceiver.Personality.AggressiveFearful + perceiver.Personality.PowerWeakness - perceiver.Personality.PerPower[storyEvent._subject]);
            // The selfishness term is taken away outside the intensity * import product, so it
            // does not scale with the affront.
            result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.Friendship[storyEvent._directObject] - HoldAboveZero(perceiver.Personality.VirtueSelfishness));
            // The power moved equals intensity * import. An insult at intensity 1 gives the
            // offender +2 and the target -2, whatever the onlooker's own feelings.
            result.PerPowerChange.Add(storyEvent._subject, storyEvent._intensity * import);
            result.PerPowerChange.Add(storyEvent._directObject, -(storyEvent._intensity * import));
            return result;
        }

        /// <summary>
        /// Same as an affront, except the accused loses perceived virtue instead of power.
        /// </summary>
        private static EventReaction ReactToAccusation(StoryEvent storyEvent, Character perceiver, double import)
        {
            // Its joy, anger, friendship and offender-power terms are the same as ReactToAffront.
            EventReaction result = new EventReaction(perceiver, storyEvent, import);
            result.JoySadnessChange = -(storyEvent._intensity * import) * (perceiver.Personality.Friendship[storyEvent._directObject] + perceiver.Personality.VirtueSelfishness);
            result.AngerFearChange = storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Friendship[storyEvent._directObject]) * (0.5 + perceiver.Personality.AggressiveFearful + perceiver.Personality.PowerWeakness - perceiver.Personality.PerPower[storyEvent._subject]);
            result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.Friendship[storyEvent._directObject] - HoldAboveZero(perceiver.Personality.VirtueSelfishness));
            result.PerPowerChange.Add(storyEvent._subject, storyEvent._intensity * import);
            // The accused loses intensity * import virtue. A murder accusation at intensity 1
            // costs 4.
            result.PerVirtueChange.Add(storyEvent._directObject, -(storyEvent._intensity * import));
            return result;
        }

        /// <summary>
        /// Like an affront, but anger/fear leans toward fear. Example: aggression 0.5, power 0 and
        /// the offender's perceived power 0 give an anger factor of 1.0 for an affront but 0.0 for
        /// a threat. So a threat seen by a friend at intensity 1 and import 3 changes anger/fear by
        /// 0.
        /// </summary>
        private static EventReaction ReactToThreat(StoryEvent storyEvent, Character perceiver, double import)
        {
            EventReaction result = new EventReaction(perceiver, storyEvent, import);
            result.JoySadnessChange = -(storyEvent._intensity * import) * (perceiver.Personality.Friendship[storyEvent._directObject] + perceiver.Personality.VirtueSelfishness);
            // The -0.5 offset, against +0.5 for affronts, pushes threats toward fear rather than
            // anger.
            result.AngerFearChange = storyEvent._intensity * import * HoldAboveZero(perceiver.Personality.Friendship[storyEvent._directObject]) * (-0.5 + perceiver.Personality.AggressiveFearful + perceiver.Personality.PowerWeakness - perceiver.Personality.PerPower[storyEvent._subject]);
            result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * -perceiver.Personality.Friendship[storyEvent._directObject] - HoldAboveZero(perceiver.Personality.VirtueSelfishness));
            // The threatener gains the same power the target loses. An attack at intensity 1 moves
            // 4 each way.
            result.PerPowerChange.Add(storyEvent._subject, storyEvent._intensity * import);
            result.PerPowerChange.Add(storyEvent._directObject, -(storyEvent._intensity * import));
            return result;
        }

        /// <summary>
        /// An onlooker is pleased, and warms to the speaker, only in proportion to its own
        /// friendship with the recipient.
        /// </summary>
        private static EventReaction ReactToCompliment(StoryEvent storyEvent, Character perceiver, double import)
        {
            EventReaction result = new EventReaction(perceiver, storyEvent, import);
            result = new EventReaction(perceiver, storyEvent, import);
            // A negative friendship with the recipient makes this negative. Example: friendship
            // -0.5 and a compliment at intensity 1 give joy -0.5 and friendship toward the speaker
            // -0.5.
            result.JoySadnessChange = storyEvent._intensity * import * perceiver.Personality.Friendship[storyEvent._directObject];
            result.FriendshipChange.Add(storyEvent._subject, storyEvent._intensity * import * perceiver.Personality.Friendship[storyEvent._directObject]);
            return result;
        }

        /// <summary>
        /// min and max must be in order; a reversed range throws instead of returning either bound.
        /// </summary>
        public static double Clamp(double value, double min, double max)
        {
            // Equal min and max are allowed, and any value then comes back as that bound.
            if (min > max)
                throw new Exception("Minimum clamp value is greater than maximum.");
            // Example: Clamp(1.5, -1, 1) returns 1, and Clamp(-3, -1, 1) returns -1.
            if (value < min)
                return min;
            else if (value > max)
                return max;
            else
                return value;
        }
    }
}
