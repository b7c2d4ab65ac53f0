namespace com.privato.upos.check
{
	/// <summary> Splits a string into tokens at any of the delimiter characters; runs of delimiters
	/// make no empty tokens.
	/// </summary>
	public class Tokenizer
	{
		private string[] m_astrTokens;
		private int m_iNext;

		/// <summary> Constructor</summary>
		/// <param name="strSource">string to split</param>
		/// <param name="strDelimiters">delimiter characters</param>
		public Tokenizer(string strSource, string strDelimiters)
		{
			m_astrTokens = strSource.Split(strDelimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary> Number of tokens not taken yet</summary>
		public int Count
		{
			get
			{
				return m_astrTokens.Length - m_iNext;
			}
		}

		/// <summary> The next token</summary>
		/// <exception cref="System.InvalidOperationException">no token is left</exception>
		public string NextToken()
		{
			if (m_iNext >= m_astrTokens.Length)
			{
				throw new System.InvalidOperationException("No token is left.");
			}
			return m_astrTokens[m_iNext++];
		}
	}
}
