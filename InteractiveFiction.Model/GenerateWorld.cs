/*
 * Builds the starting World. It adds a fixed cast plus one player character under the caller's
 * name, then gives every character default opinion entries about every character, itself included,
 * and finally overwrites a few Friendship entries by hand. DefaultWorld is the only public entry
 * point. SetupGeneralCharacterOpinions only pairs the characters already in the dictionary, so it
 * has to run after every Add.
 */
using System.Collections.Generic;

namespace InteractiveFiction.Model
{
    public class GenerateWorld
    {

        public static World DefaultWorld(string name)
        {
            World result = new World();

            // The Personality arguments are positional, so their order must match the Personality
            // constructor in Scene.cs.
            result.Characters.Add("Mr. Barclay", new Character("Mr. Barclay", false, new Personality(1, 1, 0, 1, 0.01, true, 1, 0.0)));
            result.Characters.Add("Mrs. Barclay", new Character("Mrs. Barclay", false, new Personality(0.5, 0.8, 0.5, -0.5, 0.5, false, -0.5, -0.5)));
            result.Characters.Add("Lady Bradbury", new Character("Lady Bradbury", true, new Personality(-0.5, 1, 1, 0.5, 0.5, false, -1, -1)));
            result.Characters.Add("Doctor Bloom", new Character("Doctor Bloom", true, new Personality(0, -1, -1, -1, 0.2, true, -1, 1)));
            result.Characters.Add("Professor Squid", new Character("Professor Squid", true, new Personality(1, 0, 0, 1, 1, true, 1, 0)));
            result.Characters.Add("Colonol Katsup", new Character("Colonol Katsup", true, new Personality(-1, 1, 1, -1, 1, true, -1, -1)));
            result.Characters.Add("Maria Von Reinburg", new Character("Maria Von Reinburg", true, new Personality(-1, 1, 0, 0, 1, false, 0, 0)));
            result.Characters.Add("Servant", new Character("Servant", false, new Personality(0, -1, -1, 1, 1, true, 1, 1)));
            result.Characters.Add("Maid", new Character("Maid", false, new Personality(0, -1, -1, 1, 1, false, 1, 1)));
            // The player is keyed and named by the caller's string and built without a Personality
            // argument. Dictionary.Add throws ArgumentException if that string equals one of the
            // names added above.
            result.Characters.Add(name, new Character(name, true));
            
            // This runs once the whole cast is present so every ordered pair gets entries. The
            // indexer writes below then replace the default friendship of 0 for the chosen pairs.
            SetupGeneralCharacterOpinions(result.Characters);
            result.Characters["Mr. Barclay"].Personality.Friendship[result.Characters["Mrs. Barclay"]] = 1;
            result.Characters["Mrs. Barclay"].Personality.Friendship[result.Characters["Mr. Barclay"]] = 1;
            result.Characters["Maid"].Personality.Friendship[result.Characters["Servant"]] = 0.7;
            result.Characters["Servant"].Personality.Friendship[result.Characters["Maid"]] = 0.7;
            // Friendship is directional. This entry is set one way only, so the reverse pair keeps
            // the default 0 from setup.
            result.Characters["Colonol Katsup"].Personality.Friendship[result.Characters["Professor Squid"]] = -0.5;
            result.Characters["Mr. Barclay"].Personality.Friendship[result.Characters["Maria Von Reinburg"]] = -2;
            result.Characters["Maria Von Reinburg"].Personality.Friendship[result.Characters["Mr. Barclay"]] = -2;
            return result;
        }

        /// <summary>
        /// For every ordered pair of characters, a character paired with itself included, this adds
        /// Friendship, PerVirtue and PerPower entries only where the key is still absent, so values
        /// already present survive. Self entries get friendship 1 and the character's own
        /// VirtueSelfishness and PowerWeakness.
        /// </summary>
        private static void SetupGeneralCharacterOpinions(Dictionary<string, Character> characters)
        {
            foreach (var outer in characters)
            {
                foreach (var inner in characters)
                {
                    if (outer.Value == inner.Value)
                    {
                        if (!outer.Value.Personality.Friendship.ContainsKey(inner.Value))
                            outer.Value.Personality.Friendship.Add(inner.Value, 1);
                        if (!outer.Value.Personality.PerVirtue.ContainsKey(inner.Value))
                            outer.Value.Personality.PerVirtue.Add(inner.Value, inner.Value.Personality.VirtueSelfishness);
                        if (!outer.Value.Personality.PerPower.ContainsKey(inner.Value))
                            outer.Value.Personality.PerPower.Add(inner.Value, inner.Value.Personality.PowerWeakness);
                    }
                    else
                    {
                        if (!outer.Value.Personality.Friendship.ContainsKey(inner.Value))
                            outer.Value.Personality.Friendship.Add(inner.Value, 0);
                        // Another character's perceived virtue is the mean of that character's
                        // VirtueSelfishness and the viewer's AccordVirtue. With 1 and -0.5 this
                        // gives (1 + -0.5) * 0.5 = 0.25. PerPower below works the same way with
                        // PowerWeakness and AccordPower.
                        if (!outer.Value.Personality.PerVirtue.ContainsKey(inner.Value))
                            outer.Value.Personality.PerVirtue.Add(inner.Value, (inner.Value.Personality.VirtueSelfishness + outer.Value.Personality.AccordVirtue) * 0.5);
                        if (!outer.Value.Personality.PerPower.ContainsKey(inner.Value))
                            outer.Value.Personality.PerPower.Add(inner.Value, (inner.Value.Personality.PowerWeakness + outer.Value.Personality.AccordPower) * 0.5);
                    }
                }
            }
        }
    }
}
