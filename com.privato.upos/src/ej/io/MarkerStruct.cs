using System;

namespace com.privato.upos.ej.io
{
	/// <summary>
	/// A marker of the journal: where a session begins or ends, where a document (the record of
	/// one printer output) lies, or a place the application named with AddMarker. The place is a
	/// data file number and the positions in it.
	/// </summary>
	public class MarkerStruct
	{
		/// <summary>A marker the application added.</summary>
		public const int TYPE_APPLICATION = 0;
		/// <summary>Beginning of a session (MarkerType.SessionBegin).</summary>
		public const int TYPE_SESSION_BEGIN = 1;
		/// <summary>End of a session (MarkerType.SessionEnd).</summary>
		public const int TYPE_SESSION_END = 2;
		/// <summary>A document (MarkerType.Document).</summary>
		public const int TYPE_DOCUMENT = 3;
		/// <summary>Beginning of the journal (MarkerType.Head).</summary>
		public const int TYPE_HEAD = 4;
		/// <summary>End of the journal (MarkerType.Tail).</summary>
		public const int TYPE_TAIL = 5;

		protected int m_iType;
		protected int m_iSession;
		protected int m_iDocument;
		protected int m_iLog;
		protected long m_lStart;
		protected long m_lEnd;
		protected DateTime m_objTime = DateTime.Now;
		protected string m_strName = "";

		public MarkerStruct(int iType, int iSession, int iDocument)
		{
			m_iType = iType;
			m_iSession = iSession;
			m_iDocument = iDocument;
		}

		public virtual int GetMarkerType() { return m_iType; }
		public virtual int GetSession() { return m_iSession; }
		public virtual int GetDocument() { return m_iDocument; }

		/// <summary>Number of the data file the marker points into.</summary>
		public virtual int GetLog() { return m_iLog; }
		/// <summary>Where the marked part starts; a from-marker reads from here.</summary>
		public virtual long GetStart() { return m_lStart; }
		/// <summary>Where the marked part ends; a to-marker reads up to here.</summary>
		public virtual long GetEnd() { return m_lEnd; }

		public virtual void SetPosition(int iLog, long lStart, long lEnd)
		{
			m_iLog = iLog;
			m_lStart = lStart;
			m_lEnd = lEnd;
		}

		public virtual DateTime GetTime() { return m_objTime; }
		public virtual void SetTime(DateTime objTime) { m_objTime = objTime; }

		/// <summary>The name an application marker was added under.</summary>
		public virtual string GetName() { return m_strName; }
		public virtual void SetName(string strName) { m_strName = strName; }

		/// <summary>
		/// The marker as the application sees it: "SB:session", "SE:session",
		/// "DC:session:document", "HEAD", "TAIL", or the application's own name.
		/// </summary>
		public virtual string GetMarker()
		{
			switch (m_iType)
			{
				case TYPE_SESSION_BEGIN:
					return "SB:" + m_iSession;
				case TYPE_SESSION_END:
					return "SE:" + m_iSession;
				case TYPE_DOCUMENT:
					return "DC:" + m_iSession + ":" + m_iDocument;
				case TYPE_HEAD:
					return "HEAD";
				case TYPE_TAIL:
					return "TAIL";
				default:
					return m_strName;
			}
		}
	}
}
