using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace com.privato.pos.SetupPOS.util
{
	/// <summary>
	/// Reads the resources embedded in a resource assembly (images, locale files, setup XML).
	/// The device assemblies, when given, are searched after the main one.
	/// </summary>
	public class AssemblyHelper
	{
		private ArrayList m_listAssemblies = new ArrayList();

		/// <summary>
		/// A relative path is taken from the working folder, else from the folder of SetupPOS.
		/// </summary>
		public AssemblyHelper(string strPath) : this(strPath, null)
		{
		}

		public AssemblyHelper(string strPath, string[] astrDeviceDlls)
		{
			m_listAssemblies.Add(Load(strPath));
			if (astrDeviceDlls != null)
			{
				foreach (string strDevice in astrDeviceDlls)
				{
					m_listAssemblies.Add(Load(strDevice));
				}
			}
		}

		private static Assembly Load(string strPath)
		{
			string strFile = strPath;
			if (!File.Exists(strFile) && !Path.IsPathRooted(strPath))
			{
				strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath);
			}
			try
			{
				return Assembly.LoadFrom(Path.GetFullPath(strFile));
			}
			catch (Exception e)
			{
				throw new SetupPOSException("Cannot load assembly " + strPath + ": " + e.Message);
			}
		}

		/// <summary>
		/// Opens the named resource; throws when no assembly holds it.
		/// </summary>
		public Stream GetEntryInputStream(string strName)
		{
			foreach (Assembly objAssembly in m_listAssemblies)
			{
				Stream objStream = objAssembly.GetManifestResourceStream(strName);
				if (objStream != null)
				{
					return objStream;
				}
			}
			throw new SetupPOSException("Resource not found - " + strName);
		}

		/// <summary>
		/// Names of all resources of all assemblies.
		/// </summary>
		public string[] Entries()
		{
			ArrayList listNames = new ArrayList();
			foreach (Assembly objAssembly in m_listAssemblies)
			{
				listNames.AddRange(objAssembly.GetManifestResourceNames());
			}
			return (string[]) listNames.ToArray(typeof(string));
		}
	}
}
