using System.Collections;

using com.privato.pos.SetupPOS.@dynamic.action;
using com.privato.pos.SetupPOS.@dynamic.ui;

namespace com.privato.pos.SetupPOS.@dynamic.data
{
	/// <summary>
	/// An entry of a choice, or the checked/unchecked state of a checkbox ("type" check or
	/// uncheck). Its actions run when it is selected (onEntry) and when another one is
	/// (onExit).
	/// </summary>
	public class Item : Data
	{
		internal const int TYPE_CHECK = 0;
		internal const int TYPE_UNCHECK = 1;

		private int m_iType = -1;
		private DataLabel m_objLabel = null;
		private ArrayList m_listOfActions = new ArrayList();

		public Item()
		{
		}

		internal int Type
		{
			get { return m_iType; }
		}

		/// <summary>
		/// The text of the label in the chosen language, "" without labels.
		/// </summary>
		internal string Label
		{
			get { return (m_objLabel == null) ? "" : m_objLabel.Value; }
		}

		internal ArrayList ListOfActions
		{
			get { return m_listOfActions; }
		}

		public override void Add(Element objNew)
		{
			if (objNew is DataLabel)
			{
				m_objLabel = DataLabel.Prefer(m_objLabel, (DataLabel) objNew);
			}
			else if (objNew is Action)
			{
				m_listOfActions.Add(objNew);
			}
		}

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes(strName, strValue);
			if (strName == "type")
			{
				switch (strValue)
				{
					case "check": m_iType = TYPE_CHECK; break;
					case "uncheck": m_iType = TYPE_UNCHECK; break;
					default: m_iType = -1; break;
				}
			}
		}

		internal void OnEntry()
		{
			UIObject.Execute(m_listOfActions, Action.ACTION_ON_ENTRY);
		}

		internal void OnExit()
		{
			UIObject.Execute(m_listOfActions, Action.ACTION_ON_EXIT);
		}
	}
}
