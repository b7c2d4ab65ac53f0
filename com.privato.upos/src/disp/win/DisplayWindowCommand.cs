namespace com.privato.upos.disp.win
{
	/// <summary>
	/// Commands that draw the windows. A text window exists only in the service: it is drawn with
	/// cursor moves and characters. A graphic window is a window of the display, made and deleted
	/// with US ( D pL pH fn n ..., in dots.
	/// </summary>
	public class DisplayWindowCommand
	{
		/// <summary>Code pages of the character sets and the display's character tables.</summary>
		private static readonly int[,] g_aiCharacterTable = { { 437, 0 }, { 850, 2 }, { 852, 18 }, { 858, 19 }, { 866, 17 }, { 1252, 16 } };

		/// <summary>
		/// Moves the cursor: US $ x y, the column and the row counted from 1.
		/// </summary>
		public virtual byte[] GetMoveCursorCommand(int iRow, int iColumn)
		{
			return new byte[] { 0x1F, (byte)'$', (byte)(iColumn + 1), (byte)(iRow + 1) };
		}

		/// <summary>
		/// Selects the character table of a character set (code page): ESC t n; table 0 (437) for
		/// a code page the display lacks.
		/// </summary>
		public virtual byte[] GetCharacterTableCommand(int iCharacterSet)
		{
			int iTable = 0;
			for (int i = 0; i < g_aiCharacterTable.GetLength(0); i++)
			{
				if (g_aiCharacterTable[i, 0] == iCharacterSet)
				{
					iTable = g_aiCharacterTable[i, 1];
				}
			}
			return new byte[] { 0x1B, (byte)'t', (byte)iTable };
		}

		/// <summary>
		/// Turns reversed characters on or off: US r n.
		/// </summary>
		public virtual byte[] GetReverseCommand(bool bReverse)
		{
			return new byte[] { 0x1F, (byte)'r', (byte)(bReverse ? 1 : 0) };
		}

		/// <summary>
		/// Shows the cursor in a form (DisplayCursors), or hides it (0): US C n.
		/// </summary>
		public virtual byte[] GetCursorCommand(int iCursorType)
		{
			return new byte[] { 0x1F, (byte)'C', (byte)iCursorType };
		}

		/// <summary>
		/// Makes a graphic window: US ( D 0A 00 01 n x y width height (two bytes each, low first),
		/// the viewport in dots.
		/// </summary>
		public virtual byte[] GetCreateGraphicWindowCommand(CapWindowStruct objCapWindowStruct)
		{
			return new byte[] { 0x1F, (byte)'(', (byte)'D', 0x0A, 0x00, 0x01, (byte)objCapWindowStruct.GetWindowNumber(),
				Low(objCapWindowStruct.GetStartColumn()), High(objCapWindowStruct.GetStartColumn()),
				Low(objCapWindowStruct.GetStartRow()), High(objCapWindowStruct.GetStartRow()),
				Low(objCapWindowStruct.GetViewportColumns()), High(objCapWindowStruct.GetViewportColumns()),
				Low(objCapWindowStruct.GetViewportRows()), High(objCapWindowStruct.GetViewportRows()) };
		}

		/// <summary>
		/// Deletes a graphic window: US ( D 02 00 02 n.
		/// </summary>
		public virtual byte[] GetDeleteGraphicWindowCommand(CapWindowStruct objCapWindowStruct)
		{
			return new byte[] { 0x1F, (byte)'(', (byte)'D', 0x02, 0x00, 0x02, (byte)objCapWindowStruct.GetWindowNumber() };
		}

		/// <summary>
		/// Clears a graphic window: US ( D 02 00 03 n.
		/// </summary>
		public virtual byte[] GetClearGraphicWindowCommand(CapWindowStruct objCapWindowStruct)
		{
			return new byte[] { 0x1F, (byte)'(', (byte)'D', 0x02, 0x00, 0x03, (byte)objCapWindowStruct.GetWindowNumber() };
		}

		/// <summary>
		/// Moves to a dot of the selected graphic window: US ( D 05 00 05 x y (two bytes each).
		/// </summary>
		public virtual byte[] GetDotPositionCommand(int iRow, int iColumn)
		{
			return new byte[] { 0x1F, (byte)'(', (byte)'D', 0x05, 0x00, 0x05, Low(iColumn), High(iColumn), Low(iRow), High(iRow) };
		}

		private static byte Low(int iValue)
		{
			return (byte)(iValue & 0xFF);
		}

		private static byte High(int iValue)
		{
			return (byte)((iValue >> 8) & 0xFF);
		}
	}
}
