/*
 * Applies attribute name/value pairs to a UI object from a parameter list and then refreshes it.
 * It does nothing while XMLItemsHandler.m_IgnoreResetItems is set.
 */
#region Imports
using System;
using System.Windows.Forms;
using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.util;
#endregion

namespace com.privato.pos.SetupPOS.dynamic.util
{
	#region AttributeHandler
	public class AttributeHandler
	{
		public void SetAttribute(Param[] aobjParam)
		{
			if (XMLItemsHandler.m_IgnoreResetItems) {
			    return;
			}

			int i = 0;
			UIObject objDynamicUI = null;

			// Finds the first ID parameter among all but the last two, logging each non-ID one it
			// passes; with none found, nothing is applied.
			for(; i < aobjParam.Length-2; i++)
			{
				if (aobjParam[i].Type == Param.PARAM_TYPE_ID)
				{
					objDynamicUI = aobjParam[i].UIObject;
					i++;
					break;
				}
				Log.Warn("ID param expected");
			}

			if (objDynamicUI == null)
			{
				return;
			}

			// Reads the rest as name/value pairs, and a trailing odd parameter is ignored. For
			// example, with [ID, "visible", "false"] the ID sits at index 0 and the pair at
			// indexes 1 and 2. A pair with a missing name or value is skipped.
			for(; i < aobjParam.Length-1; i += 2)
			{
				string strName = null;

				switch(aobjParam[i].Type)
				{
					case Param.PARAM_TYPE_CONST: strName = aobjParam[i].Const; break;
					default: Log.Warn("Const Param expected"); break;
				}

				string strValue = null;

				switch(aobjParam[i+1].Type)
				{
					case Param.PARAM_TYPE_CONST:
						strValue = aobjParam[i+1].Const; break;
					case Param.PARAM_TYPE_XMLITEM:
						strValue = aobjParam[i+1].UIParent.Entry[aobjParam[i+1].XMLItem,true];
						break;
					default:
						Log.Warn("Const or XMLItem Param expected"); break;
				}

				if ((strName != null) && (strValue != null))
				{
					objDynamicUI.SetAttributes(strName, strValue);
				}
			}
			
			// A refresh failure is only logged, and the attributes already set remain.
			try
			{
				objDynamicUI.Refresh();
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
		}
	}
	#endregion
}
