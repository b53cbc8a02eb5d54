using System;

namespace InteractiveFiction.Model
{
	/// <summary>
	/// An abstract class that represents a noun.
	/// </summary>
	public class Noun
	{
		/// <summary>
		/// Gets the name of the Noun.
		/// </summary>
		/// <value>The name.</value>
		public String Name { get; private set; }

		/// <summary>
		/// Gets whether the Noun has a definite article such as "the" or not, such has "an".
		/// </summary>
		/// <value><c>true</c> if definite article; otherwise, <c>false</c>.</value>
		public Boolean DefiniteArticle { get; private set; }

		public Noun(String name)
		{
			// DefiniteArticle is never set here, so it stays false.
			Name = name;
		}
	}
}
