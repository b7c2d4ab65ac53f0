using System;

namespace com.privato.uposcommon.util
{
	/// <summary>Comparison of arrays (used by CommonStruct.Equals).</summary>
	public class ArraysSupport
	{
		/// <summary>This function checks equality between two arrays, of objects or of values such as bytes.</summary>
		/// <param name="aobjFirst">First array.</param>
		/// <param name="aobjSecond">Second array.</param>
		/// <returns>true : both null, or of the same length with equal elements at each index (null equals null)<BR>
		/// false : otherwise<BR></returns>
		public static bool IsArrayEqual(Array aobjFirst, Array aobjSecond)
		{
			if (aobjFirst == null || aobjSecond == null)
			{
				return aobjFirst == aobjSecond;
			}
			if (aobjFirst.Length != aobjSecond.Length)
			{
				return false;
			}
			for (int i = 0; i < aobjFirst.Length; i++)
			{
				if (!object.Equals(aobjFirst.GetValue(i), aobjSecond.GetValue(i)))
				{
					return false;
				}
			}
			return true;
		}
	}
}
