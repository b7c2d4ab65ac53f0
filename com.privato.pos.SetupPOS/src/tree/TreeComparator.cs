using System;
using System.Collections;
using com.privato.pos.SetupPOS.prop;

namespace com.privato.pos.SetupPOS.tree
{
	/// <summary>
	/// Orders the tree: each view gives an entry its path of folders and leaf (GetLeaf), and
	/// paths are compared level by level. At a level with a priority row, names in the row come
	/// first in row order; other names follow alphabetically, case ignored.
	/// </summary>
	internal abstract class TreeComparator : IComparer
	{
		protected string[][] m_aastrPriority = new string[0][];

		private static readonly string[] INTERFACES = {"Serial", "Parallel", "USB", "Ethernet", "Wireless", "Keyboard"};

		/// <summary>
		/// A new comparator for the view in View.Option: "Alphabetic", "Connection", else device
		/// category.
		/// </summary>
		internal static TreeComparator Comparator
		{
			get
			{
				SetupPOSProps objProps = SetupPOSProps.Instance;
				try
				{
					switch (objProps.GetString("View.Option"))
					{
						case "Alphabetic": return new AlphabeticComparator();
						case "Connection": return new ConnectionComparator();
						default: return new DevCatComparator();
					}
				}
				finally
				{
					objProps.Release();
				}
			}
		}

		internal static bool IsValidInterface(string strInterface)
		{
			return Array.IndexOf(INTERFACES, strInterface) >= 0;
		}

		internal abstract TreePath GetLeaf(Entry objEntry);

		/// <summary>
		/// Takes Entry or TreePath objects.
		/// </summary>
		public int Compare(object objFirst, object objSecond)
		{
			TreePath objFirstPath = (objFirst is Entry) ? GetLeaf((Entry) objFirst) : (TreePath) objFirst;
			TreePath objSecondPath = (objSecond is Entry) ? GetLeaf((Entry) objSecond) : (TreePath) objSecond;
			int iSize = Math.Min(objFirstPath.Size, objSecondPath.Size);
			for (int i = 0; i < iSize; i++)
			{
				int iResult = CompareName(i, objFirstPath.GetDisplayName(i), objSecondPath.GetDisplayName(i));
				if (iResult != 0)
				{
					return iResult;
				}
			}
			return objFirstPath.Size - objSecondPath.Size;
		}

		private int CompareName(int iLevel, string strFirst, string strSecond)
		{
			if (strFirst == strSecond)
			{
				return 0;
			}
			if (iLevel < m_aastrPriority.Length)
			{
				int iFirst = Array.IndexOf(m_aastrPriority[iLevel], strFirst);
				int iSecond = Array.IndexOf(m_aastrPriority[iLevel], strSecond);
				if (iFirst >= 0 || iSecond >= 0)
				{
					if (iFirst < 0)
					{
						return 1;
					}
					if (iSecond < 0)
					{
						return -1;
					}
					return iFirst - iSecond;
				}
			}
			int iResult = String.Compare(strFirst, strSecond, StringComparison.OrdinalIgnoreCase);
			return (iResult != 0) ? iResult : String.CompareOrdinal(strFirst, strSecond);
		}
	}
}
