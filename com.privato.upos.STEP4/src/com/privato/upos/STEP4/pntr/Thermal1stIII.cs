using System;
using Microsoft.PointOfService;
using com.privato.upos;
using com.privato.upos.pntr;
using com.privato.upos.pntr.barcode;

//
//  Thermal1stIII.cs - POSPrinter class
//
namespace com.privato.upos.STEP4.pntr
{
	/// <summary>
	/// POS printer service of the model with extension fonts: the properties that its extension
	/// fonts change are set after those of the printer.
	/// </summary>
	public class Thermal1stIII : Thermal1stII
	{
		/// <summary>An image bar code (QR code, DataBar) being printed; null otherwise.</summary>
		protected BarCodeImageStruct m_BarCodeImageStruct = null;

		public Thermal1stIII() : base()
		{
			// The description strings and development year are set first. A subclass constructor
			// may overwrite them after this runs.
			CommonProperties.ServiceObjectDescription = "TM-T88IV Printer Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 2007";
			CommonProperties.DeviceDescription = "MIVOLIX TM-T88IV Printer";
			CommonProperties.DeviceName = "TM-T88IV";
			m_objServiceHelper.m_iDevelopmentStart = 2007;
		}

		/// <summary>
		/// Opens the service, then sets the properties that the extension fonts change, which
		/// need the commands and capability made while opening.
		/// </summary>
		public override void Open()
		{
			lock(this)
			{
				base.Open();
				try
				{
					InitializePropertiesByExtentionFont();
				}
				catch(Exception)
				{
					Close();
					throw;
				}
			}
		}

		/// <summary>
		/// The printer's properties, then those of its extension fonts (ExCodePage, ...).
		/// </summary>
		protected override void InitializeProperties()
		{
			base.InitializeProperties();
			InitializeCommonPropertiesByExtentionFont();
		}

		/// <summary>
		/// Properties of the printer as a whole that the extension fonts change.
		/// </summary>
		protected virtual void InitializeCommonPropertiesByExtentionFont()
		{
		}

		/// <summary>
		/// Properties of the stations that the extension fonts change.
		/// </summary>
		protected virtual void InitializePropertiesByExtentionFont()
		{
		}
	}
}
