using System;
using System.IO;
using com.privato.uposcommon;

namespace com.privato.upos.disp.image
{
	/// <summary> Control class of the image processing.
	/// <p>
	/// Image data(registration, inquiry, delete) control
	/// </summary>
	/// <since> UnifiedPOS 1.6
	/// </since>
	public class SetImage:CommonImage, BaseSetImage
	{
		/// <summary>
		/// Buffer available size
		/// </summary>
		protected int m_iMaxBufferSize = 4096;
		
		/// <summary> Constructor.
		/// </summary>
		public SetImage()
		{
		}
		
		/// <summary> Set the buffer available size
		/// <p>
		/// </summary>
		/// <param name="iSize">
		/// </param>
		public virtual void  SetMaxBufferSize(int iSize)
		{
			lock (this)
			{
				// There is no check on the value; it only limits later SetBitmap calls, not images
				// already stored.
				m_iMaxBufferSize = iSize;
			}
		}
		
		/// <summary> Get the command of the image display directive.
		/// </summary>
		/// <param name="iImageNumber">Image identification number.
		/// 
		/// </param>
		/// <param name="iX">
		/// </param>
		/// <param name="iY">
		/// </param>
		/// <param name="iWidth">
		/// </param>
		/// <param name="iHeight">
		/// 
		/// </param>
		/// <returns> Command is returned.
		/// 
		/// </returns>
		/// <throws>  com.privato.uposcommon.IllegalParameterException </throws>
		/// <summary> When the argument is invalid.
		/// </summary>
		public override byte[] GetDisplayCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight)
		{
			lock (this)
			{
				DownloadImageStruct objDownloadImage;
				int iNumber;
				byte[] abyCommand;
				
				// The cast assumes every stored image was created by CreateRegistrationInstance in
				// this class.
				objDownloadImage = (DownloadImageStruct) SearchImage(iImageNumber);
				if (objDownloadImage == null)
				{
					throw new IllegalParameterException(1004, "iImageNumber");
				}
				
				if (iX < 0)
				{
					throw new IllegalParameterException(1004, "iX");
				}
				if (iY < 0)
				{
					throw new IllegalParameterException(1004, "iY");
				}
				// A width reaching exactly one column past the image's edge passes. For example,
				// with image width 100, iX=1 and iWidth=100 is accepted.
				if ((iWidth <= 0) || (iX + iWidth > (objDownloadImage.GetImageWidth() + 1)))
				{
					throw new IllegalParameterException(1004, "iWidth");
				}
				if ((iHeight <= 0) || (iY + iHeight > (objDownloadImage.GetImageHeight() + 1)))
				{
					throw new IllegalParameterException(1004, "iHeight");
				}
				
				// The device number, not the logo ID, goes into the command, so UpdateNumber must
				// have run since the last change.
				iNumber = objDownloadImage.GetDeviceNumber();
				
				abyCommand = m_objCommand.CreateShowImageCommand(iNumber, iX, iY, iWidth, iHeight);
				
				return abyCommand;
			}
		}
		
		/// <summary> Get the registration data command communicating with device.
		/// </summary>
		/// <returns> Command is returned.
		/// 
		/// </returns>
		public virtual byte[] GetDownloadCommand()
		{
			lock (this)
			{
				int iCount;
				int i;
				MemoryStream objBuffer;
				RegistrationImageStruct objDownloadImage;
				int iMax;
				byte[] abyCommand;
				
				// Get the quantity of the collection.
				iCount = 0;
				if (m_vImage != null)
				{
					iCount = m_vImage.Count;
				}
				
				// Get the work data number.
				i = 0;
				if (m_objWorkImage != null)
				{
					i = m_objWorkImage.GetImageNumber();
				}
				
				// Generate command buffer.
				iMax = 0;
				objBuffer = new MemoryStream();
				objDownloadImage = null;
				// A saved image with the same number as the work image is skipped, so the work
				// image replaces it and always comes last.
				for (int iIndex1 = 0; iIndex1 <= (iCount - 1); iIndex1++)
				{
					objDownloadImage = (RegistrationImageStruct) m_vImage[iIndex1];
					if (objDownloadImage.GetImageNumber() != i)
					{
						CreateCommandDataAndAddStream(objDownloadImage, objBuffer);
						iMax++;
					}
				}
				if (m_objWorkImage != null)
				{
					CreateCommandDataAndAddStream(m_objWorkImage, objBuffer);
					iMax++;
				}
				
				// Generate the command.
				abyCommand = new byte[]{};
				// If there are no images, an empty array is returned and no download command is
				// built.
				if (iMax != 0)
				{
					abyCommand = m_objCommand.CreateDownloadImageCommand(iMax, objBuffer.ToArray());
				}
				
				try
				{
					objBuffer.Close();
				}
				catch (System.IO.IOException)
				{
				}
				objBuffer = null;
				
				return abyCommand;
			}
		}
		
		/// <summary> Renumber the device number.
		/// 
		/// </summary>
		public virtual void  UpdateNumber()
		{
			lock (this)
			{
				int iNumber;
				int i;
				DownloadImageStruct objDownloadImage;
				
				// Device numbers start at 1 and follow the order used by GetDownloadCommand, so
				// both must skip and order entries the same way.
				iNumber = 1;
				
				// Get the work data number.
				i = 0;
				// If there is no work image, i stays 0; logo IDs are 1 to 100, so no saved image
				// is skipped.
				if (m_objWorkImage != null)
				{
					i = m_objWorkImage.GetImageNumber();
				}
				
				objDownloadImage = null;
				if (m_vImage != null)
				{
					for (int j = 0, iMax2 = m_vImage.Count; j < iMax2; j++)
					{
						objDownloadImage = (DownloadImageStruct) m_vImage[j];
						if (i != objDownloadImage.GetImageNumber())
						{
							// Set the device number.
							objDownloadImage.SetDeviceNumber(iNumber);
							iNumber++;
						}
					}
				}
				// Set the device number of the work data.
				if (m_objWorkImage != null)
				{
					((DownloadImageStruct) m_objWorkImage).SetDeviceNumber(iNumber);
				}
			}
		}
		
		/// <summary> Registration image.
		/// </summary>
		/// <param name="iBitmapNumber">Identification number (logo ID) of image.
		/// </param>
		/// <param name="strFileName">Image file name.
		/// </param>
		/// <param name="iWidth">Print width of image.
		/// </param>
		/// <param name="iAlignmentX">The horizontal alignment.
		/// </param>
		/// <param name="iAlignmentY">Align vertically.
		/// 
		/// </param>
		/// <throws>  com.privato.uposcommon.IllegalParameterException </throws>
		/// <summary> When there is invalid in the argument.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> Image file is not found.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> Image file is invalid.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> Image file can not be treated.
		/// </summary>
		/// <throws>  DisplayImageException </throws>
		/// <summary> Other error occurs in the device.
		/// </summary>
		public virtual void  SetBitmap(int iBitmapNumber, System.String strFileName, int iWidth, int iAlignmentX, int iAlignmentY)
		{
			lock (this)
			{
				DownloadImageStruct objDownloadImage;
				
				// Check the bitmap number.
				if ((iBitmapNumber <= 0) || (100 < iBitmapNumber))
				{
					throw new IllegalParameterException(1004, "iBitmapNumber");
				}
				
				// File name is null. (Be not a ref to parameter error)
				if (strFileName == null)
				{
					throw new IllegalParameterException(1004, "strFileName");
				}
				
				// An empty file name deletes the saved image with that number in place of
				// registering a new one.
				if (strFileName.Equals(""))
				{
					DeleteBitmap(iBitmapNumber);
					return ;
				}
				
				// Generate registration data.
				objDownloadImage = null;
				objDownloadImage = (DownloadImageStruct) CreateRegistrationImage(strFileName, iWidth, iAlignmentX, iAlignmentY);
				objDownloadImage.SetImageNumber(iBitmapNumber);
				
				// Check the capacity of the registration area of the data.
				CheckDownloadBuffer(objDownloadImage);
				
				// Save the work area.
				m_objWorkImage = objDownloadImage;
			}
		}
		
		/// <summary> Demand the object of the <code>RegistrationImageStruct</code> class.
		/// </summary>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		protected override RegistrationImageStruct CreateRegistrationInstance()
		{
			return new DownloadImageStruct();
		}
		
		/// <summary> Generate the command data and stream preservation.
		/// </summary>
		/// <param name="objImage">
		/// </param>
		/// <param name="objStream">
		/// </param>
		protected virtual void  CreateCommandDataAndAddStream(RegistrationImageStruct objImage, MemoryStream objStream)
		{
			int iWidth;
			int iHeight;
			byte[] abyHeight;
			
			iWidth = 0;
			iHeight = 0;
			abyHeight = new byte[4];
			
			// Set the width the height. (Division of the big and small end.)
			iWidth = objImage.GetImageWidth();
			iHeight = objImage.GetImageHeight();
			// Width and height are each written as two bytes, low byte first. For example, a width
			// of 300 becomes 0x2C then 0x01.
			abyHeight[0] = (byte) ((iWidth)&0xFF);
			abyHeight[1] = (byte) (((iWidth) >> 8)&0xFF);
			abyHeight[2] = (byte) ((iHeight)&0xFF);
			abyHeight[3] = (byte) (((iHeight) >> 8)&0xFF);
			
			try
			{
				// Set the command.
				objStream.Write(abyHeight, 0, abyHeight.Length);
				byte[] imageData = objImage.GetColumnImageData();
				objStream.Write(imageData, 0, imageData.Length);
			}
			catch (System.IO.IOException)
			{
			}
		}
		
		/// <summary> To get the amount of free space in the device.
		/// </summary>
		/// <param name="objNewImage">Imaging TDO information
		/// </param>
		/// <throws>  DisplayImageException when there is free space is insufficient </throws>
		protected virtual void  CheckDownloadBuffer(RegistrationImageStruct objNewImage)
		{
			int iSize = 0;
			if (m_vImage != null)
			{
				RegistrationImageStruct objImage = null;
				for (int iIndex = 0, iMax = m_vImage.Count; iIndex < iMax; iIndex++)
				{
					objImage = (RegistrationImageStruct) m_vImage[iIndex];
					if (objImage.GetImageNumber() != objNewImage.GetImageNumber())
					{
						// Only the image data is counted, not the 4-byte size header added per
						// image, and the image being replaced is excluded. For example, 3000 +
						// 1200 > 4096 is rejected.
						iSize += objImage.GetColumnImageData().Length;
					}
				}
			}
			
			iSize += objNewImage.GetColumnImageData().Length;
			
			if (iSize > m_iMaxBufferSize)
			{
				throw new DisplayImageException(4, "The registration area of the device became full.");
			}
		}
	}
}
