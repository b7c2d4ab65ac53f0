/*
 * Base data element built from XML. SetAttributes keeps only the "value" attribute, which is
 * exposed through Value and ToString. Add ignores children unless a subclass overrides it.
 */
namespace com.privato.pos.SetupPOS.@dynamic.data
{
	/// <summary>Class that represents anything dealing with the DataFactory.</summary>
	public class Data: Element
	{
		protected internal virtual string Value
		{
			get{return m_strValue;}
		}

		protected string m_strValue = "";
		
		public virtual void Add(Element objNew)
		{
		}

        // XML.NET Parsing
		public virtual void SetAttributes(string strName, string strValue)
		{
			if(strName == "value")
			{
				m_strValue = strValue;
			}
		}

		public override string ToString()
		{
			return "Data(" + this.GetType().Name + ", DataValue=" + m_strValue + ")";
		}
	}
}
