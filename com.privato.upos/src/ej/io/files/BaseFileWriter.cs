/*
 * Writes lines or bytes to a file, with flush and close.
 */
namespace com.privato.upos.ej.io.files
{

	public interface BaseFileWriter
	{
		void Writelines(string[] stringsToWrite);
		void WriteBytes(byte[] bytesToWrite);
		void Flush();
		void Close();
	}
}
