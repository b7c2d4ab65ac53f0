namespace com.privato.pos.SetupPOS.dynamic
{
	/// <summary>
	/// One tag of a setup XML: DynamicUIParser passes it its attributes and its children, and
	/// hands every element the UIParent of the document through Add.
	/// </summary>
	public interface Element
	{
		void Add(Element objNew);

		void SetAttributes(string strName, string strValue);
	}
}
