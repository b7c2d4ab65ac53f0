namespace com.privato.upos.pntr.image {
	
	//*****************************************************************************
	/// <summary>* This class draws images (bitmap) on the printer.
	/// 
	/// </summary>
	//*****************************************************************************
	public class SetBitmapEx2 : SetBitmap {
		//-----------------
		//--[Method]
		//-----------------
		// The GetPageModeImageStruct() method gets the struct that corresponds to page mode from SetBitmap struct.
		public override PageModeImageStruct GetPageModeImageStruct(int iRegistNum, int iDirection, int iAlignment, int iMaxWidth)
		{
			// Checks the download number.
			if (iRegistNum < 1 || iRegistNum > 20)
			{
				// Download numbers run from 1 to 20, and m_SetBitmapStruct is read with index
				// iRegistNum-1.
				throw new com.privato.uposcommon.IllegalParameterException(1004, "iRegistNum");
			}
			
			int iRotateMode = iDirection;
			
			// In case of sideways, we check whether the model can support or not.
			bool bSupportSideway = false;
			
			// We check the value of rotation flag.
			switch (iDirection)
			{
				case 1: 
					// Normal print.
					{
						iRotateMode = 1;
						bSupportSideway = false;
						break;
					}
				
				case 4: 
					// Sideways print
					{
						// We surely use 90 degree for printing.
						iRotateMode = 257;
						bSupportSideway = true;
						break;
					}
				
				case 2: 
					// Page print (180 degree)
					{
						iRotateMode = 258;
						bSupportSideway = true;
						break;
					}
				
				case 3: 
					// Normal (0 degree)
					{
						iRotateMode = 1;
						bSupportSideway = false;
						break;
					}
				
				default: 
					// Others
					{
						throw new com.privato.uposcommon.IllegalParameterException(1004, "iRotateMode");
					}
				
			}
			
			// Specifies the command of image.
			ImageCommandStruct columnImageCommandStruct = m_SetBitmapStruct[iRegistNum - 1].GetSidewayImageCommandStruct();
			if (columnImageCommandStruct != null)
			{
				// Command requires either command ID 256 (pageMode supported) or the flag is true.
				if ((columnImageCommandStruct.GetCommandType() & 0x0100) != 0x0100 && !columnImageCommandStruct.GetPageMode())
				{
					// Sets the flag as false because sideway image is not supported.
					bSupportSideway = false;
				}
			}
			
			// Determines whether sideway can be supported.
			if (columnImageCommandStruct == null)
			{
				bSupportSideway = false;
			}
			
			if (!bSupportSideway)
			{
				// In case that the image command is spicified
				columnImageCommandStruct = m_SetBitmapStruct[iRegistNum - 1].GetImageCommandStruct();
				// Checks whether sideway printing is supported.
				if (columnImageCommandStruct == null)
				{
					// If columnImageCommand is not specified, returns null.
					return null;
				}
				// Command requires either page mode support (256) or availPageMode are specified.
				if ((columnImageCommandStruct.GetCommandType() & 0x0100) != 0x0100 && !columnImageCommandStruct.GetPageMode())
				{
					// In case that the image command is spicified
					columnImageCommandStruct = m_SetBitmapStruct[iRegistNum - 1].GetSidewayImageCommandStruct();
					// Checks whether sideWaysIamgeCommand is specified.
					if (columnImageCommandStruct == null)
					{
						return null;
					}
					// Checks whether the print mode is "width = height".
					if (columnImageCommandStruct.GetHeightScale() == columnImageCommandStruct.GetWidthScale())
					{
						// Command requires either page mode support (256) or availPageMode are specified.
						if ((columnImageCommandStruct.GetCommandType() & 0x0100) != 0x0100 && !columnImageCommandStruct.GetPageMode())
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
			}
			
            m_iPageModeAlignment = iAlignment;
            m_iPageModeWidth = iMaxWidth;
			
            PageModeImageStruct pageModeImageStruct = null;
            try
            {
                // The flag is set only while the struct is built, and finally clears it even when
                // an exception is thrown.
                m_bPageModeCommandCreate = true;
                pageModeImageStruct = CreatePageModeImageStruct(m_SetBitmapStruct[iRegistNum - 1], columnImageCommandStruct, iRotateMode);
			}
			finally
			{
                m_bPageModeCommandCreate = false;
            }

			return pageModeImageStruct; // Image information
		}
	}
}
