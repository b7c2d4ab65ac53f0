using System;
using System.Collections;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace com.privato.pos.SetupPOS.util
{
	/// <summary>
	/// Key/value store kept as XML: &lt;properties&gt;&lt;entry key="k"&gt;value&lt;/entry&gt;...&lt;/properties&gt;.
	/// Used for SetupPOS.properties and for the locale files.
	/// </summary>
	public class Properties
	{
		private const string XML_ROOT = "properties";
		private const string XML_ENTRY = "entry";
		private const string ATTRIB_KEY = "key";

		private Hashtable m_objValues = new Hashtable();

		/// <summary>
		/// Escapes the XML special characters of a value, e.g. "a&lt;b" gives "a&amp;lt;b".
		/// </summary>
		public static string Encode(string strValue)
		{
			return SecurityElement.Escape(strValue);
		}

		/// <summary>
		/// Null when the key is absent; setting null removes the key.
		/// </summary>
		public string this[string strKey]
		{
			get
			{
				return (string) m_objValues[strKey];
			}
			set
			{
				if (value == null)
				{
					m_objValues.Remove(strKey);
				}
				else
				{
					m_objValues[strKey] = value;
				}
			}
		}

		public string this[string strKey, string strDefault]
		{
			get
			{
				string strValue = this[strKey];
				return (strValue == null) ? strDefault : strValue;
			}
		}

		public void Clear()
		{
			m_objValues.Clear();
		}

		public void Load(string strPath)
		{
			using (FileStream objStream = new FileStream(strPath, FileMode.Open, FileAccess.Read))
			{
				Load(objStream);
			}
		}

		/// <summary>
		/// Adds the entries of the stream; keys already held are overwritten.
		/// </summary>
		public void Load(Stream objStream)
		{
			XmlDocument objDocument = new XmlDocument();
			objDocument.XmlResolver = null;
			objDocument.Load(objStream);
			foreach (XmlNode objNode in objDocument.DocumentElement.ChildNodes)
			{
				XmlElement objElement = objNode as XmlElement;
				if (objElement != null && objElement.Name == XML_ENTRY && objElement.HasAttribute(ATTRIB_KEY))
				{
					m_objValues[objElement.GetAttribute(ATTRIB_KEY)] = objElement.InnerText;
				}
			}
		}

		/// <summary>
		/// Writes all entries sorted by key, with the header as a comment.
		/// </summary>
		public void Save(string strPath, string strHeader)
		{
			ArrayList listKeys = new ArrayList(m_objValues.Keys);
			listKeys.Sort(StringComparer.Ordinal);
			XmlTextWriter objWriter = new XmlTextWriter(strPath, new UTF8Encoding(false));
			try
			{
				objWriter.Formatting = Formatting.Indented;
				objWriter.WriteStartDocument();
				if (strHeader != null)
				{
					objWriter.WriteComment(" " + strHeader.Replace("--", "- -") + " ");
				}
				objWriter.WriteStartElement(XML_ROOT);
				foreach (string strKey in listKeys)
				{
					objWriter.WriteStartElement(XML_ENTRY);
					objWriter.WriteAttributeString(ATTRIB_KEY, strKey);
					objWriter.WriteString((string) m_objValues[strKey]);
					objWriter.WriteEndElement();
				}
				objWriter.WriteEndElement();
				objWriter.WriteEndDocument();
			}
			finally
			{
				objWriter.Close();
			}
		}
	}
}
