/*
 * Registers an electronic journal service object through the ServiceObject attribute; its
 * constructor runs after the base constructor, so it overwrites the inherited descriptions and
 * development start year, keeping only confirm-state station 0.
 */
using Microsoft.PointOfService;

//
//  STEP4Service.cs - ElectronicJournal class
//

namespace com.privato.upos.STEP4.ej
{
	[ServiceObject("ElectronicJournal", "ST-EP4", "Thermal ST-EP4", 1, 11)]

	public class STEP4Service : Thermal1stIII
	{

		public STEP4Service() : base()
		{
			CommonProperties.ServiceObjectDescription = "ST-EP4 ElectronicJournal Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 2009";
			CommonProperties.DeviceDescription = "Thermal  ElectronicJournal";
			m_objServiceHelper.m_iDevelopmentStart = 2011;
			m_aiConfirmStateStations = new int[] {0};

		}
	}
	
}
