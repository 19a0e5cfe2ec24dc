/*
 * Splits a format pattern into runs of the same character, which the time pickers use to lay out
 * their inputs.
 */
using System.Collections;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Splits a format pattern into runs of identical characters.
	/// </summary>
	internal class FormatTokenizer
	{
		private string pattern;
		protected string Pattern
		{
			get { return pattern; }
			set { pattern = value; }
		}

		public FormatTokenizer( string pattern)
		{
			Pattern = pattern;
		}

		/// <summary>
		/// Each run of equal characters becomes one token. For example, "hh:mm tt" gives "hh", ":",
		/// "mm", " ", "tt". A null or empty pattern gives an empty array.
		/// </summary>
		public string[] ToStringArray()
		{
			ArrayList tokens = new ArrayList();
			if( Pattern != null && Pattern.Length > 0)
			{
				char[] patternChars = Pattern.ToCharArray();
				int position = 0;
				while( position < patternChars.Length)
				{
					char runChar = patternChars[position];
					string token = string.Empty;
					while( position < patternChars.Length && patternChars[position] == runChar)
					{
						token += patternChars[position];
						position++;
					}
					tokens.Add( token);
				}
			}
			return (string[]) tokens.ToArray( typeof(string));
		}
	}
}
