using System;
using Microsoft.PointOfService;

namespace com.privato.upos.check.image
{
	/// <summary> Error of the image processing, carrying the UnifiedPOS error code it ends in.
	/// </summary>
	public class ImageException : PosControlException
	{
		public ImageException(int iErrorCode, string strMessage) : base(strMessage, (ErrorCode) iErrorCode)
		{
		}

		public ImageException(int iErrorCode, string strMessage, Exception objCause) : base(strMessage, (ErrorCode) iErrorCode, objCause)
		{
		}
	}
}
