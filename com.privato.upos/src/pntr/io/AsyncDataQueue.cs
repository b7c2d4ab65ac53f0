namespace com.privato.upos.pntr.io {
	using System.Collections;
	
	
	//*****************************************************************************
	/// <summary>* Class to temporarily store the data to be sent asynchronously.
	/// 
	/// </summary>
	//*****************************************************************************
	public class AsyncDataQueue {
		
		//--------------------------
		// Constructor
		public AsyncDataQueue() {
			// Items below this index have been handed out and are still in the queue; items from
			// this index on are waiting.
			m_iProcessingCount = 0;
			
			// ------------------------------------------
			// Clears the output information for previous data.
			m_vAsyncOutputDataStruct.RemoveRange(0, (m_vAsyncOutputDataStruct.Count) - (0));
		}
		
		//--------------------------------------
		// Method to acquire maximum number of processing
		public virtual int GetMaxProcessingSize() {
			return m_iMaxProcessingSize;
		}
		
		//--------------------------------------
		// Method to configure maximum number of processing
		public virtual void  SetMaxProcessingSize(int iValue) {
			m_iMaxProcessingSize = iValue;
		}
		
		//--------------------------------------
		// Method to acquire number of processing
		public virtual int GetProcessingCount() {
			return m_iProcessingCount;
		}
		
		//--------------------------------
		// Method to configure the data
		public virtual void  SetData(com.privato.upos.pntr.io.OutputDataStruct outputData) {
			lock (this) {
				// Items are appended and are never removed here, so an item's index stays its
				// position until RemoveAt or RemoveAll runs.
				m_vAsyncOutputDataStruct.Add(outputData);
				
				// Notifies the waiting thread.
				System.Threading.Monitor.Pulse(this);
			}
		}
		
		//--------------------------------
		// Method for one by one acquisition of the queues
		public virtual OutputDataStruct GetOutputDataStruct() {
			lock (this) {
				try {
					// Waits while the queue is empty, while the in-flight limit has been reached,
					// or while every item is already handed out. A loop is used so the condition
					// is checked again after each wake-up.
					while ((m_vAsyncOutputDataStruct.Count == 0) || (m_iProcessingCount >= m_iMaxProcessingSize || m_vAsyncOutputDataStruct.Count <= m_iProcessingCount)) {
						// Allocates a wait state for a thread until
						// new data is set or until the maximum number of processing count is smaller than number of processing.
						System.Threading.Monitor.Wait(this);
					}
					
					// Updates the information to the next transmission data.
					OutputDataStruct outputData = (OutputDataStruct) m_vAsyncOutputDataStruct[m_iProcessingCount];
					// The item stays in the list; a later RemoveAt by output ID takes it out once
					// it has been sent.
					m_iProcessingCount++;
					
					// Gets the next transmission data.
					return (outputData);
				}
				catch (System.Threading.ThreadInterruptedException) {
					// Process when thread break is interrupted.
					return null;
				}
			}
		}
		
		//----------------------------------------
		// Method to acquire buffer count (lines) in the queue (for input only)
		public virtual int GetSize() {
			lock (this) {
				return m_vAsyncOutputDataStruct.Count;
			}
		}
		
		// Method to find out whether there is next data to be sent
		public virtual bool IsEmpty() {
			lock (this) {
				return (m_vAsyncOutputDataStruct.Count == 0);
			}
		}
		
		//----------------------------------------
		// Method to clear the value of Processing count
		public virtual void  ResetProcessingCount() {
			// Runs without the lock, unlike DecrementProcessingCount, and sends no Pulse, so a
			// waiting getter is not woken by this call.
			m_iProcessingCount = 0;
		}
		
		//-----------------------------------------------
		// Method to remove the line to delete in the queue
		public virtual void  RemoveAt(int iOutputID) {
			lock (this) {
				// Acquires the number of items currently stored in the queue.
				int length = m_vAsyncOutputDataStruct.Count;
				
				// Only the first item with a matching output ID is removed.
				for (int step = 0; step < length; step++) {
					// Checks whether the send ID is the same as the target ID to be deleted.
					if (((OutputDataStruct) m_vAsyncOutputDataStruct[step]).GetOutputID() == iOutputID) {
						// Deletes the corresponding queue.
						m_vAsyncOutputDataStruct.RemoveAt(step);
						
						// Notifies the waiting thread.
						System.Threading.Monitor.Pulse(this);
						break;
					}
				}
			}
		}
		
		//-----------------------------------------------
		// Method to remove all queues in the array
		public virtual void  RemoveAll(bool bFlag) {
			lock (this) {
				if (bFlag) {
					// Deletes all data.
					m_vAsyncOutputDataStruct.RemoveRange(0, (m_vAsyncOutputDataStruct.Count) - (0));
				}
				else {
					// Deletes only the data that is not being processed yet.
					for (int iCount = m_vAsyncOutputDataStruct.Count - 1; iCount >= m_iProcessingCount; iCount--) {
						// Works from the end backwards so removing items doesn't shift the indices
						// still to be visited; in-flight items below the processing count are
						// kept.
						m_vAsyncOutputDataStruct.RemoveAt(iCount);
					}
				}
				
				// Notifies the waiting thread.
				System.Threading.Monitor.Pulse(this);
			}
		}
		
		//----------------------------------------
		// Method to decrement the current number of Processing count.
		public virtual void  DecrementProcessingCount() {
			lock (this) {
				// Clamped at zero so an extra decrement can't leave a negative count that would
				// let GetOutputDataStruct index below zero.
				m_iProcessingCount--;
				if (m_iProcessingCount < 0) {
					m_iProcessingCount = 0;
				}
			}
		}
		
		// Storage area for transmitted data information
		private ArrayList m_vAsyncOutputDataStruct = new ArrayList(0);
		
		// Storage area for maximum number of processing
		private volatile int m_iMaxProcessingSize = 1;
		
		// Storage area for number of processing
		private volatile int m_iProcessingCount;
    }
}
