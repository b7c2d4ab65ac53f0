/*
 * Declares an internal get/set pair for one integer gradation type.
 */
namespace com.privato.upos.pntr
{
	interface BaseBitmapGradation
	{
		void SetGradationType(int iGradationType);
		int GetGradationType();
	}
}
