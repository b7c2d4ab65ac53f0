/*
 * Holds one param element. Its "type" attribute chooses between an id, a constant or an XML item,
 * and its "value" attribute supplies the text. SetAttributes receives both attributes, and Add
 * records a UIParent child as the context that id and XML-item lookups go through. Each accessor
 * checks that the value is set and that the chosen type fits the request, and throws
 * SetupPOSException otherwise. This means a param can be read only in the way its type allows.
 */
using System;
using UIParent = com.privato.pos.SetupPOS.dynamic.UIParent;
using UIObject = com.privato.pos.SetupPOS.dynamic.ui.UIObject;
using SetupPOSException = com.privato.pos.SetupPOS.util.SetupPOSException;
using Log = com.privato.pos.SetupPOS.util.Log;

namespace com.privato.pos.SetupPOS.dynamic.data
{
	/// <summary> Files used in xml.
	/// 
	/// This class represents a PARAM tag in xml.
	/// 
	/// </summary>
	public class Param : Data
	{
		/// <summary>
		/// Valid only for type "const"; it returns the stored text unchanged.
		/// </summary>
		virtual internal System.String Const
		{
			get
			{
				if (m_strValue == null)
				{
					throw new SetupPOSException("Value is null.");
				}
				if (m_iType != PARAM_TYPE_CONST)
				{
					throw new SetupPOSException("Invalid parameter request.");
				}
				return m_strValue;
			}
			
		}
		/// <summary>
		/// Holds one of the three PARAM_TYPE constants, or -1 when no type is set or the type is
		/// unsupported.
		/// </summary>
		virtual internal int Type
		{
			get
			{
				return m_iType;
			}
			
			set
			{
				switch (value)
				{
					
					case PARAM_TYPE_ID:  m_iType = value; break;
					
					case PARAM_TYPE_CONST:  m_iType = value; break;
					
					case PARAM_TYPE_XMLITEM:  m_iType = value; break;
					
					// An unsupported number is logged and stored as -1, so every typed accessor
					// then throws "Invalid parameter request."
					default:  Log.Warn("Not Supported - " + value); m_iType = - 1; break;
					
				}
			}
			
		}
		virtual internal UIObject UIObject
		{
			get
			{
				if (m_objUIParent == null)
				{
					throw new SetupPOSException("UIParent is null.");
				}
				if (m_strValue == null)
				{
					throw new SetupPOSException("Value is null.");
				}
				if (m_iType != PARAM_TYPE_ID)
				{
					throw new SetupPOSException("Invalid parameter request.");
				}
				// For type="id" value="x", this returns whatever the parent's IDManager holds
				// under "x".
				return m_objUIParent.IDManager.GetObject(m_strValue);
			}
			
		}
		virtual internal UIParent UIParent
		{
			get
			{
				return this.m_objUIParent;
			}
			
			set
			{
				this.m_objUIParent = value;
			}
			
		}
		virtual internal System.String XMLItem
		{
			get
			{
				if (m_objUIParent == null)
				{
					throw new SetupPOSException("UIParent is null.");
				}
				if (m_strValue == null)
				{
					throw new SetupPOSException("Value is null.");
				}
				if (m_iType != PARAM_TYPE_XMLITEM)
				{
					throw new SetupPOSException("Invalid parameter request.");
				}
				// Returns the item name itself; XMLItemValue below returns the property looked up
				// under that name.
				return m_strValue;
			}
			
		}
		virtual internal System.String XMLItemValue
		{
			get
			{
				if (m_objUIParent == null)
				{
					throw new SetupPOSException("UIParent is null.");
				}
				if (m_strValue == null)
				{
					throw new SetupPOSException("Value is null.");
				}
				if (m_iType != PARAM_TYPE_XMLITEM)
				{
					throw new SetupPOSException("Invalid parameter request.");
				}
				//
				// For parameters the value is the retrive from the XML
				//
				return m_objUIParent.GetProperty(m_strValue);
			}
			
		}

		internal const int PARAM_TYPE_ID = 0;
		internal const int PARAM_TYPE_CONST = 1;
		internal const int PARAM_TYPE_XMLITEM = 2;

		/// <summary>
		/// -1 until a valid "type" attribute arrives; no accessor accepts -1.
		/// </summary>
		private int m_iType = - 1;
		private UIParent m_objUIParent = null;
		
		public override void  Add(Element objNew)
		{
			// The base class handles the child first; when the child is a UIParent it also becomes
			// the lookup context, and a later UIParent child replaces an earlier one.
			base.Add(objNew);
			if (objNew is UIParent)
			{
				UIParent = (UIParent) objNew;
			}
		}
		
		public override void  SetAttributes(System.String strName, System.String strValue)
		{
			base.SetAttributes(strName, strValue);
			// Attribute names other than "type" and "value" are handled only by the base class.
			if (strName == "type")
			{
				if (String.CompareOrdinal(strValue, "id") == 0)
				{
					m_iType = PARAM_TYPE_ID;
				}
				else if (String.CompareOrdinal(strValue, "const") == 0)
				{
					m_iType = PARAM_TYPE_CONST;
				}
				else if (String.CompareOrdinal(strValue, "xmlItem") == 0)
				{
					m_iType = PARAM_TYPE_XMLITEM;
				}
				else
				{
					// The type is reset to -1 before the throw, so after a bad type no accessor
					// will answer.
					m_iType = - 1;
					throw new SetupPOSException("Invalid param type found - " + strValue);
				}
			}
			else if (strName == "value")
			{
				// A repeated "value" attribute overwrites the earlier one.
				m_strValue = strValue;
			}
		}
		
		public override System.String ToString()
		{
			System.String strType = "";
			switch (m_iType)
			{
				
				case PARAM_TYPE_ID:  strType = "id"; break;
				
				case PARAM_TYPE_CONST:  strType = "const"; break;
				
				case PARAM_TYPE_XMLITEM:  strType = "xmlItem"; break;
				
				// An unset type prints as -1, for example "Param(Value=x, type=-1)".
				case - 1:  strType = System.Convert.ToString(m_iType); break;
				
				default: strType = System.Convert.ToString(- 1); break;
				
			}
			return "Param(Value=" + m_strValue + ", type=" + strType + ")";
		}
	}
}
