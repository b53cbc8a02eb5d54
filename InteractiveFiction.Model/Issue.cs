/*
 * Issue holds no state, and its constructor does nothing.
 */
namespace InteractiveFiction.Model
{
    public class Issue
    {
        public Issue()
        {

        }
    }
}
