using com.privato.uposcommon.hook;

namespace com.privato.upos.keylock.io
{
	/// <summary> Control information of the keylock input: the scan code that the keylock sends for each key
	/// position (position 1 first), by which the keyboard hook tells the keylock from the keys, and the stop
	/// timeout of the read thread.
	/// </summary>
	public class KeylockIOControlInfo
	{
		/// <summary> Scan code of each key position, position 1 first </summary>
		private byte[] m_abyScanCode = new byte[0];
		/// <summary> Stop timeout of the read thread (ms); HookConst.THREAD_STOP_TIMEOUT_TIME_NONE keeps the thread's own </summary>
		private long m_lThreadStopTimeout = HookConst.THREAD_STOP_TIMEOUT_TIME_NONE;

		/// <summary> Sets the scan code of each key position, position 1 first. </summary>
		public virtual void SetScanCode(byte[] abyScanCode)
		{
			m_abyScanCode = (byte[]) abyScanCode.Clone();
		}

		/// <summary> Returns the stop timeout of the read thread (ms). </summary>
		public virtual long GetThreadStopTimeout()
		{
			return m_lThreadStopTimeout;
		}

		/// <summary> Sets the stop timeout of the read thread (ms). </summary>
		public virtual void SetThreadStopTimeout(long lThreadStopTimeout)
		{
			m_lThreadStopTimeout = lThreadStopTimeout;
		}

		/// <summary> Creates the sentinel that the keyboard hook is started with: the scan codes of the positions. </summary>
		public virtual System.Object CreateKeylockSentinelStruct()
		{
			return m_abyScanCode.Clone();
		}

		/// <summary> Converts a scan code to the key position it stands for. </summary>
		/// <returns> The key position; KeylockServiceConst.KEYPOSITION_NOT_FOUND for another code </returns>
		public virtual int ConvScanCodeToCurrentKeyPosition(byte byScanCode)
		{
			for (int i = 0; i < m_abyScanCode.Length; i++)
			{
				if (m_abyScanCode[i] == byScanCode)
				{
					return i + 1;
				}
			}
			return KeylockServiceConst.KEYPOSITION_NOT_FOUND;
		}
	}
}
