using System;
using System.Collections;
using System.Runtime.Remoting;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using com.privato.upos.disp.io;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// A text window: a logical area of characters (TextDisplayData) of which the viewport shows
	/// the rows and columns from the first on. The window exists in the service only; it draws
	/// its viewport with cursor moves and characters. A marquee or a teletype output goes through
	/// the window's DisplayThread.
	/// </summary>
	/// <remarks>
	/// The service calls SetInstanceClassName, the setting methods and then CreateWindow; each
	/// method that changes what is shown leaves the command that shows it in GetOutputCommand,
	/// which the service sends, then keeps (SaveData) or takes back (UndoData).
	/// </remarks>
	public class TextWindow : BaseDisplayWindow
	{
		protected CapWindowStruct m_objCapWindowStruct;
		protected DisplayWindowProperties m_objDisplayWindowProperties = new DisplayWindowProperties();
		protected TextDisplayData m_objCurrentLogicalWindowData;
		protected TextDisplayData m_objBackupLogicalWindowData;
		protected int m_iBackupCursorRow;
		protected int m_iBackupCursorColumn;
		/// <summary>What a teletype has shown so far.</summary>
		protected TextDisplayData m_objTeletypeDisplayData;
		/// <summary>Font and size of the characters written (1 x 1 in a text window).</summary>
		protected CharacterDataStruct m_objCharacterData = new CharacterDataStruct();
		/// <summary>What an empty place shows.</summary>
		protected CharacterDataStruct m_objNoChar = new CharacterDataStruct();
		/// <summary>Character code that ReadCharacterAtCursor gives for an empty place.</summary>
		protected int m_iDefaultCharacterCode = 0x20;
		/// <summary>Whether the window may have a vertical marquee without CapVMarquee.</summary>
		protected bool m_bCapInternalVMarquee;
		protected byte[] m_abyOutputCommand = new byte[0];
		protected BaseDisplayMarquee m_objMarquee;
		protected ClassNameStruct m_objClassName;
		protected CapEscapeSequenceStruct m_objCapEscapeSequence;
		protected bool m_bSupportMultibyteCommand;
		protected int m_iMultibyteCharWidth;
		protected int m_iAttribute = DisplayConst.ATTRIBUTE_NULL;
		protected DisplayPortControl m_objDisplayPortControl;
		protected DisplayThread m_objDisplayThread;
		protected AnalyzeTextData m_objAnalyzeTextData;
		protected DisplayWindowCommand m_objCommand = new DisplayWindowCommand();

		public TextWindow()
		{
			m_objNoChar.SetCharData(new byte[] { 0x20 });
			m_objDisplayWindowProperties.SetMarqueeFormat(DisplayServiceConst.DISP_MF_WALK);
		}

		public virtual void CreateWindow(CapWindowStruct objCapWindowStruct, BaseXMLDeviceInfo objDeviceInfo, DisplayPortControl objDisplayPortControl)
		{
			if (objCapWindowStruct == null)
			{
				throw new IllegalParameterException(1004, "objCapWindowStruct");
			}
			if (objDisplayPortControl == null)
			{
				throw new IllegalParameterException(1004, "objDisplayPortControl");
			}
			m_objCapWindowStruct = objCapWindowStruct;
			m_objDisplayPortControl = objDisplayPortControl;
			m_objDisplayWindowProperties.SetRows(objCapWindowStruct.GetLogicalRows());
			m_objDisplayWindowProperties.SetColumns(objCapWindowStruct.GetLogicalColumns());
			m_objDisplayWindowProperties.SetCursorRow(0);
			m_objDisplayWindowProperties.SetCursorColumn(0);
			m_objAnalyzeTextData = (AnalyzeTextData)CreateInstcance(m_objClassName.GetAnalyzeTextData(), m_objClassName.GetAnalyzeTextDataAssem());
			m_objCurrentLogicalWindowData = CreateDisplayDataInstance(objCapWindowStruct);

			m_objDisplayThread = new DisplayThread();
			m_objDisplayThread.SetBaseDisplayWindow(this);
			m_objDisplayThread.SetDisplayPortControl(objDisplayPortControl);
			m_objDisplayThread.SetOutputID(objCapWindowStruct.GetWindowNumber());
			m_objDisplayThread.Start();
			m_objDisplayThread.SuspendThread();
			ApplyThreadWait();

			m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
		}

		/// <summary>
		/// Stops the window's output and leaves the command that clears its viewport.
		/// </summary>
		public virtual void DestroyWindow()
		{
			SetDisplayThreadSuspend(true);
			TextDisplayData objEmpty = (TextDisplayData)m_objCurrentLogicalWindowData.Clone();
			objEmpty.ClearData();
			m_abyOutputCommand = objEmpty.CreateOutputCommand(0, 0);
		}

		public virtual void DeleteBaseDisplayWindow()
		{
			if (m_objDisplayThread != null)
			{
				m_objDisplayThread.StopThread();
				m_objDisplayThread = null;
			}
			m_objMarquee = null;
		}

		public virtual void DisplayTextAt(int iCursorRow, int iCursorColumn, string strData, int iAttribute, int iCharacterSet)
		{
			ArrayList vCharacters = m_objAnalyzeTextData.AnalyzeData(strData, iAttribute, iCharacterSet, m_objCapEscapeSequence, m_objCharacterData);
			bool bTeletype = IsTeletypeMode();
			TextDisplayData objShown = bTeletype ? (TextDisplayData)m_objCurrentLogicalWindowData.Clone() : null;

			lock (m_objCurrentLogicalWindowData)
			{
				m_objCurrentLogicalWindowData.SetCursorPosition(iCursorRow, iCursorColumn);
				foreach (CharacterDataStruct objCharacter in vCharacters)
				{
					m_objCurrentLogicalWindowData.WriteCharacter(objCharacter);
				}
			}
			m_iAttribute = iAttribute;
			if (m_objDisplayWindowProperties.GetCursorUpdate())
			{
				m_objDisplayWindowProperties.SetCursorRow(m_objCurrentLogicalWindowData.GetCursorRow());
				m_objDisplayWindowProperties.SetCursorColumn(m_objCurrentLogicalWindowData.GetCursorColumn());
			}

			if (bTeletype)
			{
				BaseDisplayTeletype objTeletype = CreateTeletypeInstance();
				objTeletype.SetCapWindowStruct(m_objCapWindowStruct);
				objTeletype.SetTextDisplayData(objShown);
				objTeletype.SetTeletypeData(vCharacters);
				objTeletype.SetCursorPosition(iCursorRow, iCursorColumn);
				objTeletype.SetAttribute(iAttribute);
				objTeletype.TeletypeNotifyEvent += new TeletypeNotifyHandler(TeletypeNotifyOccurred);
				if (m_objTeletypeDisplayData == null)
				{
					m_objTeletypeDisplayData = objShown;
				}
				m_objDisplayThread.SetBaseDisplayTeletype(objTeletype);
				m_objDisplayThread.ResumeThread();
				m_abyOutputCommand = new byte[0];
			}
			else
			{
				m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
			}
		}

		/// <summary>
		/// A text window shows no bitmaps.
		/// </summary>
		public virtual void DisplayBitmap(string strFilename, int iWidth, int iAlignmentX, int iAlignmentY)
		{
			throw new DisplayWindowException(DisplayConst.DISP_WE_NOT_EXIST_IMAGE, "A text window shows no bitmaps.");
		}

		public virtual void ClearText()
		{
			if (IsTeletypeMode())
			{
				SetDisplayThreadSuspend(true);
			}
			ClearData(m_objCurrentLogicalWindowData);
			m_objDisplayWindowProperties.SetCursorRow(0);
			m_objDisplayWindowProperties.SetCursorColumn(0);
			m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
		}

		public virtual void ClearTeletypeData()
		{
			if (m_objDisplayThread != null)
			{
				m_objDisplayThread.ClearTeletypeData();
			}
			m_objTeletypeDisplayData = null;
		}

		/// <summary>
		/// Leaves the command that draws the viewport again; while a teletype is under way, as far
		/// as it has come.
		/// </summary>
		public virtual void RefreshWindow()
		{
			TextDisplayData objShown = m_objCurrentLogicalWindowData;
			ArrayList vTeletype = m_objDisplayThread == null ? null : m_objDisplayThread.GetTeletypeDataSet();
			if (IsTeletypeMode() && m_objTeletypeDisplayData != null && vTeletype != null && vTeletype.Count != 0)
			{
				objShown = m_objTeletypeDisplayData;
			}
			m_abyOutputCommand = CreateWindowOutput(objShown);
		}

		public virtual void ScrollText(int iDirection, int iUnits)
		{
			if (iDirection == DisplayServiceConst.DISP_ST_UP || iDirection == DisplayServiceConst.DISP_ST_DOWN)
			{
				MoveVerticalWindowData(iDirection, iUnits);
			}
			else
			{
				MoveHorizontalWindowData(iDirection, iUnits);
			}
			m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
		}

		public virtual byte[] GetOutputCommand()
		{
			return (byte[])m_abyOutputCommand.Clone();
		}

		/// <summary>
		/// A text window has no window of the display to make.
		/// </summary>
		public virtual byte[] GetCreateWindowCommand()
		{
			return new byte[0];
		}

		public virtual bool IsMarqueeMode()
		{
			int iMarqueeType = m_objDisplayWindowProperties.GetMarqueeType();
			return iMarqueeType != DisplayServiceConst.DISP_MT_NONE && iMarqueeType != DisplayServiceConst.DISP_MT_INIT;
		}

		public virtual bool IsTeletypeMode()
		{
			return m_objDisplayWindowProperties.GetInterCharacterWait() != 0 && m_objDisplayWindowProperties.GetMarqueeType() == DisplayServiceConst.DISP_MT_NONE;
		}

		/// <summary>
		/// The character at the cursor: its code in its character set's code page (Unicode), or
		/// the code of an empty place.
		/// </summary>
		public virtual int GetCursorCharacter()
		{
			CharacterDataStruct objCharacter = m_objCurrentLogicalWindowData.GetCharacterData(
				m_objDisplayWindowProperties.GetCursorRow(), m_objDisplayWindowProperties.GetCursorColumn());
			if (objCharacter == null || objCharacter.GetCharData().Length == 0)
			{
				return m_iDefaultCharacterCode;
			}
			int iCodePage = ByteArray.GetCodePageIndex(objCharacter.GetCharacterSet());
			System.Text.Encoding objEncoding = iCodePage < 0 ? System.Text.Encoding.Default : System.Text.Encoding.GetEncoding(ByteArray.GetCodePageString(iCodePage));
			return objEncoding.GetString(objCharacter.GetCharData())[0];
		}

		public virtual void SetCursorColumn(int iCursorColumn)
		{
			m_objDisplayWindowProperties.SetCursorColumn(iCursorColumn);
		}

		public virtual void SetCursorRow(int iCursorRow)
		{
			m_objDisplayWindowProperties.SetCursorRow(iCursorRow);
		}

		/// <summary>
		/// The cursor shows in the new form with the next output.
		/// </summary>
		public virtual void SetCursorType(int iCursorType)
		{
			m_objDisplayWindowProperties.SetCursorType(iCursorType);
		}

		public virtual void SetCursorUpdate(bool bCursorUpdate)
		{
			m_objDisplayWindowProperties.SetCursorUpdate(bCursorUpdate);
		}

		/// <summary>
		/// Sets the teletype wait. When it drops to 0, the teletype stops and the command that
		/// shows all of the window's text is left.
		/// </summary>
		public virtual void SetInterCharacterWait(int iInterCharacterWait)
		{
			int iBefore = m_objDisplayWindowProperties.GetInterCharacterWait();
			m_objDisplayWindowProperties.SetInterCharacterWait(iInterCharacterWait);
			ApplyThreadWait();
			if (iInterCharacterWait == 0 && iBefore != 0)
			{
				SetDisplayThreadSuspend(true);
				m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
			}
		}

		public virtual void SetMarqueeFormat(int iMarqueeFormat)
		{
			m_objDisplayWindowProperties.SetMarqueeFormat(iMarqueeFormat);
		}

		public virtual void SetMarqueeRepeatWait(int iMarqueeRepeatWait)
		{
			m_objDisplayWindowProperties.SetMarqueeRepeatWait(iMarqueeRepeatWait);
			ApplyThreadWait();
		}

		/// <summary>
		/// Starts a marquee of the window's text (up, down, left, right), stops it (none, init),
		/// and on leaving init for none leaves the command that shows the text gathered.
		/// </summary>
		public virtual void SetMarqueeType(int iMarqueeType)
		{
			int iBefore = m_objDisplayWindowProperties.GetMarqueeType();
			m_objDisplayWindowProperties.SetMarqueeType(iMarqueeType);
			if (IsMarqueeMode())
			{
				BaseDisplayMarquee objMarquee = CreateMarqueeInstance();
				objMarquee.SetCapWindowStruct(m_objCapWindowStruct);
				objMarquee.SetTextDisplayData((TextDisplayData)m_objCurrentLogicalWindowData.Clone());
				objMarquee.SetMarqueeFormat(m_objDisplayWindowProperties.GetMarqueeFormat());
				objMarquee.SetMarqueeType(iMarqueeType);
				objMarquee.SetAttribute(m_iAttribute);
				m_objMarquee = objMarquee;
				m_objDisplayThread.SetBaseDisplayMarquee(objMarquee);
				m_objDisplayThread.ResumeThread();
				return;
			}
			if (m_objMarquee != null)
			{
				m_objDisplayThread.SetBaseDisplayMarquee(null);
				m_objMarquee = null;
			}
			if (iBefore == DisplayServiceConst.DISP_MT_INIT && iMarqueeType == DisplayServiceConst.DISP_MT_NONE)
			{
				m_abyOutputCommand = CreateWindowOutput(m_objCurrentLogicalWindowData);
			}
		}

		public virtual void SetMarqueeUnitWait(int iMarqueeUnitWait)
		{
			m_objDisplayWindowProperties.SetMarqueeUnitWait(iMarqueeUnitWait);
			ApplyThreadWait();
		}

		public virtual void SetDisplayThreadSuspend(bool bSuspend)
		{
			if (m_objDisplayThread == null)
			{
				throw new DisplayWindowException(0, "The window has no output thread.");
			}
			if (bSuspend)
			{
				m_objDisplayThread.SuspendThread();
			}
			else
			{
				m_objDisplayThread.ResumeThread();
			}
		}

		/// <summary>
		/// A text window has one size of characters; only graphic windows take fonts.
		/// </summary>
		public virtual void SetFontType(int iFontType, int iCharWidth, int iCharHeight)
		{
		}

		public virtual void SetLineSpacing(int iLineSpacing)
		{
		}

		public virtual void SetCapEscapeSequence(CapEscapeSequenceStruct objCapEscapeSequence)
		{
			if (objCapEscapeSequence == null)
			{
				throw new IllegalParameterException(1004, "objCapEscapeSequence");
			}
			m_objCapEscapeSequence = objCapEscapeSequence;
		}

		public virtual DisplayWindowProperties GetWindowProperties()
		{
			return m_objDisplayWindowProperties;
		}

		public virtual void SetWindowProperties(DisplayWindowProperties objWindowProperties)
		{
			m_objDisplayWindowProperties = objWindowProperties;
		}

		public virtual CapWindowStruct GetCapWindowStruct()
		{
			return m_objCapWindowStruct;
		}

		public virtual int GetCurrentWindowType()
		{
			return DisplayServiceConst.DISP_WT_TEXT;
		}

		public virtual void SetSupportMultibyteCommand(bool bSupportMultibyteCommand)
		{
			m_bSupportMultibyteCommand = bSupportMultibyteCommand;
		}

		public virtual void SetMinimumThreadWait(int iMinMarqueeWait, int iMinInterCharacterWait)
		{
			m_objDisplayThread.SetMinMarqueeWait(iMinMarqueeWait);
			m_objDisplayThread.SetMinInterCharacterWait(iMinInterCharacterWait);
			ApplyThreadWait();
		}

		public virtual void SetInstanceClassName(ClassNameStruct objClassName)
		{
			if (objClassName == null)
			{
				throw new IllegalParameterException(1004, "objClassName");
			}
			m_objClassName = objClassName;
		}

		/// <summary>
		/// The device took the last output: it becomes the state UndoData goes back to.
		/// </summary>
		public virtual void SaveData()
		{
			m_objBackupLogicalWindowData = (TextDisplayData)m_objCurrentLogicalWindowData.Clone();
			m_iBackupCursorRow = m_objDisplayWindowProperties.GetCursorRow();
			m_iBackupCursorColumn = m_objDisplayWindowProperties.GetCursorColumn();
		}

		public virtual void UndoData()
		{
			m_objCurrentLogicalWindowData = (TextDisplayData)m_objBackupLogicalWindowData.Clone();
			m_objDisplayWindowProperties.SetCursorRow(m_iBackupCursorRow);
			m_objDisplayWindowProperties.SetCursorColumn(m_iBackupCursorColumn);
		}

		public virtual int GetAttribute()
		{
			return m_iAttribute;
		}

		public virtual void SetAttribute(int iAttribute)
		{
			m_iAttribute = iAttribute;
		}

		/// <summary>
		/// Creates an instance by class and assembly name; without an assembly name the class is
		/// looked for in this assembly.
		/// </summary>
		protected virtual object CreateInstcance(string strClassName, string strAssemName)
		{
			try
			{
				if (strAssemName == null || strAssemName.Length == 0)
				{
					return Activator.CreateInstance(Type.GetType(strClassName, true));
				}
				ObjectHandle objHandle;
				try
				{
					objHandle = Activator.CreateInstance(strAssemName, strClassName);
				}
				catch
				{
					objHandle = Activator.CreateInstanceFrom(strAssemName, strClassName);
				}
				return objHandle.Unwrap();
			}
			catch (Exception e)
			{
				throw new DisplayWindowException(0, e);
			}
		}

		/// <summary>
		/// Creates the logical area of the window (the class the device information names for
		/// text) with an empty place showing a space.
		/// </summary>
		protected virtual TextDisplayData CreateDisplayDataInstance(CapWindowStruct objWindowStruct)
		{
			TextDisplayData objWindowData = (TextDisplayData)CreateInstcance(m_objClassName.GetTextDisplayData(), m_objClassName.GetTextDisplayDataAssem());
			objWindowData.SetCapWindowStruct(objWindowStruct);
			objWindowData.CreateCharacterDataStruct(objWindowStruct.GetLogicalRows(), objWindowStruct.GetLogicalColumns());
			objWindowData.SetNoCharacter(m_objNoChar);
			objWindowData.SetCapEscapeSequenceStruct(m_objCapEscapeSequence);
			objWindowData.SetSupportMultibyteCommand(m_bSupportMultibyteCommand);
			m_objBackupLogicalWindowData = (TextDisplayData)objWindowData.Clone();
			return objWindowData;
		}

		protected virtual BaseDisplayTeletype CreateTeletypeInstance()
		{
			return (BaseDisplayTeletype)CreateInstcance(m_objClassName.GetTextTeletype(), m_objClassName.GetTextTeletypeAssem());
		}

		protected virtual BaseDisplayMarquee CreateMarqueeInstance()
		{
			return (BaseDisplayMarquee)CreateInstcance(m_objClassName.GetTextMarquee(), m_objClassName.GetTextMarqueeAssem());
		}

		/// <summary>
		/// Empties a logical area.
		/// </summary>
		protected virtual void ClearData(TextDisplayData objClearData)
		{
			lock (objClearData)
			{
				objClearData.ClearData();
			}
		}

		protected virtual void MoveHorizontalWindowData(int iDirection, int iUnits)
		{
			lock (m_objCurrentLogicalWindowData)
			{
				m_objCurrentLogicalWindowData.MoveData(iDirection, iUnits);
			}
		}

		protected virtual void MoveVerticalWindowData(int iDirection, int iUnits)
		{
			lock (m_objCurrentLogicalWindowData)
			{
				m_objCurrentLogicalWindowData.MoveData(iDirection, iUnits);
			}
		}

		/// <summary>
		/// The viewport of a logical area, then the cursor: shown in its form where the viewport
		/// shows the cursor's place, else hidden.
		/// </summary>
		protected virtual byte[] CreateWindowOutput(TextDisplayData objData)
		{
			ByteArray oCommand = new ByteArray(objData.CreateOutputCommand(0, 0));
			int iRow = m_objDisplayWindowProperties.GetCursorRow();
			int iColumn = m_objDisplayWindowProperties.GetCursorColumn();
			int iCursorType = m_objDisplayWindowProperties.GetCursorType();
			if (iCursorType != DisplayConst.DISP_CT_NONE && iRow < m_objCapWindowStruct.GetViewportRows() && iColumn < m_objCapWindowStruct.GetViewportColumns())
			{
				oCommand.Append(m_objCommand.GetMoveCursorCommand(m_objCapWindowStruct.GetStartRow() + iRow, m_objCapWindowStruct.GetStartColumn() + iColumn));
				oCommand.Append(m_objCommand.GetCursorCommand(iCursorType));
			}
			else
			{
				oCommand.Append(m_objCommand.GetCursorCommand(DisplayConst.DISP_CT_NONE));
			}
			return oCommand.GetBytes();
		}

		/// <summary>
		/// Gives the thread the window's waits (it keeps them above its minimums).
		/// </summary>
		protected virtual void ApplyThreadWait()
		{
			if (m_objDisplayThread == null)
			{
				return;
			}
			m_objDisplayThread.SetMarqueeUnitWait(m_objDisplayWindowProperties.GetMarqueeUnitWait());
			m_objDisplayThread.SetMarqueeRepeatWait(m_objDisplayWindowProperties.GetMarqueeRepeatWait());
			m_objDisplayThread.SetInterCharacterWait(m_objDisplayWindowProperties.GetInterCharacterWait());
		}

		/// <summary>
		/// A teletype output a character: remembers what the window shows.
		/// </summary>
		protected virtual void TeletypeNotifyOccurred(TeletypeNotifyEvent e)
		{
			m_objTeletypeDisplayData = e.GetTextDisplayData();
		}
	}
}
