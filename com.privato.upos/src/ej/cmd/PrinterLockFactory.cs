using System;
using System.Collections;
using com.privato.pos.comm;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// PrinterLockFactory class is implemented as SingleTon Pattern and collects PrinterLock Instances. 
	/// </summary>
	public class PrinterLockFactory
	{

		/// <summary>
		/// Constructor of PrinterLockFactory.
		/// As you cannot create a new instance of this class, constructor is set private.
		/// </summary>
		private PrinterLockFactory(){}


		/// <summary>
		/// CreateInstance gets PrinterLock instance associated with the port.
		/// If absolutely new port is given, new PrinterLock instance will be created.
		/// </summary>
		/// <param name="port">Port instance to indicate target printer.</param>
		/// <returns>Instance of PrinterLock associated with the port.</returns>
		public static PrinterLock CreateInstance(BasePortControl port)
		{
			// Returns null for a null port; otherwise one PrinterLock exists per port key, so
			// callers for the same port share it.
			PrinterLock t = null;
			if(port == null)
				return null;
			lock(g_MapTable)
			{
				try
				{
					t = (PrinterLock)g_MapTable[port];
				}
				catch(System.Exception)
				{
				}
				if( t == null)
				{
					t = new PrinterLock();
					// Hashtable.Add throws if the key already exists, so this relies on the lookup
					// above returning null only for an absent port.
					g_MapTable.Add(port, t);
				}
			}
			return t;
		}

		/// <summary>
		/// DeleteInstance removes PrinterLock instance associated with the port.
		/// </summary>
		/// <param name="port">Port instance which indicates PrinterLock instance to be deleted.</param>
		public static void DeleteInstance(BasePortControl port)
		{
			PrinterLock t = null;
			if(port == null)
				return;
			try
			{
				// A Hashtable indexer yields null for a missing key, so an absent port simply
				// leaves t null here.
				t = (PrinterLock)g_MapTable[port];
			}
			catch(System.Exception)
			{
			}
			// Removing a port that was never added does nothing, and a later CreateInstance for it
			// builds a fresh lock.
			if(t != null)
			{
				lock(g_MapTable)
				{
					g_MapTable.Remove(port);
				}
			}
		}

		/// <summary>
		/// Stores PrinterLock instance.
		/// </summary>
		private static Hashtable g_MapTable = new Hashtable(0);
	}
}
