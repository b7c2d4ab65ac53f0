using System;
using System.Collections;
using System.IO;
using System.Text;
using com.privato.upos.ej.io.files;

namespace com.privato.upos.ej.io
{
	/// <summary>
	/// The journal's markers, kept in its marker file (.ejm): the beginning and end of each
	/// session, each document and the markers the application added. A session begins when the
	/// journal is enabled and ends when it is disabled; its documents count up from 1. A marker
	/// record is the text "type|session|document|log|start|end|ticks|name" in UTF-8.
	/// </summary>
	public class MarkerIO
	{
		protected AccessToEJService m_EJService;
		protected BinaryFile m_objMarkerFile;
		protected ArrayList m_alMarkers = new ArrayList();
		protected bool m_bIsLoaded;
		/// <summary>Number of the last session begun.</summary>
		protected int m_iSession;
		/// <summary>Number of the last document of that session.</summary>
		protected int m_iDocument;
		protected bool m_bSessionOpen;

		public MarkerIO(AccessToEJService objEJService)
		{
			m_EJService = objEJService;
		}

		public virtual bool GetIsLoaded()
		{
			return m_bIsLoaded;
		}

		/// <summary>
		/// Reads the marker file, or creates it when the journal has none.
		/// </summary>
		public virtual void LoadMarkerContents()
		{
			lock (this)
			{
				Close();
				string strLogicalName, strDeviceName, strPortName, strDirectory;
				m_EJService.GetHeaderVeriSpecifics(out strLogicalName, out strDeviceName, out strPortName, out strDirectory);
				m_objMarkerFile = new BinaryFile(strDeviceName, strPortName, strDirectory, m_EJService.GetMaxMarkerFileSize());
				m_objMarkerFile.InitializeInstance(strDeviceName + "_" + strLogicalName + EJConst.MARKER_FILE_EXTENSION);
				m_alMarkers.Clear();
				m_iSession = 0;
				m_iDocument = 0;
				m_bSessionOpen = false;
				if (!File.Exists(m_objMarkerFile.GetFullPath()))
				{
					m_objMarkerFile.Create(m_objMarkerFile.GetFullPath());
				}
				else
				{
					m_objMarkerFile.Open(m_objMarkerFile.GetFullPath());
					long lPosition = m_objMarkerFile.GetHeaderSize();
					byte[] abyRecord;
					while ((abyRecord = m_objMarkerFile.ReadContent(lPosition)) != null)
					{
						Remember(Decode(abyRecord));
						lPosition += abyRecord.Length;
					}
				}
				m_bIsLoaded = true;
			}
		}

		/// <summary>Begins a new session at a place of the journal.</summary>
		public virtual void BeginSession(int iLog, long lPosition)
		{
			lock (this)
			{
				MarkerStruct objMarker = new MarkerStruct(MarkerStruct.TYPE_SESSION_BEGIN, m_iSession + 1, 0);
				objMarker.SetPosition(iLog, lPosition, lPosition);
				Append(objMarker);
			}
		}

		/// <summary>Ends the open session, if any, at a place of the journal.</summary>
		public virtual void EndSession(int iLog, long lPosition)
		{
			lock (this)
			{
				if (m_bSessionOpen)
				{
					MarkerStruct objMarker = new MarkerStruct(MarkerStruct.TYPE_SESSION_END, m_iSession, 0);
					objMarker.SetPosition(iLog, lPosition, lPosition);
					Append(objMarker);
				}
			}
		}

		/// <summary>
		/// Marks a record just written as the next document of the open session; with no open
		/// session one begins where the record starts.
		/// </summary>
		/// <param name="alLocation">Data file, start and end of the record (BinaryIO.WriteContent).</param>
		public virtual void AddDocument(long[] alLocation)
		{
			lock (this)
			{
				if (!m_bSessionOpen)
				{
					BeginSession((int)alLocation[0], alLocation[1]);
				}
				MarkerStruct objMarker = new MarkerStruct(MarkerStruct.TYPE_DOCUMENT, m_iSession, m_iDocument + 1);
				objMarker.SetPosition((int)alLocation[0], alLocation[1], alLocation[2]);
				Append(objMarker);
			}
		}

		/// <summary>
		/// Adds an application marker at a place of the journal.
		/// </summary>
		/// <exception cref="EJException">13 the name is taken, 19 it is a name the service gives.</exception>
		public virtual void AddMarker(string strName, int iLog, long lPosition)
		{
			lock (this)
			{
				if (strName == null || strName.Length == 0 || ParseMarker(strName).GetMarkerType() != MarkerStruct.TYPE_APPLICATION)
				{
					throw new EJException(EJConst.IO_E_ILLEGAL, "The marker is not a name of the application");
				}
				if (Find(strName) != null)
				{
					throw new EJException(EJConst.IO_E_EXISTS, "The marker exists already");
				}
				MarkerStruct objMarker = new MarkerStruct(MarkerStruct.TYPE_APPLICATION, m_iSession, m_iDocument);
				objMarker.SetName(strName);
				objMarker.SetPosition(iLog, lPosition, lPosition);
				Append(objMarker);
			}
		}

		/// <summary>
		/// The marker of the current session or document; "" when there is none yet.
		/// </summary>
		/// <param name="iType">MarkerType value.</param>
		public virtual string GetCurrentMarker(int iType)
		{
			lock (this)
			{
				switch (iType)
				{
					case MarkerStruct.TYPE_SESSION_BEGIN:
					case MarkerStruct.TYPE_SESSION_END:
						return (m_iSession == 0) ? "" : new MarkerStruct(iType, m_iSession, 0).GetMarker();
					case MarkerStruct.TYPE_DOCUMENT:
						return (m_iDocument == 0) ? "" : new MarkerStruct(iType, m_iSession, m_iDocument).GetMarker();
					default:
						return new MarkerStruct(iType, 0, 0).GetMarker();
				}
			}
		}

		/// <summary>
		/// The marker of a type for a session and document; "" when the journal has no such
		/// marker.
		/// </summary>
		/// <param name="iType">MarkerType value.</param>
		public virtual string GetMarker(int iType, int iSession, int iDocument)
		{
			if (iType == MarkerStruct.TYPE_HEAD || iType == MarkerStruct.TYPE_TAIL)
			{
				return new MarkerStruct(iType, 0, 0).GetMarker();
			}
			string strMarker = new MarkerStruct(iType, iSession, (iType == MarkerStruct.TYPE_DOCUMENT) ? iDocument : 0).GetMarker();
			lock (this)
			{
				// A session that has begun has an end, even before it is written.
				if (Find(strMarker) != null ||
					(iType == MarkerStruct.TYPE_SESSION_END && Find(new MarkerStruct(MarkerStruct.TYPE_SESSION_BEGIN, iSession, 0).GetMarker()) != null))
				{
					return strMarker;
				}
			}
			return "";
		}

		/// <summary>
		/// The place of the journal a marker stands for.
		/// </summary>
		/// <param name="strMarker">The marker.</param>
		/// <param name="bFrom">True for the place a range starts at, false for where it ends.</param>
		/// <param name="alHead">Data file and position of the journal's beginning.</param>
		/// <param name="alTail">Data file and position of the journal's end.</param>
		/// <returns>Data file and position.</returns>
		/// <exception cref="EJException">11 the journal has no such marker.</exception>
		public virtual long[] GetPosition(string strMarker, bool bFrom, long[] alHead, long[] alTail)
		{
			MarkerStruct objParsed = ParseMarker(strMarker);
			switch (objParsed.GetMarkerType())
			{
				case MarkerStruct.TYPE_HEAD:
					return alHead;
				case MarkerStruct.TYPE_TAIL:
					return alTail;
			}
			lock (this)
			{
				MarkerStruct objMarker = Find(strMarker);
				if (objMarker == null && objParsed.GetMarkerType() == MarkerStruct.TYPE_SESSION_END &&
					Find(new MarkerStruct(MarkerStruct.TYPE_SESSION_BEGIN, objParsed.GetSession(), 0).GetMarker()) != null)
				{
					// A session not ended ends where the next begins, or at the journal's end.
					objMarker = Find(new MarkerStruct(MarkerStruct.TYPE_SESSION_BEGIN, objParsed.GetSession() + 1, 0).GetMarker());
					if (objMarker == null)
					{
						return alTail;
					}
				}
				if (objMarker == null)
				{
					throw new EJException(EJConst.IO_E_MARKER, "The marker does not exist: " + strMarker);
				}
				return new long[] { objMarker.GetLog(), bFrom ? objMarker.GetStart() : objMarker.GetEnd() };
			}
		}

		/// <summary>
		/// The part of the journal between two markers, the from-marker's start up to the
		/// to-marker's end.
		/// </summary>
		/// <returns>Start data file, end data file, start position, end position.</returns>
		/// <exception cref="EJException">11 a marker does not exist, 12 the from-marker starts after
		/// the to-marker.</exception>
		public virtual long[] GetRange(string strFromMarker, string strToMarker, long[] alHead, long[] alTail)
		{
			long[] alFrom = GetPosition(strFromMarker, true, alHead, alTail);
			long[] alToStart = GetPosition(strToMarker, true, alHead, alTail);
			long[] alTo = GetPosition(strToMarker, false, alHead, alTail);
			if (alFrom[0] > alToStart[0] || (alFrom[0] == alToStart[0] && alFrom[1] > alToStart[1]))
			{
				throw new EJException(EJConst.IO_E_MARKERORDER, "The from-marker lies after the to-marker");
			}
			return new long[] { alFrom[0], alTo[0], alFrom[1], alTo[1] };
		}

		/// <summary>
		/// Reads a marker string: "SB:n", "SE:n", "DC:n:m" (n, m from 1), "HEAD" and "TAIL" are the
		/// service's markers, anything else the name of an application marker.
		/// </summary>
		public static MarkerStruct ParseMarker(string strMarker)
		{
			string[] astrParts = (strMarker == null) ? new string[0] : strMarker.Split(':');
			int iType = MarkerStruct.TYPE_APPLICATION;
			int[] aiNumbers = new int[2];
			if (astrParts.Length == 1 && (strMarker == "HEAD" || strMarker == "TAIL"))
			{
				iType = (strMarker == "HEAD") ? MarkerStruct.TYPE_HEAD : MarkerStruct.TYPE_TAIL;
			}
			else if ((astrParts.Length == 2 && (astrParts[0] == "SB" || astrParts[0] == "SE")) ||
				(astrParts.Length == 3 && astrParts[0] == "DC"))
			{
				bool bNumbers = true;
				for (int i = 1; i < astrParts.Length; i++)
				{
					bNumbers &= int.TryParse(astrParts[i], System.Globalization.NumberStyles.None, null, out aiNumbers[i - 1])
						&& aiNumbers[i - 1] > 0 && aiNumbers[i - 1].ToString() == astrParts[i];
				}
				if (bNumbers)
				{
					iType = (astrParts[0] == "SB") ? MarkerStruct.TYPE_SESSION_BEGIN
						: (astrParts[0] == "SE") ? MarkerStruct.TYPE_SESSION_END : MarkerStruct.TYPE_DOCUMENT;
				}
			}
			MarkerStruct objMarker = (iType == MarkerStruct.TYPE_APPLICATION)
				? new MarkerStruct(iType, 0, 0) : new MarkerStruct(iType, aiNumbers[0], aiNumbers[1]);
			if (iType == MarkerStruct.TYPE_APPLICATION)
			{
				objMarker.SetName(strMarker);
			}
			return objMarker;
		}

		/// <summary>Deletes every marker and starts the marker file anew.</summary>
		public virtual void Erase()
		{
			lock (this)
			{
				string strPath = (m_objMarkerFile == null) ? null : m_objMarkerFile.GetFullPath();
				Close();
				if (strPath != null)
				{
					File.Delete(strPath);
				}
				LoadMarkerContents();
			}
		}

		public virtual void Close()
		{
			lock (this)
			{
				if (m_objMarkerFile != null)
				{
					m_objMarkerFile.Close();
				}
				m_bIsLoaded = false;
			}
		}

		protected virtual MarkerStruct Find(string strMarker)
		{
			foreach (MarkerStruct objMarker in m_alMarkers)
			{
				if (objMarker.GetMarker() == strMarker)
				{
					return objMarker;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes a marker to the file and keeps it.
		/// </summary>
		/// <exception cref="EJException">18 the marker file is at its size limit.</exception>
		protected virtual void Append(MarkerStruct objMarker)
		{
			// The first four bytes become the record's length.
			string strRecord = "0000|" + objMarker.GetMarkerType() + "|" + objMarker.GetSession() + "|" + objMarker.GetDocument() + "|"
				+ objMarker.GetLog() + "|" + objMarker.GetStart() + "|" + objMarker.GetEnd() + "|" + objMarker.GetTime().Ticks + "|"
				+ objMarker.GetName();
			byte[] abyRecord = Encoding.UTF8.GetBytes(strRecord);
			Buffer.BlockCopy(BitConverter.GetBytes(abyRecord.Length), 0, abyRecord, 0, 4);
			try
			{
				m_objMarkerFile.WriteContent(abyRecord);
			}
			catch (EJException e)
			{
				if (e.GetErrorCode() == EJConst.IO_E_FILESIZE || e.GetErrorCode() == EJConst.IO_E_DISKFULL)
				{
					throw new EJException(EJConst.IO_E_MEDIUMFULL, "The medium is full", e);
				}
				throw;
			}
			Remember(objMarker);
		}

		protected virtual MarkerStruct Decode(byte[] abyRecord)
		{
			string[] astrFields = Encoding.UTF8.GetString(abyRecord, 4, abyRecord.Length - 4).Split(new char[] { '|' }, 9);
			try
			{
				MarkerStruct objMarker = new MarkerStruct(int.Parse(astrFields[1]), int.Parse(astrFields[2]), int.Parse(astrFields[3]));
				objMarker.SetPosition(int.Parse(astrFields[4]), long.Parse(astrFields[5]), long.Parse(astrFields[6]));
				objMarker.SetTime(new DateTime(long.Parse(astrFields[7])));
				objMarker.SetName(astrFields[8]);
				return objMarker;
			}
			catch (Exception e)
			{
				throw new EJException(EJConst.IO_E_READ, "The marker file is broken", e);
			}
		}

		/// <summary>Keeps a marker and follows the session and document numbers.</summary>
		protected virtual void Remember(MarkerStruct objMarker)
		{
			m_alMarkers.Add(objMarker);
			switch (objMarker.GetMarkerType())
			{
				case MarkerStruct.TYPE_SESSION_BEGIN:
					m_iSession = objMarker.GetSession();
					m_iDocument = 0;
					m_bSessionOpen = true;
					break;
				case MarkerStruct.TYPE_SESSION_END:
					m_bSessionOpen = false;
					break;
				case MarkerStruct.TYPE_DOCUMENT:
					m_iDocument = objMarker.GetDocument();
					break;
			}
		}
	}
}
