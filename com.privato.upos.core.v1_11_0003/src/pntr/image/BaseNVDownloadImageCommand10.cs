namespace com.privato.upos.pntr.image
{
	/// <summary>	Defines interface for common interface for downloaded image command  
	/// <para>Tabsize = 4</para> 
	/// </summary>
	public interface BaseNVDownloadImageCommand10: BaseDownloadImageCommand10, BaseImageCommand10
	{
		/// <summary>	Gets the printing command that the specified image is printed.  </summary>
		/// <param name="imageCommandStruct">	Struct given accoding to image methodology </param>
		/// <returns>	The array of bytes that is the command where the image is printed.  </returns>
		byte[] GetPrintingCommand(ImageCommandStruct imageCommandStruct);	
	}
}
