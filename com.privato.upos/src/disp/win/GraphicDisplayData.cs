using System.Collections;
using com.privato.uposcommon.util;
using com.privato.upos.disp.image;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// The logical area of a graphic window, in dots: characters at dot positions (each as large
	/// as its font) and images (ImageDataStruct). The window of the display is cleared and drawn
	/// again in one output.
	/// </summary>
	public class GraphicDisplayData : TextDisplayData
	{
		protected BaseDisplayImage m_objDisplayImage;
		protected BaseSetImage m_objSetImage;
		protected ArrayList m_vImageData = new ArrayList();

		/// <summary>Images that DisplayBitmap loaded (numbers from 256 on).</summary>
		public virtual void SetDisplayImage(BaseDisplayImage objDisplayImage)
		{
			m_objDisplayImage = objDisplayImage;
		}

		/// <summary>Images that SetBitmap registered in the display (numbers 1 to 100).</summary>
		public virtual void SetSetImage(BaseSetImage objSetImage)
		{
			m_objSetImage = objSetImage;
		}

		/// <summary>
		/// Removes every image from the area.
		/// </summary>
		public virtual void InitImageList()
		{
			m_vImageData = new ArrayList();
		}

		/// <summary>
		/// The images of the area: the list itself, or a copy of it.
		/// </summary>
		public virtual ArrayList GetImageDataStruct(bool bCopy)
		{
			if (!bCopy)
			{
				return m_vImageData;
			}
			ArrayList vCopy = new ArrayList();
			foreach (ImageDataStruct objImage in m_vImageData)
			{
				vCopy.Add(objImage.Clone());
			}
			return vCopy;
		}

		/// <summary>
		/// Places an image at the cursor (or where its alignment puts it), moves the cursor under
		/// it and gives the command that draws the area.
		/// </summary>
		/// <exception cref="DisplayWindowException">No image has the number.</exception>
		public virtual byte[] CreateImageCommandAndData(int iRow, int iColumn, int iImageNumber, CharacterDataStruct objCharacterData)
		{
			RegistrationImageStruct objImage = SearchImage(iImageNumber);
			if (objImage == null)
			{
				throw new DisplayWindowException(DisplayConst.DISP_WE_NOT_EXIST_IMAGE, "No image has the number given.");
			}
			ImageDataStruct objImageData = new ImageDataStruct();
			objImageData.SetImageNumber(iImageNumber);
			objImageData.SetColumnPosition(Align(objImage.GetAlignmentX(), iColumn, GetColumns() - objImage.GetImageWidth()));
			objImageData.SetRowPosition(Align(objImage.GetAlignmentY(), iRow, GetRows() - objImage.GetImageHeight()));
			m_vImageData.Add(objImageData);
			int iLineSpacing = objCharacterData == null ? 0 : objCharacterData.GetLineSpacing();
			SetCursorPosition(objImageData.GetRowPosition() + objImage.GetImageHeight() + iLineSpacing, 0);
			return CreateOutputCommand(0, 0);
		}

		/// <summary>
		/// Clears the window of the display, then draws the characters and the images the
		/// viewport shows.
		/// </summary>
		public override byte[] CreateOutputCommand(int iTopRow, int iLeftColumn)
		{
			ByteArray oCommand = new ByteArray(m_objCommand.GetClearGraphicWindowCommand(m_objCapWindowStruct));
			int iTable = -1;
			bool bReverse = false;
			int iRows = m_objCapWindowStruct.GetViewportRows();
			int iColumns = m_objCapWindowStruct.GetViewportColumns();
			for (int iRow = 0; iRow < iRows; iRow++)
			{
				for (int iColumn = 0; iColumn < iColumns; iColumn++)
				{
					CharacterDataStruct objCharacter = GetCharacterData(iTopRow + iRow, iLeftColumn + iColumn);
					if (objCharacter != null)
					{
						oCommand.Append(m_objCommand.GetDotPositionCommand(iRow, iColumn));
						AppendCharacter(oCommand, objCharacter, ref iTable, ref bReverse);
					}
				}
			}
			if (bReverse)
			{
				oCommand.Append(m_objCommand.GetReverseCommand(false));
			}
			foreach (ImageDataStruct objImageData in m_vImageData)
			{
				RegistrationImageStruct objImage = SearchImage(objImageData.GetImageNumber());
				int iX = objImageData.GetColumnPosition() - iLeftColumn;
				int iY = objImageData.GetRowPosition() - iTopRow;
				if (objImage != null && iX >= 0 && iY >= 0 && iX < iColumns && iY < iRows)
				{
					oCommand.Append(GetImageCommand(objImageData.GetImageNumber(), iX, iY,
						System.Math.Min(objImage.GetImageWidth(), iColumns - iX), System.Math.Min(objImage.GetImageHeight(), iRows - iY)));
				}
			}
			return oCommand.GetBytes();
		}

		public override void ClearData()
		{
			base.ClearData();
			InitImageList();
		}

		public override object Clone()
		{
			GraphicDisplayData objClone = (GraphicDisplayData)base.Clone();
			objClone.m_vImageData = GetImageDataStruct(true);
			return objClone;
		}

		protected virtual RegistrationImageStruct SearchImage(int iImageNumber)
		{
			if (iImageNumber >= 256)
			{
				return m_objDisplayImage == null ? null : m_objDisplayImage.SearchImage(iImageNumber);
			}
			return m_objSetImage == null ? null : m_objSetImage.SearchImage(iImageNumber);
		}

		protected virtual byte[] GetImageCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight)
		{
			if (iImageNumber >= 256)
			{
				return m_objDisplayImage.GetDisplayCommand(iImageNumber, iX, iY, iWidth, iHeight);
			}
			return m_objSetImage.GetDisplayCommand(iImageNumber, iX, iY, iWidth, iHeight);
		}

		/// <summary>
		/// Position of an image: the alignment when it is a position, the cursor for left (top),
		/// the middle or the end of the free room for center and right (bottom).
		/// </summary>
		protected virtual int Align(int iAlignment, int iCursor, int iRoom)
		{
			if (iAlignment >= 0)
			{
				return iAlignment;
			}
			if (iAlignment == DisplayConst.DISP_BA_CENTER)
			{
				return System.Math.Max(iRoom / 2, 0);
			}
			if (iAlignment == DisplayConst.DISP_BA_RIGHT)
			{
				return System.Math.Max(iRoom, 0);
			}
			return iCursor;
		}
	}
}
