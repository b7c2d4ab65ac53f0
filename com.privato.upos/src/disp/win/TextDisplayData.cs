using com.privato.uposcommon.util;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// The logical area of a window: its characters by row and column, and its cursor. It writes
	/// characters as DisplayText does and draws the viewport.
	/// </summary>
	/// <remarks>
	/// A character takes its width and height (times its rates) from the cursor on; it goes on the
	/// next row (its height and line spacing lower) when it does not fit on the row, so the cursor
	/// may stand one past the last column. A row that does not fit under the window scrolls the
	/// window up. CR moves the cursor to the first column, LF to the first column of the next row.
	/// </remarks>
	public class TextDisplayData
	{
		protected CapWindowStruct m_objCapWindowStruct;
		protected CharacterDataStruct[][] m_aaobjCharacterData = new CharacterDataStruct[0][];
		protected CharacterDataStruct m_objNoCharacter;
		protected CapEscapeSequenceStruct m_objCapEscapeSequenceStruct;
		protected bool m_bSupportMultibyteCommand;
		protected int m_iCursorRow;
		protected int m_iCursorColumn;
		/// <summary>Position of the character written last; -1 after a control character.</summary>
		protected int m_iLastRow = -1;
		protected int m_iLastColumn = -1;
		protected DisplayWindowCommand m_objCommand = new DisplayWindowCommand();

		public virtual void SetCapWindowStruct(CapWindowStruct objCapWindowStruct)
		{
			m_objCapWindowStruct = objCapWindowStruct;
		}

		public virtual CapWindowStruct GetCapWindowStruct()
		{
			return m_objCapWindowStruct;
		}

		/// <summary>
		/// Makes an empty logical area of the size given.
		/// </summary>
		public virtual void CreateCharacterDataStruct(int iRows, int iColumns)
		{
			m_aaobjCharacterData = new CharacterDataStruct[iRows][];
			for (int i = 0; i < iRows; i++)
			{
				m_aaobjCharacterData[i] = new CharacterDataStruct[iColumns];
			}
			m_iCursorRow = 0;
			m_iCursorColumn = 0;
		}

		/// <summary>
		/// What an empty place shows; null shows nothing in a graphic window and a space in a
		/// text window.
		/// </summary>
		public virtual void SetNoCharacter(CharacterDataStruct objNoCharacter)
		{
			m_objNoCharacter = objNoCharacter;
		}

		public virtual void SetInternalAttribute(CharacterDataStruct objInternalAttribute)
		{
		}

		public virtual void SetCapEscapeSequenceStruct(CapEscapeSequenceStruct objCapEscapeSequenceStruct)
		{
			m_objCapEscapeSequenceStruct = objCapEscapeSequenceStruct;
		}

		public virtual void SetSupportMultibyteCommand(bool bSupportMultibyteCommand)
		{
			m_bSupportMultibyteCommand = bSupportMultibyteCommand;
		}

		public virtual int GetRows()
		{
			return m_aaobjCharacterData.Length;
		}

		public virtual int GetColumns()
		{
			return m_aaobjCharacterData.Length == 0 ? 0 : m_aaobjCharacterData[0].Length;
		}

		public virtual int GetCursorRow()
		{
			return m_iCursorRow;
		}

		public virtual int GetCursorColumn()
		{
			return m_iCursorColumn;
		}

		public virtual void SetCursorPosition(int iRow, int iColumn)
		{
			m_iCursorRow = iRow;
			m_iCursorColumn = iColumn;
		}

		/// <summary>
		/// The character at a place, or null when the place is empty or outside the area.
		/// </summary>
		public virtual CharacterDataStruct GetCharacterData(int iRow, int iColumn)
		{
			if (iRow < 0 || iRow >= GetRows() || iColumn < 0 || iColumn >= GetColumns())
			{
				return null;
			}
			return m_aaobjCharacterData[iRow][iColumn];
		}

		/// <summary>
		/// Writes a character (or acts on a control character) at the cursor and moves the cursor.
		/// </summary>
		/// <returns>Whether the window scrolled up to make room.</returns>
		public virtual bool WriteCharacter(CharacterDataStruct objCharacter)
		{
			int iWidth = objCharacter.GetCharWidth() * objCharacter.GetWidthRate();
			int iHeight = objCharacter.GetCharHeight() * objCharacter.GetHeightRate();
			int iLineHeight = iHeight + objCharacter.GetLineSpacing();

			m_iLastRow = -1;
			m_iLastColumn = -1;
			if (objCharacter.GetDataType() == CharacterDataStruct.DATA_TYPE_CONTROL)
			{
				m_iCursorColumn = 0;
				if (objCharacter.GetCharData()[0] == 0x0A)
				{
					m_iCursorRow += iLineHeight;
					return FitRow(iHeight, iLineHeight);
				}
				return false;
			}

			if (m_iCursorColumn + iWidth > GetColumns())
			{
				m_iCursorColumn = 0;
				m_iCursorRow += iLineHeight;
			}
			bool bScrolled = FitRow(iHeight, iLineHeight);
			for (int iRow = m_iCursorRow; iRow < m_iCursorRow + iHeight && iRow < GetRows(); iRow++)
			{
				for (int iColumn = m_iCursorColumn; iColumn < m_iCursorColumn + iWidth && iColumn < GetColumns(); iColumn++)
				{
					m_aaobjCharacterData[iRow][iColumn] = null;
				}
			}
			m_aaobjCharacterData[m_iCursorRow][m_iCursorColumn] = objCharacter;
			m_iLastRow = m_iCursorRow;
			m_iLastColumn = m_iCursorColumn;
			m_iCursorColumn += iWidth;
			return bScrolled;
		}

		/// <summary>
		/// Scrolls the window up until a row of the height given fits at the cursor.
		/// </summary>
		protected virtual bool FitRow(int iHeight, int iLineHeight)
		{
			bool bScrolled = false;
			while (m_iCursorRow + iHeight > GetRows() && m_iCursorRow > 0)
			{
				MoveData(DisplayServiceConst.DISP_ST_UP, iLineHeight);
				m_iCursorRow -= iLineHeight;
				bScrolled = true;
			}
			if (m_iCursorRow < 0)
			{
				m_iCursorRow = 0;
			}
			return bScrolled;
		}

		/// <summary>
		/// Empties the area and puts the cursor home.
		/// </summary>
		public virtual void ClearData()
		{
			CreateCharacterDataStruct(GetRows(), GetColumns());
		}

		/// <summary>
		/// Moves the characters of the area by units in a direction (DisplayScrollText); what
		/// leaves the area is lost, what comes in is empty.
		/// </summary>
		public virtual void MoveData(int iDirection, int iUnits)
		{
			int iRows = GetRows();
			int iColumns = GetColumns();
			int iRowShift = iDirection == DisplayServiceConst.DISP_ST_UP ? iUnits : iDirection == DisplayServiceConst.DISP_ST_DOWN ? -iUnits : 0;
			int iColumnShift = iDirection == DisplayServiceConst.DISP_ST_LEFT ? iUnits : iDirection == DisplayServiceConst.DISP_ST_RIGHT ? -iUnits : 0;
			CharacterDataStruct[][] aaobjMoved = new CharacterDataStruct[iRows][];
			for (int iRow = 0; iRow < iRows; iRow++)
			{
				aaobjMoved[iRow] = new CharacterDataStruct[iColumns];
				for (int iColumn = 0; iColumn < iColumns; iColumn++)
				{
					aaobjMoved[iRow][iColumn] = GetCharacterData(iRow + iRowShift, iColumn + iColumnShift);
				}
			}
			m_aaobjCharacterData = aaobjMoved;
		}

		/// <summary>
		/// Draws the viewport showing the area from a row and a column on (which may lie outside
		/// the area: a marquee walks in from there).
		/// </summary>
		public virtual byte[] CreateOutputCommand(int iTopRow, int iLeftColumn)
		{
			ByteArray oCommand = new ByteArray(new byte[0]);
			int iTable = -1;
			bool bReverse = false;
			for (int iRow = 0; iRow < m_objCapWindowStruct.GetViewportRows(); iRow++)
			{
				oCommand.Append(m_objCommand.GetMoveCursorCommand(m_objCapWindowStruct.GetStartRow() + iRow, m_objCapWindowStruct.GetStartColumn()));
				for (int iColumn = 0; iColumn < m_objCapWindowStruct.GetViewportColumns(); iColumn++)
				{
					AppendCharacter(oCommand, GetCharacterData(iTopRow + iRow, iLeftColumn + iColumn), ref iTable, ref bReverse);
				}
			}
			if (bReverse)
			{
				oCommand.Append(m_objCommand.GetReverseCommand(false));
			}
			return oCommand.GetBytes();
		}

		/// <summary>
		/// Draws the character written last, when the viewport shows it.
		/// </summary>
		public virtual byte[] CreateCharacterCommand()
		{
			ByteArray oCommand = new ByteArray(new byte[0]);
			if (m_iLastRow >= 0 && m_iLastRow < m_objCapWindowStruct.GetViewportRows() && m_iLastColumn < m_objCapWindowStruct.GetViewportColumns())
			{
				int iTable = -1;
				bool bReverse = false;
				oCommand.Append(m_objCommand.GetMoveCursorCommand(m_objCapWindowStruct.GetStartRow() + m_iLastRow, m_objCapWindowStruct.GetStartColumn() + m_iLastColumn));
				AppendCharacter(oCommand, m_aaobjCharacterData[m_iLastRow][m_iLastColumn], ref iTable, ref bReverse);
				if (bReverse)
				{
					oCommand.Append(m_objCommand.GetReverseCommand(false));
				}
			}
			return oCommand.GetBytes();
		}

		/// <summary>
		/// Appends a character, with the reverse and character table commands it needs.
		/// </summary>
		protected virtual void AppendCharacter(ByteArray oCommand, CharacterDataStruct objCharacter, ref int iTable, ref bool bReverse)
		{
			if (objCharacter == null)
			{
				objCharacter = m_objNoCharacter;
			}
			bool bCharacterReverse = objCharacter != null && objCharacter.GetReverseAttribute();
			if (bCharacterReverse != bReverse)
			{
				oCommand.Append(m_objCommand.GetReverseCommand(bCharacterReverse));
				bReverse = bCharacterReverse;
			}
			if (objCharacter != null && objCharacter.GetCharacterSet() != 0 && objCharacter.GetCharacterSet() != iTable)
			{
				iTable = objCharacter.GetCharacterSet();
				oCommand.Append(m_objCommand.GetCharacterTableCommand(iTable));
			}
			if (objCharacter == null || objCharacter.GetCharData().Length == 0)
			{
				oCommand.Append((byte)0x20);
			}
			else
			{
				oCommand.Append(objCharacter.GetCharData());
			}
		}

		/// <summary>
		/// A copy whose characters can change apart from these.
		/// </summary>
		public virtual object Clone()
		{
			TextDisplayData objClone = (TextDisplayData)MemberwiseClone();
			objClone.m_aaobjCharacterData = new CharacterDataStruct[m_aaobjCharacterData.Length][];
			for (int i = 0; i < m_aaobjCharacterData.Length; i++)
			{
				objClone.m_aaobjCharacterData[i] = CharacterDataStructHelper.CloneArray(null, m_aaobjCharacterData[i]);
			}
			return objClone;
		}
	}
}
