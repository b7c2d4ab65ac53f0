using System.Windows.Forms;
using com.privato.upos.check.image;

namespace com.privato.upos.check
{
	/// <summary> Dialog of the interactive health check of the check scanner: its action button
	/// scans a check, and the dialog tells the image it read.
	/// </summary>
	public class CheckScannerHealthDialog : CommonCheckHealthDialog
	{
		/// <summary> Image components that read the scanned image</summary>
		private ImageComponentFactory m_objFactory;

		/// <summary> Constructor</summary>
		/// <param name="frmOwner">owner of the dialog</param>
		public CheckScannerHealthDialog(Form frmOwner) : base(frmOwner)
		{
		}

		public virtual void SetComponentFactory(ImageComponentFactory objFactory)
		{
			m_objFactory = objFactory;
		}

		/// <summary> Shows what the health check scanned: the size of the image, or the error when it
		/// cannot be read</summary>
		public virtual void SetImageBytes(ImageDataStruct objImage)
		{
			try
			{
				ImageData objData = m_objFactory.CreateImageCodec().Decode(objImage);
				SetTextField("Read an image of " + objData.GetWidth() + " x " + objData.GetHeight() + " dots.");
			}
			catch (ImageException e)
			{
				SetError(e);
			}
		}
	}
}
