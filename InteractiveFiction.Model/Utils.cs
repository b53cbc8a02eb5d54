using System;

namespace InteractiveFiction.Model
{
    public class Utils
    {
        /// <summary>
        /// Little helper function for creating a definate or indefinant article for a noun
        /// </summary>
        /// <param name="capitol">indicate a captialzed word, or not, changes the format slightly</param>
        public static string Article(string noun, bool definite, bool capitol)
        {
            if (definite)
            {
                if (capitol)
                    return "The " + noun;
                else
                    return " the " + noun;
            }
            else
            {
                // The choice between "a" and "an" looks only at the first letter, so "hour" gives
                // "a hour". An empty or all-blank noun throws.
                char[] letters = noun.Trim().ToLower().ToCharArray();

                if ((letters[0] == 'a' || letters[0] == 'e' || letters[0] == 'i' || letters[0] == 'o' || letters[0] == 'u'))
                {
                    if(capitol)
                        return "An " + noun;
                    else
                        return " an " + noun;
                }
                else
                {
                    if (capitol)
                        return "A " + noun;
                    else
                        return " a " + noun;
                }
            }
        }
        /// <summary>
        /// The player is addressed as "you" and everyone else by name. The trailing space lets the
        /// caller append the object directly.
        /// </summary>
        public static string ConjugateHave(Character subject, bool isPlayer)
        {
            if (isPlayer)
                 return "You have ";
             else
                 return subject.Name + " has ";
        }
    }
}
