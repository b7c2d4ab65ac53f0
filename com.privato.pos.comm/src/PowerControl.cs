using System;
using System.Threading;

namespace com.privato.pos.comm
{
	/// <summary> Watches the power status of an open port: polls the port I/O every status interval of the
	///  PortInitStruct and reports each change to the port control (which raises PowerEvent). </summary>
	public class PowerControl
	{
		/// <summary>Power status not known.</summary>
		public const int POWER_STS_UNKNOWN = -1;
		/// <summary>Power off.</summary>
		public const int POWER_STS_POWEROFF = 4;

		private PortControl m_objPortControl;
		private int m_iInterval;
		private volatile bool m_bStop = false;
		private Thread m_objThread = null;

		/// <summary> Creates the watcher of a port control. </summary>
		public PowerControl(PortControl objPortControl, int iInterval)
		{
			m_objPortControl = objPortControl;
			m_iInterval = (iInterval > 0) ? iInterval : 100;
		}

		/// <summary> Starts watching. </summary>
		public virtual void Start()
		{
			m_objThread = new Thread(new ThreadStart(Run));
			m_objThread.IsBackground = true;
			m_objThread.Start();
		}

		/// <summary> Stops watching and waits for the thread. </summary>
		public virtual void Stop()
		{
			m_bStop = true;
			if (m_objThread != null && m_objThread != Thread.CurrentThread)
			{
				m_objThread.Join(5000);
			}
		}

		private void Run()
		{
			while (!m_bStop)
			{
				Thread.Sleep(m_iInterval);
				if (!m_bStop)
				{
					m_objPortControl.UpdatePowerStatus();
				}
			}
		}
	}
}
