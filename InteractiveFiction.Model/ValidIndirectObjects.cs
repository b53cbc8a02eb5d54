/*
 * Decides whether a verb needs a second character, the one spoken about, and lists who can fill
 * that slot once the direct object is chosen. A pending AskAboutPerson stimulus pins the answer to
 * the person asked about. Statements about a person draw from the on-stage cast minus the direct
 * object, and a murder accusation draws from the whole world's dead. Response verbs throw, and
 * every other verb yields an empty list.
 */
using System;
using System.Collections.Generic;

namespace InteractiveFiction.Model
{
    public class ValidIndirectObjects
    {
        public bool TakesIndirectCharacterObject(Verb verb)
        {
            switch(verb)
            {
                case Verb.AskAboutPerson:
                case Verb.ExpressEnmityWithPerson:
                case Verb.ExpressEvilOfPerson:
                case Verb.ExpressFactAboutPerson:
                case Verb.ExpressFriendshipWithPerson:
                case Verb.ExpressNeutralityWithPerson:
                case Verb.ExpressPowerOfPerson:
                case Verb.ExpressVirtueOfPerson:
                case Verb.AccuseOfMurder:
                case Verb.ExpressWeaknessOfPerson:
                    return true;
                default:
                    return false;
            }
        }

        public List<Character> GetValidIndirectCharacterObjects(Verb verb, Scene scene, Character subject, Character directObject)
        {
            List<Character> result = new List<Character>();

            // This mirrors the direct-object rule. When the first stimulus asks about someone, the
            // reply must concern that same person, read from the stimulus's indirect object.
            if (subject.Stimuli.Count > 0 && subject.Stimuli[0]._verb == Verb.AskAboutPerson)
            {
                result.Add(subject.Stimuli[0]._indirectObjectCharacter);
                return result;
            }

            switch (verb)
            {
                // All nine statement and question verbs share one rule. Unlike in
                // ValidDirectObjects, the subject and dead on-stage characters stay eligible here.
                case Verb.AskAboutPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressEnmityWithPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressEvilOfPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressFactAboutPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressFriendshipWithPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressNeutralityWithPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressPowerOfPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressVirtueOfPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                case Verb.ExpressWeaknessOfPerson:
                    return NotDirectObject(scene.CharactersOnStage, directObject);
                // Candidates come from every character in the world, not only those on stage, so a
                // character who is dead and off stage can still be named. The direct object is
                // excluded.
                case Verb.AccuseOfMurder:
                    return Dead(scene._world.Characters, directObject);
                case Verb.ProposeIssue:
                    throw new Exception("The player isn't allowed to use the verb ProposeIssue.");
                case Verb.GoodResponse:
                    throw new Exception("The player isn't allowed to use the verb GoodResponse.");
                case Verb.EvilResponse:
                    throw new Exception("The player isn't allowed to use the verb EvilResponse.");
                case Verb.NoResponse:
                    throw new Exception("The player isn't allowed to use the verb NoResponce.");
                case Verb.AskAboutEvent:
                    break;
                case Verb.AskAboutRecentEvents:
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Copies the list in order, dropping each element equal to the direct object under ==. A
        /// null direct object drops nothing unless the list holds null.
        /// </summary>
        private List<Character> NotDirectObject(List<Character> characters, Character directObject)
        {
            List<Character> results = new List<Character>();
            foreach(Character c in characters)
            {
                if (c == directObject)
                    continue;
                results.Add(c);
            }
            return results;
        }

        /// <summary>
        /// Walks the world dictionary and keeps the dead characters other than the direct object.
        /// For example, with two dead characters, one of them the direct object, the result holds
        /// just the other.
        /// </summary>
        private List<Character> Dead(Dictionary<string, Character> characters, Character directObject)
        {
            List<Character> results = new List<Character>();
            foreach(var c in characters)
            {
                if (c.Value == directObject || !c.Value.Dead)
                    continue;
                results.Add(c.Value);
            }

            return results;
        }
    }
}
