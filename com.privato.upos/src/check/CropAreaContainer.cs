using System.Collections;
using System.Drawing;
using Microsoft.PointOfService;

namespace com.privato.upos.check
{
	/// <summary> The crop areas an application defined (DefineCropArea), by their ID (1 to the
	/// maximum), in dots; a width or height of -1 reaches the right or bottom edge of the image.
	/// </summary>
	public class CropAreaContainer
	{
		/// <summary> Width or height that reaches the edge of the image</summary>
		private const int TO_EDGE = -1;

		private const int EXT_ILLEGAL_PARAMETER = 1004;

		private int m_iMaxCropAreas;
		private Hashtable m_mapAreas = new Hashtable();

		/// <summary> Sets the number of areas that can be defined</summary>
		public virtual void InitializeInstance(int iMaxCropAreas)
		{
			m_iMaxCropAreas = iMaxCropAreas;
			m_mapAreas.Clear();
		}

		public virtual void DeleteInstance()
		{
			m_mapAreas.Clear();
		}

		/// <summary> Defines (or defines again) a crop area</summary>
		/// <exception cref="PosControlException">the ID, a position or a size is illegal</exception>
		public virtual void DefineCropArea(int iID, int iX, int iY, int iWidth, int iHeight)
		{
			if (iID < 1 || iID > m_iMaxCropAreas || iX < 0 || iY < 0
				|| (iWidth <= 0 && iWidth != TO_EDGE) || (iHeight <= 0 && iHeight != TO_EDGE))
			{
				throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			m_mapAreas[iID] = new Rectangle(iX, iY, iWidth, iHeight);
		}

		/// <summary> Removes every crop area</summary>
		public virtual void RemoveAll()
		{
			m_mapAreas.Clear();
		}

		public virtual int GetDefineCropCount()
		{
			return m_mapAreas.Count;
		}

		/// <summary> A crop area in an image, cut to the image</summary>
		/// <param name="iID">ID of the area</param>
		/// <param name="iImageWidth">width of the image in dots</param>
		/// <param name="iImageHeight">height of the image in dots</param>
		/// <returns>the area, or Rectangle.Empty when it is not defined or lies outside the image</returns>
		public virtual Rectangle GetCropArea(int iID, int iImageWidth, int iImageHeight)
		{
			if (!m_mapAreas.ContainsKey(iID))
			{
				return Rectangle.Empty;
			}
			Rectangle objArea = (Rectangle) m_mapAreas[iID];
			if (objArea.Width == TO_EDGE)
			{
				objArea.Width = iImageWidth - objArea.X;
			}
			if (objArea.Height == TO_EDGE)
			{
				objArea.Height = iImageHeight - objArea.Y;
			}
			objArea.Intersect(new Rectangle(0, 0, iImageWidth, iImageHeight));
			return (objArea.Width > 0 && objArea.Height > 0) ? objArea : Rectangle.Empty;
		}
	}
}
