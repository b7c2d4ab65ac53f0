using System;
using System.Resources;

namespace com.privato.pos.comm
{
	/// <summary> This class is communication setting of parallel. </summary>
	public class ParallelInitStruct:PortInitStruct
	{
		//-------------------------------------------------------------------------
		// Public Method
		//-------------------------------------------------------------------------

		/// <summary> Judge equality of both values.
		///  If all property are same to both values, this method thinks that two values are equal. </summary>
		/// <param name="objEquals"> Other communication setting class. </param>
		/// <returns> Result of comparison (true : Both values are same, false : Both values are different). </returns>
		public override bool Equals(System.Object objEquals)
		{
			bool bRetStatus = false;
			
			// Only objects of this type or its subclasses can compare equal; everything else, null
			// included, gives false.
			if (objEquals is ParallelInitStruct)
			{
				// The parallel setting adds no fields, so equality depends only on the shared base
				// fields and the log object.
				bRetStatus = base.Equals(objEquals);
			}
			return bRetStatus;
		}
	}
}
