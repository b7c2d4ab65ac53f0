using System;
using System.Collections;

namespace com.privato.pos.SetupPOS.util
{
	/// <summary>
	/// Specialized comparator for comparing locales. Compares two locales
	/// by language and country. A locale with language is greater than one
	/// without. A locale with country is greater than one without;
	/// </summary>
	public class LocaleComparator : IComparer
	{
		/// <summary>
		/// Default language/country information: for inner use. 
		/// </summary>
		internal String m_strDefaultString = "";
		internal String m_strDefaultLanguage = "";
		internal String m_strDefaultCountry = "";

		/// <summary>
		/// Create a locale comparator.
		/// </summary>
		/// <param name="strDefaultLocale"> Default locale for comparison</param>
		public LocaleComparator(String strDefaultLocale) 
		{
			// Only "lang" or "lang-country" set the defaults; any other shape leaves all three
			// empty, so every string then matches StartsWith and EndsWith.
			string[] arrParts = strDefaultLocale.Split(new char[] {'-'});

			switch (arrParts.Length)
			{
				case 1:
					m_strDefaultLanguage = arrParts[0];
					m_strDefaultString = m_strDefaultLanguage;
					break;
				case 2:
					m_strDefaultLanguage = arrParts[0];
					m_strDefaultCountry = arrParts[1];
					m_strDefaultString = m_strDefaultLanguage + "-" + m_strDefaultCountry;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Compares its two arguments for order. Returns a negative integer,
		/// zero, or a positive integer as the first argument is less than, equal
		/// to, or greater than the second. 
		/// </summary>
		/// <param name="objFirst">String Object representing the first locale</param>
		/// <param name="objSecond">String Object representing the second locale</param>
		/// <returns>a negative, zero, or a positive interger</returns>
		public virtual int Compare(object objFirst, object objSecond) 
		{
			// Both arguments must be strings; a null or other type throws here.
			String strFirst = (String) objFirst;
			String strSecond = (String) objSecond;

			// See if they're the same
			if (strFirst.Equals(strSecond))
			{
				return 0;
			}
		
			// First, see if either one is the same as the default locale
			if (strFirst.Equals(m_strDefaultString)) 
			{
				return -1;
			}
			if (strSecond.Equals(m_strDefaultString)) 
			{
				return 1;
			}

			// Next, see if the languages match the language of the default
			// locale. If so, the language match counts as more important
			// than the country match, so we check that next. So, at this
			// point, if one locale has a matching language, bias that one.
	
			if (strFirst.StartsWith(m_strDefaultLanguage) 
				&& strSecond.StartsWith(m_strDefaultLanguage)) 
			{
				if (strFirst.Equals(m_strDefaultLanguage)) 
				{
					return -1;
				}
				if (strSecond.Equals(m_strDefaultLanguage)) 
				{
					return 1;
				}
				if (strFirst.EndsWith(m_strDefaultCountry) && !strSecond.EndsWith(m_strDefaultCountry)) 
				{
					return -1;
				}
				if (strSecond.EndsWith(m_strDefaultCountry) && !strFirst.EndsWith(m_strDefaultCountry)) 
				{
					return 1;
				}
			} 
			else 
			{
				if (strFirst.StartsWith(m_strDefaultLanguage)) 
				{
					return -1;
				}
				if (strSecond.StartsWith(m_strDefaultLanguage)) 
				{
					return 1;
				}

				// At this point, either the languages don't match at all
				// (which means there's no significance to the current order
				// of the arguments) or both contain the right language. So,
				// now check to see if the country matches. Use a bias if so.
		
				if (strFirst.EndsWith(m_strDefaultCountry) 
					&& strSecond.EndsWith(m_strDefaultCountry)) 
				{
					if (strFirst.Equals(m_strDefaultCountry)) 
					{
						return -1;
					}
					if (strSecond.Equals(m_strDefaultCountry)) 
					{
						return 1;
					}
					if (strFirst.EndsWith(m_strDefaultCountry)) 
					{
						return -1;
					}
					if (strSecond.EndsWith(m_strDefaultCountry)) 
					{
						return 1;
					}
				} 
				else 
				{
					if (strFirst.EndsWith(m_strDefaultCountry)) 
					{
						return -1;
					}
					if (strSecond.EndsWith(m_strDefaultCountry)) 
					{
						return 1;
					}
				
					// If we've gotten this far, none of the matches really
					// count, so just return 0
				}
			}
			// Locales that match nothing tie, which leaves their relative order to the sort.
			return 0;
		}
	}
}
