using System.Collections;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Device capability of a printer with extension (flexible) fonts: besides what
	/// DeviceCapabilityStruct holds, the code page that each font of a station prints with.
	/// </summary>
	public class ExtentionFontDeviceCapabilityStruct : DeviceCapabilityStruct
	{
		/// <summary>Code page of each font by station index and font index.</summary>
		private Hashtable m_objFlexibleFontCodePage = new Hashtable();

		/// <summary>
		/// Constructor: starts from the capability of the device.
		/// </summary>
		/// <param name="objCapStruct">Capability of the device, copied</param>
		public ExtentionFontDeviceCapabilityStruct(DeviceCapabilityStruct objCapStruct)
			: base(objCapStruct)
		{
		}

		/// <summary>
		/// The code page a font of a station prints with, or -1 when the font has none of its own.
		/// </summary>
		public virtual int GetFlexibleFontCodePage(int iStationIndex, int iFontIndex)
		{
			object objCodePage = m_objFlexibleFontCodePage[iStationIndex * 0x10000 + iFontIndex];
			return (objCodePage == null) ? -1 : (int)objCodePage;
		}
		public virtual void SetFlexibleFontCodePage(int iStationIndex, int iFontIndex, int iCodePage)
		{
			m_objFlexibleFontCodePage[iStationIndex * 0x10000 + iFontIndex] = iCodePage;
		}

		public override object Clone()
		{
			ExtentionFontDeviceCapabilityStruct objClone = (ExtentionFontDeviceCapabilityStruct)base.Clone();
			objClone.m_objFlexibleFontCodePage = (Hashtable)m_objFlexibleFontCodePage.Clone();
			return objClone;
		}
	}
}
