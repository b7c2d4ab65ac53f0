using System.Drawing;
using com.privato.uposcommon;
using com.privato.upos.pntr.prop;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Page mode of a printer driven through the Unicode code tables: its print areas are
	/// UnicodePageModeArea areas of the device information file.
	/// </summary>
	public class UnicodePageModeManager : CommonPageModeManager
	{
		protected string m_strDeviceInfoFileName = "";

		public virtual void SetDeviceInfoFileName(string strDeviceInfoFileName)
		{
			m_strDeviceInfoFileName = (strDeviceInfoFileName == null) ? "" : strDeviceInfoFileName;
		}

		protected override BasePageModeArea CreatePageModeAreaInstance(Rectangle objArea)
		{
			UnicodePageModeArea objArea_ = new UnicodePageModeArea();
			objArea_.SetDeviceInfoFileName(m_strDeviceInfoFileName);
			objArea_.InitializePageMode(m_iTargetStationIndex, m_objMaxPageModeSize, m_iPageModeDensity);
			try
			{
				objArea_.SetCommandCreator(m_objCommandCreator);
				objArea_.SetDeviceCapability(m_objDeviceCapabilityStruct);
				objArea_.SetImageInstance(m_objSetBitmap);
				objArea_.SetStartSetting((BasePrinterSetting)m_objStartPrinterSetting.Clone());
				objArea_.SetPageModeArea(objArea);
			}
			catch (IllegalParameterException) { }
			return objArea_;
		}
	}
}
