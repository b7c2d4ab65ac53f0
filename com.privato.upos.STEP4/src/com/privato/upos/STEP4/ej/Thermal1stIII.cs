/*
 * Builds an electronic journal service on the common EJ service; its constructor sets description
 * strings, a development start year and a confirm-state station list holding only station 0.
 */
using com.privato.upos;
using com.privato.upos.ej;

//
//  Thermal1stIII.cs - ElectronicJournal class
//

namespace com.privato.upos.STEP4.ej
{
	public class Thermal1stIII : com.privato.upos.ej.CommonEJService
	{

		public Thermal1stIII() : base()
		{
			CommonProperties.ServiceObjectDescription = "TM-T88IV ElectronicJournal Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 2007";
			CommonProperties.DeviceDescription = "MIVOLIX TM-T88IV ElectronicJournal";
			m_objServiceHelper.m_iDevelopmentStart = 2007;

			m_aiConfirmStateStations = new int[]{0};
		}
	}
	
}
