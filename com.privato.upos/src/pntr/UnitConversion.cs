namespace com.privato.upos.pntr
{
	/// <summary>
	/// Converts lengths between the UnifiedPOS map modes and printer dots.
	/// </summary>
	public class UnitConversion
	{
		/// <summary>
		/// Converts a length in the map mode to dots at the given resolution (dots per inch),
		/// rounding down: 1440 twips, 1000 thousandths of an inch or 2540 hundredths of a
		/// millimetre make an inch.
		/// </summary>
		public static int ConvertMapToDot(int iValue, int iMapMode, int iDpi)
		{
			long lPerInch = GetUnitsPerInch(iMapMode);
			if (lPerInch == 0)
			{
				return iValue;
			}
			return (int)(((long)iValue * iDpi) / lPerInch);
		}

		/// <summary>
		/// Converts dots at the given resolution to a length in the map mode, rounding down.
		/// </summary>
		public static int ConvertDotToMap(int iValue, int iMapMode, int iDpi)
		{
			long lPerInch = GetUnitsPerInch(iMapMode);
			if (lPerInch == 0 || iDpi <= 0)
			{
				return iValue;
			}
			return (int)(((long)iValue * lPerInch) / iDpi);
		}

		/// <summary>
		/// Units of the map mode in one inch; 0 for dots (and unknown modes), which need no
		/// conversion.
		/// </summary>
		protected static long GetUnitsPerInch(int iMapMode)
		{
			switch (iMapMode)
			{
				case (int)Microsoft.PointOfService.MapMode.Twips:
					return 1440;
				case (int)Microsoft.PointOfService.MapMode.English:
					return 1000;
				case (int)Microsoft.PointOfService.MapMode.Metric:
					return 2540;
				default:
					return 0;
			}
		}
	}
}
