using com.privato.pos.SetupPOS.prop;

namespace com.privato.pos.SetupPOS.@dynamic.data
{
	/// <summary>
	/// A label: "value", "lang" such as "en_EN", and "location" ("right" puts it right of the
	/// widget; 0, the default, is left).
	/// </summary>
	public class DataLabel : Data
	{
		private string m_strLang = "";
		private int m_iLocation = 0;

		internal int Location
		{
			get { return m_iLocation; }
		}

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes(strName, strValue);
			if (strName == "lang")
			{
				m_strLang = strValue;
			}
			else if (strName == "location")
			{
				m_iLocation = (strValue == "right") ? 1 : 0;
			}
		}

		/// <summary>
		/// Of two labels of one element, keeps the first unless the new one is in the language of
		/// Config.Locale, e.g. "ja_JP" for "ja-JP".
		/// </summary>
		internal static DataLabel Prefer(DataLabel objCurrent, DataLabel objNew)
		{
			if (objCurrent == null)
			{
				return objNew;
			}
			SetupPOSProps objProps = SetupPOSProps.Instance;
			try
			{
				string strLanguage = Language(objProps.GetString(SetupPOSProps.LOCALE));
				if ((strLanguage.Length > 0) && (Language(objNew.m_strLang) == strLanguage)
					&& (Language(objCurrent.m_strLang) != strLanguage))
				{
					return objNew;
				}
			}
			finally
			{
				objProps.Release();
			}
			return objCurrent;
		}

		private static string Language(string strLocale)
		{
			return (strLocale.Length >= 2) ? strLocale.Substring(0, 2) : "";
		}
	}
}
