using System;
using System.Collections;
namespace com.privato.upos.ej.cmd
{
    /// <summary>
    /// This class is Command Queue 
    /// </summary>
    public class CommandQueue
    {
        /// <summary>
        /// FIFO queue of runners; every access locks the list's SyncRoot, which GetSyncRoot exposes
        /// for callers to lock on as well.
        /// </summary>
        protected System.Collections.ArrayList m_Queue;
        protected System.Object m_SyncRoot;
        public CommandQueue()
        {
            m_Queue = new System.Collections.ArrayList();
            m_SyncRoot = m_Queue.SyncRoot;
        }

        //	
        //	' * Adds a specified element to this queue.
        //	' * 
        //	' * @param element element to enqueue
        //	' 
        public virtual void  Offer(CommonRunner runner)
        {
            lock (this.m_SyncRoot)
            {
                // Null runners are silently ignored, so a null returned from Peek or Poll always
                // means the queue is empty.
                if (runner != null)
                {
                    m_Queue.Add(runner);
                }
            }
        }

        //	
        //	' * Retrieves the element at the front of this queue, or null if the
        //	' * queue is empty.
        //	' * 
        //	' * @return element existing at the front of the queue or <code>null</code>
        //	' 
        public virtual CommonRunner Peek()
        {
            lock (this.m_SyncRoot)
            {
                System.Object obj;

                if (m_Queue.Count == 0)
                {
                    obj = null;
                }
                else
                {
                    obj = m_Queue[0];
                }
                return (CommonRunner)obj;
            }
        }

        //	
        //	' * Retrieves and removes the element at the front of this queue, or 
        //	' * null if the queue is empty.
        //	' * 
        //	' * @return element existing at the front of the queue or <code>null</code>
        //	' 
        public virtual CommonRunner Poll()
        {
            lock (this.m_SyncRoot)
            {
                System.Object obj;
                if (m_Queue.Count == 0)
                {
                    obj = null;
                }
                else
                {
                    obj = m_Queue[0];
                    m_Queue.RemoveAt(0);
                }
                return (CommonRunner)obj;
            }
        }

        //	
        //	' * Retrieves the syncronized object.
        //	' * 
        //	' * @return Syncronized object
        //	' 
        public virtual System.Object GetSyncRoot()
        {
            return m_SyncRoot;
        }
        //	
        //	' * Retrieves the element count in this queue.
        //	' * 
        //	' * @return the number of elements in this queue.
        //	' 
        public virtual int GetCount()
        {
            lock (this.m_SyncRoot)
            {
                return m_Queue.Count;
            }
        }

        //	
        //	' * Clears all queue data in this queue.
        //	' 
        public virtual void ClearAll()
        {
            lock (this.m_SyncRoot)
            {
                int iCount = m_Queue.Count;

                // Iterates from the end so RemoveAt does not shift the indexes still to be
                // visited; each runner's thread is stopped before it is removed.
                for (int iCnt = (iCount - 1); iCnt >= 0; iCnt--)
                {
                    ((CommonRunner)m_Queue[iCnt]).StopThread();
                    m_Queue.RemoveAt(iCnt);
                }
            }
        }

        //	
        //	' * Clears all input class queue data in this queue.
        //	' 
        public virtual int ClearAllInputs()
        {
            int iCounter = 0;
            lock (this.m_SyncRoot)
            {
                int iCount = m_Queue.Count;

                for (int iCnt = (iCount - 1); iCnt >= 0; iCnt--)
                {
                    // Only InputRunner entries are stopped and removed; the return value is how
                    // many were removed.
                    if (m_Queue[iCnt] is InputRunner)
                    {
                        ((InputRunner)m_Queue[iCnt]).StopThread();
                        m_Queue.RemoveAt(iCnt);
                        iCounter++;
                    }
                }
            }
            return iCounter;
        }

        //	
        //	' * Clears all output class queue data in this queue,
        //	' * except binary file writes.
        //	' 
        public virtual int ClearAllOutputsSpecial()
        {
            int iCounter = 0;
            lock (this.m_SyncRoot)
            {
                int iCount = m_Queue.Count;

                for (int iCnt = (iCount - 1); iCnt >= 0; iCnt--)
                {
                    // Output runners are removed but binary file writes stay queued; the type
                    // check excludes BinaryFileWriteRunner first.
                    if(!(m_Queue[iCnt] is BinaryFileWriteRunner) &&
                       m_Queue[iCnt] is OutputRunner)
                    {
                        ((OutputRunner)m_Queue[iCnt]).StopThread();
                        m_Queue.RemoveAt(iCnt);
                        iCounter++;
                    }
                }
            }
            return iCounter;
        }

        //	
        //	' * Clears all output class queue data in this queue.
        //	' 
        public virtual int ClearAllOutputs()
        {
            int iCounter = 0;
            lock (this.m_SyncRoot)
            {
                int iCount = m_Queue.Count;

                for (int iCnt = (iCount - 1); iCnt >= 0; iCnt--)
                {
                    // Removes every OutputRunner, binary file writes included.
                    if (m_Queue[iCnt] is OutputRunner)
                    {
                        ((OutputRunner)m_Queue[iCnt]).StopThread();
                        m_Queue.RemoveAt(iCnt);
                        iCounter++;
                    }
                }
            }
            return iCounter;
        }
    }
}
