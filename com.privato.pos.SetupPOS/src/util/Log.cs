using System;
using System.Collections;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Globalization;
using SetupPOSProps = com.privato.pos.SetupPOS.prop.SetupPOSProps;
using SetupPOSException = com.privato.pos.SetupPOS.util.SetupPOSException;

namespace com.privato.pos.SetupPOS.util
{
	/// <summary> Utility used to log events.
	/// 
	/// </summary>
	public class Log
	{
		/// <summary> Gets or sets the logging level.
		/// 
		/// </summary>
		public static int Level
		{
			get
			{
				return m_iLogLevel;
			}
			
			set
			{
				// Any value outside the nine defined levels falls back to LOG_FATAL rather than
				// being rejected, so a bad setting still logs trace and fatal messages.
				if (value != LOG_NONE && value != LOG_TRACE && value != LOG_FATAL && value != LOG_ERROR && value != LOG_WARN && value != LOG_INFO && value != LOG_DEBUG && value != LOG_IGNORE && value != LOG_ALL)
				{
					value = LOG_FATAL;
				}
				m_iLogLevel = value;
			}
			
		}
		/// <summary> 
		/// 
		/// Should the log system print to file how ever slow things become
		/// 
		/// </summary>
		public static bool PrintToFile
		{
			get
			{
				return m_bSaveToFile;
			}
			
			set
			{
				m_bSaveToFile = value;
			}
			
		}
		/// <summary> Should the log system print to screen on a single line</summary>
		public static bool PrintToScreen
		{
			get
			{
				return m_bDisplayOnScreen;
			}
			
			set
			{
				m_bDisplayOnScreen = value;
			}
			
		}
		/// <summary> gets or sets the level of spacing.
		/// 
		/// </summary>
		public static int Spacing
		{
			set
			{
				// Spacing is clamped to 0..100; e.g. 150 becomes 100 and -5 becomes 0.
				if (value < m_iMinSpacing)
				{
					value = m_iMinSpacing;
				}
				else if (value > m_iMaxSpacing)
				{
					value = m_iMaxSpacing;
				}
				m_iSpacing = value;
			}
			
			get
			{
				return m_iSpacing;
			}
			
		}
		public static int DefaultSpacing
		{
			set
			{
				m_iDefaultSpacing = value;
			}
			
		}
		/// <summary> Sets the file name of the log file.</summary>
		public static System.String FileName
		{
			set
			{
				if (value != null)
				{
					m_strFileNameOut = value;
				}
			}
			
		}
		/// <summary> sets the amount of ms to wait between saving. minimum 500. max 1 day</summary>
		public static int LogThreadInterval
		{
			set
			{
				if (value < 500)
				{
					value = 500;
				}
				// One day is 1000 * 60 * 60 * 24 = 86,400,000 ms, which still fits in an int.
				if (value > 1000 * 60 * 60 * 24)
				{
					value = 1000 * 60 * 60 * 24;
				}
				// The cast to long keeps the tick product from overflowing; 500 ms gives 5,000,000
				// ticks.
				m_objLogThreadInterval = new TimeSpan((long) value * TimeSpan.TicksPerMillisecond);
			}
			
		}
		/// <summary> 
		/// 
		/// sets the maximum log file size in kilobytes; if the log file is bigger
		/// than this then a new file is created. A size of zero or less turns
		/// saving to file off.
		/// 
		/// </summary>
		public static int MaxSize
		{
			set
			{
				// Setting the size also switches file output on or off, overriding any earlier
				// PrintToFile value.
				if (value <= 0)
				{
					value = 0;
					m_bSaveToFile = false;
				}
				else
				{
					m_bSaveToFile = true;
				}
				// Kilobytes are counted as 1000 bytes, so the default setting of 1000 gives a
				// 1,000,000 byte limit.
				m_lMaxFileSize = (long) value * 1000;
			}
			
		}
		/// <summary> gets or sets whether the new line character is appended</summary>
		public static bool NewLine
		{
			get
			{
				return m_bIsNewLineOn;
			}
			
			set
			{
				m_bIsNewLineOn = value;
			}
			
		}
		
		/// <summary> Decrease this levels spacing by default</summary>
		public static void  DecreaseSpacing()
		{
			// Decreasing never goes below zero; e.g. spacing 2 with default step 4 becomes 0.
			int iSpacing = m_iSpacing - m_iDefaultSpacing;
			if (iSpacing < 0)
			{
				iSpacing = 0;
			}
			m_iSpacing = iSpacing;
		}
		
		/// <summary> sets whether the details should be added to log eg.
		/// 
		/// Trace.debug("hi")
		/// will print out "Test.main : hi"
		/// 
		/// </summary>
		/// <param name="enableDetailedInfo">Should we enable the details.
		/// </param>
		public static void  EnableDetails(bool enableDetailedInfo)
		{
			m_bEnableDetails = enableDetailedInfo;
		}
		
		/// <summary> Log the debug parameter at the Err Level</summary>
		/// <param name="input">Object to log.
		/// </param>
		public static void  Err(System.Object input)
		{
			OutputData(input, LOG_ERROR);
		}

		/// <summary> Log the debug parameter at the error level</summary>
		/// <param name="input">Object to log
		/// </param>
		public static void  Error(System.Object input)
		{
			OutputData(input, LOG_ERROR);
		}
		
		/// <summary> Log the debug parameter at the Fatal Level</summary>
		/// <param name="input">Object to log.
		/// </param>
		public static void  Fatal(System.Object input)
		{
			OutputData(input, LOG_FATAL);
		}

		/// <summary> Gets the logging level.
		/// 
		/// </summary>
		/// <returns>logging level.
		/// </returns>
		public static System.String GetLevelAsString()
		{
			return GetLevelAsString(m_iLogLevel);
		}
		
		/// <summary> Log the debug parameter at the Ignore Level</summary>
		/// <param name="objInput">Object to log.
		/// </param>
		public static void  Ignore(System.Object objInput)
		{
			OutputData(objInput, LOG_IGNORE);
		}
		
		/// <summary> Increase this levels spacing by default</summary>
		public static void  IncreaseSpacing()
		{
			int iSpacing = m_iSpacing + m_iDefaultSpacing;
			if (iSpacing > m_iMaxSpacing)
			{
				iSpacing = m_iMaxSpacing;
			}
			m_iSpacing = iSpacing;
		}
		
		/// <summary> Log the debug parameter at the info level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Info(System.Object objInput)
		{
			OutputData(objInput, LOG_INFO);
		}
		
		/// <summary> Log an empty message at the debug level</summary>
		public static void  Debug()
		{
			OutputData("", LOG_DEBUG);
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="bInput">Object to log
		/// </param>
		public static void  Debug(bool bInput)
		{
			Debug((System.Object) System.Convert.ToString(bInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="byInput">Object to log
		/// </param>
		public static void  Debug(sbyte byInput)
		{
			Debug((System.Object) System.Convert.ToString(byInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="cInput">Object to log
		/// </param>
		public static void  Debug(char cInput)
		{
			Debug((System.Object) cInput.ToString());
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Debug(IDictionary objInput)
		{
			// Keys are cast to String in the loop, so a dictionary with non-string keys throws
			// InvalidCastException here.
			Debug((System.Object) objInput);
			foreach (System.String strKey in objInput.Keys)
			{
				Debug((System.Object) ("->" + strKey));
			}
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="dInput">Object to log
		/// </param>
		public static void  Debug(double dInput)
		{
			Debug((System.Object) System.Convert.ToString(dInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Debug(System.Collections.IEnumerator objInput)
		{
			int i = 0;
			while (objInput.MoveNext())
			{
				OutputData((System.Object) (i++ + "->" + objInput.Current), LOG_DEBUG);
			}
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="fInput">Object to log
		/// </param>
		public static void  Debug(float fInput)
		{
			Debug((System.Object) System.Convert.ToString(fInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="iInput">Object to log
		/// </param>
		public static void  Debug(int iInput)
		{
			Debug((System.Object) System.Convert.ToString(iInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="lInput">Object to log
		/// </param>
		public static void  Debug(long lInput)
		{
			Debug((System.Object) System.Convert.ToString(lInput));
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Debug(System.Object objInput)
		{
			OutputData(objInput, LOG_DEBUG);
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="aobjInput">Object to log
		/// </param>
		public static void  Debug(System.Object[] aobjInput)
		{
			for (int i = 0; i < aobjInput.Length; i++)
			{
				OutputData((System.Object) (i + "->" + aobjInput[i]), LOG_DEBUG);
			}
		}
		
		/// <summary> Log the debug parameter at the debug level</summary>
		/// <param name="sInput">Object to log
		/// </param>
		public static void  Debug(short sInput)
		{
			Debug((System.Object) sInput.ToString());
		}
		
		/// <summary> Print the system properties to the log</summary>
		public static void  PrintSystemProperties()
		{
			OutputData("Printing System Properties - start", LOG_TRACE);
			OutputData("OS Name = " + Environment.OSVersion.ToString(), LOG_TRACE);
			OutputData("CLR Version = " + Environment.Version.ToString(), LOG_TRACE);
			OutputData("Current Directory = " + Environment.CurrentDirectory, LOG_TRACE);
			OutputData("Current Culture = " + CultureInfo.CurrentCulture.ToString(), LOG_TRACE);
			OutputData("Current UICulture = " + CultureInfo.CurrentUICulture.ToString(), LOG_TRACE);

			OutputData("Printing System Properties - end.", LOG_TRACE);
		}
		
		/// <summary> Print the stack trace of where this class was called from</summary>
		public static void  PrintStackTrace()
		{
			bool bFirst = true;
			int iNumSpaces = 0;
			StackTrace objTrace = new StackTrace(true);
			for (int i = 0; i < objTrace.FrameCount; i++)
			{
				StackFrame objFrame = objTrace.GetFrame(i);
				// Frames from this file are skipped so the trace starts at the caller.
				if (objFrame.GetFileName() != null && objFrame.GetFileName().ToLower().EndsWith("log.cs") == false)
				{
				    if (bFirst)
				    {
					    bFirst = false;
				    }
				    else
				    {
						// Each later frame is indented one space more than the previous one,
						// drawing a staircase under the first line.
						System.Console.Write(CreateSpacing(iNumSpaces++) + "  -> ");
				    }

				    String strFileName = objFrame.GetFileName();
				    strFileName = strFileName.Substring(strFileName.LastIndexOf("\\") + 1);
				    strFileName = strFileName.Substring(0, strFileName.LastIndexOf(".")); 

				    String strMethodName = objFrame.GetMethod().ToString();
				    strMethodName = strMethodName.Substring(strMethodName.IndexOf(" ") + 1);
				    strMethodName = strMethodName.Substring(0, strMethodName.IndexOf("("));

				    StringBuilder objOutputString = new StringBuilder();
				    objOutputString.Append(strFileName);
				    objOutputString.Append(".");
				    objOutputString.Append(strMethodName);
				    objOutputString.Append("()");
				    objOutputString.Append("[");
				    objOutputString.Append(objFrame.GetFileLineNumber());
				    objOutputString.Append("]");

				    System.Console.WriteLine(objOutputString.ToString());//debug output
				}
			}
		}
		
		/// <summary> Print the stack trace of where this class was called from</summary>
		public static void  PrintStackTrace(int iLevel)
		{
			bool bFirst = true;
			int iNumSpaces = 0;
			StackTrace objTrace = new StackTrace(true);
			for (int i = 0; i < objTrace.FrameCount; i++)
			{
				StackFrame objFrame = objTrace.GetFrame(i);
				if (objFrame.GetFileName() != null && objFrame.GetFileName().ToLower().EndsWith("log.cs") == false)
				{
                    // iLevel counts only the frames that are printed; a value of 1 prints just the
                    // caller, and 0 or less still prints one frame.
                    iLevel--;

				    if (bFirst)
				    {
					    bFirst = false;
				    }
				    else
				    {
						System.Console.Write(CreateSpacing(iNumSpaces++) + "  -> ");
				    }

				    String strFileName = objFrame.GetFileName();
				    strFileName = strFileName.Substring(strFileName.LastIndexOf("\\") + 1);
				    strFileName = strFileName.Substring(0, strFileName.LastIndexOf(".")); 

				    String strMethodName = objFrame.GetMethod().ToString();
				    strMethodName = strMethodName.Substring(strMethodName.IndexOf(" ") + 1);
				    strMethodName = strMethodName.Substring(0, strMethodName.IndexOf("("));

				    StringBuilder objOutputString = new StringBuilder();
				    objOutputString.Append(strFileName);
				    objOutputString.Append(".");
				    objOutputString.Append(strMethodName);
				    objOutputString.Append("()");
				    objOutputString.Append("[");
				    objOutputString.Append(objFrame.GetFileLineNumber());
				    objOutputString.Append("]");

				    System.Console.WriteLine(objOutputString.ToString());//debug output
                    if (iLevel <= 0)
                    {
                        break;
                    }
				}
			}
		}
		
		/// <summary> Print the stack trace of a throwable</summary>
		public static void  PrintStackTrace(System.Exception objThrowable)
		{
			Debug((System.Object) objThrowable.ToString());
		}
		
		/// <summary> Log the debug parameter at the trace level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Trace(System.Object objInput)
		{
			OutputData(objInput, LOG_TRACE);
		}
		
		/// <summary> Log the debug parameter at the warn level</summary>
		/// <param name="objInput">Object to log
		/// </param>
		public static void  Warn(System.Object objInput)
		{
			OutputData(objInput, LOG_WARN);
		}
		
		/// <summary>
		/// A single background thread drains the queue; it is created at type load but only runs
		/// after Start.
		/// </summary>
		protected static Thread m_objLogThread = new Thread(new ThreadStart(ThreadRun));


        protected static TimeSpan m_objLogThreadInterval = new TimeSpan(0, 0, 30); //time to wait between saves

        private static int m_iDefaultSpacing = 4;
		private static bool m_bDisplayOnScreen = false;
		private static bool m_bEnableDetails = true;
		private static System.String m_strFileNameOut = "SetupPOS.log";
		private static bool m_bFirstTime = true;
		private static bool m_bIsNewLineOn = true;
		private static int m_iLogLevel = LOG_NONE;
		private static Queue m_objLogQueue = new Queue(); // a queue of things to log
		/// <summary>
		/// Start normally replaces this with the configured size; until then rotation happens once
		/// the file passes 100 bytes.
		/// </summary>
		private static long m_lMaxFileSize = 100;
		private static bool m_bSaveToFile = true;
		private static int m_iSpacing = m_iMinSpacing;

        public Log()
        {
        }

		/// <summary> Flushes the log Queue</summary>
		protected static void  FlushQueue()
		{
			lock (m_objLogQueue)
			{
				if (m_objLogQueue.Count > 0)
				{
					// The file is opened in append mode, so log lines from earlier runs are kept
					// until rotation.
					System.IO.StreamWriter logFile = new System.IO.StreamWriter(m_strFileNameOut, true);
					try
					{
						while (m_objLogQueue.Count > 0)
						{
							// The size is checked again for every queued line, so rotation can
							// happen in the middle of a flush.
							FileInfo f = new FileInfo(m_strFileNameOut);
							if (f.Length > m_lMaxFileSize)
							{
								// Only one backup is kept: the earlier .bak is deleted before the
								// current file takes its name.
								FileInfo fOldBackup = new FileInfo(m_strFileNameOut + ".bak");
								if (fOldBackup.Exists)
								{
									fOldBackup.Delete();
								}
								logFile.Flush();
								// The writer must be closed before MoveTo, or the open handle
								// would block the rename.
								logFile.Close();
								f.MoveTo(m_strFileNameOut + ".bak");
								logFile = new System.IO.StreamWriter(m_strFileNameOut, true);
								// Forcing the header makes each new file begin with a timestamp
								// line.
								m_bFirstTime = true;
							}
							if (m_bFirstTime == true)
							{
								DateTime dt = new DateTime(DateTime.Now.Ticks);
								logFile.WriteLine();
								logFile.WriteLine(dt.ToString("yyyy-MM-dd '@' HH:mm:ss"));
								m_bFirstTime = false;
							}
							logFile.WriteLine((String) m_objLogQueue.Dequeue());
						}
					}
					finally
					{
						logFile.Close();
					}
				}
			}
		}
		
		/// <summary> Output</summary>
		/// <param name="objInput">the input to log
		/// </param>
		/// <param name="iLevel">sets the level of the logging message
		/// </param>
		protected static void OutputData(Object objInput, int iLevel)
		{
            // Null input is dropped silently, and any failure while formatting is swallowed so
            // logging never throws into the caller.
            if (objInput == null) return;
            try
            {
                // Lower numbers are more severe; a message is kept when its level is at or below
                // the current level, so LOG_NONE (0) drops everything.
                if (iLevel <= m_iLogLevel)
				{
                    if (m_bDisplayOnScreen || m_bSaveToFile)
                    {
                        StringBuilder objOutputString = new StringBuilder("");
                        //level string
                        objOutputString.Append(GetLevelAsString(iLevel));
                        objOutputString.Append(" -> ");
                        //add spaces
                        objOutputString.Append(CreateSpacing(m_iSpacing));
                        if (m_bEnableDetails)
                        {
                            StackTrace objTrace = new StackTrace(true);
                            for (int i = 0; i < objTrace.FrameCount; i++)
                            {
                                StackFrame objFrame = objTrace.GetFrame(i);
                                // The first frame outside this file is the caller. That frame's
                                // file name and method are written, then the loop stops.
                                if (objFrame.GetFileName() != null && objFrame.GetFileName().ToLower().EndsWith("log.cs") == false)
                                {
                                    //add the extra details
                                    String strFileName = objFrame.GetFileName();
                                    strFileName = strFileName.Substring(strFileName.LastIndexOf("\\") + 1);
                                    strFileName = strFileName.Substring(0, strFileName.LastIndexOf("."));
				
                                    String strMethodName = objFrame.GetMethod().ToString();
                                    strMethodName = strMethodName.Substring(strMethodName.IndexOf(" ") + 1);
                                    strMethodName = strMethodName.Substring(0, strMethodName.IndexOf("("));
				
                                    objOutputString.Append(strFileName);
                                    objOutputString.Append(".");
                                    objOutputString.Append(strMethodName);
                                    objOutputString.Append("()");
                                    objOutputString.Append("[");
                                    objOutputString.Append(objFrame.GetFileLineNumber());
                                    objOutputString.Append("]");
					
                                    break;
                                }
                            }

                            objOutputString.Append(": ");
                        }
                        objOutputString.Append(objInput.ToString());
                        if (m_bDisplayOnScreen)
                        {
                            if (m_bIsNewLineOn)
                            {
                                System.Console.Out.WriteLine(objOutputString.ToString());
                            }
                            else
                            {
                                System.Console.Out.Write(objOutputString.ToString());
                            }
                        }
                        if (m_bSaveToFile)
                        {
                            lock (m_objLogQueue)
                            {
                                // The constant is the tick count of 1970-01-01, so the prefix is
                                // milliseconds since the Unix epoch, in local time.
                                objOutputString.Insert(0, (System.DateTime.Now.Ticks - m_lStartDatetime) / TimeSpan.TicksPerMillisecond + " ");
                                m_objLogQueue.Enqueue(objOutputString.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {
            }
		}
		
		/// <summary> Creates a set of space to be put in front of the line to be logged</summary>
		/// <param name="iNumSpaces">the number of spaces to be put in front of the log
		/// </param>
		private static System.String CreateSpacing(int iNumSpaces)
		{
			StringBuilder objOutputString = new StringBuilder();
			for (int i = 0; i < iNumSpaces; i++)
			{
				objOutputString.Append(" ");
			}
			return objOutputString.ToString();
		}
		
		//
		//  Private Methods
		//
		
		/// <summary> Gets the logging level as a string.
		/// 
		/// </summary>
		/// <param name="iLevel">a logging level.
		/// </param>
		/// <returns>logging level string.
		/// </returns>
		private static System.String GetLevelAsString(int iLevel)
		{
			switch (iLevel)
			{
				case LOG_NONE: return "NONE";
				case LOG_TRACE: return "TRACE";
				case LOG_FATAL: return "FATAL";
				case LOG_ERROR: return "ERROR";
				case LOG_WARN: return "WARN";
				case LOG_INFO: return "INFO";
				case LOG_DEBUG: return "DEBUG";
				case LOG_IGNORE: return "IGNORE";
				case LOG_ALL: return "ALL";
				default: return "UNKNOWN";
			}
		}
		
		/// <summary> 
		/// 
		/// start the logging
		/// 
		/// </summary>
		public static void Start()
		{
			m_bFirstTime = true;
			SetupPOSProps objProps = SetupPOSProps.Instance;
			try
			{
				// If reading the properties fails, the remaining settings keep their earlier
				// values and the thread still starts.
				FileName = objProps.GetString(SetupPOSProps.LOGNAME);
				MaxSize = objProps.GetInt(SetupPOSProps.LOGSIZE);
				Level = objProps.GetInt(SetupPOSProps.LOGLEVEL);
			}
			catch (com.privato.pos.SetupPOS.util.SetupPOSException e)
			{
				Log.Warn(e);
			}
			finally
			{
				// Release must balance the Instance call above, or the singleton keeps its
				// reference count forever.
				objProps.Release();
			}
			m_objLogThread.Priority = ThreadPriority.BelowNormal;
            m_objLogThread.Name = "SetupPOSLogThread";
			// Thread.Start throws if Start is called twice, because the thread object is created
			// only once.
			m_objLogThread.Start();
		}
		
		/// <summary> 
		/// 
		/// stop the logging
		/// 
		/// </summary>
		public static void Stop()
		{
			// The queue is flushed here as well as in the thread's finally block, so queued lines
			// are written even if the thread never ran.
			FlushQueue();
			if (m_objLogThread.IsAlive == true)
			{
				m_objLogThread.Abort();
			}
		}

		private static DateTime objDateTime;
        private const long m_lStartDatetime = 621355968000000000;

		/// <summary> 
		/// 
		/// sets a tick.
		/// 
		/// </summary>
		public static void Tick()
		{
			objDateTime = DateTime.Now;
		}

		/// <summary> 
		/// 
		/// gets the difference since the last tick
		/// 
		/// </summary>
		public static void Tock(System.String strMessage)
		{
			TimeSpan objDeltaTime;
			DateTime objNowTime = DateTime.Now;
			objDeltaTime = objNowTime.Subtract(objDateTime);
			Trace(strMessage + "=> " + ((long) objDeltaTime.TotalMilliseconds) + " ms");
		}
		
		/// <summary> ThreadRun, saves the log file every so often</summary>
		private static void ThreadRun()
		{
			try
			{
				while (true)
				{
					// Flushing comes before sleeping, so lines queued before Start are written
					// straight away.
					FlushQueue();
                    Thread.Sleep(m_objLogThreadInterval);
				}
			}
			catch (ThreadAbortException)
			{
			}
			finally
			{
				FlushQueue();
			}
		}

		public const int LOG_NONE = 0;
		public const int LOG_TRACE = 1;
		public const int LOG_FATAL = 2;
		public const int LOG_ERROR = 3;
		public const int LOG_WARN = 4;
		public const int LOG_INFO = 5;
		public const int LOG_DEBUG = 6;
		public const int LOG_IGNORE = 7;
		public const int LOG_ALL = 8;
		private const int m_iMaxSpacing = 100;
		private const int m_iMinSpacing = 0;
	}
}
