/*
 * Tracks one device's open, claim and enable state and runs its event queue. Callers add EventArgs
 * under m_objLock. A background thread started by Open waits on that lock, takes the first event
 * the current flags allow, removes it, and calls the delivery callback outside the lock. Every
 * change that can release an event pulses the lock so the thread checks again: FreezeEvents,
 * DataEventEnabled, QueueEvent and Close. Close clears m_objDispatcher, which is how that thread
 * learns to exit. Two static helpers build the statistics buffers the shim forwards.
 */
using System;
using System.Collections;
using System.Threading;
using Microsoft.PointOfService;
using Microsoft.PointOfService.BasicServiceObjects;

namespace Opos.PointOfService.BasicShimServiceObjects
{
    /// <summary>
    /// The state every shim keeps for its service: open, claimed and enabled, the common properties,
    /// and the event queue. Queued events are delivered in order on a thread of their own while the
    /// device is open and FreezeEvents is false; DataEvents and input ErrorEvents wait until
    /// DataEventEnabled is true, which their delivery sets back to false (UnifiedPOS event model).
    /// </summary>
    internal sealed class ShimDeviceState
    {
        private readonly CommonProperties m_objProperties = new CommonProperties();
        /// <summary>
        /// Called on the dispatcher thread without m_objLock held, so handlers can call back into
        /// this object (for example, set DataEventEnabled) without deadlocking.
        /// </summary>
        private readonly Action<EventArgs> m_fnFireEvent;
        /// <summary>
        /// Kept in arrival order and guarded by m_objLock. The dispatcher may take an event from
        /// the middle when earlier input events are waiting for DataEventEnabled.
        /// </summary>
        private readonly ArrayList m_vEvents = new ArrayList();
        /// <summary>
        /// Guards the queue and every flag the dispatcher reads, and is the monitor used by Wait
        /// and PulseAll.
        /// </summary>
        private readonly object m_objLock = new object();
        /// <summary>
        /// Identifies the current dispatch thread; a dispatcher that finds a different value here
        /// returns. Close sets it to null and Open sets a new thread.
        /// </summary>
        private Thread m_objDispatcher;
        private bool m_bOpened;
        private bool m_bClaimed;
        private bool m_bDeviceEnabled;
        private bool m_bFreezeEvents;
        /// <summary>
        /// Turned off each time an input event is taken from the queue, so the application has to
        /// set it again for every DataEvent or input ErrorEvent.
        /// </summary>
        private bool m_bDataEventEnabled;
        private bool m_bAutoDisable;
        private PowerNotification m_ePowerNotify;

        /// <param name="fnFireEvent">Delivers one event to the handlers of the shim.</param>
        internal ShimDeviceState(Action<EventArgs> fnFireEvent)
        {
            m_fnFireEvent = fnFireEvent;
        }

        internal CommonProperties Properties
        {
            get { return m_objProperties; }
        }

        internal string DevicePath { get; set; }

        internal bool Claimed
        {
            get { return m_bClaimed; }
        }

        internal bool DeviceEnabled
        {
            get { return m_bDeviceEnabled; }
            set
            {
                // Enabling needs the device open and claimed; disabling needs it open.
                VerifyState(false, false);
                if (value && !m_bClaimed)
                {
                    throw new PosControlException("The device is not claimed.", ErrorCode.NotClaimed);
                }
                m_bDeviceEnabled = value;
            }
        }

        internal bool FreezeEvents
        {
            get { return m_bFreezeEvents; }
            set
            {
                VerifyState(false, false);
                lock (m_objLock)
                {
                    m_bFreezeEvents = value;
                    // Wakes the dispatcher so that unfreezing releases events that are already
                    // queued.
                    Monitor.PulseAll(m_objLock);
                }
            }
        }

        internal bool DataEventEnabled
        {
            get { return m_bDataEventEnabled; }
            set
            {
                VerifyState(false, false);
                lock (m_objLock)
                {
                    m_bDataEventEnabled = value;
                    // Setting this to true lets the first queued input event go out.
                    Monitor.PulseAll(m_objLock);
                }
            }
        }

        internal bool AutoDisable
        {
            get { return m_bAutoDisable; }
            set
            {
                VerifyState(false, false);
                m_bAutoDisable = value;
            }
        }

        internal PowerNotification PowerNotify
        {
            get { return m_ePowerNotify; }
            set
            {
                VerifyState(false, false);
                m_ePowerNotify = value;
            }
        }

        /// <summary>Number of DataEvents queued and not yet delivered.</summary>
        internal int DataCount
        {
            get
            {
                lock (m_objLock)
                {
                    // Only DataEventArgs are counted, not input ErrorEvents. For example, a queue
                    // of [Data, input Error, Data] gives 2.
                    int iCount = 0;
                    foreach (EventArgs objEvent in m_vEvents)
                    {
                        if (objEvent is DataEventArgs)
                        {
                            iCount++;
                        }
                    }
                    return iCount;
                }
            }
        }

        /// <summary>Throws Closed, NotClaimed or Disabled when the device is not in the state a call needs.</summary>
        internal void VerifyState(bool bMustBeClaimed, bool bMustBeEnabled)
        {
            // The checks run in this order and the first failure wins: a closed device reports
            // Closed even when a claim was also required.
            if (!m_bOpened)
            {
                throw new PosControlException("The device is not open.", ErrorCode.Closed);
            }
            if (bMustBeClaimed && !m_bClaimed)
            {
                throw new PosControlException("The device is not claimed.", ErrorCode.NotClaimed);
            }
            if (bMustBeEnabled && !m_bDeviceEnabled)
            {
                throw new PosControlException("The device is not enabled.", ErrorCode.Disabled);
            }
        }

        internal void Open()
        {
            lock (m_objLock)
            {
                // A second Open throws instead of starting a second dispatcher.
                if (m_bOpened)
                {
                    throw new PosControlException("The device is already open.", ErrorCode.Illegal);
                }
                m_bOpened = true;
                // Claimed and enabled are not reset here; they are false from construction or from
                // Close.
                m_bFreezeEvents = false;
                m_bDataEventEnabled = false;
                m_bAutoDisable = false;
                m_ePowerNotify = PowerNotification.Disabled;
                m_objProperties.State = ControlState.Idle;
                m_objDispatcher = new Thread(DispatchEvents);
                // A background thread does not keep the process alive.
                m_objDispatcher.IsBackground = true;
                m_objDispatcher.Start();
            }
        }

        /// <summary>Closing also releases the device and drops the events not yet delivered.</summary>
        internal void Close()
        {
            // Closing a device that is already closed throws Closed.
            VerifyState(false, false);
            lock (m_objLock)
            {
                m_bOpened = false;
                m_bClaimed = false;
                m_bDeviceEnabled = false;
                m_vEvents.Clear();
                m_objProperties.State = ControlState.Closed;
                // With this cleared, the old dispatcher's identity check fails. PulseAll wakes it
                // if it is waiting so it returns; if it is delivering an event outside the lock,
                // it finishes that event and returns on its next pass.
                m_objDispatcher = null;
                Monitor.PulseAll(m_objLock);
            }
        }

        internal void Claim(int iTimeout)
        {
            VerifyState(false, false);
            m_bClaimed = true;
        }

        internal void Release()
        {
            VerifyState(false, false);
            // A Release without a claim throws Illegal.
            if (!m_bClaimed)
            {
                throw new PosControlException("The device is not claimed.", ErrorCode.Illegal);
            }
            m_bDeviceEnabled = false;
            m_bClaimed = false;
        }

        /// <summary>Queues an event for delivery; events of a closed device are dropped.</summary>
        internal void QueueEvent(EventArgs objEvent)
        {
            lock (m_objLock)
            {
                // Events are added only while the device is open; after Close they are dropped
                // until the next Open.
                if (m_bOpened)
                {
                    m_vEvents.Add(objEvent);
                    Monitor.PulseAll(m_objLock);
                }
            }
        }

        /// <summary>Drops the queued DataEvents and input ErrorEvents.</summary>
        internal void ClearInput()
        {
            lock (m_objLock)
            {
                // The loop walks backward so RemoveAt does not shift entries that have not been
                // checked yet.
                for (int i = m_vEvents.Count - 1; i >= 0; i--)
                {
                    if (IsInputEvent((EventArgs)m_vEvents[i]))
                    {
                        m_vEvents.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>Drops the queued OutputCompleteEvents and output ErrorEvents.</summary>
        internal void ClearOutput()
        {
            lock (m_objLock)
            {
                for (int i = m_vEvents.Count - 1; i >= 0; i--)
                {
                    object objEvent = m_vEvents[i];
                    // Errors of any locus other than Output are left in the queue here, since
                    // IsInputEvent counts those as input.
                    if (objEvent is OutputCompleteEventArgs
                        || (objEvent is DeviceErrorEventArgs && ((DeviceErrorEventArgs)objEvent).ErrorLocus == ErrorLocus.Output))
                    {
                        m_vEvents.RemoveAt(i);
                    }
                }
            }
        }

        private static bool IsInputEvent(EventArgs objEvent)
        {
            // Errors of any locus other than Output count as input, so they wait for
            // DataEventEnabled just like DataEvents.
            return (objEvent is DataEventArgs)
                || (objEvent is DeviceErrorEventArgs && ((DeviceErrorEventArgs)objEvent).ErrorLocus != ErrorLocus.Output);
        }

        private void DispatchEvents()
        {
            while (true)
            {
                EventArgs objEvent = null;
                lock (m_objLock)
                {
                    while (objEvent == null)
                    {
                        // A Close (or a Close and a new Open) ends this thread.
                        if (m_objDispatcher != Thread.CurrentThread)
                        {
                            return;
                        }
                        // While events are frozen, nothing is taken, not even events that are not
                        // input events.
                        if (!m_bFreezeEvents)
                        {
                            // The first eligible event in order wins. For example, with [Data,
                            // StatusUpdate] queued and DataEventEnabled false, the StatusUpdate
                            // goes out first and the Data stays queued.
                            foreach (EventArgs objQueued in m_vEvents)
                            {
                                if (m_bDataEventEnabled || !IsInputEvent(objQueued))
                                {
                                    objEvent = objQueued;
                                    break;
                                }
                            }
                        }
                        if (objEvent == null)
                        {
                            // Wait releases the lock until a PulseAll; the loop then checks the
                            // thread's identity again before scanning.
                            Monitor.Wait(m_objLock);
                        }
                    }
                    m_vEvents.Remove(objEvent);
                    if (IsInputEvent(objEvent))
                    {
                        // This is turned off under the lock before delivery, so a handler that
                        // sets it to true gets the next input event after it returns.
                        m_bDataEventEnabled = false;
                    }
                }
                try
                {
                    // Delivery runs outside the lock, so QueueEvent and the setters are not
                    // blocked while a handler runs.
                    m_fnFireEvent(objEvent);
                }
                catch (Exception)
                {
                    // An exception of an application's handler must not end the delivery of later events.
                }
            }
        }

        /// <summary>The statistics buffer of a category: "" for all, "U_" for UnifiedPOS, "M_" for the manufacturer's.</summary>
        internal static string GetCategoryBuffer(StatisticCategories eCategory)
        {
            // Any category other than Upos or Manufacturer maps to "", the buffer for all
            // statistics.
            switch (eCategory)
            {
                case StatisticCategories.Upos:
                    return "U_";
                case StatisticCategories.Manufacturer:
                    return "M_";
                default:
                    return "";
            }
        }

        /// <summary>The statistics buffer "name1=value1,name2=value2" of UpdateStatistics.</summary>
        internal static string GetUpdateBuffer(Statistic[] aobjStatistics)
        {
            // An empty array gives "". For example, [{A, 1}, {B, 2}] gives "A=1,B=2".
            string[] astrItems = new string[aobjStatistics.Length];
            for (int i = 0; i < aobjStatistics.Length; i++)
            {
                astrItems[i] = aobjStatistics[i].Name + "=" + aobjStatistics[i].Value;
            }
            return string.Join(",", astrItems);
        }
    }
}
