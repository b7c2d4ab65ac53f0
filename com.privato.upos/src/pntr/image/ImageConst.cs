/*
 * Integer codes for printer image handling: image kinds, colour-reduction modes with filter flags,
 * command selectors, alignment, size, rotation, print direction, and result and extended error
 * codes. Several groups are bit fields combined with OR.
 */
namespace com.privato.upos.pntr.image
{
public class ImageConst{
	//Constants (POSPrinter&TMPrinter)
	public const int IMG_TYPE_UNKNOWN	= 0;
	public const int IMG_TYPE_BITMAP		= 1;
	public const int IMG_TYPE_JPEG		= 2;
	public const int IMG_TYPE_GIF		= 3;

	/// <summary>
	/// Reduction types 0 to 4 use only the low bits, so the filter flags 256, 512 and 1024 can be
	/// ORed onto one without overlap.
	/// </summary>
	public const int REDUCE_TYPE_MONO		= 0;
	public const int REDUCE_TYPE_NOT_USED		= 1;
	public const int REDUCE_TYPE_DITHER		= 2;
	public const int REDUCE_TYPE_ERROR_DIFFUSION		= 3;
	public const int REDUCE_TYPE_OLD_JAVAPOS		= 4;
	public const int REDUCE_FILTER1		= 256;
	public const int REDUCE_FILTER2		= 512;
	public const int REDUCE_FILTER3		= 1024;

	public const int IMG_CMD_VERT		= 16;
	public const int IMG_CMD_GRAPH		= 32;
	public const int IMG_CMD_DL		= 256;
	public const int IMG_CMD_NV_DL		= 768;
	public const int IMG_CMD_CLM		= 1;
	public const int IMG_CMD_RST		= 2;

	/// <summary>
	/// Each combined code is the OR of base codes, for example 289 = 256 | 32 | 1 (DL, GRAPH, CLM).
	/// NV_DL's 768 already holds the DL bit 256.
	/// </summary>
	public const int IMG_CMD_VERT_CLM		= 17;
	public const int IMG_CMD_GRAPH_CLM		= 33;
	public const int IMG_CMD_GRAPH_RST		= 34;
	public const int IMG_CMD_DL_CLM		= 257;
	public const int IMG_CMD_DL_GRAPH_CLM		= 289;
	public const int IMG_CMD_DL_GRAPH_RST		= 290;
	public const int IMG_CMD_NV_DL_GRAPH_CLM		= 801;
	public const int IMG_CMD_NV_DL_GRAPH_RST		= 802;

	public const int IMG_ALIGNMENT_LEFT	= -1;
	public const int IMG_ALIGNMENT_CENTER	= -2;
	public const int IMG_ALIGNMENT_RIGHT	= -3;

	public const int	IMG_SIZE_ASIS = -11;

	public const int IMG_ROTATE_NORMAL = 1;
	/// <summary>
	/// The turned rotations add bit 256 to 1, 2 or 3.
	/// </summary>
	public const int IMG_ROTATE_RIGHT90 = 257;
	public const int IMG_ROTATE_LEFT90 = 258;
	public const int IMG_ROTATE_ROTATE180 = 259;

	public const int IMG_DIRECTION_LEFT_TO_RIGHT = 1;
	public const int IMG_DIRECTION_BOTTOM_TO_TOP = 2;
	public const int IMG_DIRECTION_RIGHT_TO_LEFT = 3;
	public const int IMG_DIRECTION_TOP_TO_BOTTOM = 4;

	/// <summary>
	/// Equals int.MinValue, the sign bit alone, so it overlaps no other command bit.
	/// </summary>
	public const int GRAPH_CLM_HIRESOLUTION	= -2147483648;

	//JPOS ResultCodes	(POSPrinter&TMPrinter&CashDrawer)
	public const int POS_E_ILLEGAL		= 106;
	public const int POS_E_NOEXIST		= 109;
	public const int POS_E_EXTENDED	= 114;

	//JPOS ErrorCodeExtended (POSPrinter&TMPrinter)
	public const int POS_EPTR_BADFORMAT	= 207;
	public const int POS_EPTR_TOOBIG = 206;
}
}
