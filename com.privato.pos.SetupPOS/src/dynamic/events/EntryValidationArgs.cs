/*
 * Event data for entry validation. The type is limited to the valid and invalid constants and is
 * checked through the setter, which the constructor also uses.
 */
using System;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.@dynamic.events
{
	internal class EntryValidationArgs : EventArgs
	{
		/// <summary>Used to validate an entry is valid.</summary>
		internal const int EVENT_ENTRY_VALID = 0;
		/// <summary>Used to invalidate an entry.</summary>
		internal const int EVENT_ENTRY_INVALID = 1;

		/// <summary>
		/// Holds -1 only until the constructor assigns a type.
		/// </summary>
		private int m_iType = -1;
		private String m_strMessage = "";

		/// <summary>Will reterieve the type.</summary>
		internal virtual int Type
		{
			get
			{
				return m_iType;
			}
			set
			{
				// Any other number, such as 2, throws, so an args object with an unsupported type
				// can never be constructed.
				if(value != EVENT_ENTRY_VALID && value != EVENT_ENTRY_INVALID)
				{
					throw new SetupPOSException("Type not supported - " + value);
				}
				m_iType = value;
			}
		}

		internal virtual string Message
		{
			get{return m_strMessage;}
			set{m_strMessage = value;}
		}

		internal EntryValidationArgs(int iType)
		{
			Type = iType;
		}
	}
}
