/*
 * Wraps another Keylock service object and passes every property read, property write, method call
 * and event through to it, recording each crossing with a tracing helper. Each member takes a call
 * index and logs the call and its arguments. It then forwards to m_objInnerService and logs the
 * return value; on an exception it logs the exception and rethrows it. Open reads the trace
 * settings from the configuration and starts tracing before the inner Open, and Close ends tracing
 * after the inner Close succeeds. Events from the inner service reach outside subscribers through
 * private relay handlers that log the start and end of each dispatch. Call indexes come from one
 * counter, guarded by a lock and shared by all instances.
 */
using System;
using Microsoft.PointOfService;
using com.privato.upos.trace.common;

namespace com.privato.upos.trace.keylock
{
	/// <summary>
	/// Nothing in this class assigns m_objInnerService, yet every forwarding member below
	/// dereferences it. A derived class has to set that protected field before any property, method
	/// or event accessor is used.
	/// </summary>
	public abstract class CommonKeylockTraceService : Keylock
	{

		/// <summary>
		/// The helper and device category exist from construction, so Open can hand them on. The
		/// category is the Keylock device type's enum name as text.
		/// </summary>
		public CommonKeylockTraceService()
			:
			base()
		{

			m_objHelper = new CommonTraceServiceHelper();

			m_strDeviceCategory = Microsoft.PointOfService.DeviceType.Keylock.ToString();

		}

		/// <summary>
		/// The finalizer only drops the references to the wrapped service and the helper; it does
		/// not call Close or Release on the wrapped service.
		/// </summary>
		~CommonKeylockTraceService()
		{

			m_objInnerService = null;
			m_objHelper = null;
		}

		/// <summary>
		/// Returns 0 without touching the shared counter when the helper is not in trace mode.
		/// Untraced calls therefore all share index 0, and traced calls are numbered without gaps:
		/// calls made while tracing, not tracing, then tracing get 1, 0, 2.
		/// </summary>
		protected long GetCallIndex()
		{

			long lCallIndex = 0;
			if (m_objHelper.IsTraceMode() == true)
			{
				lCallIndex = GetCallIndexCount();
			}

			return lCallIndex;
		}

		/// <summary>
		/// Increments and reads the counter inside one lock, so two threads never receive the same
		/// index, and the first call after start-up returns 1. The counter is static, so calls on
		/// every instance share one sequence and two wrapped keylocks interleave their numbers.
		/// </summary>
		protected static long GetCallIndexCount()
		{
			long lCallIndex;
			lock (g_objCountLock)
			{
				++g_lCallIndex;
				lCallIndex = g_lCallIndex;
			}

			return lCallIndex;
		}

		/// <summary>
		/// The service object that every property, method and event accessor forwards to; it is
		/// null until a derived class assigns it.
		/// </summary>
		protected Keylock m_objInnerService;
		/// <summary>
		/// Tracing helper that records calls, returns, exceptions and events, each keyed by the
		/// call index.
		/// </summary>
		protected CommonTraceServiceHelper m_objHelper;
		protected String m_strDeviceCategory;
		/// <summary>
		/// Not assigned in this class; whatever value it holds when Open runs is passed to
		/// InitializeDeviceInformation.
		/// </summary>
		protected string m_strDeviceName;

		/// <summary>
		/// Last index handed out. Only GetCallIndexCount changes it, and only while holding
		/// g_objCountLock.
		/// </summary>
		protected static long g_lCallIndex = 0;
		protected static Object g_objCountLock = new Object();

		#region Service Properties
		/// <summary>
		/// Every wrapper below follows this order: take the index, log the call, forward to the
		/// inner service, log the result with the flag true and the value, then return it. If the
		/// inner call throws, ReturnFunction is skipped and the exception is logged under the same
		/// index before being thrown again to the caller.
		/// </summary>
		public override int KeyPosition
		{
			get
			{
				// The index is taken outside the try, so the catch block can log the exception
				// under the same index as the call.
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "KeyPosition");
					System.Int32 strRet = m_objInnerService.KeyPosition;

					m_objHelper.ReturnFunction(lCallIndex, "KeyPosition", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override KeylockType CapKeylockType
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapKeylockType");
					Microsoft.PointOfService.KeylockType strRet = m_objInnerService.CapKeylockType;

					m_objHelper.ReturnFunction(lCallIndex, "CapKeylockType", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		/// <summary>
		/// The byte array from the inner service is logged and returned as the same reference.
		/// </summary>
		public override byte[] ElectronicKeyValue
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "ElectronicKeyValue");
					System.Byte[] strRet = m_objInnerService.ElectronicKeyValue;

					m_objHelper.ReturnFunction(lCallIndex, "ElectronicKeyValue", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override int PositionCount
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "PositionCount");
					System.Int32 strRet = m_objInnerService.PositionCount;

					m_objHelper.ReturnFunction(lCallIndex, "PositionCount", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override PowerReporting CapPowerReporting
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapPowerReporting");
					Microsoft.PointOfService.PowerReporting strRet = m_objInnerService.CapPowerReporting;

					m_objHelper.ReturnFunction(lCallIndex, "CapPowerReporting", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override bool CapStatisticsReporting
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapStatisticsReporting");
					System.Boolean strRet = m_objInnerService.CapStatisticsReporting;

					m_objHelper.ReturnFunction(lCallIndex, "CapStatisticsReporting", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override bool CapUpdateStatistics
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapUpdateStatistics");
					System.Boolean strRet = m_objInnerService.CapUpdateStatistics;

					m_objHelper.ReturnFunction(lCallIndex, "CapUpdateStatistics", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		/// <summary>
		/// Same wrapper order as KeyPosition; the text is logged before it is returned, and a null
		/// from the inner service is passed on as null.
		/// </summary>
		public override string CheckHealthText
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CheckHealthText");
					System.String strRet = m_objInnerService.CheckHealthText;

					m_objHelper.ReturnFunction(lCallIndex, "CheckHealthText", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override bool Claimed
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "Claimed");
					System.Boolean strRet = m_objInnerService.Claimed;

					m_objHelper.ReturnFunction(lCallIndex, "Claimed", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override string DeviceDescription
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "DeviceDescription");
					System.String strRet = m_objInnerService.DeviceDescription;

					m_objHelper.ReturnFunction(lCallIndex, "DeviceDescription", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		/// <summary>
		/// Setters log the incoming value with CallSetProperty before forwarding. They report
		/// completion with the flag false and a null value, because a setter returns nothing.
		/// </summary>
		public override bool DeviceEnabled
		{
			set
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallSetProperty(lCallIndex, "DeviceEnabled", value);
					// If the inner service rejects the value, the catch runs and no completion
					// entry is logged for this index.
					m_objInnerService.DeviceEnabled = value;

					m_objHelper.ReturnFunction(lCallIndex, "DeviceEnabled", false, null);
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}

			// The getter takes its own index, so a write followed by a read appears in the trace
			// as two separate calls.
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "DeviceEnabled");
					System.Boolean strRet = m_objInnerService.DeviceEnabled;

					m_objHelper.ReturnFunction(lCallIndex, "DeviceEnabled", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}

		}

		public override string DeviceName
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "DeviceName");
					System.String strRet = m_objInnerService.DeviceName;

					m_objHelper.ReturnFunction(lCallIndex, "DeviceName", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override bool FreezeEvents
		{
			set
			{
				long lCallIndex = GetCallIndex();

				try
				{
					// The value is recorded before the inner service sees it, so the trace shows
					// the requested state even when the inner setter then throws.
					m_objHelper.CallSetProperty(lCallIndex, "FreezeEvents", value);
					m_objInnerService.FreezeEvents = value;

					m_objHelper.ReturnFunction(lCallIndex, "FreezeEvents", false, null);
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}

			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "FreezeEvents");
					System.Boolean strRet = m_objInnerService.FreezeEvents;

					m_objHelper.ReturnFunction(lCallIndex, "FreezeEvents", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}

		}

		public override PowerNotification PowerNotify
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "PowerNotify");
					Microsoft.PointOfService.PowerNotification strRet = m_objInnerService.PowerNotify;

					m_objHelper.ReturnFunction(lCallIndex, "PowerNotify", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
			// Same setter pattern as DeviceEnabled: CallSetProperty logs the value, and a null
			// result is logged after the forward.
			set
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallSetProperty(lCallIndex, "PowerNotify", value);
					m_objInnerService.PowerNotify = value;

					m_objHelper.ReturnFunction(lCallIndex, "PowerNotify", false, null);
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}
		}

		public override PowerState PowerState
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "PowerState");
					Microsoft.PointOfService.PowerState strRet = m_objInnerService.PowerState;

					m_objHelper.ReturnFunction(lCallIndex, "PowerState", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override string ServiceObjectDescription
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "ServiceObjectDescription");
					System.String strRet = m_objInnerService.ServiceObjectDescription;

					m_objHelper.ReturnFunction(lCallIndex, "ServiceObjectDescription", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		/// <summary>
		/// The Version object from the inner service is logged and returned unchanged.
		/// </summary>
		public override System.Version ServiceObjectVersion
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "ServiceObjectVersion");
					System.Version strRet = m_objInnerService.ServiceObjectVersion;

					m_objHelper.ReturnFunction(lCallIndex, "ServiceObjectVersion", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		public override ControlState State
		{
			get
			{
				long lCallIndex = GetCallIndex();

				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "State");
					Microsoft.PointOfService.ControlState strRet = m_objInnerService.State;

					m_objHelper.ReturnFunction(lCallIndex, "State", true, strRet);

					return strRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}

			}
		}

		#endregion Service Properties


		#region Service Methods
		/// <summary>
		/// The return entry is logged only after the inner call comes back, so any time the inner
		/// method spends waiting lies between this index's call and return entries.
		/// </summary>
		public override void WaitForKeylockChange(int keyPosition, int timeout)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "WaitForKeylockChange", keyPosition, timeout);
				m_objInnerService.WaitForKeylockChange(keyPosition, timeout);

				m_objHelper.ReturnFunction(lCallIndex, "WaitForKeylockChange", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		/// <summary>
		/// Both arguments are logged as separate call arguments ahead of the forward.
		/// </summary>
		public override void UpdateStatistics(StatisticCategories statistics, object value)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "UpdateStatistics", statistics, value);
				m_objInnerService.UpdateStatistics(statistics, value);

				m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistics", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void UpdateStatistics(Statistic[] statistics)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                // The array is wrapped in a one-element object array, so it is logged as a single
                // argument rather than spread as separate arguments when the helper takes its
                // arguments as an object array.
                m_objHelper.CallMethod(lCallIndex, "UpdateStatistics", new object[] { statistics });
				m_objInnerService.UpdateStatistics(statistics);

				m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistics", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void UpdateStatistic(string name, object value)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "UpdateStatistic", name, value);
				m_objInnerService.UpdateStatistic(name, value);

				m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistic", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override string RetrieveStatistic(string statistic)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "RetrieveStatistic", statistic);
				System.String strRet = m_objInnerService.RetrieveStatistic(statistic);

				m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistic", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override string RetrieveStatistics(string[] statistics)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                // Same wrapping as in UpdateStatistics, so the name array is logged as one
                // argument.
                m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", new object[] { statistics });
				System.String strRet = m_objInnerService.RetrieveStatistics(statistics);

				m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override string RetrieveStatistics(StatisticCategories statistics)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", statistics);
				System.String strRet = m_objInnerService.RetrieveStatistics(statistics);

				m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override string RetrieveStatistics()
		{
			long lCallIndex = GetCallIndex();

			try
			{
				// Methods without parameters pass null as the argument list.
				m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", null);
				System.String strRet = m_objInnerService.RetrieveStatistics();

				m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void ResetStatistic(string statistic)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "ResetStatistic", statistic);
				m_objInnerService.ResetStatistic(statistic);

				m_objHelper.ReturnFunction(lCallIndex, "ResetStatistic", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void ResetStatistics(string[] statistics)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "ResetStatistics", new object[] { statistics });
				m_objInnerService.ResetStatistics(statistics);

				m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void ResetStatistics(StatisticCategories statistics)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "ResetStatistics", statistics);
				m_objInnerService.ResetStatistics(statistics);

				m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void ResetStatistics()
		{
			long lCallIndex = GetCallIndex();

			try
			{
				m_objHelper.CallMethod(lCallIndex, "ResetStatistics", null);
				m_objInnerService.ResetStatistics();

				m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		/// <summary>
		/// Release is forwarded with no trace changes; tracing is ended only by Close or by a
		/// failed Open.
		/// </summary>
		public override void Release()
		{
			long lCallIndex = GetCallIndex();

			try
			{
				m_objHelper.CallMethod(lCallIndex, "Release", null);
				m_objInnerService.Release();

				m_objHelper.ReturnFunction(lCallIndex, "Release", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                // The command, data and object are logged before the inner call; the DirectIOData
                // is logged as the inner service returned it.
                m_objHelper.CallMethod(lCallIndex, "DirectIO", command, data, obj);
				Microsoft.PointOfService.DirectIOData strRet = m_objInnerService.DirectIO(command, data, obj);

				m_objHelper.ReturnFunction(lCallIndex, "DirectIO", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void Open()
		{
			// Tracing turns on only when all three settings are present and both the size and flag
			// texts parse. Otherwise StartTrace is still called, with fTracing false.
			string strFile = base.GetConfigurationProperty("Upos.trace.file");
			string strMaxSize = base.GetConfigurationProperty("Upos.trace.max.size");
			string strTracing = base.GetConfigurationProperty("Upos.tracing");
			int iMaxSizeByte = 0;
			bool fTracing = false;

			if ((strFile != null) && (strMaxSize != null) && (strTracing != null))
			{
				try
				{
					// The size setting is read as kilobytes, so "512" becomes 524288 bytes. Text
					// that is not an integer or lies outside the int range makes int.Parse throw,
					// and the catch turns tracing off.
					iMaxSizeByte = int.Parse(strMaxSize) * 1024;
					// bool.Parse accepts only "true" or "false" in any letter case, with
					// surrounding whitespace allowed; text such as "1" or "yes" throws and falls
					// into the catch.
					fTracing = bool.Parse(strTracing);
				}
				catch
				{
					// If the size parsed but the flag did not, iMaxSizeByte keeps its computed
					// value while tracing stays off.
					fTracing = false;
				}
			}

			string strDeviceNameLog = null;
			// The logical name from the configuration is given to the helper alongside the
			// category and m_strDeviceName.
			strDeviceNameLog = GetConfigurationProperty("LogicalName");
			m_objHelper.InitializeDeviceInformation(m_strDeviceCategory, m_strDeviceName, strDeviceNameLog);
			// Tracing is started before the index is taken and before the inner Open. Open itself
			// therefore goes through the same logged path as every later call.
			m_objHelper.StartTrace(fTracing, strFile, iMaxSizeByte);

			long lCallIndex = GetCallIndex();

			try
			{
				m_objHelper.CallMethod(lCallIndex, "Open", null);
				m_objInnerService.Open();

				m_objHelper.ReturnFunction(lCallIndex, "Open", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				// A failed inner Open ends the trace started above before rethrowing, so each
				// StartTrace here is paired with an EndTrace on that path.
				m_objHelper.EndTrace();
				throw objException;
			}
		}

		public override void Close()
		{
			long lCallIndex = GetCallIndex();

			try
			{
				m_objHelper.CallMethod(lCallIndex, "Close", null);
				m_objInnerService.Close();

				m_objHelper.ReturnFunction(lCallIndex, "Close", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

			// Reached only when the inner Close succeeds; if it throws, the rethrow skips EndTrace
			// and the trace is not ended here.
			m_objHelper.EndTrace();
		}

		public override void Claim(int timeout)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                // The timeout is logged and forwarded unchanged.
                m_objHelper.CallMethod(lCallIndex, "Claim", timeout);
				m_objInnerService.Claim(timeout);

				m_objHelper.ReturnFunction(lCallIndex, "Claim", false, null);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override String CheckHealth(HealthCheckLevel level)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                // The health level is logged before the forward, and the returned text is logged
                // before it is returned.
                m_objHelper.CallMethod(lCallIndex, "CheckHealth", level);
				System.String strRet = m_objInnerService.CheckHealth(level);

				m_objHelper.ReturnFunction(lCallIndex, "CheckHealth", true, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		/// <summary>
		/// Unlike the other boolean properties, this one logs the value's text form ("True" or
		/// "False") but returns the bool itself.
		/// </summary>
		public override bool CapCompareFirmwareVersion
		{
			get
			{
				long lCallIndex = GetCallIndex();
				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapCompareFirmwareVersion");
					bool fRet = m_objInnerService.CapCompareFirmwareVersion;
					String strRet = fRet.ToString();

					m_objHelper.ReturnFunction(lCallIndex, "CapCompareFirmwareVersion", true, strRet);

					return fRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}
		}

		/// <summary>
		/// Same pattern as CapCompareFirmwareVersion: the text form is logged and the bool is
		/// returned.
		/// </summary>
		public override bool CapUpdateFirmware
		{
			get
			{
				long lCallIndex = GetCallIndex();
				try
				{
					m_objHelper.CallGetProperty(lCallIndex, "CapUpdateFirmware");
					bool fRet = m_objInnerService.CapUpdateFirmware;
					String strRet = fRet.ToString();

					m_objHelper.ReturnFunction(lCallIndex, "CapUpdateFirmware", true, strRet);

					return fRet;
				}
				catch (Exception objException)
				{
					m_objHelper.ThrowException(lCallIndex, objException);
					throw objException;
				}
			}
		}

		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "CompareFirmwareVersion", firmwareFileName);
				Microsoft.PointOfService.CompareFirmwareResult strRet = m_objInnerService.CompareFirmwareVersion(firmwareFileName);

                // Completion is recorded with CallEndMethod, which is given the file name again
                // along with the result, instead of ReturnFunction.
                m_objHelper.CallEndMethod(lCallIndex, "CompareFirmwareVersion", firmwareFileName, strRet);

				return strRet;
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		public override void UpdateFirmware(string firmwareFileName)
		{
			long lCallIndex = GetCallIndex();

			try
			{
                m_objHelper.CallMethod(lCallIndex, "UpdateFirmware", firmwareFileName);
				m_objInnerService.UpdateFirmware(firmwareFileName);

                // CallEndMethod runs only after the inner update returns normally; a thrown
                // exception is logged through ThrowException instead.
                m_objHelper.CallEndMethod(lCallIndex, "UpdateFirmware", firmwareFileName);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}

		}

		#endregion Service Methods

		#region Event Handle
		public override event DirectIOEventHandler DirectIOEvent
		{
			add
			{
				// The inner event gets the relay handler only when the subscriber list goes from
				// empty to non-empty. Further subscribers join the private list without another
				// relay subscription.
				if (null == TraceDirectIOEvent)
				{
					m_objInnerService.DirectIOEvent += new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
				}

				TraceDirectIOEvent += value;
			}

			remove
			{
				// Removing a handler that was never added leaves the list unchanged.
				TraceDirectIOEvent -= value;

				if (null == TraceDirectIOEvent)
				{
					// A new delegate over the same target and method compares equal to the one
					// added, so this removes the relay subscribed in add once the last outside
					// handler is gone.
					m_objInnerService.DirectIOEvent -= new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
				}

			}

		}

		/// <summary>
		/// Holds the outside subscribers. The public accessors above change only this list and the
		/// single relay subscription on the inner service.
		/// </summary>
		private event DirectIOEventHandler TraceDirectIOEvent;

		/// <summary>
		/// Logs the event, calls every outside subscriber, then logs the end under the same index,
		/// so the end entry follows all handlers. An exception from a subscriber is logged and
		/// rethrown into the inner service's code that raised the event.
		/// </summary>
		private void m_objInnerService_DirectIOEvent(object sender, DirectIOEventArgs e)
		{
			long lCallIndex = GetCallIndex();

			try
			{
				// The index is taken per event, so events and ordinary calls share one numbering
				// in the trace.
				m_objHelper.FireEvent(lCallIndex, "DirectIOEvent", e);

				if (null != TraceDirectIOEvent)
				{
					TraceDirectIOEvent(sender, e);
				}

				m_objHelper.EndEvent(lCallIndex, "DirectIOEvent", e);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}
		}

		public override event StatusUpdateEventHandler StatusUpdateEvent
		{
			add
			{
				// Same scheme as DirectIOEvent: one relay subscription on the inner service while
				// the private list is non-empty.
				if (null == TraceStatusUpdateEvent)
				{
					m_objInnerService.StatusUpdateEvent += new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
				}

				TraceStatusUpdateEvent += value;
			}

			remove
			{
				TraceStatusUpdateEvent -= value;

				if (null == TraceStatusUpdateEvent)
				{
					// Unsubscribes the relay once the last outside handler has been removed,
					// matching the equality rule used for DirectIOEvent.
					m_objInnerService.StatusUpdateEvent -= new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
				}

			}

		}

		private event StatusUpdateEventHandler TraceStatusUpdateEvent;

		/// <summary>
		/// Same relay as for DirectIOEvent: FireEvent, then the subscribers, then EndEvent. A
		/// subscriber's exception is logged and passed back to the raiser.
		/// </summary>
		private void m_objInnerService_StatusUpdateEvent(object sender, StatusUpdateEventArgs e)
		{
			long lCallIndex = GetCallIndex();

			try
			{
				m_objHelper.FireEvent(lCallIndex, "StatusUpdateEvent", e);

				if (null != TraceStatusUpdateEvent)
				{
					TraceStatusUpdateEvent(sender, e);
				}

				m_objHelper.EndEvent(lCallIndex, "StatusUpdateEvent", e);
			}
			catch (Exception objException)
			{
				m_objHelper.ThrowException(lCallIndex, objException);
				throw objException;
			}
		}
		#endregion Event Handle
	}

}
