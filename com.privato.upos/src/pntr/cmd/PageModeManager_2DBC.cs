/*
 * Swaps in PageModeArea_2DBC as the area type; lookup, clearing, rendering and statistics all stay
 * with CommonPageModeManager, whose GetPageModeArea calls this override when a rectangle has no
 * area yet. Setup follows the same order as in the base class, and if one setter throws
 * IllegalParameterException the rest are skipped and the area is still returned.
 */
using System.Drawing;

using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.barcode;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// PageModeManager_2DBC の概要の説明です。
	/// </summary>
	public class PageModeManager_2DBC : CommonPageModeManager
	{
		/// <summary>
		/// ページモードクラスを継承します
		/// <param name="objArea">エリアを指定</param>
		/// </summary>
		protected override BasePageModeArea CreatePageModeAreaInstance(Rectangle objArea)
		{

			BasePageModeArea objBasePageModeArea = null;
			objBasePageModeArea = new PageModeArea_2DBC();
			objBasePageModeArea.InitializePageMode(m_iTargetStationIndex, m_objMaxPageModeSize, m_iPageModeDensity);
			try
			{
				objBasePageModeArea.SetCommandCreator(m_objCommandCreator);
				objBasePageModeArea.SetDeviceCapability(m_objDeviceCapabilityStruct);
				objBasePageModeArea.SetImageInstance(m_objSetBitmap);
				objBasePageModeArea.SetStartSetting((BasePrinterSetting)m_objStartPrinterSetting.Clone());
				objBasePageModeArea.SetPageModeArea(objArea);
			}
			catch(IllegalParameterException){}	
			return objBasePageModeArea;
		}
	}
}
