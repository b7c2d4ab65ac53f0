namespace com.privato.upos.core.v1_11_0003.pntr
{
	/// <summary>
	/// Holds the gradation type used when bitmaps are printed.
	/// </summary>
	interface BaseBitmapGradation
	{
		void SetGradationType(int iGradationType);
		int GetGradationType();
	}
}
