using com.privato.uposcommon.util;

namespace com.privato.upos.disp.image
{
	/// <summary>
	/// Image commands of the display, US ( G pL pH fn ... (two-byte values low first): fn 0x10
	/// registers images (count, then per image width, height and column data), fn 0x11 shows a
	/// registered image, fn 0x12 shows an image sent with the command.
	/// </summary>
	public class DisplayImageCommand
	{
		/// <summary>
		/// Registers images: the data holds each image's width, height and column data.
		/// </summary>
		public virtual byte[] CreateDownloadImageCommand(int iCount, byte[] abyData)
		{
			return Create(0x10, new byte[] { (byte)iCount }, abyData);
		}

		/// <summary>
		/// Shows a part (width x height from the top left) of a registered image at a dot of the
		/// window.
		/// </summary>
		public virtual byte[] CreateShowImageCommand(int iNumber, int iX, int iY, int iWidth, int iHeight)
		{
			return Create(0x11, new byte[] { (byte)iNumber }, Values(iX, iY, iWidth, iHeight));
		}

		/// <summary>
		/// Shows an image at a dot of the window: its size, then its column data.
		/// </summary>
		public virtual byte[] CreateImageDataCommand(int iX, int iY, int iWidth, int iHeight, byte[] abyData)
		{
			return Create(0x12, Values(iX, iY, iWidth, iHeight), abyData);
		}

		private static byte[] Values(int iX, int iY, int iWidth, int iHeight)
		{
			return new byte[] { (byte)iX, (byte)(iX >> 8), (byte)iY, (byte)(iY >> 8), (byte)iWidth, (byte)(iWidth >> 8), (byte)iHeight, (byte)(iHeight >> 8) };
		}

		private static byte[] Create(int iFunction, byte[] abyHeader, byte[] abyData)
		{
			int iLength = 1 + abyHeader.Length + abyData.Length;
			ByteArray oCommand = new ByteArray(new byte[] { 0x1F, (byte)'(', (byte)'G', (byte)iLength, (byte)(iLength >> 8), (byte)iFunction });
			oCommand.Append(abyHeader);
			oCommand.Append(abyData);
			return oCommand.GetBytes();
		}
	}
}
