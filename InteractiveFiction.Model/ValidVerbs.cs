/*
 * Chooses the verbs a character may use this turn. GetVerbs checks in order: a finished game
 * offers Exit or Enter based on the player's stage state, an off-stage character may only Enter,
 * and a character with no company may only Exit. Otherwise the scene type picks a verb list, which
 * a pending stimulus can replace through StimuliResponses. Each list property builds a new List on
 * every read, so callers can change what they get without affecting later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InteractiveFiction.Model
{
    public class ValidVerbs
    {
        public List<Verb> GetVerbs(Scene scene, Character character)
        {
            List<Verb> result = new List<Verb>();
            // Once the game is finished, the player's OnStage decides the result for whichever
            // character is asked about, not that character's own OnStage.
            if(scene._world.GameFinished)
            {
                if(scene._world.Player.OnStage)
                    return Alone;
                else
                    return GetOnStage;
            }
            else if(!character.OnStage)
            {
                return GetOnStage;
            }
            else if(scene.CharactersOnStage.Count <= 1)
            {
                // With at most one character on stage there is no one else to address, so Exit is
                // the only verb.
                return Alone;
            }

            // Scene types other than these three leave result empty, though a stimulus below can
            // still supply verbs.
            if(scene.Type == SceneType.FoyerGreeting)
                result = Intro;
            else if(scene.Type == SceneType.DrawingRoom)
                result = Social;
            else if(scene.Type == SceneType.Study)
                result = Endgame;

            // Only the first stimulus is examined, which matches the target rules in
            // ValidDirectObjects and ValidIndirectObjects.
            if (character.Stimuli.Count > 0)
                return StimuliResponses(scene, character, result);
            return result;
        }

        public List<Verb> Intro
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.Wait);
                result.Add(Verb.AskAboutPerson);
                result.Add(Verb.AskAboutRecentEvents);
                result.Add(Verb.Compliment);
                result.Add(Verb.Bow);

                return result;
            }
        }

        public List<Verb> Social
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.Wait);
                result.Add(Verb.AskAboutEvent);
                result.Add(Verb.AskAboutPerson);
                result.Add(Verb.AskAboutRecentEvents);
                result.Add(Verb.Compliment);
                result.Add(Verb.Insult);
                result.Add(Verb.Threaten);
                result.Add(Verb.Bribe);

                return result;
            }
        }

        public List<Verb> Endgame
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.AccuseOfMurder);
                result.Add(Verb.Wait);
                result.Add(Verb.AskAboutEvent);
                result.Add(Verb.AskAboutPerson);
                result.Add(Verb.AskAboutRecentEvents);
                result.Add(Verb.Compliment);
                result.Add(Verb.Insult);
                result.Add(Verb.Threaten);
                result.Add(Verb.Bribe);

                return result;
            }
        }

        /// <summary>
        /// Testing holds the Social verbs plus Attack, AccuseOfMurder and Exit. GetVerbs does not
        /// select it.
        /// </summary>
        public List<Verb> Testing
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.Wait);
                result.Add(Verb.AskAboutEvent);
                result.Add(Verb.AskAboutPerson);
                result.Add(Verb.AskAboutRecentEvents);
                result.Add(Verb.Compliment);
                result.Add(Verb.Insult);
                result.Add(Verb.Threaten);
                result.Add(Verb.Bribe);
                result.Add(Verb.Attack);
                result.Add(Verb.AccuseOfMurder);
                result.Add(Verb.Exit);

                return result;
            }
        }

        public List<Verb> GetOnStage
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.Enter);

                return result;
            }
        }

        public List<Verb> Alone
        {
            get
            {
                List<Verb> result = new List<Verb>();

                result.Add(Verb.Exit);

                return result;
            }
        }

        /// <summary>
        /// Replaces the scene's verbs with a fixed response set for a bribe, a question about a
        /// person, or a MoveAlong. For any other stimulus it hands back otherOptions unchanged. For
        /// example, a bribed character gets Bow, Thanks, Ignore, LaughAt and Insult, and
        /// ValidDirectObjects then limits the target to the briber.
        /// </summary>
        public List<Verb> StimuliResponses(Scene scene, Character character, List<Verb> otherOptions)
        {
            List<Verb> result = new List<Verb>();

            StoryEvent stimulus = character.Stimuli[0];
            switch (stimulus._verb)
            {
                case Verb.Bribe:
                    result.Add(Verb.Bow);
                    result.Add(Verb.Thanks);
                    result.Add(Verb.Ignore);
                    result.Add(Verb.LaughAt);
                    result.Add(Verb.Insult);
                    break;
                case Verb.AskAboutPerson:
                    result.Add(Verb.ExpressNeutralityWithPerson);
                    result.Add(Verb.ExpressFriendshipWithPerson);
                    result.Add(Verb.ExpressEnmityWithPerson);
                    result.Add(Verb.ExpressVirtueOfPerson);
                    result.Add(Verb.ExpressEvilOfPerson);
                    result.Add(Verb.ExpressPowerOfPerson);
                    result.Add(Verb.ExpressWeaknessOfPerson);
                    result.Add(Verb.Ignore);
                    break;
                // MoveAlong leaves Exit as the only option.
                case Verb.MoveAlong:
                    result.Add(Verb.Exit);
                    break;
                default:
                    return otherOptions;
            }
            return result;
        }
    }
}
