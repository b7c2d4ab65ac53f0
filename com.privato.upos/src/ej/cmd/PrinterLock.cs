/*
 * Counts printer locks per service in a table and keeps a running total, so that only one service
 * holds locks at a time, and that service can lock again. Increment and Decrement adjust both
 * counts. SuspendLock parks the holder's total in m_suspendTempLocks and frees the printer,
 * UnsuspendLock restores it, and TestLock classifies a service against the total. Every count
 * change runs under lock(this) and throws IllegalParameterException on an inconsistent count.
 */
using System;
using com.privato.uposcommon;
using System.Collections;
namespace com.privato.upos.ej.cmd
{

	/// <summary>This class is for PrinterLock</summary>
	public class PrinterLock
	{
		public const int PRINTER_LOCK_FREE = 0;
		public const int PRINTER_LOCK_SELF = 1;
		public const int PRINTER_LOCK_OTHER = 2;

		protected Hashtable ht_LockTable;
		protected int m_TotalLocks;
		/// <summary>
		/// Holds the parked total while a service is suspended, and also counts that service's
		/// further increments.
		/// </summary>
		protected int m_suspendTempLocks;
		protected System.Object m_suspendedService;

		public PrinterLock()
		{
			ht_LockTable = new Hashtable();
		}

		//'
		//' * Increments the lock counter
		//' *
		//' * @param service service number
		//' 
		public void IncrementLockCount(System.Object service)
		{
			lock (this)
			{
				System.Object objValue = ht_LockTable[service];
				int iLockCount = 0;

				if (objValue == null)
				{
					iLockCount = 0;
				}
				else
				{
					iLockCount = (int) objValue;
				}

				if (service != null && service.Equals(m_suspendedService))
				{
					if (iLockCount != 0)
					{
						throw new IllegalParameterException( - 1, "Illegal Lock Count");
					}

					// Increments by the suspended service grow the parked total instead of the
					// table; for example, suspending with a total of 2 and then incrementing gives
					// 3.
					m_suspendTempLocks++;
				}
				else
				{
					// A service may lock only while it holds every current lock or while none
					// exist. With A holding 2 (total 2), A can go to 3, but B with a count of 0 is
					// rejected.
					if (iLockCount != m_TotalLocks)
					{
						throw new IllegalParameterException( - 1, "Illegal Lock Count");
					}

					iLockCount++;
					m_TotalLocks++;

					if (objValue == null)
					{
						ht_LockTable.Add(service, iLockCount);
					}
					else
					{
						ht_LockTable[service] = (int) iLockCount;
					}
				} 
			}
		}

		//'
		//' * Decrements the lock counter
		//' *
		//' * @param service service number
		//' 
		public void DecrementLockCount(System.Object service)
		{
			lock (this)
			{
				System.Object objValue = ht_LockTable[service];

				if (service != null && service.Equals(m_suspendedService))
				{
					if ((int) objValue != 0)
					{
						throw new IllegalParameterException( - 1, "Illegal Lock Count");
					}

					// A decrement by the suspended service ends the suspension and restores one
					// less than the parked total: a parked 3 becomes a count and total of 2.
					ht_LockTable[service] = (int) (m_suspendTempLocks - 1);
					m_TotalLocks = m_suspendTempLocks - 1;
					m_suspendTempLocks = 0;
					m_suspendedService = null;
				}
				else
				{
					if (objValue == null || (int) objValue < 1)
					{
						throw new IllegalParameterException( - 1, "Illegal Lock Count");
					}

					ht_LockTable[service] = (int) ((int) objValue - 1);
					m_TotalLocks--;
				}
			}
		}

		//'
		//' * Suspends the lock counter
		//' *
		//' * @param service service number
		//' 
		public void SuspendLock(System.Object service)
		{
			lock (this)
			{
				System.Object objValue = ht_LockTable[service];

				if (objValue == null || (int) objValue < 1)
				{
					throw new IllegalParameterException( - 1, "Illegal Lock Count");
				}

				// Suspending requires the service to hold at least one lock; its total moves into
				// m_suspendTempLocks and the printer then reads as free.
				m_suspendTempLocks = m_TotalLocks;
				m_suspendedService = service;
				ht_LockTable[service] = (int) 0;
				m_TotalLocks = 0;
			}
		}

		//'
		//' * Resume the suspending lock counter
		//' *
		//' * @param service service number
		//' 
		public void UnsuspendLock(System.Object service)
		{
			lock (this)
			{
				System.Object objValue = ht_LockTable[service];

				if (objValue == null || (int) objValue < 0)
				{
					throw new IllegalParameterException( - 1, "Illegal Lock Count");
				}

				m_suspendedService = null;
				// Gives the parked total back to this service and to the overall count. A value of
				// 0 is accepted here because suspending set it to 0.
				ht_LockTable[service] = (int) m_suspendTempLocks;
				m_TotalLocks = m_suspendTempLocks;
				m_suspendTempLocks = 0;
			}
		}

		//'
		//' * Checks whether printer lock is enabled or not.
		//' *
		//' * @param service service number
		//' * @return Lock result
		//' 
		public int TestLock(System.Object service)
		{
			// TestLock reads the counts without locking and registers unknown services with a
			// count of 0 as a side effect.
			lock (this)
			{
				if (ht_LockTable[service] == null)
				{
					ht_LockTable.Add(service, 0);
				}
			}

			if (m_TotalLocks == 0)
			{
				return PRINTER_LOCK_FREE;
			}
			else
			{
				if (m_TotalLocks > 0)
				{
					if (m_TotalLocks == (int) ht_LockTable[service])
					{
						return PRINTER_LOCK_SELF;
					}
					else
					{
						return PRINTER_LOCK_OTHER;
					}
				}
			}

			throw new IllegalParameterException( - 1, "Illegal Lock Count");
		}
	}
}
