using System;

namespace com.privato.pos.comm
{
	/// <summary> Values of the send event (CommSendEvent.GetType) and data types of the send queue. </summary>
	public class CommSendConstants
	{
		/// <summary>All the data was sent.</summary>
		public const int COMMON_SUCCESS = 0;
		/// <summary>The data was not (completely) sent.</summary>
		public const int COMMON_NOTCOMPLETE = 1;
		/// <summary>Data type of WritePort data (for RemoveData).</summary>
		public const int DATA_COMMON = 0;
	}
}
