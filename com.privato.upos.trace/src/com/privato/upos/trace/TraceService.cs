using System;
using System.Collections;
using System.IO;

namespace com.privato.upos.trace
{
	public class TraceService
	{
		protected static Hashtable		g_objServiceHash = null;
		protected static Object			g_objLockObject = new Object();

		public static TraceService CreateTraceService(string strLogFileName, int iMaxSize)
		{
			lock(g_objLockObject)
			{
				if(g_objServiceHash == null)
				{
					g_objServiceHash = new Hashtable();
				}
				
				// Check whether a TraceService for this log file already exists
				TraceService objTraceService = null;
				// Keys are the names exactly as passed, so different spellings of the same file
				// get separate writers.
				if(g_objServiceHash.ContainsKey(strLogFileName))
				{
					// An existing instance keeps the iMaxSize it was first created with; the value
					// passed by later callers is ignored.
					objTraceService = (TraceService)g_objServiceHash[strLogFileName];

					// Increase the reference count for this TraceService
					objTraceService.IncrementReferenceCount();
				}
				else
				{
					// Create a new TraceService and add it to hashtable
					objTraceService = new TraceService(strLogFileName, iMaxSize);
					g_objServiceHash.Add(strLogFileName, objTraceService);
				}
				return objTraceService;
			}
		}
		protected int			m_iReferenceCount;
		protected string		m_strOriginalFileName;
		protected string		m_strFileName;
		protected int			m_iMaxSize;
		protected FileInfo		m_objFileInfo;
		protected Object		m_objFileLock;
		
		protected TraceService(string strFileName, int iMaxSize)
		{
			m_iReferenceCount = 1;
			m_strOriginalFileName = strFileName;
			m_iMaxSize = iMaxSize;
			m_strFileName = GetTraceFullName(strFileName);
			
			InitializeTrace();
		}

		protected string GetTraceFullName(string strFileName)
		{
            string strFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Mono has no system folder (""); the user's home folder then stands for the drive root,
            // and the backslashes of the path are taken as the separators of the machine.
            DirectoryInfo dir = (strFolderPath.Length > 0) ? new DirectoryInfo(strFolderPath) : null;
            // From a system folder such as C:\Windows\System32, two levels up gives the drive root
            // (C:\), so logs live under a fixed folder at that root.
            strFolderPath = (dir != null) ? dir.Parent.Parent.FullName : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            strFolderPath = Path.Combine(strFolderPath, @"Thermal Printer\log\POS for .NET for ST");
			strFolderPath = Path.Combine(strFolderPath, strFileName).Replace('\\', Path.DirectorySeparatorChar);
			return strFolderPath;
		}
		
		protected void IncrementReferenceCount()
		{
			m_iReferenceCount++;
		}
		
		protected void InitializeTrace()
		{
			FileInfo objFileInfo = new FileInfo(m_strFileName);
			if(objFileInfo.Exists == true)
			{
				FileStream fs = null;
				try
				{
					// Opening and closing the file for writing tests write access; if that fails,
					// m_objFileInfo stays null and writes are skipped.
					fs = File.OpenWrite(m_strFileName);
					fs.Close();
				}
				catch(Exception exc)
				{
					objFileInfo = null;
				}
				fs = null;
			}
			else
			{
				try
				{
					string strFilePath = Path.GetDirectoryName(m_strFileName);
					if(!Directory.Exists(strFilePath))
					{
						Directory.CreateDirectory(strFilePath);
					}
					
					objFileInfo.Create().Close();
				}
				catch(Exception exc)
				{
					objFileInfo = null;
				}
			}
			m_objFileInfo = objFileInfo;
			m_objFileLock = new Object();
		}

		public void EndTrace()
		{
			lock(g_objLockObject)
			{
				m_iReferenceCount--;
				// Only the last EndTrace removes the shared instance; a later CreateTraceService
				// call for the same name builds a new one.
				if(m_iReferenceCount <= 0)
				{
					lock(m_objFileLock)
					{
						m_objFileInfo = null;
					}
					m_objFileLock = null;
					g_objServiceHash.Remove(m_strOriginalFileName);
					if(g_objServiceHash.Count == 0)
					{
						g_objServiceHash = null;
					}
				}
			}
		}
		
		public virtual void WriteTraceFile(string strData)
		{
			lock(m_objFileLock)
			{
				if(m_objFileInfo != null)
				{
					try
					{
						// Any failure during rotation or writing is swallowed here, so logging
						// never throws to the caller.
						CheckFileLength(strData);
						StreamWriter objStreamWriter = null;
						objStreamWriter = m_objFileInfo.AppendText();
						objStreamWriter.WriteLine(strData);
						objStreamWriter.Flush();
						objStreamWriter.Close();
						objStreamWriter = null;
					}
					catch(Exception exc){}
				}
			}
		}
		
		protected virtual void CheckFileLength(string strData)
		{
			if(m_objFileInfo != null)
			{
				long iFileLength = 0;
				if(File.Exists(m_objFileInfo.FullName))
				{
					m_objFileInfo.Refresh();
					iFileLength = m_objFileInfo.Length;
				}
				else
				{
					// Log file was deleted previously, so
					// 'Renormalize' the file info
					m_objFileInfo = null;
					// A deleted log file is recreated empty, so its length counts as 0 and no
					// rotation happens on this write.
					InitializeTrace();
				}
				// The size is checked before appending, so a file may exceed iMaxSize by up to one
				// entry before it is rotated.
				if(m_iMaxSize < iFileLength)
				{
					// Max log file size reached

					// Rename the file
					String strFileName = "";
					String strFileShort = "";
					FileInfo objFileInfo = m_objFileInfo;
					strFileName = objFileInfo.FullName;
					strFileShort = objFileInfo.Name;
					
					if ((strFileName != null) && (strFileShort != null))
					{
						// Removing the short name leaves only the directory part, so the "old_"
						// file is created beside the current one.
						strFileName = strFileName.Substring(0,(strFileName.Length-strFileShort.Length));
						strFileShort = "old_" + strFileShort;
						FileInfo objNewFileInfo = new FileInfo(Path.Combine(strFileName, strFileShort));
						// Only one old file is kept; each rotation replaces the previous "old_"
						// file.
						if(objNewFileInfo.Exists == true)
						{
							// Delete any existing old log file
							objNewFileInfo.Delete();
							objNewFileInfo = new FileInfo(Path.Combine(strFileName, strFileShort));
						}
						// Use a new file for any future writes; a rename that fails keeps the
						// current file, and the next write tries again.
						objFileInfo.MoveTo(objNewFileInfo.FullName);
						m_objFileInfo = null;
						objFileInfo = null;
						try
						{
							// Create a new log file using the original file name
							InitializeTrace();
						}
						catch(Exception exc){}
					}
				}
			}
		}
	}
}
