/*
 * Reads a file by a count of lines or of bytes, then closes it.
 */
namespace com.privato.upos.ej.io.files
{

	public interface BaseFileReader
	{
		string[] Readlines(int numberofLinesToRead);
		byte[] ReadBytes(int numberofBytesToRead);
		void Close();
	}
}
