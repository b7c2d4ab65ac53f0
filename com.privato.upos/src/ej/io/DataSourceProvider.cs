/*
 * Reads EJ data as output structs or raw bytes, and tracks the current transaction and end of
 * file.
 */
namespace com.privato.upos.ej.io
{
	using com.privato.upos.pntr.io;

	public interface DataSourceProvider
	{
		OutputDataStruct ReadDataSimple();
		byte[] ReadDataAsIsSimple();
		void CloseCurrentFile();
		bool IsEndofFile();
		long GetCurrentTransaction();
		void SetCurrentTransaction(long value);
		int GetDummyDataLength();
	}
}
