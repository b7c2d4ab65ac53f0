using System;
using System.Runtime.InteropServices;
using System.IO;

using com.privato.pos.SetupPOS.@dynamic.ui;
using com.privato.pos.SetupPOS.@dynamic.data;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.@dynamic.util
{
	/// <summary>
	/// Handle the disk specific case.
	/// </summary>
	public class DiskDriveHandler
	{
		/// <summary>
		/// Appended to a drive letter to form a root path, for example "C" becomes "C:\".
		/// </summary>
		private const string DRIVEFORMAT = ":\\";

		public DiskDriveHandler()
		{
		}

		#region DLL

		/// <summary>
		/// Call Window API.
		/// </summary>
		/// <param name="lpDirectoryName">In: directory name for available disk.</param>
		/// <param name="lpFreeBytesAvailable">Out: free disk space. Bytes</param>
		/// <param name="lpTotalNumberOfBytes">Out: total disk available disk space.Bytes</param>
		/// <param name="lpTotalNumberOfFreeBytes">Out: total free disk space. Bytes</param>
		[DllImport("kernel32.dll")]
		public static extern bool GetDiskFreeSpaceEx(
			string lpDirectoryName, 
			out ulong lpFreeBytesAvailable, 
			out ulong lpTotalNumberOfBytes, 
			out ulong lpTotalNumberOfFreeBytes);

		/// <summary>
		/// Call Window API to get disk type.
		/// </summary>
		/// <param name="nDrive">string terminated with '\\'</param>
		/// <returns>
		/// 0 (DRIVE_UNKNOWN)		The drive type cannot be determined.
		/// 1 (DRIVE_NO_ROOT_DIR)	The root path is invalid; for example, there is no volume mounted at the specified path.
		/// 2 (DRIVE_REMOVABLE)		The drive has removable media; for example, a floppy drive, thumb drive, or flash card reader.
		/// 3 (DRIVE_FIXED)			The drive has fixed media; for example, a hard disk drive or flash drive. 
		/// 4 (DRIVE_REMOTE)		The drive is a remote (network) drive. 
		/// 5 (DRIVE_CDROM)			The drive is a CD-ROM drive. 
		/// 6 (DRIVE_RAMDISK)		The drive is a RAM disk.
		/// </returns>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int GetDriveTypeA(string nDrive);

		#endregion

		/// <summary>
		/// Check whether the specified drive is a fixed disk or a removable disk other than A: and B:.
		/// </summary>
		/// <param name="lDriveLetter">
		/// drive letter like "c:\\"
		/// </param>
		private bool IsLocalDisk(string lDriveLetter)
		{
			// Only the ANSI form is imported and no CharSet is given, so the string is marshalled
			// as ANSI.
			int type = GetDriveTypeA(lDriveLetter);

			//if LocalDisk
			if( type == 3 || (type == 2 && lDriveLetter!="A:\\" && lDriveLetter!="B:\\")){
				return true;
			}

			return false;
		}

		/// <summary>
		/// display the free disk sapce
		/// </summary>
		/// <param name="aobjParam">2 parameters. The first is UIString for the disk letter, the second is UIString for the free disk space</param>
		public void DisplayFreeDiskSpace(Param[] aobjParam)
		{
			UIString objhDiskLetter		= null;
			UIString objhFreeDiskSpace	= null;

			try
			{
				#region checking parameters

				for(int i=0; i<aobjParam.Length; i++)
				{
					// Parameters are taken by position: index 0 is the drive letter, index 1 the
					// free space field.
					switch (aobjParam[i].Type)
					{
						case Param.PARAM_TYPE_ID:
							if (aobjParam[i].UIObject is UIString)
							{
								if( i == 0)
								{
									objhDiskLetter = (UIString)aobjParam[i].UIObject;
								}
								else if (i == 1)
								{
									objhFreeDiskSpace = (UIString)aobjParam[i].UIObject;
								}
								else
								{
									Log.Warn("Invalid number of parameters.");
								}
							}
							else
							{
								Log.Warn("Invalid parameter type.");
							}
							break;

						default:
							Log.Warn("Invalid parameter type.");
							break;
					} // -  switch
				}  // -  for

				#endregion

				ulong canUseMemory = 0;
				ulong totalSize = 0;
				ulong freeSize = 0;

				// Only the first character of the value is used as the drive letter; if either
				// parameter is missing a NullReferenceException is thrown, which the catch below
				// does not handle.
				string driveName = objhDiskLetter.CurrentValue.Substring(0, 1) + DRIVEFORMAT;

				bool blCheckDriveFlag = GetDiskFreeSpaceEx(driveName, out canUseMemory,
							out totalSize, out freeSize);
				if (blCheckDriveFlag)
				{
					// The third output, total free bytes, is shown rather than the space available
					// to the current user.
					objhFreeDiskSpace.Set(ToString(freeSize));
				}
				else
				{
					objhFreeDiskSpace.Set("(unkown)");			//should not happen
				}
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// convert the free bytes to format size.
		/// </summary>
		/// <param name="freeBytes">disk size, unit by byte</param>
		string ToString(ulong freeBytes)
		{
			// Each unit is chosen only above 1024 of the next lower one; exactly 1024 bytes still
			// shows "1024 bytes".
			if (freeBytes > 1024)
			{
				ulong kb = freeBytes / 1024;
				if (kb > 1024)
				{
					ulong mb = kb / 1024;
					if (mb > 1024)
					{
						ulong gb = mb / 1024;
						if (gb < 100)
						{
							// Below 100 GB three significant digits are shown, for example 1536 MB
							// gives "1.5 GB"; from 100 GB on, whole units only.
							double number = (double)mb / 1024;
							return number.ToString("G3")+" GB";		// G for general format, 3 for 3 significant digits
						}
						return gb + " GB";
					}
					else if (mb < 100)
					{
						double number = (double)kb / 1024;
						return number.ToString("G3") + " MB";		// G for general format, 3 for 3 significant digits
					}
					return mb + " MB";
				}
				else if (kb < 100)
				{
					// Unlike the MB and GB branches this divides raw bytes, so the fraction is
					// exact; for example 1536 bytes gives "1.5 KB".
					return ((double)freeBytes/1024).ToString("G3") + " KB";
				}
				return kb + " KB";
			}
			
			return freeBytes + " bytes";
		}

		/// <summary>
		/// Add the local disk drives to the choice.
		/// </summary>
		/// <param name="aobjParam">UIChoice for the disk drives</param>
		public void GetDiskDrives(Param[] aobjParam)
		{
			UIChoice objComboDiskDrive = null;

			try
			{
				#region checking parameters

				for(int i=0; i<aobjParam.Length; i ++ )
				{
					switch (aobjParam[i].Type)
					{
						case Param.PARAM_TYPE_ID:
							if (aobjParam[i].UIObject is UIChoice)
							{
								objComboDiskDrive = (UIChoice)aobjParam[i].UIObject;
							}
							else
							{
								Log.Warn("Invalid parameter type.");
							}
							break;

						default:
							Log.Warn("Invalid parameter type.");
							break;
					} // -  switch
				}  // -  for

				#endregion

				if (objComboDiskDrive != null)
				{
					// Only drives accepted by IsLocalDisk are offered, in the order the system
					// reports them.
					string[] drives = Directory.GetLogicalDrives();
					foreach (string drive in drives)
					{
						if (IsLocalDisk(drive) == true)
						{
							// stored the disk letter as "C", "D" ..., not "C:\\", "D:\\"
							string strLetter = drive.Substring(0,1);
							// <item value="C">
							Element item = (Element)UIFactory.GetObject( "item");
							// The value keeps only the letter, for example "C"; the disk handlers
							// add ":\" later.
							item.SetAttributes("value", "" + strLetter);

							// <label lang="en_EN" value="C"/>
							Element label = (Element)UIFactory.GetObject( "label");
							label.SetAttributes("lang","en_EN");
							label.SetAttributes("value", strLetter);
							
							item.Add(label);
							
							// <label lang="ja_JP" value="C"/>
							label = (Element)UIFactory.GetObject( "label");
							label.SetAttributes("lang","ja_JP");
							label.SetAttributes("value", strLetter);
							
							item.Add(label);

							objComboDiskDrive.Add(item);
						}
					}					
				}
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// Set EJ directory.
		/// </summary>
		/// <param name="aobjParam">
		/// parameters
		/// </param>
		public void SetEJDiskDrive(Param[] aobjParam)
		{
			UIChoice objComboDiskDrive = null;
			UIString objhEJDir = null;

			try
			{
				#region checking parameters

				for (int i=0; i<aobjParam.Length; i++)
				{
					switch (aobjParam[i].Type)
					{
						case Param.PARAM_TYPE_ID:
							if (aobjParam[i].UIObject is UIString)
							{
								objhEJDir= (UIString)aobjParam[i].UIObject;
							}
							else if (aobjParam[i].UIObject is UIChoice)
							{
								objComboDiskDrive = (UIChoice)aobjParam[i].UIObject;
							}
							else
							{
								Log.Warn("Invalid parameter type.");
							}
							break;

						default:
							Log.Warn("Invalid parameter type.");
							break;
					} // -  switch
				}  // -  for

				#endregion

				if (objComboDiskDrive!=null && objhEJDir !=null)
				{
					string strLetter = objComboDiskDrive.GetSelectedItem().Value;
					// "(Select)" is the placeholder choice; the directory is then left unchanged.
					if (strLetter.Equals("(Select)"))
					{
						return;
					}
					objhEJDir.Set(strLetter + ":\\ElectronicJournal\\");
				}
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// set default EJMaximgsize when greater than disk space
		/// </summary>
		/// <param name="aobjParam">2 parameters. The first is UIInteger for EJMaximumSize, UIString for the EJDirectory</param>
		public void SetDefaultEJMaxSize(Param[] aobjParam)
		{
			UIInteger objhEJMaximumSize = null;
			UIString objhEJDir = null;

			try
			{
				#region checking parameters

				// Parameters are matched by type, not position; a later parameter of the same type
				// replaces an earlier one.
				for (int i=0; i<aobjParam.Length; i++)
				{
					switch (aobjParam[i].Type)
					{
						case Param.PARAM_TYPE_ID:
							if (aobjParam[i].UIObject is UIInteger)
							{
								objhEJMaximumSize= (UIInteger)aobjParam[i].UIObject;
							}
							else if (aobjParam[i].UIObject is UIString)
							{
								objhEJDir = (UIString)aobjParam[i].UIObject;
							}
							else
							{
								Log.Warn("Invalid parameter type.");
							}
							break;

						default:
							Log.Warn("Invalid parameter type.");
							break;
					} // -  switch
				}  // -  for

				#endregion

				if (objhEJMaximumSize!=null && objhEJDir != null)
				{
					#region define the variables
					// The drive is taken from the first character of the journal directory, for
					// example "D" from "D:\ElectronicJournal\".
					string driveName = objhEJDir.CurrentValue.Substring(0, 1) + DRIVEFORMAT;

					ulong canUseMemory = 0;
					ulong totalSize = 0;
					ulong freeSize = 0;
					#endregion

					//call api function, to retrieval the free disk space
					bool blCheckDriveFlag = GetDiskFreeSpaceEx(driveName, out canUseMemory,
						out totalSize, out freeSize);

					int intFreeSize;

					#region convert datatype from ulong to int
					if (blCheckDriveFlag)
					{
						try
						{
							//convert ulong to int32, attention the upperlimit boundary
							freeSize = freeSize / (1024);
							string strLong = freeSize + "";
							// Above Int32.MaxValue KB, about 2 TB, parsing fails and -1 means the
							// limit is not applied.
							intFreeSize = Int32.Parse(strLong);

						}
						catch (System.Exception)
						{
							intFreeSize = -1;
						}
					}
					else
					{
						//if call api error, intFreeSize is assigned to -1
						intFreeSize = -1;
					}

					#endregion

					//if intFreeSize is valued normally and the EJMaximumSize greater than free memory, then limit EJMaximumSize 
					//to the free space.
					if (intFreeSize != -1)
					{
						// The size is only ever lowered to the free space, never raised.
						if (objhEJMaximumSize.CurrentValue > intFreeSize)
						{
							objhEJMaximumSize.Set(intFreeSize + "");
						}
					}
				}
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
		}
	}
}
