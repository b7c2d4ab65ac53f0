using System;
using Microsoft.PointOfService;
using com.privato.uposcommon;

namespace com.privato.upos.ej
{
	/// <summary>
	/// Error of the electronic journal classes (files, markers, runners). The code tells what
	/// failed (EJConst.IO_E_*); the service turns it into a PosControlException or an ErrorEvent.
	/// </summary>
	public class EJException : Exception
	{
		/// <summary>Error code (EJConst.IO_E_*).</summary>
		protected int m_iErrorCode;

		public EJException(int iErrorCode, string strMessage) : base(strMessage)
		{
			m_iErrorCode = iErrorCode;
		}

		public EJException(int iErrorCode, string strMessage, Exception objInner) : base(strMessage, objInner)
		{
			m_iErrorCode = iErrorCode;
		}

		public virtual int GetErrorCode()
		{
			return m_iErrorCode;
		}

		/// <summary>
		/// The error as the application sees it: a missing file is NoExist, a full medium
		/// EEJ_MEDIUM_FULL, a taken marker EEJ_EXISTING, markers in the wrong order
		/// UPOS_EEJ_MARKER_ORDER, a file that is not the journal's UPOS_EEJ_BADFILE, a call not
		/// allowed now or an unknown marker Illegal, the rest Failure. A PosControlException
		/// stays as it is.
		/// </summary>
		public static PosControlException CreatePosControlException(Exception e)
		{
			if (e is PosControlException)
			{
				return (PosControlException)e;
			}
			if (!(e is EJException))
			{
				return new PosControlException(e.Message, ErrorCode.Failure, 0, e);
			}
			switch (((EJException)e).GetErrorCode())
			{
				case EJConst.IO_E_NOTFOUND:
					return new PosControlException(e.Message, ErrorCode.NoExist, 0, e);
				case EJConst.IO_E_MEDIUMFULL:
					return new PosControlException(e.Message, ErrorCode.Extended, EJConst.EEJ_MEDIUM_FULL, e);
				case EJConst.IO_E_EXISTS:
					return new PosControlException(e.Message, ErrorCode.Extended, EJConst.EEJ_EXISTING, e);
				case EJConst.IO_E_MARKERORDER:
					return new PosControlException(e.Message, ErrorCode.Extended, ThermalElectronicJournalConst.UPOS_EEJ_MARKER_ORDER, e);
				case EJConst.IO_E_BADHEADER:
				case EJConst.IO_E_READ:
					return new PosControlException(e.Message, ErrorCode.Extended, ThermalElectronicJournalConst.UPOS_EEJ_BADFILE, e);
				case EJConst.IO_E_ILLEGAL:
				case EJConst.IO_E_MARKER:
					return new PosControlException(e.Message, ErrorCode.Illegal, 0, e);
				default:
					return new PosControlException(e.Message, ErrorCode.Failure, 0, e);
			}
		}
	}
}
