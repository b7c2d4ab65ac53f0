using System;
using com.privato.upos.ej.io.files;

namespace com.privato.upos.ej.io.parsers
{
	/// <summary>
	/// Builds and reads the text header of the journal's files: five lines
	/// <code>
	/// [ElectronicJournal]
	/// DeviceName=...
	/// PortName=...
	/// FileName=...
	/// Created=yyyy/MM/dd HH:mm:ss
	/// </code>
	/// </summary>
	public class HeaderParser
	{
		/// <summary>First line of every header.</summary>
		public const string HEADER_TITLE = "[ElectronicJournal]";

		private static readonly string[] g_astrKeys = { "DeviceName=", "PortName=", "FileName=", "Created=" };
		private static readonly HeaderParser g_objInstance = new HeaderParser();

		protected HeaderParser()
		{
		}

		public static HeaderParser GetInstance()
		{
			return g_objInstance;
		}

		public virtual string[] AssembleQueryHeader(QueryHeaderStruct objHeader)
		{
			return new string[] {
				HEADER_TITLE,
				g_astrKeys[0] + objHeader.GetDeviceName(),
				g_astrKeys[1] + objHeader.GetPortName(),
				g_astrKeys[2] + objHeader.GetFileName(),
				g_astrKeys[3] + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") };
		}

		/// <summary>
		/// Reads the five lines of a header.
		/// </summary>
		/// <exception cref="EJException">The lines are not a journal header.</exception>
		public virtual QueryHeaderStruct ParseQueryHeader(string[] astrHeader)
		{
			if (astrHeader == null || astrHeader.Length < 5 || astrHeader[0] != HEADER_TITLE)
			{
				throw new EJException(EJConst.IO_E_BADHEADER, "The file is not a journal file");
			}
			string[] astrValues = new string[g_astrKeys.Length];
			for (int i = 0; i < g_astrKeys.Length; i++)
			{
				string strLine = astrHeader[i + 1];
				if (strLine == null || !strLine.StartsWith(g_astrKeys[i]))
				{
					throw new EJException(EJConst.IO_E_BADHEADER, "The file is not a journal file");
				}
				astrValues[i] = strLine.Substring(g_astrKeys[i].Length);
			}
			QueryHeaderStruct objHeader = new QueryHeaderStruct();
			objHeader.SetDeviceName(astrValues[0]);
			objHeader.SetPortName(astrValues[1]);
			objHeader.SetFileName(astrValues[2]);
			return objHeader;
		}
	}
}
