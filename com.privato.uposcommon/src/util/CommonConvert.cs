using System.IO;
using System.Collections;

namespace com.privato.uposcommon.util
{
	/// <summary>
	/// Title: CommonConvert.cs
	/// </summary>
    public class CommonConvert
	{
		/// <summary> Convert string to byte[]
		/// 
		/// </summary>
		/// <param name="strSource">String</param>
		/// <returns> byte[]
		/// </returns>
		
		public static byte[] ToByteArray(string strSource)
		{
			// Each char is cut to its low byte with no code page, so characters above U+00FF lose
			// their high byte.
			char[] chars = strSource.ToCharArray();
			byte[] bytes = new byte[strSource.Length];
			for (int index = 0; index < strSource.Length; index++)
			{
				bytes[index] = (byte) (chars[index]);
			}
			return bytes;
		}
		
		/// <summary> Convert object[] to byte[]
		/// 
		/// </summary>
		/// <param name="aobjSources">object[]</param>
		/// <returns> byte[]
		/// </returns>
		
		public static byte[] ToByteArray(object[] aobjSources)
		{
			byte[] bytes = new byte[aobjSources.Length];
			for (int index = 0; index < aobjSources.Length; index++)
			{
				// Each element must be a boxed byte. A boxed int throws InvalidCastException when
				// unboxed as a byte.
				bytes[index] = (byte) aobjSources[index];
			}
			return bytes;
		}
		
		/// <summary> byte[] To char[]
		/// 
		/// </summary>
		/// <param name="byteArray">byte[]</param>
		/// <returns> char[]
		/// </returns>
		public static char[] ToCharArray(byte[] byteArray)
		{
			char[] buffers = new char[byteArray.Length];
			byteArray.CopyTo(buffers, 0);
			return buffers;
		}
		
		/// <summary> byte[] to String
		/// 
		/// </summary>
		/// <param name="abySources">byte[]</param>
		/// <returns> String
		/// </returns>
		
		public static string ToString(byte[] abySources)
		{
			// Each byte becomes the char with the same code 0x00-0xFF, so this undoes
			// ToByteArray(string) only for text up to U+00FF.
			char[] buffers = ToCharArray(abySources);
			return new string(buffers);
		}
		
		/// <summary> Remove an element from vector.</summary>
		public static bool VectorRemoveElement(ArrayList arrayList, object element)
		{
			bool bExist = arrayList.Contains(element);
			// Only the first matching element is removed. The result says whether one was present.
			arrayList.Remove(element);
			return bExist;
		}
		

		/// <summary>
		/// Reads bytes from InputStream
		/// </summary>
		/// <param name="sourceStream">The InputStream</param>
		/// <param name="target">The destination array</param>
		/// <param name="start">The start index</param>
		/// <param name="count">Number of bytes reads.
		/// </param>
		/// <returns>int The actual number of bytes reads.
		/// </returns>
		public static int ReadInput(Stream sourceStream, ref byte[] target, int start, int count)
		{
			// Returns 0 bytes if not enough space in target.
			if (target.Length == 0)
				return 0;
 
			byte[] tmpByteArray = new byte[target.Length];
			// start + count must fit within target.Length. A read of 0 bytes is reported as -1 to
			// mark the end of the stream.
			int bytesReaded = sourceStream.Read(tmpByteArray, start, count);
 
			//Returns -1 if EOF
			if (bytesReaded == 0)
				return - 1;
 
			for (int i = start; i < start + bytesReaded; i++)
				target[i] = (byte) tmpByteArray[i];
 
			return bytesReaded;
		}

 
		/// <summary>
		/// Reads bytes from TextReader
		/// </summary>
		/// <param name="sourceTextReader">The TextReader</param>
		/// <param name="target">The destination array</param>
		/// <param name="start">The start index</param>
		/// <param name="count">Number of bytes reads.
		/// </param>
		/// <returns>int The actual number of bytes reads.
		/// </returns>
		public static int ReadInput(TextReader sourceTextReader, ref byte[] target, int start, int count)
		{
			// Returns 0 bytes if not enough space in target
			if (target.Length == 0) 
				return 0;
 
			char[] charArray = new char[target.Length];
			// Characters read here are cut to their low byte when they are copied into target.
			int bytesReaded = sourceTextReader.Read(charArray, start, count);
 
			// Returns -1 if EOF
			if (bytesReaded == 0)
				return - 1;
 
			for (int index = start; index < start + bytesReaded; index++)
				target[index] = (byte) charArray[index];
 
			return bytesReaded;
		}

	}
}
