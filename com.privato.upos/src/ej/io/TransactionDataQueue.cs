/*
 * Holds output structures waiting to be recorded, in a queue guarded by the queue's own SyncRoot
 * monitor so that producer and worker threads can share it. Offer drops items while storage is
 * disabled, which is the state until SetStorageEnable(true) is called. When Offer adds to an empty
 * queue, it first asks the owning service to schedule the binary write runner, so one runner is
 * scheduled for each stretch in which the queue is non-empty. Peek and Poll return null on an
 * empty queue instead of throwing.
 */
using System;

namespace com.privato.upos.ej.io
{
	//------------------------------------------------------------
	//	    FILE      : TransactionDataQueue.cs
	//	    @created  : 2007/07/19
	//	    @modified : 2007/07/19
	//-----------------------------------------------------------
	/// <summary> データキュー保持用のクラス。

	/// <p>
	/// 主にコマンドワーカスレッドが参照します。<p>
	/// あとは、再SendAsync時にFrontPeekする用途や、
	/// ページ批評時に全データを格納したりする用途に利用可能。
	/// </summary>
	public class TransactionDataQueue
	{
		/// <summary> コンストラクタ</summary>
		public TransactionDataQueue(AccessToEJService EJService)
		{
			m_Queue = new System.Collections.Queue();
			// Every method locks this same object, and GetSyncRoot exposes it so that a caller can
			// hold the lock across several calls.
			m_SyncRoot = m_Queue.SyncRoot;
			m_EJService = EJService;
		}

		/// <summary> エンキューイネーブルメソッド</summary>
		/// <param name="value">エンキューを許可する場合true
		/// </param>
		public void  SetStorageEnable(bool value)
		{
            m_bStorageEnabled = value;
		}
		
		/// <summary> エンキューメソッド</summary>
		public virtual void  Offer(OutputToEJStruct toEJstruct)
		{
			System.Object tempObject;
			tempObject = m_SyncRoot;
			System.Threading.Monitor.Enter(tempObject);
			try
			{
                if (m_bStorageEnabled == false)
                {
                    // While storage is disabled, the item is discarded without any error.
                    return;
                }
				if (m_Queue.Count == 0)
				{ // 一つ目はコマンドワーカーにツッコム
					// Only the change from empty to non-empty schedules the runner, and later
					// items join the queue that this runner drains. The call is made while the
					// lock is held.
					m_EJService.SetBinaryWriteRunnerToQueue();
				}
				m_Queue.Enqueue(toEJstruct);
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject);
			}
		}
		
		/// <summary> 先頭要素のヌルセーフな覗き見メソッド
		/// </summary>
		/// <returns>null をキューが空だったときに返します。
		/// </returns>
		public virtual OutputToEJStruct Peek()
		{
			System.Object tempObject;
			OutputToEJStruct rv;
			System.Object tempObject2;
			tempObject2 = m_SyncRoot;
			System.Threading.Monitor.Enter(tempObject2);
			try
			{
				// Checking Count under the lock returns null for an empty queue instead of letting
				// Queue.Peek throw InvalidOperationException.
				if (m_Queue.Count > 0)
					tempObject = m_Queue.Peek();
				else
					tempObject = null;
				rv = (OutputToEJStruct) tempObject;
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject2);
			}
			return rv;
		}
		
		/// <summary> 先頭要素のヌルセーフなデキューメソッド
		/// </summary>
		/// <returns>null をキューが空だったときに返します。
		/// </returns>
		public virtual OutputToEJStruct Poll()
		{
			System.Object tempObject;
			OutputToEJStruct rv;
			System.Object tempObject2;
			tempObject2 = m_SyncRoot;
			System.Threading.Monitor.Enter(tempObject2);
			try
			{
				// Checking Count under the lock returns null for an empty queue instead of letting
				// Queue.Dequeue throw.
				if (m_Queue.Count > 0)
					tempObject = m_Queue.Dequeue();
				else
					tempObject = null;
				rv = (OutputToEJStruct) tempObject;
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject2);
			}
			return rv;
		}
		
		/// <summary> 排他処理用。</summary>
		public virtual System.Object GetSyncRoot()
		{
			return m_SyncRoot;
		}
		
		/// <summary> いま現在キューの中に入っている数を（厳密に）取得するメソッド
		/// </summary>
		public virtual int GetCount()
		{
			int rv;
			System.Object tempObject;
			tempObject = m_SyncRoot;
			System.Threading.Monitor.Enter(tempObject);
			try
			{
				rv = m_Queue.Count;
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject);
			}
			return rv;
		}
		
		/// <summary> 全データ削除メソッド。
		/// </summary>
		public virtual void  Clear()
		{
			System.Object tempObject;
			tempObject = m_SyncRoot;
			System.Threading.Monitor.Enter(tempObject);
			try
			{
				// The storage flag is left as it is, and because the queue is now empty, the next
				// accepted Offer schedules the runner again.
				m_Queue.Clear();
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject);
			}
		}
		
		//
		// SyncRootを使ってルーチンを書けば、自前でqueueを
		// 使えるので安全ではないが関数を使って処理可能ですが
		//　当クラスの機能を使ったほうか安全です

        /// <summary>内部Queue</summary>
		protected System.Collections.Queue m_Queue;
        /// <summary>m_Queueと同期させるオブジェクト。</summary>
		protected System.Object m_SyncRoot;
        /// <summary>親アクセスクラス</summary>
		protected AccessToEJService m_EJService;
        /// <summary>保存フラグ</summary>
        protected bool m_bStorageEnabled;
    }
}
