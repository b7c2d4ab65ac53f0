namespace com.privato.upos.pntr.image
{
	/// <summary>	Defines interface for common interface for image command 1.0  
	/// <para>Tabsize = 4</para> 
	/// </summary>
	public interface BaseImageCommand10
	{
		/// <summary>
		///  Gets the command that prints the specified image data.
		/// </summary>
		/// <param name="abyPrimaryColor"></param>
		/// <param name="abyCustomColor"></param>
		/// <param name="commandStruct"></param>
		/// <param name="sidewayPrintImageStruct"></param>
		/// <returns>The array of bytes.</returns>
		byte[] GetImageCommand(
			byte[][] abyPrimaryColor,
			byte[][] abyCustomColor,
            ImageCommandStruct commandStruct,
			SidewayPrintImageStruct sidewayPrintImageStruct);

		/// <summary>
		/// Horizontal position, used only when alignment is not enabled.
		/// </summary>
		void SetHorizontalPosition(int iPosition);
		/// <summary>
		/// When false, the alignment from the command struct is not used.
		/// </summary>
		void SetAlignmentEnable(bool bEnable);
	}
}
