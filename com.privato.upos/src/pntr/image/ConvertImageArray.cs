/*
 * Reshapes 1-bit-per-dot raster images, stored as arrays of byte rows with the leftmost dot in bit
 * 0x80. One method turns rows into column bytes of eight vertical dots. The others shift each row
 * right by a margin of under eight bits, optionally widening dots and repeating rows, or give the
 * same layout rotated 180 degrees. The scaled variants fall back to the unscaled ones when both
 * rates are 1, and every method returns null for null input.
 */
using System;

namespace com.privato.upos.pntr.image 
{
	public class ConvertImageArray 
	{
		//Conversion Image Array
		public static byte [][] ConvRasterToColumn(byte[][] abyOrgData, int iWidth, int iHeight) {
			// The output has one row per band of eight source rows, with iWidth bytes each; byte
			// [b][x] holds column x of source rows 8b to 8b+7, the top row in bit 0x80. A height
			// of 20 gives 3 bands, and the last band uses only rows 16 to 19.
			if (abyOrgData == null)
				return null;
			int iColNum =	(iHeight + 7)/8;	//	Number of dot rows + 8 bits
			byte [][] abyDestData = new byte[iColNum][];
			int iY;
			for (iY = 0; iY < iColNum; iY++) {
				abyDestData[iY] = new byte[iWidth];
			}

			int iResult	= 0;
			int[] abyBit = {0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01};

			for (int iHeightCount = 0 ; iHeightCount < iColNum ; iHeightCount ++ ) {
			
				for (int iLengthCount = 0 ; iLengthCount < iWidth ; iLengthCount ++) {

					int iRowCnt = iLengthCount / 8;			//1 byte='8bit/1dot'
					
					int iBitCnt = iLengthCount % 8;			//bit number(The value for 0-7)
			
					iBitCnt = abyBit[iBitCnt];

					int iPointCount = 0 ;

					for ( int iWidthCount = 0 ; iWidthCount < 8 && iWidthCount < (iHeight - iHeightCount * 8); iWidthCount ++ ) {
					
						// Column x is in byte x/8 of a source row at mask 0x80 >> (x%8); for x =
						// 10 that is byte 1, mask 0x20.
						iResult = abyOrgData[iHeightCount * 8 + iWidthCount][iRowCnt];				

						iResult = (iResult & iBitCnt);
						if (iResult != 0) {
							iPointCount = iPointCount | abyBit[iWidthCount];
						}
		
					}
					abyDestData[iHeightCount][iLengthCount] = (byte)iPointCount;
				}
	
			}
			return abyDestData;

		}

		/// <summary>
		/// Shifts every row right by iMargin bits into rows of (iWidth + iMargin + 7) / 8 bytes; a
		/// width of 12 with margin 3 gives 2 bytes. Margins outside 1 to 7 return the input array
		/// itself.
		/// </summary>
		public static byte [][] ConvRasterWithinMargin(byte[][] abyOrgData, int iWidth, int iMargin) {
			if (abyOrgData == null)
				return null;

			if (iMargin >= 8 || iMargin <= 0)
				return abyOrgData;

			int iDivByteCnt = ((iWidth + iMargin) + 7 )/8;
			byte [][] abyDestData = new byte[abyOrgData.Length][];
			for ( int iCntRow = 0 ; iCntRow < abyDestData.Length ; iCntRow ++ ) {
				abyDestData[iCntRow] = new byte[iDivByteCnt];
			}
			
			int iNum = 0 ;

			for ( int iCntRow = 0 ; iCntRow < abyDestData.Length ; iCntRow ++ ) {

				iNum = abyOrgData[iCntRow][0] & 0x00ff;

				abyDestData[iCntRow][0] = (byte)((iNum >> iMargin) & 0x00ff);
	
				for ( int iCntColumn = 1 ; iCntColumn < abyOrgData[0].Length ; iCntColumn ++ ) {

					// Each output byte is the previous source byte followed by the current one,
					// shifted right; with margin 3 the low three bits of byte i-1 become the top
					// three bits of byte i.
					iNum = (((abyOrgData[iCntRow][iCntColumn - 1] & 0x00ff) << 8) | abyOrgData[iCntRow][iCntColumn] & 0x00ff);

					abyDestData[iCntRow][iCntColumn] = (byte)((iNum >> iMargin ) & 0x00ff);
				}
				// When the output row is longer than the source row, the low bits of the last
				// source byte spill into the final byte.
				if ( abyOrgData[0].Length != abyDestData[0].Length ) {
					iNum = ((abyOrgData[iCntRow][abyOrgData[0].Length - 1] & 0x00ff) << 8) ;
					abyDestData[iCntRow][abyDestData[0].Length - 1] = (byte)((iNum >> iMargin ) & 0x00ff);
				}
			}
			return abyDestData;
		}

		/// <summary>
		/// Mirrors the image: rows are reversed, each row's bytes are written from its last byte
		/// back, and each byte's bits are reversed, after a shift that drops the source row's
		/// unused trailing bits.
		/// </summary>
		public static byte [][] ConvRotate180WithinMargin(byte[][] abyOrgData, int iWidth, int iMargin) {
			if (abyOrgData == null)
				return null;
			if (iMargin >= 8) 
				iMargin = 0;
			int iDivByteCnt = ((iWidth + iMargin) + 7 )/8;
			byte [][] abyDestData = new byte[abyOrgData.Length][];
			int iCntByte;

			for ( int iCntRow = 0 ; iCntRow < abyDestData.Length ; iCntRow ++ ) {
				abyDestData[iCntRow] = new byte[iDivByteCnt];
			}

			byte bWorkWork;
			byte bWork;
			int iWork,iWork2;
			// The source row's unused trailing bits less the margin; width 12, margin 3 and 2
			// source bytes give 16 - 12 - 3 = 1. A negative result has 8 added to it.
			int iShift = abyOrgData[0].Length * 8 - iWidth - iMargin;
			if ( iShift < 0 ) {
				iShift = 8 + iShift;
			} 

			for ( int iH = 0 ; iH < abyDestData.Length ; iH ++ ) {
				iWork = 0;
				iCntByte = 0;
				for ( iCntByte = 0; iCntByte < abyOrgData[0].Length ; iCntByte ++ ) {
					iWork = ((iWork << 8) | (abyOrgData[iH][iCntByte] & 0x00ff));
					bWork = (byte)((iWork >> iShift) & 0x00ff);
					bWorkWork = 0x00;
					// Reverses the eight bits, so 0x80 becomes 0x01 and 0x06 becomes 0x60.
					for ( int iCntShift = 0 ; iCntShift < 8 ; iCntShift ++ ) {
						bWorkWork |= (byte)(((bWork >> iCntShift) & 0x01) << (7 - iCntShift));
					}
					bWork = bWorkWork;//rotate 8bit
					abyDestData[abyDestData.Length - 1 - iH][abyDestData[0].Length - 1 - iCntByte] = bWork;
				}

				// When the output row is one byte longer than the source row, the bits left in
				// iWork fill its first byte.
				if ( iCntByte < abyDestData[0].Length ) {
					iWork <<= 8 ;/* do not use $dst[$h,$divisible_byte-1] */
					bWork = (byte)((iWork >> iShift) & 0x00ff);

					bWorkWork = 0x00;
					for ( iWork2 = 0 ; iWork2 < 8 ; iWork2 ++ ) {
						bWorkWork |= (byte)(((bWork >> iWork2) & 0x01) << (7 - iWork2));
					}
					bWork = bWorkWork;//rotate 8bit
					abyDestData[abyDestData.Length - 1 - iH][abyDestData[0].Length - 1 - iCntByte] = bWork;
				}
			}
			return abyDestData;
		}

		/// <summary>
		/// Repeats each dot iHRate times across and each row iVRate times down, then applies the
		/// margin shift; rows are (iWidth × iHRate + iMargin + 7) / 8 bytes, so width 10 doubled
		/// with margin 2 gives 29 / 8 = 3. Here an out-of-range margin becomes 0.
		/// </summary>
		public static byte [][] ConvRasterWithinMargin(byte[][] abyOrgData, int iWidth, int iMargin, int iVRate, int iHRate) {

			if (abyOrgData == null)
				return null;

			if (iVRate < 0 || iHRate < 0) 
				return null;

			if (iVRate == 1 && iHRate == 1)
				return ConvRasterWithinMargin(abyOrgData, iWidth, iMargin);
				
			if (iMargin >= 8 || iMargin < 0)
				iMargin = 0;

			int iDivByteCnt = ((iWidth * iHRate) + iMargin + 7 )/8;
			int iRowCnt = abyOrgData.Length * iVRate;
			int iDestRow = 0;
			int iDestColumn =0;
			byte [][] abyDestData = new byte[iRowCnt][];

			for ( int iCntRow = 0 ; iCntRow < iRowCnt ; iCntRow ++ ) {
				abyDestData[iCntRow] = new byte[iDivByteCnt];
			}

			byte [] bWorkBit = 
				{ (byte)0x80, (byte)0x40, (byte)0x20, (byte)0x10, (byte)0x08, (byte)0x04, (byte)0x02, (byte)0x01};
			int iWork = 0;
			int iSour = 0;

			for ( int iSourRow = 0 ; iSourRow < abyOrgData.Length ; iSourRow ++ ) {
				iWork = 0;
				iSour = 0;
				for ( int iCountSour = 0 ; iCountSour < abyOrgData[0].Length ; iCountSour ++ ) {
					iDestColumn = 0;
					for ( int iCountH = 0 ; iCountH < iHRate && ( iSour < abyDestData[0].Length) ; iCountH ++ ) {
						iWork <<= 8;
						for ( int iCountWork = 0 ; iCountWork < 8 ; iCountWork ++ ) {
							// Output dot iDestColumn + k reads source dot (iDestColumn + k) /
							// iHRate; with iHRate 2, the first pass reads source dots
							// 0,0,1,1,2,2,3,3 and the second reads 4 to 7.
							if ( ( abyOrgData[iSourRow][iCountSour] & bWorkBit[(iDestColumn + iCountWork)/iHRate]) != 0 ) {
								iWork |= bWorkBit[iCountWork];
							}
						}
						abyDestData[iDestRow][iSour] = (byte)((iWork >> iMargin) & 0x00ff);	

						iSour ++;
						iDestColumn += 8;
					}
				}
				if ( iSour < abyDestData[0].Length ) {
					iWork <<= 8;
					abyDestData[iDestRow][iSour] = (byte)((iWork >> iMargin) & 0x00ff);	
				}

				for ( int iCountV = 1 ; iCountV < iVRate ; iCountV ++ ) {
					// The extra iVRate - 1 rows refer to the same byte array as the first row, not
					// to copies.
					abyDestData[iDestRow + iCountV] = abyDestData[iDestRow];
				}

				iDestRow += iVRate;
			}

			return abyDestData;
		}


		/// <summary>
		/// Combines that scaling with the 180-degree rotation: output rows fill from the bottom up,
		/// each row is written from its last byte back, and bits go in mirrored order through
		/// iWorkBit.
		/// </summary>
		public static byte [][] ConvRotate180WithinMargin(byte[][] abyOrgData, int iWidth, int iMargin, int iVRate, int iHRate) {

			if (abyOrgData == null)
				return null;

			if (iVRate < 0 || iHRate < 0) 
				return null;

			if (iVRate == 1 && iHRate == 1) {
				return ConvRotate180WithinMargin(abyOrgData, iWidth, iMargin);
			}

			if (iMargin >= 8) 
				iMargin = 0;

			int iDivByteCnt = ((iWidth * iHRate) + iMargin + 7 )/8;
			int iRowCnt = abyOrgData.Length * iVRate;
			int iDestRow = 0;
			int iDestColumn =0;
			byte [][] abyDestData = new byte[iRowCnt][];

			for ( int iCntRow = 0 ; iCntRow < iRowCnt ; iCntRow ++ ) {
				abyDestData[iCntRow] = new byte[iDivByteCnt];
			}

			byte [] bWorkBit = 
				{ (byte)0x80, (byte)0x40, (byte)0x20, (byte)0x10, (byte)0x08, (byte)0x04, (byte)0x02, (byte)0x01};

			int [] iWorkBit = 
				{ 0x01000000, 0x02000000, 0x04000000, 0x08000000, 0x10000000, 0x20000000, 0x40000000, unchecked((int)0x80000000)};

			int iWork = 0;
			int iSour = 0;

			// Computed on the scaled width, like iShift in the unscaled rotation; each output byte
			// is bits 24 to 31 of iWork after a left shift by this amount.
			int iShift = abyDestData[0].Length * 8 - ((iWidth * iHRate) + iMargin);
			if ( iShift < 0 ) {
				iShift = 8 + iShift;
			} 

			iDestRow = abyDestData.Length - 1;
			for ( int iSourRow = 0 ; iSourRow < abyOrgData.Length ; iSourRow ++ ) {

				iWork = 0;
				iSour = abyDestData[iDestRow].Length - 1;

				for ( int iCountSour = 0 ; iCountSour < abyOrgData[0].Length ; iCountSour ++ ) {
					iDestColumn = 0;
					for ( int iCountH = 0 ; iCountH < iHRate && 0 <= iSour ; iCountH ++ ) {
						iWork =  ((iWork >> 8) & 0x00ffffff);
						for ( int iCountWork = 0 ; iCountWork < 8 ; iCountWork ++ ) {
							if ( ( abyOrgData[iSourRow][iCountSour] & bWorkBit[(iDestColumn + iCountWork)/iHRate]) != 0 ) {
								iWork |=  iWorkBit[iCountWork];
							}
						}
						abyDestData[iDestRow][iSour] = (byte)(((iWork << iShift) >> 24) & 0x00ff);		

						iSour --;
						iDestColumn +=8;
					}
				}
				if (0 <= iSour) {
					iWork = ((iWork >> 8) & 0x00ffffff);
					abyDestData[iDestRow][iSour] = (byte)(((iWork << iShift) >> 24) & 0x00ff);		
				}

				for ( int iCountV = 1 ; iCountV < iVRate ; iCountV ++ ) {
					abyDestData[iDestRow - iCountV] = abyDestData[iDestRow];
				}

				iDestRow -= iVRate;
			}

			return abyDestData;
		}

	}
}
