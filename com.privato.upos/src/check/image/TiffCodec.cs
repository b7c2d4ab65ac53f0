using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace com.privato.upos.check.image
{
	/// <summary> Tiff encode class<br>
	/// </summary>
	public class TiffCodec:CommonCodec
	{
		/// <summary> Constructor<br>
		/// </summary>
		public TiffCodec()
		{
			m_strFormatString = "image/tiff";
			m_iFormat = 2;
		}
		
		/// <summary> Image encode processing<br>
		/// </summary>
		/// <param name="objImage">Image data structure<br>
		/// </param>
		/// <returns> Image encode data (byte sequence)
		/// <br>
		/// </returns>
		protected override byte[] EncodeImage(ImageData objImage, Bitmap objRendered, EncoderParameters objEncode)
		{
			// Both branches below write into this stream, and any failed Save is swallowed, so an
			// encoder failure yields an empty or partial array rather than an exception.
			MemoryStream objStream = new MemoryStream();
			ImageCodecInfo objInfo = null;
			// The encoder is picked by MIME type; if none matches, objInfo stays null and Save
			// fails inside the empty catch blocks.
			ImageCodecInfo[] aobjInfo = ImageCodecInfo.GetImageEncoders();
			for (int iCount = 0; iCount < aobjInfo.Length; ++ iCount)
			{
				if (aobjInfo[iCount].MimeType.Equals(m_strFormatString))
				{
					objInfo = aobjInfo[iCount];
					break;
				}
			}
			
			// Color value 1 takes the monochrome path: the image is saved once, its
			// PhotometricInterpretation value is patched from 1 to 0, and it is then re-encoded
			// with the compression parameters.
			if (objImage.GetColor() == 1)
			{
				try
				{
					objRendered.Save(objStream, objInfo, null);
				}
				catch (Exception ex)
				{
				}
				byte[] abyTiffImage = objStream.ToArray();
				
				// Fix monochrome Tiff( PhotometricInterpretation - 1 -> 0 ), using custom software
				bool blsLittleEndian = false;
				// TIFF byte order comes from the first two bytes, "II" for little endian and
				// anything else for big endian.
				if (abyTiffImage[0] == 'I' && abyTiffImage[1] == 'I')
				{
					blsLittleEndian = true;
				}
				
				// Get IFD offset
				int iIFDOffset = 0;
				// The header holds the IFD offset at byte 4, and the 2 added skips the entry
				// count, so iCount starts on the first 12-byte entry.
				iIFDOffset = GetInteger(abyTiffImage, 4, 4, blsLittleEndian) + 2;
				
				// IFD entry : Search PhotometricInterpretation
				int iTagID = - 1;
				int iTagDataType = - 1;
				int iEntryLength = 0;
				int iTagDataOffset = 0;
				for (int iCount = iIFDOffset; iCount < abyTiffImage.Length; iCount ++)
				{
					// The entry needs 8 bytes for tag, type and count, so the scan stops once
					// fewer than 8 remain.
					if (iCount + 7 >= abyTiffImage.Length)
					{
						break;
					}
					
					iTagID = GetInteger(abyTiffImage, iCount, 2, blsLittleEndian);
					iTagDataType = GetInteger(abyTiffImage, iCount + 2, 2, blsLittleEndian);
					iEntryLength = GetInteger(abyTiffImage, iCount + 4, 4, blsLittleEndian);
					
					if (iTagID != 262)
					{
						// Data is offset except photometric interpretation
						if (iTagDataType == 2 || iTagID == 273 || iTagID == 279)
						{
							// If DataType == ASCII or StripOffset or StripBytecounts
							// Length is unfixed( downpointer to data )
							// must set length 1
							iEntryLength = 1;
						}
						// The loop's own ++ adds one more, so a count of 1 advances by 12 bytes,
						// which is exactly one IFD entry.
						iCount += 7 + iEntryLength * 4;
						continue;
					}
					else
					{
						// Tag : Photometric Interpretation
						iTagDataOffset = GetInteger(abyTiffImage, iCount + 8, 4, blsLittleEndian);
						// Only a value of 1 is patched; any other value leaves the bytes
						// untouched.
						if (iTagDataOffset != 1)
						{
							break;
						}
						
						if (blsLittleEndian)
						{
							
							// A SHORT value sits in the first two bytes of the value field, so its
							// low byte is at offset 8 in little endian and at offset 11 when read
							// as a 4-byte big-endian field.
							abyTiffImage[iCount + 8] = (byte) (0);
						}
						else
						{
							
							abyTiffImage[iCount + 11] = (byte) (0);
						}
						break;
					}
					
				}
				
				// Re-encode image
				MemoryStream objInputStream = new MemoryStream(abyTiffImage);
				// The patched bytes are decoded again so the second Save applies objEncode, and
				// the resolution is copied back from the rendered bitmap.
				Bitmap objInputImage = new Bitmap(objInputStream);
				objInputImage.SetResolution(objRendered.HorizontalResolution, objRendered.VerticalResolution);
				objStream = new MemoryStream();
				try
				{
					objInputImage.Save(objStream, objInfo, objEncode);
				}
				catch (Exception ex)
				{
				}
			}
			else
			{
				try
				{
					objRendered.Save(objStream, objInfo, objEncode);
				}
				catch (Exception ex)
				{
				}
			}
			
			return objStream.ToArray();
		}
		
		/// <summary> Create parameter class necessary for image encode<br>
		/// </summary>
		/// <param name="objImage">Image data structure<br>
		/// </param>
		/// <returns> Parameter class necessary for image encode<br>
		/// </returns>
		protected override EncoderParameters CreateEncodeParam(ImageData objImage)
		{
			EncoderParameters objEncode = new EncoderParameters(1);
			// Color 1 uses CCITT Group 4 compression, while every other value is stored
			// uncompressed.
			if (objImage.GetColor() == 1)
			{
				try
				{
					objEncode.Param[0] = new EncoderParameter(Encoder.Compression, (int) EncoderValue.CompressionCCITT4);
				}
				catch (Exception ex)
				{
				}
			}
			else
			{
				try
				{
					objEncode.Param[0] = new EncoderParameter(Encoder.Compression, (int) EncoderValue.CompressionNone);
				}
				catch (Exception ex)
				{
				}
			}
			return objEncode;
		}
		
		/// <summary> Image decode processing<br>
		/// </summary>
		/// <param name="objImage">Image data structure<br>
		/// </param>
		/// <returns> BMP image data<br>
		/// </returns>
		protected override Bitmap DecodeImage(ImageDataStruct objImage)
		{
			Bitmap objBitmap = null;
			
			// This undoes EncodeImage's patch: a monochrome image whose PhotometricInterpretation
			// is 0 is rewritten with value 1 and inverted pixel bytes before the base decoder
			// runs.
			if (objImage.GetColor() == 1)
			{
				// Fix monochrome Tiff( PhotometricInterpretation - 1 -> 0 ), using custom software
				
				byte[] abyEncodedImage = objImage.GetData();
				bool blsLittleEndian = false;
				bool blsFixed = false;
				
				// Check Little / Big Endian
				if (abyEncodedImage[0] == 'I' && abyEncodedImage[1] == 'I')
				{
					blsLittleEndian = true;
				}
				
				// Get IFD offset
				int iIFDOffset = 0;
				iIFDOffset = GetInteger(abyEncodedImage, 4, 4, blsLittleEndian) + 2;
				
				// IFD entry : Search PhotometricInterpretation
				int iTagID = - 1;
				int iTagDataType = - 1;
				int iEntryLength = 0;
				int iTagDataOffset = 0;
				for (int iCount = iIFDOffset; iCount < abyEncodedImage.Length; iCount ++)
				{
					if (iCount + 7 >= abyEncodedImage.Length)
					{
						break;
					}
					
					iTagID = GetInteger(abyEncodedImage, iCount, 2, blsLittleEndian);
					iTagDataType = GetInteger(abyEncodedImage, iCount + 2, 2, blsLittleEndian);
					iEntryLength = GetInteger(abyEncodedImage, iCount + 4, 4, blsLittleEndian);
					
					if (iTagID != 262)
					{
						// Data is offset except photometric interpretation
						if (iTagDataType == 2 || iTagID == 273 || iTagID == 279)
						{
							// If DataType == ASCII or StripOffset or StripBytecounts
							// Length is unfixed( downpointer to data )
							// must set length 1
							iEntryLength = 1;
						}
						iCount += 7 + iEntryLength * 4;
					}
					else
					{	
						// Tag : Photometric Interpretation
						iTagDataOffset = GetInteger(abyEncodedImage, iCount + 8, 4, blsLittleEndian);
						// A value of 0 marks the image as needing the fix, and anything else is
						// decoded unchanged.
						if (iTagDataOffset != 0)
						{
							break;
						}
						
						blsFixed = true;
						break;
					}
				}
				
				if (blsFixed)
				{
					// Fix Tiff Image
					MemoryStream objStream = new MemoryStream(abyEncodedImage);
					objBitmap = new Bitmap(objStream);
					objStream = new MemoryStream();
					EncoderParameters objEncode = new EncoderParameters(1);
					objEncode.Param[0] = new EncoderParameter(Encoder.Compression, (int) EncoderValue.CompressionNone);
					
					ImageCodecInfo objInfo = null;
					ImageCodecInfo[] aobjInfo = ImageCodecInfo.GetImageEncoders();
					for (int iInfoCount = 0; iInfoCount < aobjInfo.Length; ++ iInfoCount)
					{
						if (aobjInfo[iInfoCount].MimeType.Equals(m_strFormatString))
						{
							objInfo = aobjInfo[iInfoCount];
							break;
						}
					}
					// It is re-saved uncompressed so the strip bytes below are raw pixels that can
					// be inverted byte by byte.
					objBitmap.Save(objStream, objInfo, objEncode);
					
					// Read Tiff Image Header
					byte[] aFixedImage = objStream.ToArray();
					
					// Check Little / Big Endian
					blsLittleEndian = false;
					if (aFixedImage[0] == 'I' && aFixedImage[1] == 'I')
					{
						blsLittleEndian = true;
					}
					
					// Get IFD offset
					iIFDOffset = GetInteger(aFixedImage, 4, 4, blsLittleEndian);
					
					// Get OFD Entry count
					int iIFDEntryCount = GetInteger(aFixedImage, iIFDOffset, 2, blsLittleEndian);
					
					// IFD entry Analyze
					int iAnalyzeCount = 0;
					
					// Find Strip Data
					int[] aiTagOffset = null;
					int[] aiTagLength = null;
					
					int iValue;
					int iOffset;
					int iCount;
					// Unlike the scan above, this one stops after the declared entry count, so it
					// does not read past the IFD.
					for (iCount = iIFDOffset + 2; iCount < aFixedImage.Length; iCount ++)
					{
						if (iAnalyzeCount >= iIFDEntryCount || iCount + 7 >= aFixedImage.Length)
						{
							break;
						}
						
						iTagID = GetInteger(aFixedImage, iCount, 2, blsLittleEndian);
						iTagDataType = GetInteger(aFixedImage, iCount + 2, 2, blsLittleEndian);
						iEntryLength = GetInteger(aFixedImage, iCount + 4, 4, blsLittleEndian);
						
						if (iTagDataType == 2)
						{
							iEntryLength = 1;
						}
						
						if (iTagID == 273)
						{
							iOffset = GetInteger(aFixedImage, iCount + 8, 4, blsLittleEndian);
							aiTagOffset = new int[iEntryLength];
							// With a count of 1, the value field holds the strip offset itself;
							// otherwise it points to an array of 4-byte offsets.
							if (iEntryLength == 1)
							{
								aiTagOffset[0] = iOffset;
							}
							else
							{
								for (int iCount2 = 0; iCount2 < iEntryLength; iCount2 ++)
								{
									aiTagOffset[iCount2] = GetInteger(aFixedImage, iOffset, 4, blsLittleEndian);
									iOffset += 4;
								}
							}
							// The count is reset to 1 so the step below moves exactly one 12-byte
							// entry.
							iEntryLength = 1;
						}
						
						if (iTagID == 279)
						{
							iOffset = GetInteger(aFixedImage, iCount + 8, 4, blsLittleEndian);
							aiTagLength = new int[iEntryLength];
							if (iEntryLength == 1)
							{
								aiTagLength[0] = iOffset;
							}
							else
							{
								for (int iCount2 = 0; iCount2 < iEntryLength; iCount2 ++)
								{
									aiTagLength[iCount2] = GetInteger(aFixedImage, iOffset, 4, blsLittleEndian);
									iOffset += 4;
								}
							}
							iEntryLength = 1;
						}
						
						if (iTagID == 262)
						{
							// Set Photometric Interpretation to 1
							if (blsLittleEndian)
							{
								aFixedImage[iCount + 8] = (byte) (1);
							}
							else
							{
								aFixedImage[iCount + 11] = (byte) (1);
							}
						}
						
						iCount += 7 + iEntryLength * 4;
						iAnalyzeCount ++;
					}
					
					// Fix Black and White area
					iValue = 0;
					iOffset = 0;
					// Each strip byte is inverted; after the interpretation was flipped from 0 to
					// 1, this keeps black pixels black.
					for (iCount = 0; iCount < aiTagOffset.Length; iCount ++)
					{
						iOffset = aiTagOffset[iCount];
						for (int iCount2 = 0; iCount2 < aiTagLength[iCount]; iCount2 ++)
						{
							iValue = System.Convert.ToInt32(~ (aFixedImage[iOffset + iCount2]));
							aFixedImage[iOffset + iCount2] = System.Convert.ToByte(iValue & 0xFF);
						}
					}
					
					// Set New Tiff Image
					objImage.SetData(aFixedImage);
				}
			}
			
			// Execute base processing
			objBitmap = base.DecodeImage(objImage);
			
			// Set Black and White Color explicity
			if (objImage.GetColor() == 1)
			{
				ColorPalette objPalette = objBitmap.Palette;
				// Index 0 is set to opaque white and index 1 to opaque black, so the palette
				// matches the interpretation of 1 whatever the decoder chose.
				objPalette.Entries[0] = System.Drawing.Color.FromArgb((System.Int32) ((int) (0xFF) << 24) | (255 << 16) | (255 << 8) | 255);
				objPalette.Entries[1] = System.Drawing.Color.FromArgb((System.Int32) ((int) (0xFF) << 24) | (0 << 16) | (0 << 8) | 0);
				objBitmap.Palette = objPalette;
			}
			
			return objBitmap;
		}
		
		/// <summary> Get integer value from byte sequence<br>
		/// </summary>
		/// <param name="abyData">Byte sequence<br>
		/// </param>
		/// <param name="iOffset">Offset position<br>
		/// </param>
		/// <param name="iLength">Acquisition byte count<br>
		/// </param>
		/// <param name="bLittleEndian">Little/BigEndian selection flag<br>
		/// </param>
		/// <returns> Acquisition integer value<br>
		/// </returns>
		protected virtual int GetInteger(byte[] abyData, int iOffset, int iLength, bool bLittleEndian)
		{
			// The length is expected to be at most 4; more bytes would shift earlier ones out of
			// the int.
			int iValue = 0;
			for (int iCount = 0; iCount < iLength; iCount ++)
			{
				if (bLittleEndian)
				{
					// Little
					iValue |= (abyData[iOffset + iCount] & 0xFF) << (iCount * 8);
				}
				else
				{
					// Big
					iValue <<= 8;
					iValue |= abyData[iOffset + iCount] & 0xFF;
				}
			}
			return iValue;
		}
	}
}
