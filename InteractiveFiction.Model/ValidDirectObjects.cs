/*
 * Decides whether a verb needs a direct object and which characters can fill that slot for a given
 * subject in a scene. A pending Bribe or AskAboutPerson stimulus overrides the verb and forces the
 * target to whoever caused it. Otherwise the verb selects an empty list, an exception, or every
 * living on-stage character except the subject.
 */
using System;
using System.Collections.Generic;

namespace InteractiveFiction.Model
{
    public class ValidDirectObjects
    {
        public bool TakesDirectObject(Verb verb)
        {
            switch(verb)
            {
                case Verb.Die:
                case Verb.Eat:
                case Verb.Wait:
                case Verb.Enter:
                case Verb.Exit:
                case Verb.EvilResponse:
                case Verb.Fume:
                case Verb.GoodResponse:
                case Verb.Lament:
                case Verb.NoResponse:
                case Verb.ProposeIssue:
                case Verb.Quail:
                case Verb.Rejoice:
                    return false;
                default:
                    return true;
            }
        }

        public List<Character> GetValidDirectObjects(Verb verb, Scene scene, Character subject)
        {
            List<Character> result = new List<Character>();

            // Only the first stimulus counts. If it is a bribe or a question about someone, the
            // sole target is that stimulus's subject, so the reply goes back to the character who
            // acted.
            if (subject.Stimuli.Count > 0 && (subject.Stimuli[0]._verb == Verb.Bribe || subject.Stimuli[0]._verb == Verb.AskAboutPerson))
            {
                result.Add(subject.Stimuli[0]._subject);
                return result;
            }

            switch (verb)
            {
                // These verbs give an empty list of direct objects.
                case Verb.AgreeWith:
                case Verb.ArgueAgainst:
                case Verb.Aquit:
                case Verb.Convict:
                case Verb.Die:
                case Verb.Eat:
                case Verb.Enter:
                case Verb.Exit:
                case Verb.Fume:
                case Verb.Lament:
                case Verb.Quail:
                case Verb.Rejoice:
                case Verb.Wait:
                    break;
                // Response verbs are not offered to the player, so asking for their targets throws
                // instead of returning a list.
                case Verb.ProposeIssue:
                    throw new Exception("The player isn't allowed to use the verb ProposeIssue.");
                case Verb.GoodResponse:
                    throw new Exception("The player isn't allowed to use the verb GoodResponse.");
                case Verb.EvilResponse:
                    throw new Exception("The player isn't allowed to use the verb EvilResponse.");
                case Verb.NoResponse:
                    throw new Exception("The player isn't allowed to use the verb NoResponse.");
                default:
                    // Dead characters and the subject itself are left out. The order of the result
                    // follows CharactersOnStage.
                    foreach (Character c in scene.CharactersOnStage)
                    {
                        if (c == subject || c.Dead)
                            continue;
                        result.Add(c);
                    }
                    break;
            }
            return result;
        }
    }
}
