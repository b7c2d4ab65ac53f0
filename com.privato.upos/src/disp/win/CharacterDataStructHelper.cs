/*
 * Copies each property of one CharacterDataStruct, or of each element of an array of them, into a
 * target that is reused when one is given and created when it is absent. Clone copies values from
 * the source's getters into the target's setters. CloneArray applies Clone slot by slot. Both
 * return the updated target or null.
 */
namespace com.privato.upos.disp.win
{
	/// <summary> a helper class for the CharacterDataStruct class
	/// </summary>
	public class CharacterDataStructHelper
	{
        /// <summary>Deep copy of CharacterDataStruct class</summary>
		public static CharacterDataStruct Clone(CharacterDataStruct objOrgStruct, CharacterDataStruct objNewStruct)
		{
			// The target is the default result, so a non-null target is overwritten in place and
			// the same reference comes back to the caller.
			CharacterDataStruct returnValue = objOrgStruct;
			
			// With no target but a source, a fresh struct is created to receive the values.
			if ((objOrgStruct == null) && (objNewStruct != null))
			{
				returnValue = new CharacterDataStruct();
			}
			// A null source gives null whatever the target was; for example, Clone(x, null)
			// returns null and leaves x untouched.
			if (objNewStruct == null)
			{
				returnValue = null;
			}
			else
			{
				// Only the properties listed here are transferred; any property not named below
				// keeps the target's own value.
				returnValue.SetDataType(objNewStruct.GetDataType());
				returnValue.SetCharData(objNewStruct.GetCharData());
				returnValue.SetLineSpacing(objNewStruct.GetLineSpacing());
				returnValue.SetCharHeight(objNewStruct.GetCharHeight());
				returnValue.SetCharWidth(objNewStruct.GetCharWidth());
				returnValue.SetHeightRate(objNewStruct.GetHeightRate());
				returnValue.SetWidthRate(objNewStruct.GetWidthRate());
				returnValue.SetCharLength(objNewStruct.GetCharLength());
				returnValue.SetMultiBytePosition(objNewStruct.GetMultiBytePosition());
				returnValue.SetCharacterSet(objNewStruct.GetCharacterSet());
				returnValue.SetFontType(objNewStruct.GetFontType());
				returnValue.SetBlinkAttribute(objNewStruct.GetBlinkAttribute());
				returnValue.SetBoldAttribute(objNewStruct.GetBoldAttribute());
				returnValue.SetReverseAttribute(objNewStruct.GetReverseAttribute());
			}
			return returnValue;
		}
		
		/// <summary> Deep copy of CharacterDataStruct array</summary>
		public static CharacterDataStruct[] CloneArray(CharacterDataStruct[] aobjOrgStruct, CharacterDataStruct[] aobjNewStruct)
		{
			// As in Clone, an existing target array is filled in place and returned.
			CharacterDataStruct[] returnValue = aobjOrgStruct;
			
			if ((aobjOrgStruct == null) && (aobjNewStruct != null))
			{
				// Without a target, a new array of the source's length is made; its slots start
				// null, so Clone creates each element.
				returnValue = new CharacterDataStruct[aobjNewStruct.Length];
			}
			if (aobjNewStruct == null)
			{
				returnValue = null;
			}
			else
			{
                // The target is never resized. For example, a 3-slot target with a 4-slot source
                // returns null, and the target is left unchanged.
                if (returnValue.Length != aobjNewStruct.Length)
				{
					return null;
				}
				
				int iCount = 0;
				
				for (iCount = 0; iCount < aobjNewStruct.Length; iCount++)
				{
					// Each slot goes through Clone, which reuses the element already there or
					// creates one; a null source element sets that slot to null.
					returnValue[iCount] = CharacterDataStructHelper.Clone(returnValue[iCount], aobjNewStruct[iCount]);
				}
			}
			return returnValue;
		}
	}
}
