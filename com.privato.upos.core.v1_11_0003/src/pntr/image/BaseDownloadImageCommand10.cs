namespace com.privato.upos.pntr.image
{
	/// <summary>	Defines interface for common interface for dldImage command 1.0  
	/// <para>Tabsize = 4</para> 
	/// </summary>
	public interface BaseDownloadImageCommand10: BaseImageCommand10
	{
		/// <summary>
		/// Returns the command that prints the downloaded image.
		/// </summary>
		byte[] GetPrintingCommand();
		/// <summary>
		/// Returns the command that asks how much free space is left for the given command type.
		/// </summary>
		byte[] GetCheckFreeSizeCommand(int iCommandType);
	}
}
