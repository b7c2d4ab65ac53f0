/*
 * Carries what one queued DataEvent delivers (image bytes, file index, FileID, ImageTagData) as
 * plain fields with no validation.
 */
namespace com.privato.upos.check
{
	/// <summary> What a queued DataEvent delivers: the image file and its storage information.
	/// </summary>
	public class DataEventItemStruct
	{
		/// <summary>
		/// Holds the array given to SetImageData by reference, so the item and its caller share the
		/// same bytes. The two strings start as null, unlike the empty strings
		/// CheckScannerProperties uses after Reset.
		/// </summary>
		private byte[] m_abyImageData;
		private int m_iFileIndex;
		private string m_strFileID;
		private string m_strImageTagData;

		public virtual byte[] GetImageData()
		{
			return m_abyImageData;
		}

		public virtual void SetImageData(byte[] abyImageData)
		{
			m_abyImageData = abyImageData;
		}

		public virtual int GetFileIndex()
		{
			return m_iFileIndex;
		}

		public virtual void SetFileIndex(int iFileIndex)
		{
			m_iFileIndex = iFileIndex;
		}

		public virtual string GetFileID()
		{
			return m_strFileID;
		}

		public virtual void SetFileID(string strFileID)
		{
			m_strFileID = strFileID;
		}

		public virtual string GetImageTagData()
		{
			return m_strImageTagData;
		}

		public virtual void SetImageTagData(string strImageTagData)
		{
			m_strImageTagData = strImageTagData;
		}
	}
}
