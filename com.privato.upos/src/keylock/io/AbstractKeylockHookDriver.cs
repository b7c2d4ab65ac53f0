/*
 * Base class for keylock drivers that read key positions through a keyboard hook. OpenDevice
 * starts hook 1 using a sentinel structure built from the control info and, on success, starts a
 * HookDataReadThread that is given this driver. ReadData converts a scan code into a key position
 * and passes a KeylockDataEvent to each registered listener whose event flag is enabled. Listeners
 * are kept in a Hashtable that maps each listener to its KeylockEventInfo, and this table is also
 * the lock for listener access. The expected order is SetKeylockIOControlInfo, OpenDevice,
 * AddKeylockDataListener, then EnableDevice; CloseDevice drops all listeners and stops the hook
 * and the thread.
 */
using System;
using com.privato.uposcommon.hook;
using com.privato.uposcommon.util;

namespace com.privato.upos.keylock.io
{
	//------------------------------------------------------------
	//	    FILE      : AbstractKeylockHookDriver.cs
	//	    @created  : 2007/07/27
	//	    @modified : 2007/07/27
	//-----------------------------------------------------------
	/// <summary> キーボードフックでキーロックの入力を行うドライバのスーパークラス
	/// 
	/// </summary>
	public abstract class AbstractKeylockHookDriver:AbstractKeyboardHookDriver, BaseKeylockHookDriver
	{
		/// <summary> キーロック入出力の情報</summary>
		protected KeylockIOControlInfo m_objKeylockIOControlInfo;
		/// <summary> キーロックからの情報を読み込むデータ
		/// 
		/// </summary>
		protected HookDataReadThread m_objKeylockThread;
		
		/// <summary> スキャンコード を格納するメンバ変数 </summary>
		protected int m_iScanCode = - 1;
		/// <summary> キーロックの現在のポジションを格納するメンバ変数 </summary>
		protected int m_iCurrentKeyPosition = - 1;
		/// <summary> データをイベント通知するリスナーリストテーブル </summary>
		protected System.Collections.Hashtable m_hEventListenerTable = new System.Collections.Hashtable();
		/// <summary> 前回のスキャンコードを格納するメンバ変数 </summary>
		protected int m_iBeforeScanCode = - 1;
        /// <summary> デバイスがオープンしているかどうか </summary>
		protected bool m_bOpenFlag;
		
		//---------------------------------------------------------------------
		//	機能　　： キーロック入出力の制御情報オブジェクトの設定
		//	@param  ： KeylockIOControlInfo	キーロック入出力の制御情報
		//	@return 　： 無し

		//---------------------------------------------------------------------
		/// <summary> キーロック入出力の制御情報オブジェクトを設定します。</summary>
		protected internal virtual void SetKeylockIOControlInfo(KeylockIOControlInfo objKeylockIOControlInfo)
		{
			// OpenDevice and ReadData both use this object, so it must be set before either of
			// them runs.
			m_objKeylockIOControlInfo = objKeylockIOControlInfo;
		}
		
		//---------------------------------------------------------------------
		//	機能　　： キーロックの現在のポジションを取得します。
		//	@param  ： 無し
		//	@return 　： int ポジション情報
		//---------------------------------------------------------------------
		/// <summary> キーロックの現在のポジションを取得します。
		/// 
		/// </summary>
		/// <returns> int ポジション情報
		/// </returns>
		public virtual int GetCurrentKeyPosition()
		{
			return m_iCurrentKeyPosition;
		}
		
		//---------------------------------------------------------------------
		//	機能　　： キーロックの現在ポジションを格納メンバへセット
		//	@param  ： キーロックの現在ポジション
		//	@return 　： 無し
		//---------------------------------------------------------------------
		/// <summary> キーロックの現在のポジションを設定します。</summary>
		public virtual void SetCurrentKeyPosition(int iCurrentKeyPosition)
		{
			// 一度設定された場合は、それ以降値を設定するとエラー
			if (m_iCurrentKeyPosition != - 1)
			{
				// Only the initial value -1 counts as unset, so a second call throws with code 5.
				// ReadData writes the field without this check, so after any reported read this
				// setter throws as well.
				KeylockIOException objKeylockIOException = new KeylockIOException(5, 0, "Key Position already was set");
				throw objKeylockIOException;
			}
			
			m_iCurrentKeyPosition = iCurrentKeyPosition;
		}
		
		//---------------------------------------------------------------------
		//	機能　　：キーロックのデータを読み込み、リスナーへ通知します。
		//	@param  ：	なし
		//	@return ：	なし
		//---------------------------------------------------------------------
		public override void ReadData()
		{
			// The scan code is read before the lock is taken, so reading does not hold the
			// listener lock; a result of -1 means there is nothing to report.
			m_iScanCode = GetKeylockData();

			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // With no listeners, the code is dropped and the stored key position stays
                // unchanged.
                if (m_hEventListenerTable == null || m_hEventListenerTable.Count == 0)
                {
                    return;
                }

                if (m_iScanCode == - 1)
                {
                    return;
                }

                // m_iBeforeScanCode keeps the last valid scan code, because a -1 result returns
                // before this line.
                m_iBeforeScanCode = m_iScanCode;

                // The cast keeps only the low 8 bits in the default unchecked context, so 0x1C2
                // would be passed as 0xC2. One event object is shared by all listeners.
                m_iCurrentKeyPosition = m_objKeylockIOControlInfo.ConvScanCodeToCurrentKeyPosition((byte)m_iScanCode);
                KeylockDataEvent objKeylockDataEvent = new KeylockDataEvent(m_iCurrentKeyPosition);

                System.Collections.ICollection objAllKeys = m_hEventListenerTable.Keys;
                if (objAllKeys == null)
                {
                    return;
                }

                // Copying the keys lets a listener remove itself from inside its callback, which
                // is possible because the monitor is reentrant on the same thread, without
                // breaking this loop.
                System.Object[] objKeys = new System.Object[objAllKeys.Count];
                objAllKeys.CopyTo(objKeys, 0);

                KeylockEventInfo objKeylockEventInfo = null;
                for (int i = 0, j = objKeys.Length; i < j; i++)
                {
                    objKeylockEventInfo = (KeylockEventInfo)m_hEventListenerTable[(KeylockDataListener)objKeys[i]];
                    // Callbacks run while the table lock is held, and NotifyEvent skips listeners
                    // that are registered but not enabled.
                    NotifyEvent((KeylockDataListener)objKeys[i], objKeylockDataEvent, objKeylockEventInfo);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
		}
		
		//---------------------------------------------------------------------
		//	機能　　： キーロック情報が入力された時のイベントを受け取るリスナー 
		//				の登録
		//	@param  ：	キーロック情報が入力された時のイベントを受け取るリスナー 
		//	@return 　：　無し		
		//---------------------------------------------------------------------
		/// <summary> キーロック情報が入力された時のイベントを受け取るリスナーの登録を行います。
		/// 
		/// </summary>
		/// <param name="objListener">キーロック情報が入力された時のイベントを受け取るリスナー
		/// 
		/// </param>
		public virtual void  AddKeylockDataListener(KeylockDataListener objListener)
		{
			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // Adding a listener that is already registered does nothing and keeps its current
                // KeylockEventInfo and enabled state.
                if (!m_hEventListenerTable.ContainsKey(objListener))
                {
                    KeylockEventInfo objKeylockInfo = new KeylockEventInfo();
                    m_hEventListenerTable.Add(objListener, objKeylockInfo);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
		}
		
		//---------------------------------------------------------------------
		//	機能　　：キーロック情報が入力された時のイベントを受け取るリスナー 
		//				の削除
		//	@param  ：	キーロック情報が入力された時のイベントを受け取るリスナー 
		//	@return 　：　無し	
		//---------------------------------------------------------------------
		/// <summary> キーロック情報が入力された時のイベントを受け取るリスナーの削除を行います。
		/// 
		/// </summary>
		/// <param name="objListener">キーロック情報が入力された時のイベントを受け取るリスナー
		/// </param>
		public virtual void  RemoveKeylockDataListener(KeylockDataListener objListener)
		{
			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // Removing a listener that is not registered does nothing.
                if (m_hEventListenerTable.ContainsKey(objListener))
                {
                    m_hEventListenerTable.Remove(objListener);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
		}
		
		//---------------------------------------------------------------------
		//	機能　　： デバイスのオープン
		//	@param  ：	無し
		//	@return 　：　無し
		//---------------------------------------------------------------------
		/// <summary> 実デバイスのオープンを行います。
		/// 
		/// </summary>
		/// <exception cref="KeylockIOException"> オープン出来なかった場合
		/// </exception>
		protected internal virtual void OpenDevice()
		{
			// Hookを起動する
			int iResult = StartHook(1, m_objKeylockIOControlInfo.CreateKeylockSentinelStruct());

			// Result 0 is success, and -4 is reported as the keylock already being in use. Every
			// other value, including -1 and -40, throws KeylockIOException with code 1 and the raw
			// result.
			switch (iResult)
			{
			    case - 40:
			        throw new KeylockIOException(1, iResult, "Start Hook Failed");
			    case 0:
			    {
			        m_objKeylockThread = new HookDataReadThread();
			        m_objKeylockThread.SetNativeAccess(this);
			        // A stop timeout of -1 leaves the thread's own timeout unchanged.
			        if (m_objKeylockIOControlInfo.GetThreadStopTimeout() != - 1)
			        {
			            m_objKeylockThread.SetStopTimeout(m_objKeylockIOControlInfo.GetThreadStopTimeout());
			        }
			        m_objKeylockThread.Start();
			        // The flag is set only after the thread has started, so EnableDevice and
			        // DisableDevice keep throwing until an open succeeds.
			        m_bOpenFlag = true;
			        break;
			    }
			    case - 1:
			        throw new KeylockIOException(1, iResult, "Start Hook Failed");
			    case - 4:
			        throw new KeylockIOException(1, iResult, "Keylock already in use");
			    default:
			    {
			        throw new KeylockIOException(1, iResult, "Start Hook Failed");
			    }
			}
		}
		
		//---------------------------------------------------------------------
		//	機能　　： デバイスのクローズ
		//	@param  ：	無し
		//	@return 　：　無し

		//---------------------------------------------------------------------
		/// <summary> 実デバイスをクローズを行います。
		/// 
		/// </summary>
		/// <exception cref="KeylockIOException"> クローズ出来なかった場合
		/// </exception>
		protected internal virtual void CloseDevice()
		{
			// Clearing the flag first makes EnableDevice and DisableDevice fail even if stopping
			// the hook later throws.
			m_bOpenFlag = false;
			int iResult;
			
			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // All registrations are dropped on close, so listeners must be added again after
                // the device is reopened.
                m_hEventListenerTable.Clear();
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
			
			// キーロックのフックを停止
			StopThread(1); // keylockスレッドを先に停止
			// Any nonzero result, including -50 and -13, throws with code 2 before the read thread
			// is stopped.
			iResult = StopHook(1);
			switch (iResult)
			{
			    case - 50:
			    case - 13:
			        throw new KeylockIOException(2, iResult, "Stop Hook Failed");
			    case 0:
			    {
			        // 読み込みスレッドを停止
			        m_objKeylockThread.StopThread();
			        // Clearing the reference means a later OpenDevice creates a new read thread.
			        m_objKeylockThread = null;
			        break;
			    }
			    default:
			        throw new KeylockIOException(2, iResult, "Stop Hook Failed");
			}
		}
		
		//---------------------------------------------------------------------
		//	機能　　： デバイスのDataEvent許可
		//	@param  ：	リスナー
		//	@return 　：　無し		
		//---------------------------------------------------------------------
		/// <summary> デバイスのDataEvent許可を行います。</summary>
		public virtual void  EnableDevice(KeylockDataListener objListener)
		{
			// デバイスがオープンしているかをチェック
			if (!m_bOpenFlag)
			{
				KeylockIOException objKeylockIOException = new KeylockIOException(3, 0, "Hook driver is not open");
				throw objKeylockIOException;
			}
			
			// The lookup happens before the lock is taken; a closed driver or an unregistered
			// listener throws with code 3.
			KeylockEventInfo objKeylockInfo = (KeylockEventInfo) m_hEventListenerTable[objListener];
			// 登録されているかをチェック
			if (objKeylockInfo == null)
			{
				KeylockIOException objKeylockIOException = new KeylockIOException(3, 0, "It doesn't register on the listener");
				throw objKeylockIOException;
			}
			
			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // Only the change from disabled to enabled sends an event right away, and it
                // carries the stored position, which is -1 if no position has been read or set
                // yet. A repeated call while the listener is enabled does nothing.
                if (!objKeylockInfo.IsEventEnable())
                {
                    objKeylockInfo.EventEnable();
                    KeylockDataEvent objEvent = new KeylockDataEvent(m_iCurrentKeyPosition);
                    NotifyEvent(objListener, objEvent, objKeylockInfo);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
		}
		
		//---------------------------------------------------------------------
		//	機能　　： デバイスのDataEvent禁止
		//	@param  ：	リスナー
		//	@return 　：　無し	
		//---------------------------------------------------------------------
		/// <summary> デバイスのDataEvent禁止を行います。</summary>
		public virtual void  DisableDevice(KeylockDataListener objListener)
		{
			// デバイスがオープンしているかをチェック
			if (!m_bOpenFlag)
			{
				KeylockIOException objKeylockIOException = new KeylockIOException(3, 0, "Hook driver is not open");
				throw objKeylockIOException;
			}
			
			KeylockEventInfo objKeylockInfo = (KeylockEventInfo) m_hEventListenerTable[objListener];
			// 登録されているかをチェック
			if (objKeylockInfo == null)
			{
				// Unlike EnableDevice, an unregistered listener here throws code 4, while a closed
				// driver throws code 3 in both methods.
				KeylockIOException objKeylockIOException = new KeylockIOException(4, 0, "It doesn't register on the listener");
				throw objKeylockIOException;
			}

			System.Threading.Monitor.Enter(m_hEventListenerTable);
            try
            {
                // Disabling a listener that is already disabled does nothing, and no event is sent
                // on disable.
                if (objKeylockInfo.IsEventEnable())
                {
                    ((KeylockEventInfo)m_hEventListenerTable[objListener]).EventDisable();
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_hEventListenerTable);
            }
		}
		
		//---------------------------------------------------------------------
		//	機能　　： キーロック情報が入力されたイベントの通知
		//	@param  ：   KeylockDataEventのリスナー
		//			： キーロック情報
		//	@return　： 		void
		//---------------------------------------------------------------------
		/// <summary> キーロック情報が入力されたイベントの通知を行います。</summary>
		protected virtual void  NotifyEvent(KeylockDataListener objListener, KeylockDataEvent objKeylockDataEvent, KeylockEventInfo objKeylockInfo)
		{
			// DataEvent許可チェック
			if (objKeylockInfo.IsEventEnable())
			{
				// DataEventを呼び出します。
				System.Object[] dataEvent = new System.Object[1];
				dataEvent[0] = objKeylockDataEvent;
				// The listener is called through DynamicInvoke with the event as its only
				// argument, on the calling thread, so its exceptions reach ReadData or
				// EnableDevice wrapped in TargetInvocationException.
				objListener.DynamicInvoke(dataEvent);
			}
		}
	}
}
