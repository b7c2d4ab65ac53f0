using BaseXMLDeviceInfo = com.privato.uposcommon.util.XML.BaseXMLDeviceInfo;
using System;
using System.Collections;
using com.privato.uposcommon;
using com.privato.upos.pntr.image;

namespace com.privato.upos.disp.image
{
	/// <summary> Control class of the common image processing.
	/// <br>Image data(registration, inquiry, delete) control.
	/// </summary>
	/// <since> UnifiedPOS 1.6
	/// </since>
	public abstract class CommonImage
	{
		/// <summary> Property of BaseSetBitmap.
		/// 
		/// </summary>
		protected BaseSetBitmap m_objImage = null;
		/// <summary> Registration area of image data.
		/// <br>Work area
		/// 
		/// </summary>
		protected RegistrationImageStruct m_objWorkImage = null;
		/// <summary> Registration area of image data. 
		/// <br>Collection saving the image in order for it to be used by next time or later.
		/// <br>Retain it as the level of class.
		/// </summary>
		protected ArrayList m_vImage = null;
		/// <summary> It is used to generate the image command required for communication with the device.
		/// <br>Retain it as the level of class.
		/// </summary>
		protected DisplayImageCommand m_objCommand = null;
		/// <summary> Maximum width of print image.
		/// 
		/// </summary>
		protected int m_iMaxWidth = 1024;
		/// <summary> Maximum height of print image.
		/// 
		/// </summary>
		protected int m_iMaxHeight = 64;
		
		/// <summary> Constructor.
		/// </summary>
		public CommonImage()
		{
		}
		
		/// <summary> Get the command of the image display directive.
		/// </summary>
		/// <param name="iImageNumber">Image identification number.
		/// </param>
		/// <param name="iX">
		/// </param>
		/// <param name="iY">
		/// </param>
		/// <param name="iWidth">
		/// </param>
		/// <param name="iHeight">
		/// </param>
		/// <returns> Command is returned.
		/// </returns>
		public abstract byte[] GetDisplayCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight);
		
		/// <summary> Initialize the class.
		/// </summary>
		/// <param name="objDeviceInfo">Device information item data.
		/// </param>
		public virtual void  InitInstance(BaseXMLDeviceInfo objDeviceInfo)
		{
			ImageControlFactory objFactory = null;
			
			m_objCommand = new DisplayImageCommand();
			
			objFactory = new ImageControlFactory();
			m_objImage = objFactory.CreateSetBitmap(objDeviceInfo);
		}
		
		/// <summary> Release resources.
		/// </summary>
		public virtual void  DestroyInstance()
		{
			DeleteAllBitmap();
			
			m_objImage = null;
			m_objCommand = null;
		}
		
		/// <summary> Get the object that refers to image.
		/// </summary>
		/// <param name="iImageNumber">Image identification number.
		/// </param>
		/// <returns> Objects is returned to continue on next registration.
		/// </returns>
		public virtual RegistrationImageStruct SearchImage(int iImageNumber)
		{
			lock (this)
			{
				RegistrationImageStruct objImage;
				int i;
				int iMax;
				
				// The image still in the work area, not yet saved, is found before any saved image
				// with the same number.
				if (m_objWorkImage != null)
				{
					if (m_objWorkImage.GetImageNumber() == iImageNumber)
					{
						return m_objWorkImage;
					}
				}
				if (m_vImage == null)
				{
					return null;
				}
				objImage = null;
				// Here i holds the count and iMax is the index; objImage is reset after each miss
				// so that null is returned when nothing matches.
				for (i = (m_vImage.Count), iMax = 0; iMax < i; iMax++)
				{
					objImage = (RegistrationImageStruct) m_vImage[iMax];
					if (objImage.GetImageNumber() == iImageNumber)
					{
						break;
					}
					objImage = null;
				}
				return objImage;
			}
		}
		
		/// <summary> Erase the registration area of data image.
		/// </summary>
		/// <param name="iImageNumber">Number of image.
		/// </param>
		public virtual void  DeleteBitmap(int iImageNumber)
		{
			lock (this)
			{
				RegistrationImageStruct objImage;
				int i;
				int iMax;
				
				if (m_vImage == null)
				{
					return ;
				}
				objImage = null;
				for (i = (m_vImage.Count), iMax = 0; iMax < i; iMax++)
				{
					objImage = (RegistrationImageStruct) m_vImage[iMax];
					if (objImage.GetImageNumber() == iImageNumber)
					{
						// Only the first match is removed; SaveWorkImage deletes before adding, so
						// a number is never stored twice.
						m_vImage.RemoveAt(iMax);
						break;
					}
				}
			}
		}
		
		/// <summary> Set command to wipe out all registration images.
		/// </summary>
		public virtual void  DeleteAllBitmap()
		{
			lock (this)
			{
				if (m_vImage == null)
				{
					return ;
				}
				// The list is set to null and not just emptied; every reader checks for null and
				// treats it as empty.
				m_vImage.RemoveRange(0, m_vImage.Count);
				m_vImage = null;
			}
		}
		
		/// <summary> Save the work area.
		/// 
		/// </summary>
		public virtual void  SaveWorkImage()
		{
			lock (this)
			{
				if (m_objWorkImage == null)
				{
					return ;
				}
				if (m_vImage == null)
				{
					m_vImage = new ArrayList(10);
				}
				// Discard the image with the same number.
				DeleteBitmap(m_objWorkImage.GetImageNumber());
				
				// Register it at the end of the data.
				m_vImage.Add(m_objWorkImage);
				
				// Clear the work information.
				ClearWorkImage();
			}
		}
		
		/// <summary> Clear the work area.
		/// 
		/// </summary>
		public virtual void  ClearWorkImage()
		{
			lock (this)
			{
				m_objWorkImage = null;
			}
		}
		
		/// <summary> Generate registration image information item data.
		/// </summary>
		/// <param name="strFileName">Image file name.
		/// </param>
		/// <param name="iWidth">Image print width.
		/// </param>
		/// <param name="iAlignmentX">The horizontal alignment.
		/// </param>
		/// <param name="iAlignmentY">The vertical alignment.
		/// 
		/// </param>
		/// <returns>  Created registration information item data is returned.
		/// 
		/// </returns>
		/// <throws>  com.privato.uposcommon.IllegalParameterException </throws>
		/// <summary> when there is invalid in the argument.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> when image file is not found.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> when image file is invalid.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> when image file can not be treated.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> when other error occurs in the device.
		/// </summary>
		protected virtual RegistrationImageStruct CreateRegistrationImage(System.String strFileName, int iWidth, int iAlignmentX, int iAlignmentY)
		{
			RegistrationImageStruct objRegistration = CreateRegistrationInstance();
			ImageDataStruct objImageData = null;
			ImageCommandStruct objImageCommand = null;
			int iUseWidth = iWidth;
			
			// Check parameter
			if (iUseWidth == -11)
			{
				iUseWidth = -11;
			}
			else if (iUseWidth <= 0)
			{
				throw new IllegalParameterException(1004, "iWidth");
			}
			
			if (!CheckAlignmentX(iAlignmentX))
			{
				throw new IllegalParameterException(1004, "iAlignmentX");
			}
			
			if (!CheckAlignmentY(iAlignmentY))
			{
				throw new IllegalParameterException(1004, "iAlignmentY");
			}
			
			// Image information.
			objImageData = new ImageDataStruct(m_iMaxWidth, m_iMaxHeight);
			objImageCommand = new ImageCommandStruct();
			// Set the logo files used by device.
			objImageCommand.SetCommandType(1);
			
			// Registration image
			byte[] abyImageData = null;
			try
			{
				// The printer image component is used with command type 1, and its error codes are
				// translated into display image codes.
				m_objImage.CheckImage(1, strFileName, iUseWidth, - 1, objImageData, objImageCommand);
				m_objImage.SetSetBitmap(1, objImageCommand);
				
				// Get image data.
				abyImageData = m_objImage.GetPrintingCommand(1, 1);
			}
			catch (PrinterImageException objException)
			{
				// The checks run in order, so code 109 wins over the extended-code checks;
				// anything not matched becomes code 0.
				if (objException.GetErrorCode() == 109)
				{
					throw new DisplayImageException(1, objException.GetMessage(), objException);
				}
				else if (objException.GetErrorCode() == 106 && objException.GetErrorCodeExtended() == 1004)
				{
					throw new DisplayImageException(11, objException.GetMessage(), objException);
				}
				else if (objException.GetErrorCodeExtended() == 207)
				{
					throw new DisplayImageException(3, objException.GetMessage(), objException);
				}
				else if (objException.GetErrorCodeExtended() == 206)
				{
					throw new DisplayImageException(2, objException.GetMessage(), objException);
				}
				else
				{
					throw new DisplayImageException(0, objException.GetMessage(), objException);
				}
			}
			catch (IllegalParameterException objException)
			{
				throw objException;
			}
			
			// Decided the horizontal alignment and the vertical alignment.
			objRegistration.SetAlignmentX(iAlignmentX);
			objRegistration.SetAlignmentY(iAlignmentY);
			// Set the data.
			objRegistration.SetColumnImageData(abyImageData);
			
			// Set width and the height.
			objRegistration.SetImageHeight(objImageData.GetImageHeight());
			objRegistration.SetImageWidth(objImageData.GetImageWidth());
			
			return objRegistration;
		}
		
		/// <summary> Demand the object of the <code>RegistrationImageStruct</code> class.
		/// </summary>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		protected virtual RegistrationImageStruct CreateRegistrationInstance()
		{
			return new RegistrationImageStruct();
		}
		
		/// <summary> Check the horizontal alignment.
		/// </summary>
		/// <param name="iAlignment">
		/// </param>
		/// <returns> When there is an error, <code>False</code> is returned.
		/// 
		/// </returns>
		protected virtual bool CheckAlignmentX(int iAlignment)
		{
			bool bSts = true;
			
			// Values of 0 and above, and -1, -2, -3, pass; any other negative value fails.
			// CheckAlignmentY uses the same rule.
			if ((iAlignment != -1) && (iAlignment != -3) && (iAlignment != -2) && (iAlignment < 0))
			{
				bSts = false;
			}
			
			return bSts;
		}
		
		/// <summary> Check the vertical alignment.
		/// </summary>
		/// <param name="iAlignment">
		/// </param>
		/// <returns> When there is an error, <code>False</code> is returned.
		/// 
		/// </returns>
		protected virtual bool CheckAlignmentY(int iAlignment)
		{
			bool bSts = true;
			
			if ((iAlignment != -1) && (iAlignment != -3) && (iAlignment != -2) && (iAlignment < 0))
			{
				bSts = false;
			}
			
			return bSts;
		}
	}
}
