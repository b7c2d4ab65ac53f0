using System;
using com.privato.upos.pntr.resultcode;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.image
{
    /// <summary> <BR></summary>
    public class ImageCommandFactory
    {

        /// <summary>Creates the object for image printing command of 1.0 specification.</summary>
        /// <param name="iCommandType">Type of the image printing command which shall be created.</param>
        /// <returns>If it is not 1.0 specification or the command of the unsupported type, null.</returns>
        public virtual BaseImageCommand10 Create(int iCommandType)
        {
			// Types 289 and 801 share one implementation, as do 290 and 802; an unknown type
			// returns null rather than throwing, so callers must check the result.
			int iType = iCommandType;
			switch(iType)
			{
                case 1:
					return new ColumnImage();
                case 2:
					return new RasterImage();
				case 17:
					return new VerticalColumnImage();
                case 33:
					return new GraphColumnImage();
                case 34:
					return new GraphRasterImage();
                case 257:
					return new DownloadColumnImage();
                case 289:
				case 801:
					return new DownloadGraphColumnImage();
                case 290:
				case 802:
					return new DownloadGraphRasterImage();
				default:
					return null;
			}
        }
    }
}
