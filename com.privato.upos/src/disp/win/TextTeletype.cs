using System.Collections;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// A text output one character at a time: from what the window shows (its TextDisplayData),
	/// each step writes the next character at the cursor and draws it, or the viewport when the
	/// window scrolled.
	/// </summary>
	public class TextTeletype : BaseDisplayTeletype
	{
		protected TextDisplayData m_objTextDisplayData;
		protected TextDisplayData m_objNextDisplayData;
		protected ArrayList m_vTeletypeData = new ArrayList();
		protected int m_iIndex;
		protected int m_iCursorRow;
		protected int m_iCursorColumn;
		protected CapWindowStruct m_objCapWindowStruct;
		protected int m_iAttribute = DisplayConst.ATTRIBUTE_NULL;
		protected byte[] m_abyOutputCommand = new byte[0];

		public event TeletypeNotifyHandler TeletypeNotifyEvent;

		public virtual byte[] GetOutputCommand()
		{
			return m_abyOutputCommand;
		}

		/// <summary>
		/// Prepares the next character; the first one goes to the cursor position of the text.
		/// </summary>
		public virtual void CreateNextOutputData()
		{
			m_abyOutputCommand = new byte[0];
			if (IsEndFlag() || m_objTextDisplayData == null)
			{
				return;
			}
			m_objNextDisplayData = (TextDisplayData)m_objTextDisplayData.Clone();
			if (m_iIndex == 0)
			{
				m_objNextDisplayData.SetCursorPosition(m_iCursorRow, m_iCursorColumn);
			}
			bool bScrolled = m_objNextDisplayData.WriteCharacter((CharacterDataStruct)m_vTeletypeData[m_iIndex]);
			m_abyOutputCommand = bScrolled ? m_objNextDisplayData.CreateOutputCommand(0, 0) : m_objNextDisplayData.CreateCharacterCommand();
		}

		public virtual TextDisplayData GetTextDisplayData()
		{
			return m_objTextDisplayData;
		}

		public virtual ArrayList GetTeletypeData()
		{
			return m_vTeletypeData;
		}

		/// <summary>
		/// Whether every character is out.
		/// </summary>
		public virtual bool IsEndFlag()
		{
			return m_vTeletypeData == null || m_iIndex >= m_vTeletypeData.Count;
		}

		public virtual void SetTextDisplayData(TextDisplayData objDisplayTextData)
		{
			m_objTextDisplayData = objDisplayTextData;
		}

		public virtual void SetCursorPosition(int iCursorRow, int iCursorColumn)
		{
			m_iCursorRow = iCursorRow;
			m_iCursorColumn = iCursorColumn;
		}

		public virtual void SetCapWindowStruct(CapWindowStruct objCapWindowStruct)
		{
			m_objCapWindowStruct = objCapWindowStruct;
		}

		public virtual void SetTeletypeData(ArrayList vTeletypeData)
		{
			m_vTeletypeData = vTeletypeData;
			m_iIndex = 0;
		}

		/// <summary>
		/// The prepared character is out: the window shows it now.
		/// </summary>
		public virtual void CompleteOutput()
		{
			if (m_objNextDisplayData == null)
			{
				return;
			}
			m_objTextDisplayData = m_objNextDisplayData;
			m_objNextDisplayData = null;
			m_iIndex++;
			TeletypeNotifyHandler objHandler = TeletypeNotifyEvent;
			if (objHandler != null)
			{
				objHandler(new TeletypeNotifyEvent(m_objTextDisplayData));
			}
		}

		/// <summary>
		/// Writes every character left at once and draws the viewport.
		/// </summary>
		public virtual byte[] CreateAllOutputData()
		{
			if (m_objTextDisplayData == null)
			{
				return new byte[0];
			}
			TextDisplayData objData = (TextDisplayData)m_objTextDisplayData.Clone();
			if (m_iIndex == 0)
			{
				objData.SetCursorPosition(m_iCursorRow, m_iCursorColumn);
			}
			for (; m_iIndex < m_vTeletypeData.Count; m_iIndex++)
			{
				objData.WriteCharacter((CharacterDataStruct)m_vTeletypeData[m_iIndex]);
			}
			m_objTextDisplayData = objData;
			return objData.CreateOutputCommand(0, 0);
		}

		public virtual void SetAttribute(int iAttribute)
		{
			m_iAttribute = iAttribute;
		}

		public virtual int GetAttribute()
		{
			return m_iAttribute;
		}

		/// <summary>
		/// The attribute of the text, given with its characters.
		/// </summary>
		public virtual int GetTeletypeAttribute()
		{
			return m_iAttribute;
		}

		public virtual void DeleteInstance()
		{
			m_objNextDisplayData = null;
			TeletypeNotifyEvent = null;
		}
	}
}
