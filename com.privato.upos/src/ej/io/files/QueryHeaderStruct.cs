namespace com.privato.upos.ej.io.files
{
	/// <summary>
	/// What the header of a journal file tells: the device and port the journal belongs to and
	/// the file's own name.
	/// </summary>
	public class QueryHeaderStruct
	{
		protected string m_strDeviceName = "";
		protected string m_strPortName = "";
		protected string m_strFileName = "";

		public virtual string GetDeviceName() { return m_strDeviceName; }
		public virtual void SetDeviceName(string strDeviceName) { m_strDeviceName = strDeviceName; }

		public virtual string GetPortName() { return m_strPortName; }
		public virtual void SetPortName(string strPortName) { m_strPortName = strPortName; }

		public virtual string GetFileName() { return m_strFileName; }
		public virtual void SetFileName(string strFileName) { m_strFileName = strFileName; }
	}
}
