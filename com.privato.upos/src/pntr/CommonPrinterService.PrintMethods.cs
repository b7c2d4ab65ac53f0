/*
 * Carries out the printing requests of a point-of-service printer service object: the health
 * check, pass-through DirectIO commands, hardware reset, barcode, bitmap and text printing, bitmap
 * registration and rotation changes. Each request method takes the object's lock and calls
 * CheckOpenClaimEnable before anything else. It then maps the station to an index with
 * GetStationIndex and checks that station's capability and mode state, held in the per-station
 * arrays m_aobjPageMode, m_aobjRotatePrint and m_aobjTransactionPrint. Sizes given in the current
 * map mode are converted to dots before output. Output then goes to page-mode, sideways or normal
 * output routines, and print statistics are either handed to m_objServiceHelper at once or added
 * to the station's transaction object.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.pos.comm;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.status;
using com.privato.upos.pntr.io;
using com.privato.upos.stat;
using com.privato.upos.stat.wmi;
using Microsoft.PointOfService;
namespace com.privato.upos.pntr
{
public abstract partial class CommonPrinterService : Opos.PointOfService.BasicShimServiceObjects.PosPrinterShimBasic,
                                        com.privato.upos.pntr.io.BaseAccessToService,
                                        com.privato.upos.CheckHealthCallback,
                                        com.privato.uposcommon.util.BaseConfigProperties,
                                        com.privato.upos.firm.BaseNotifyFirmProcess,
                                        com.privato.upos.firm.BaseFirmEventListener,
                                        Service.com.privato.upos.BaseGetConfirmState
{
	#region Implemented interface method
	#region Method of PosPrinter
	/// <summary>
	/// Runs the health check through m_objServiceHelper and returns the text that ends up in
	/// m_objProperties.
	/// </summary>
	public override string CheckHealth(Microsoft.PointOfService.HealthCheckLevel level)
	{
		CheckOpenClaimEnable();

		//Checks whether it is suppotred.
		int iCapCheckHealth = 7;
		// The level is used as a bit mask against the supported mask 7: a level whose integer
		// value shares no bit with 7, such as 8, is rejected with extended code 1003 before the
		// helper is called.
		if ( ( (int)( iCapCheckHealth & ((int)level) ) ) == 0 ){
			throw new Microsoft.PointOfService.PosControlException("Function is not supported.",
			                          ErrorCode.Illegal, 1003 );
		}

		// The helper gets the supported mask before CheckHealth runs on it.
		m_objServiceHelper.SetSupportCheckHealth(iCapCheckHealth);
		try{

			//Checks Health and acquires the result.
			m_objServiceHelper.CheckHealth((int)level, (CheckHealthCallback)this, (CheckHealthCallback)this, (CheckHealthCallback)this);

		}catch(Microsoft.PointOfService.PosControlException e){
			throw e;
		}finally{
			// Runs in finally, so the stored health-check text is updated from the helper even
			// when the check throws.
			m_objProperties.SetCheckHealthText( m_objServiceHelper.GetCheckHealthText() );
		}
		return m_objProperties.GetCheckHealthText();
	}

	/// <summary>
	/// Needs only an open device, unlike CheckHealth, which also calls CheckOpenClaimEnable.
	/// </summary>
	public override string CheckHealthText
	{
		get{
			CheckOpen();
			return m_objProperties.GetCheckHealthText();
		}
	}
	#endregion
	#region Method of PosPrinterShimBasic

    /* Byte[] */
    protected override void DirectIO(int command, ref int data, ref Object obj)
	{
		// Locks on this, the same lock the print methods in this class take, so a DirectIO command
		// never runs alongside one of them.
		lock(this){
			int command_num = command;
			CheckOpenClaimEnable();

			//Parameter check
			if (obj == null){
				// The null check covers every command, including those that read only data, so
				// callers must always pass a non-null object.
				throw new Microsoft.PointOfService.PosControlException("The 3rd parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			switch((int)command_num){
				#region POSPrinterDevice's Command
				// Commands 100 and 101 both need a byte array. 100 sends it with the station from
				// m_objPrinterSetting. 101 sends it without a station and then refreshes device
				// properties through UpdateProperties(null).
				case 100:
				case 101:
					if (command_num == 100){
						if (!(obj is byte[])){
							throw new Microsoft.PointOfService.PosControlException("The 3rd parameter is illegal.",
							                          ErrorCode.Illegal, 1004 );
						}
						// Ticks count 100-nanosecond units, so dividing by 10000 stores
						// milliseconds: 10,000,000 ticks (one second) becomes 1000.
						m_lDirectIOOutputTime = System.DateTime.Now.Ticks / 10000;
						SendOutputCommand(m_objPrinterSetting.GetStation(), (byte[]) obj, 1, true, false);
					}else{
						if (!(obj is byte[])){
							throw new Microsoft.PointOfService.PosControlException("The 3rd parameter is illegal.",
							                          ErrorCode.Illegal, 1004 );
						}
						m_lDirectIOOutputTime = System.DateTime.Now.Ticks / 10000;
						SendOutputCommand((byte[]) obj, 1, false, false);
						m_objDeviceSetting.UpdateProperties(null);
					}
					break;
				case 110:
					SetPanelSwitch(data);
					break;
				case 120:
					RecoverError();
					break;
				case 121:
					ExecuteHardwareReset();
					break;
				case 210:
					DeleteNVImage(data);
					break;
				case 400:
				case 401:
				case 402:
				case 403:
					ExecuteLabelCommand(command, data, obj);
					break;
				case 300:
					SetSlipStation(data);
					break;
				case 200:
					ExecuteFlashBitmap(data, obj);
					break;
				case 3:
					SetCode128Type(data);
					break;

				//Added
				case 2:
					SetBinaryConversionType(data);
					break;
				case 1:
					//Get the data of Support function.
					data = GetSupportFunction();
					break;
				#endregion
				#region Not supported
				// These command numbers get the same not-supported error (1003) as unknown ones in
				// the default branch.
				case 310:
				case 500:
				case 501:
				case 600:
				case 610:
					throw new Microsoft.PointOfService.PosControlException("Function is not supported.",
					                          ErrorCode.Illegal, 1003 );
				#endregion
				#region Method of performing buzzer sound
				case 800:
					RingBuzzerWithTime(data);
					break;
				#endregion
				#region Firm Version Update
				// Polls until State is no longer Busy. obj_ is a fresh local object, so nothing
				// pulses it and each Wait simply times out. TimeSpan(100 * 1000) is 100,000 ticks,
				// which is 10 ms per poll. The lock on this stays held the whole time.
				case -92196:
					Object obj_ = new Object();
					lock(obj_){
						while(State == Microsoft.PointOfService.ControlState.Busy){
							try{
								System.Threading.Monitor.Wait(obj_ , new System.TimeSpan(100 * 1000));
							}catch(Exception){}
						}
					}
					break;
				#endregion
				#region default
				default:
					throw new Microsoft.PointOfService.PosControlException("Function is not supported.",
					                          ErrorCode.Illegal, 1003 );
				#endregion
			}
		}
	}
	#endregion
	#endregion

	#region Methods implemented in CommonPrinterService
	#region Method of performing hardware reset
	
	/// <summary>
	/// Only port types 1, 2, 3 and 5 take a reset; any other m_iXmlPortType gets 1003.
	/// </summary>
	protected virtual void ExecuteHardwareReset(){
		CheckOpenClaimEnable();

		if ((m_iXmlPortType == 3)||
		    (m_iXmlPortType == 5)||
		    (m_iXmlPortType == 2) ||
		    (m_iXmlPortType == 1) ) {

			try {
				m_objPort.ResetPort();
			}catch(com.privato.pos.comm.CommControlException ec){
				// Communication-layer failures are converted to POS exceptions by
				// m_objUPOSExceptionCreator before they leave the method.
				throw m_objUPOSExceptionCreator.CreatePosControlException( ec );
			}

			try {
				// Any error from clearing the slip selection is ignored, so the property refresh
				// and the power event still happen after the port reset.
				m_objConfirmState.SetSlipSelect(-1);
			}catch(Exception){}

			m_objDeviceSetting.UpdateProperties(null);
		    // The power event goes to NotifyPrinterResponse only after the port is reset and
		    // properties are refreshed.
		    m_objResponseAnalyzer.FirePowerEvent(
						new NotifyPrinterResponse(NotifyPrinterResponse));
		}else{
			throw new Microsoft.PointOfService.PosControlException("Function is not supported.",
			 					ErrorCode.Illegal, 1003 );
		}
	}
	#endregion
	#region Method of performing barcode print
	/// <summary>
	/// Validates the request, converts sizes to dots, builds the device command through a barcode
	/// command creator, and sends it by the page-mode, sideways or normal path.
	/// </summary>
	protected override void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology,
									int height, int width, Opos.PointOfService.BarCodeAlignment alignment, BarCodeTextPosition textPosition ){
		lock(this){
			int station_num = (int)station;
			int symbology_num = (int)symbology;
			int alignment_num = (int)alignment;
			int textPosition_num = (int)textPosition;
			CheckOpenClaimEnable();

			int iMapMode = 0;

			String strUposVersion;
			strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			// CheckInitialized runs only when the configured UPOS version string is exactly
			// "false".
			if (strUposVersion == "false"){
				CheckInitialized();
			}

			int iIndex = GetStationIndex(station_num);

			//Checks StationNumber.
			if (station_num == (int)PrinterStation.Journal){
				throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			//Checks whether printing is possible.
			if (GetCapBarCode(iIndex) == false){
				throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 );
			}

			//Pagemode
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) &&
				 ( CheckPageModePrintBarcode(iIndex) == false ) ){
				throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 );
			}
			
			// Working copies receive the dot values. The conversions below read the original
			// arguments, which hold the same numbers.
			int height_workBC = height;
			int width_workBC = width;
			int alignment_num_workBC = (int)alignment_num; 
			//Pre-check.
			CheckPrintBarCodeParameter(iIndex, data, symbology_num, height_workBC, width_workBC,
									alignment_num_workBC, textPosition_num);

			//==================================
			//*ConvertDotLength (required even in MapMode Text)
			iMapMode = m_objProperties.GetMapMode();
			// Only positive values are converted, so zero or negative arguments pass through
			// unchanged. Height uses the station's vertical DPI; width and a positive alignment
			// use the horizontal DPI.
			if(iMapMode != (int)Microsoft.PointOfService.MapMode.Dots){
				if ( height_workBC > 0)
					height_workBC = UnitConversion.ConvertMapToDot(height, iMapMode, m_objCapStruct.GetPrintDpiY( iIndex ));

				if ( width_workBC > 0)
					width_workBC = UnitConversion.ConvertMapToDot(width, iMapMode, m_objCapStruct.GetPrintDpiX( iIndex ));

				if ( alignment_num_workBC > 0)
					alignment_num_workBC = UnitConversion.ConvertMapToDot(alignment_num, iMapMode, m_objCapStruct.GetPrintDpiX( iIndex ));
			}


			//Convert data.
			byte[] barCodeData = null;
			try{
				barCodeData = ConvertBarCodeData(data, symbology_num);
			}catch(PosControlException){
				// Any POS exception from data conversion is reported as an illegal data parameter
				// (1004).
				throw new Microsoft.PointOfService.PosControlException("\"data\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			//Pagemode
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) ){
				// In page mode the creator gets alignment 0 and a rotation derived from the
				// page-mode direction. The converted alignment goes to ExecutePageModePrintBarcode
				// instead, and the method returns without recording statistics.
				BaseBarCodeCommandCreator objBarCodeControl = CreateBarCodeInstance(iIndex,
							height_workBC, width_workBC, 0,
							textPosition_num,
							GetRotateModeFromPageModeDirection(iIndex) );
				ExecutePageModePrintBarcode(iIndex, symbology_num, alignment_num_workBC,
							barCodeData, objBarCodeControl);
				return;
			}

			//Printing.
			int iRotate = (int)PrintRotation.Normal;
			Boolean spcBC = false;
			Boolean barcode_sp = false;
			Boolean transactionFlag = false;
			
			//RotatePrint( interface ) is checked preferentially.
			iRotate = m_objProperties.GetRotateSpecial();

			if ( ( m_aobjRotatePrint[iIndex] != null ) &&
				 ( m_aobjRotatePrint[iIndex].IsRotateBarcode() ) ){
				iRotate = m_aobjRotatePrint[iIndex].GetMode();
				if( m_aobjRotatePrint[iIndex].IsRotate90() ){
					spcBC = true;
				}
			}
			
			iRotate = CheckRotatePrint(iIndex, iRotate, false, false, true);

		    // For a non-sideways, non-normal rotation, barcode_sp asks the creator to build a
		    // rotated command. iRotate is then reset to Normal so PrintNormalBarCode does not
		    // rotate it again.
		    if (spcBC == false){
		    	if ( iRotate != (int)PrintRotation.Normal ){
			      barcode_sp = true;
			    }
		    }
		    	
			// Transaction buffering applies only to non-sideways output on a station with an open
			// transaction object.
			if( ( spcBC == false )&&( m_aobjTransactionPrint[iIndex] != null ) ){
				transactionFlag = true;
			}
				
			com.privato.upos.pntr.barcode.BarCodeCommandStruct objCommand = null;
			try{
				BaseBarCodeCommandCreator objBarCodeControl = CreateBarCodeInstance(iIndex,
							height_workBC, width_workBC, alignment_num_workBC,
							textPosition_num, iRotate);
				objCommand = objBarCodeControl.CreateBarCodeCommand(symbology_num, barCodeData, barcode_sp);

				if (barcode_sp == true){
					iRotate = (int)PrintRotation.Normal;
				}
			}catch(PrintBarCodeException e){
				// Creator errors keep their own extended code under ErrorCode.Illegal. Parameter
				// errors are rethrown with the raw error code -1.
				throw new Microsoft.PointOfService.PosControlException(e.GetMessage(),
										ErrorCode.Illegal,
										e.GetErrorCode(),
										e);
			}catch(IllegalParameterException ex){
				throw new Microsoft.PointOfService.PosControlException(ex.GetMessage(),
										unchecked((ErrorCode)(-1)),
										ex );
			}


			// The sideways path records no statistics here; only the normal path below does.
			if( spcBC == true ){
				PrintSidewayBarCode(iIndex, objCommand, iRotate);
			}else{
				PrintNormalBarCode(iIndex, objCommand.GetCommand(), iRotate, transactionFlag);

				StatisticsPrintStruct objStatisticsStruct = new StatisticsPrintStruct(iIndex);
				// The barcode's height and width are counted as printed characters against the
				// station's default character size and the current line spacing, and one barcode
				// is added.
				objStatisticsStruct.SetCharPrintedCount(objCommand.GetHeight(), objCommand.GetWidth(),
						m_objCapStruct.GetDefaultCharHeight(iIndex), m_objCapStruct.GetDefaultCharWidth(iIndex),
						m_objPrinterSetting.GetLineSpacing());

				objStatisticsStruct.SetBarCodePrintedCount(1);

				// Outside a transaction the statistics go straight to the service helper. Inside
				// one they are added to the transaction object.
				if (transactionFlag == false){
					m_objServiceHelper.SetPrintData(objStatisticsStruct);
				}else{//Transaction processing
					m_aobjTransactionPrint[iIndex].IncrementPrintData(objStatisticsStruct);
				}
				objStatisticsStruct = null;
			}
		}
	}
	#endregion

	#region Method of performing bit map print
	/// <summary>
	/// Prints a bitmap file. It validates the request, converts width and alignment to dots, builds
	/// a command through an image control, and prints by the page-mode, sideways or normal path.
	/// </summary>
	protected override void PrintBitmap(PrinterStation station, string fileName,
				Opos.PointOfService.PrinterBitmapWidth width, Opos.PointOfService.PrinterBitmapAlignment alignment){
		lock(this){
			int iStation = (int)station;
			int iWidth = (int)width;
			int iAlignment = (int)alignment;
			CheckOpenClaimEnable();

			//Checks Station.
			int iIndex = GetStationIndex(iStation);
			if (iStation == (int)PrinterStation.Journal){
				throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
								ErrorCode.Illegal, 1004 ); //1004
			}

			//Checks whether printing is possible.
			if (GetCapBitmap(iIndex) == false){
				 throw new Microsoft.PointOfService.PosControlException("There is no function.",
								ErrorCode.Illegal, 1003 ); //1003
			}

			//Pagemode
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) &&
				 ( CheckPageModePrintBitmap(iIndex) == false ) ){
				throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 ); //1003
			}

			// A null or empty file name is rejected with 1004 before any file access.
			if ((fileName == null) || (fileName.Length == 0) ){
				throw new Microsoft.PointOfService.PosControlException("The file type is different.",
				                          ErrorCode.Illegal, 1004 ); //1004
			}

			// Gradation type 1 cannot be printed sideways or in page mode.
			if ( (m_iGradationType == 1) &&
				 ( ((m_aobjRotatePrint[iIndex] != null) && m_aobjRotatePrint[iIndex].IsRotate90() && m_aobjRotatePrint[iIndex].IsRotateBitmap()) ||
				   ((m_aobjPageMode[iIndex] != null) && m_aobjPageMode[iIndex].IsPageMode()) ) ){
				// Gradation type 1 is refused with 1005 when bitmaps are rotated 90 degrees or the
				// station is in page mode.
				throw new Microsoft.PointOfService.PosControlException("The printer state is illegal.",
				                          ErrorCode.Illegal, 1005 ); //1005
			}

			int iWidth_work = iWidth;
			int iAlignment_work = iAlignment;
			//Pre check
			CheckBitmapParameter(iIndex, iWidth_work, iAlignment_work, false);

			//*ConvertDotLength.
			int iMapMode = m_objProperties.GetMapMode();
			// The conversion DPI is horizontal by default. It switches to vertical when bitmaps
			// are rotated 90 degrees, or in page mode when the print direction is top-to-bottom or
			// bottom-to-top.
			int iDpi = m_objCapStruct.GetPrintDpiX(iIndex);
			if ( (m_aobjRotatePrint[iIndex] != null) &&
				 (m_aobjRotatePrint[iIndex].IsRotate90()) &&
				 (m_aobjRotatePrint[iIndex].IsRotateBitmap())){
				iDpi = m_objCapStruct.GetPrintDpiY(iIndex);
			}
			Boolean pageModeFlag = false;
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) ){
				pageModeFlag = true;
				int iDirection = m_objProperties.GetPageModePrintDirection(iIndex);
				if ( (iDirection == (int)PageModePrintDirection.TopToBottom) ||
					 (iDirection == (int)PageModePrintDirection.BottomToTop) ){
					iDpi = m_objCapStruct.GetPrintDpiY(iIndex);
				}
			}
			if (iMapMode != (int)Microsoft.PointOfService.MapMode.Dots){
				if ( iWidth_work > 0)
					iWidth_work = UnitConversion.ConvertMapToDot(iWidth, iMapMode, iDpi);

				if ( iAlignment_work > 0)
					iAlignment_work = UnitConversion.ConvertMapToDot(iAlignment, iMapMode, iDpi);
			}


			if ( (iMapMode != (int)Microsoft.PointOfService.MapMode.Dots ) && (iWidth_work > 0) ){
				// Width is converted again here with the horizontal DPI, replacing the value from
				// the block above. Only the alignment keeps the rotation- or direction-dependent
				// DPI.
				iWidth_work = UnitConversion.ConvertMapToDot(iWidth, iMapMode, m_objCapStruct.GetPrintDpiX(iIndex));
			}

			//Pagemode
			if ( pageModeFlag ){
				ExecutePageModePrintFileBitmap(iIndex, fileName, iWidth_work, iAlignment_work);
				return;
			}

			//Printing
			int iRotate = (int)PrintRotation.Normal;
			Boolean imageSpc = false;
			Boolean bitmap_sp = false;

			//RotatePrint( interface ) is checked preferentially.
			if ( ( m_aobjRotatePrint[iIndex] != null ) &&
			     ( m_aobjRotatePrint[iIndex].IsRotateBitmap() ) ){
				iRotate = m_aobjRotatePrint[iIndex].GetMode();
				if( m_aobjRotatePrint[iIndex].IsRotate90() ){
					imageSpc = true;
				}
			}

			iRotate = CheckRotatePrint(iIndex, iRotate, false, true, false);

			// For non-sideways output, an open transaction on the station makes PrintNormalBitmap
			// buffer the output and sends the statistics to the transaction object.
			if (imageSpc == false) {
				if( m_aobjTransactionPrint[iIndex] != null ){
					bitmap_sp = true;
				}
			}
			//Create image-control instance.
			ImageControlFactory objImageControlFactory = new ImageControlFactory();
			BasePrintBitmap objImageControl = (BasePrintBitmap)objImageControlFactory.CreatePrintBitmap(m_objXMLDeviceInfo);
			// The gradation type is applied only when the factory returns a control that supports
			// gradation.
			if (objImageControl is BaseBitmapGradation){
				((BaseBitmapGradation)objImageControl).SetGradationType(m_iGradationType);
			}
			byte[] command = GetPrintBitmapCommand(iIndex, ImageDataType.FileName, fileName, null,
											Opos.PointOfService.PrintBitmapType.MERGE_NONE, iWidth_work, iAlignment_work,
											objImageControl, iRotate);

			if (imageSpc == true) {
					
				// Sideways output prints from objImageControl and records no statistics.
				PrintSidewayBitmap(iIndex, objImageControl, iRotate);
			}else {
				try{
					PrintNormalBitmap(iIndex, (byte[])command, iRotate, bitmap_sp);

					if (bitmap_sp == false){
						// m_objPrintStruct is shared instance state read after PrintNormalBitmap.
						// The finally block clears it whether printing succeeds or throws.
						m_objServiceHelper.SetPrintData(m_objPrintStruct);
					}else{
						m_aobjTransactionPrint[iIndex].IncrementPrintData(m_objPrintStruct);
					}
				}catch(PosControlException ec){
					throw ec;
				}finally{
					m_objPrintStruct = null;
				}
			}
		}
	}
	#endregion

	#region Method of performing set bitmap
	/// <summary>
	/// Registers a bitmap file under a number for a station. An empty file name deletes that
	/// number's entry instead.
	/// </summary>
	protected override void SetBitmap(int bitmapNumber, PrinterStation station, string fileName,
							Opos.PointOfService.PrinterBitmapWidth width, Opos.PointOfService.PrinterBitmapAlignment alignment){
		lock(this){
			String strUposVersion;
			int iStation = (int)station;
			int iWidth = (int)width;
			int iAlignment = (int)alignment;
			CheckOpenClaimEnable();
			strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (strUposVersion == "false"){
				CheckInitialized();
			}
			int iStationIndex = GetStationIndex(iStation);

			//Station check(1004)
			if (iStation == (int)PrinterStation.Journal){
				throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 ); //1004
			}

			//Checks whether printing is possible.
			if (GetCapBitmap(iStationIndex) == false){
				 throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 ); //1003
			}

			//bitmapNumber check(1004)
			if ( (bitmapNumber < 1 ) || ( bitmapNumber > 20 ) ){
				throw new Microsoft.PointOfService.PosControlException("\"bitmapNumber\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 ); //1004
			}

			//fileName check(1004)
			if (fileName == null){
				throw new Microsoft.PointOfService.PosControlException("The file type is different.",
				                          ErrorCode.Illegal, 1004 ); //1004
			}

			//Special treatment fileName NullString delete data
			if (fileName.Length == 0) {
				// A null file name was already rejected above, so only the empty string reaches
				// this delete path.
				this.DeleteBitmap(iStationIndex, bitmapNumber, true);
				return;
			}

			int iWidth_work = iWidth;
			int iAlignment_work = iAlignment;
			//bitmap attribute check(1004)
			CheckBitmapParameter(iStationIndex, iWidth_work, iAlignment_work, true);

			//*ConvertDotLength.
			int iMapMode = m_objProperties.GetMapMode();
			// Unlike the print paths, width and alignment here are always converted with the
			// horizontal DPI.
			if ( (m_objProperties.GetMapMode() != (int)Microsoft.PointOfService.MapMode.Dots ) ){
				if ( iWidth_work > 0)
					iWidth_work = UnitConversion.ConvertMapToDot(iWidth, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
				if ( iAlignment_work > 0)
					iAlignment_work = UnitConversion.ConvertMapToDot(iAlignment, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
			}

			//Save Memory Condition.
			//print command and flashInfo create
			m_objImageCommandControl.SetStationIndex(iStationIndex);
			m_objImageCommandControl.SetSetBitmap(true);
			m_objImageCommandControl.SetLetterQuality(GetLetterQuality(iStationIndex));

			Boolean imageLoadFinish = false;
			try{
				// Each pass asks for a command struct and lets its type choose a loader. The loop
				// repeats until a loader returns true, and a null struct ends it with a POS
				// exception carrying code -1.
				do{
					ImageCommandStruct objImageCommandStruct = GetImageCommandStruct(iStationIndex, 1, 0);
					if(objImageCommandStruct == null){
						throw new Microsoft.PointOfService.PosControlException("SetBitmap", unchecked((ErrorCode)(-1)));
					}
					int LoadType = objImageCommandStruct.GetCommandType();
					
					// 768 is 0x300, bits 8 and 9 together; 256 is bit 8 alone. Type 0x300 goes to
					// the non-volatile loader, 0x100 to the volatile loader, and 0x200 fails both
					// tests and goes to SetMemoryImage.
					if( (LoadType&768) == 768 ){
						// When the non-volatile bits are set but there is no NV controller, this
						// continue jumps to the while test with imageLoadFinish still false, so
						// the next command struct of the list is tried.
						if (m_objNVControl == null) continue;
						imageLoadFinish = SetNVRAMDownloadImage(bitmapNumber, iStationIndex, fileName,
													iWidth_work, iAlignment_work, objImageCommandStruct);
					}else if( (LoadType&256)== 256){
						imageLoadFinish = SetVRAMDownloadImage(bitmapNumber, iStationIndex, fileName,
													iWidth_work, iAlignment_work, objImageCommandStruct);
					}else{
						imageLoadFinish = SetMemoryImage(bitmapNumber, iStationIndex, fileName,
								iWidth_work, iAlignment_work, objImageCommandStruct);
					}
				}while(imageLoadFinish == false);
			}catch(PosControlException e){
				throw e;
			}finally {
				// The station's staged image data is cleared whether the load succeeds or throws.
				m_aobjSetBitmap[iStationIndex].ClearImageData();
			}
		}
	}
	#endregion

	#region Method of performing print normal
	/// <summary>
	/// Prints text on the chosen station. Unlike the bitmap and barcode methods, the Journal
	/// station is not rejected here.
	/// </summary>
	public override void PrintNormal(PrinterStation station, string strData){
		lock(this){
			int station_num = (int)station;

			CheckOpenClaimEnable();

			int iIndex = GetStationIndex(station_num);

			//Checks Data.
			if (strData == null){
				throw new Microsoft.PointOfService.PosControlException("The 2nd parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			String strWork = strData;
			// For character sets 254 and 255, the text is converted to bytes with the mode set by
			// DirectIO command 2. Each byte then becomes one char from 0 to 255, so byte 0xE9
			// becomes U+00E9.
			if(CharacterSet == 254 || CharacterSet == 255){

				byte[]	abWork = null;
				try{
					abWork = ConvertStringToBytes(strData, m_iBinaryConversion);
				}catch(PosControlException){
					throw new Microsoft.PointOfService.PosControlException("The 2nd parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
				}

				char[]  chWork = new char[abWork.Length];
				for(int cnt = 0; cnt < chWork.Length; cnt++){
					chWork[cnt] = (char)(abWork[cnt] & 0xff);
				}
				strWork = new string(chWork);
			}

			//ChangeSpecialData
			strWork = ReplaceCRLF(strWork);
			//Check whether printing is possible.

			Boolean sidewayFlag = false;
			Boolean transactionFlag = false;
			Boolean pageModeFlag = false;

			// A 90-degree rotation takes priority. Page mode and transaction buffering apply only
			// when the station is not printing sideways.
			if ( (m_aobjRotatePrint[iIndex] != null) &&
				 (m_aobjRotatePrint[iIndex].IsRotate90()) ){
				sidewayFlag = true;
			}

			if ( (sidewayFlag == false) &&
				 (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) ){
				pageModeFlag = true;
			}

			if( (sidewayFlag == false)&&( m_aobjTransactionPrint[iIndex] != null ) ){
				transactionFlag = true;
			}

			if (pageModeFlag) {
				ExecutePageModePrint(iIndex, strWork);
			}else if (sidewayFlag == false) {
				ExecuteNormalPrint(iIndex, strWork, transactionFlag, true, false);
			}else {
				ExecuteSidewayPrint(iIndex, strWork);
			}
		}
	}
	#endregion

	#region Method of performing print immediate
	/// <summary>
	/// Prints text straight away. It always takes the normal path with transaction buffering off,
	/// whatever the station's rotation or page mode.
	/// </summary>
	public override void PrintImmediate(PrinterStation station, string strData){
		lock(this){
			int station_num = (int)station;

			CheckOpenClaimEnable();

			int iIndex = GetStationIndex(station_num);

			//Checks Data.
			if (strData == null){
				throw new Microsoft.PointOfService.PosControlException("The 2nd parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			String strWork = strData;
			// Same binary conversion as PrintNormal: with character sets 254 and 255, each
			// converted byte becomes one char from 0 to 255.
			if(CharacterSet == 254 || CharacterSet == 255){

				byte[]	abWork = null;
				try{
					abWork = ConvertStringToBytes(strData, m_iBinaryConversion);
				}catch(PosControlException){
					throw new Microsoft.PointOfService.PosControlException("The 2nd parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
				}

				char[]  chWork = new char[abWork.Length];
				for(int cnt = 0; cnt < chWork.Length; cnt++){
					chWork[cnt] = (char)(abWork[cnt] & 0xff);
				}
				strWork = new String(chWork);
			}

			//ChangeSpecialData
			strWork = ReplaceCRLF(strWork);

			// The asynchronous output thread is told to hold for the immediate request and is
			// released afterwards, so this text is sent ahead of queued output. The release
			// call runs even if ExecuteNormalPrint throws.
			m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);
			try{
				ExecuteNormalPrint(iIndex, strWork, false, true, true);
			}finally{
				m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
			}
		}
	}
	#endregion

	#region Method of performing MemoryBitmap
	/// <summary>
	/// Prints a bitmap passed as encoded image bytes. It follows the same checks, DPI choice and
	/// page-mode, sideways or normal dispatch as the file-based PrintBitmap.
	/// </summary>
	protected override void PrintMemoryBitmap(PrinterStation station, byte[] data,
					Opos.PointOfService.PrintBitmapType type, Opos.PointOfService.PrinterBitmapWidth width, Opos.PointOfService.PrinterBitmapAlignment alignment){
		lock(this){
			int iStation = (int)station;
			int iWidth = (int)width;
			int iAlignment = (int)alignment;

			CheckOpenClaimEnable();
			//Checks Station.
			int iIndex = GetStationIndex(iStation);

			if (iStation == (int)PrinterStation.Journal){
				throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			//Checks whether printing is possible.
			if (GetCapBitmap(iIndex) == false){
				 throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 ); //1003
			}
			//Pagemode
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) &&
				 ( CheckPageModePrintBitmap(iIndex) == false ) ){
				throw new Microsoft.PointOfService.PosControlException("There is no function.",
				                          ErrorCode.Illegal, 1003 ); //1003
			}

			int iWidth_work = iWidth;
			int iAlignment_work = iAlignment;
			//Pre-check.
			CheckBitmapParameter(iIndex, iWidth_work, iAlignment_work, false);

			//*ConvertDotLength
			int iMapMode = m_objProperties.GetMapMode();
			// The DPI rule matches PrintBitmap: vertical for 90-degree bitmap rotation or a
			// vertical page-mode direction, horizontal otherwise.
			int iDpi = m_objCapStruct.GetPrintDpiX(iIndex);
			if ( (m_aobjRotatePrint[iIndex] != null) &&
				 (m_aobjRotatePrint[iIndex].IsRotate90()) &&
				 (m_aobjRotatePrint[iIndex].IsRotateBitmap()) ){
				iDpi = m_objCapStruct.GetPrintDpiY(iIndex);
			}
			Boolean pageModeFlag = false;
			if ( (m_aobjPageMode[iIndex] != null) &&
				 (m_aobjPageMode[iIndex].IsPageMode()) ){
				pageModeFlag = true;
				int iDirection = m_objProperties.GetPageModePrintDirection(iIndex);
				if ( (iDirection == (int)PageModePrintDirection.TopToBottom) ||
					 (iDirection == (int)PageModePrintDirection.BottomToTop) ){
					iDpi = m_objCapStruct.GetPrintDpiY(iIndex);
				}
			}
			if (iMapMode != (int)Microsoft.PointOfService.MapMode.Dots){
				if ( iWidth_work > 0)
					iWidth_work = UnitConversion.ConvertMapToDot(iWidth, iMapMode, iDpi);

				if ( iAlignment_work > 0)
					iAlignment_work = UnitConversion.ConvertMapToDot(iAlignment, iMapMode, iDpi);
			}

			//Pagemode
			System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
			// The bytes are decoded with Bitmap.FromStream. Data that is not a readable image
			// throws here, after validation has passed.
			Bitmap bmp = (Bitmap)Bitmap.FromStream(ms);
			if ( (iMapMode != (int)Microsoft.PointOfService.MapMode.Dots ) && (iWidth_work > 0) ){
				// As in PrintBitmap, width is converted again with the horizontal DPI, replacing
				// the value from the block above.
				iWidth_work = UnitConversion.ConvertMapToDot(iWidth, iMapMode, m_objCapStruct.GetPrintDpiX(iIndex));
			}
			if ( pageModeFlag ){
				ExecutePageModePrintMemoryBitmap(iIndex, bmp, type, iWidth_work, iAlignment_work);
				return;
			}

			//Printing
			int iRotate = (int)PrintRotation.Normal;
			Boolean imageSpc = false;
			Boolean bitmap_sp = false;

			//RotatePrint( interface ) is checked preferentially.
			if ( ( m_aobjRotatePrint[iIndex] != null )
				&& ( m_aobjRotatePrint[iIndex].IsRotateBitmap() ) ){
				iRotate = m_aobjRotatePrint[iIndex].GetMode();
				if( m_aobjRotatePrint[iIndex].IsRotate90() ){
					imageSpc = true;
				}
			}

			iRotate = CheckRotatePrint(iIndex, iRotate, false, true, false);

			if ( ( imageSpc == false ) && ( m_aobjTransactionPrint[iIndex] != null ) ){
				bitmap_sp = true;
			}
			
			//Create image-control instance.
			ImageControlFactory objImageControlFactory = new ImageControlFactory();
			
			// Unlike PrintBitmap, no gradation type is set on this image control.
			BasePrintBitmap objImageControl = (BasePrintBitmap)objImageControlFactory.CreatePrintBitmap(m_objXMLDeviceInfo);
			byte[] command = GetPrintBitmapCommand(iIndex, ImageDataType.BitmapObject, null, bmp, type, iWidth_work, iAlignment_work, objImageControl, iRotate);

			if (imageSpc == true) {
				// The sideways path returns without recording statistics.
				PrintSidewayBitmap(iIndex, objImageControl, iRotate);
				return;
			}

			try{
				PrintNormalBitmap(iIndex, (byte[])command, iRotate, bitmap_sp);

				if (bitmap_sp == false){
					m_objServiceHelper.SetPrintData(m_objPrintStruct);
				}else{
					m_aobjTransactionPrint[iIndex].IncrementPrintData(m_objPrintStruct);
				}
			}catch(PosControlException ec){
				throw ec;
			}finally{
				m_objPrintStruct = null;
			}
		}
	}
	#endregion

	#region Method of performing PrintTwoNormal
	/// <summary>
	/// Validates a two-station request. Each pair is accepted either as the OR of two
	/// single-station flags or as the matching Two* constant, and must be backed by the matching
	/// concurrent-printing capability.
	/// </summary>
	public override void PrintTwoNormal(PrinterStation stations, string strData1, string strData2){
		lock(this){
			int iStation = (int)stations;
			CheckOpenClaimEnable();

			// Station check.
			switch( iStation ){
				case (int)PrinterStation.Journal | (int)PrinterStation.Receipt:
				case (int)PrinterStation.TwoReceiptJournal:
					if (this.CapConcurrentJrnRec == false){
						throw new Microsoft.PointOfService.PosControlException("The specified station is not mounted.",
   											ErrorCode.Illegal, 1003 ); //1003
					}
					break;

				case (int)PrinterStation.Journal | (int)PrinterStation.Slip:
				case (int)PrinterStation.TwoSlipJournal:
					if (this.CapConcurrentJrnSlp == false){
						throw new Microsoft.PointOfService.PosControlException("The specified station is not mounted.",
   											ErrorCode.Illegal, 1003 ); //1003
					}
					break;

				case (int)PrinterStation.Receipt | (int)PrinterStation.Slip:
				case (int)PrinterStation.TwoSlipReceipt:
					if (this.CapConcurrentRecSlp == false){
						throw new Microsoft.PointOfService.PosControlException("The specified station is not mounted.",
   											ErrorCode.Illegal, 1003 ); //1003
					}
					break;

				default:
					// Any other station value, including a single station, is rejected with 1004.
					throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
   									ErrorCode.Illegal, 1004 ); //1004
			}
		}
	}
	#endregion

	#region Method of performing RotatePrint
	/// <summary>
	/// Sets the rotation mode for a station. Printer output is sent only when the orientation part
	/// of the mode changes.
	/// </summary>
	public override void RotatePrint(PrinterStation station, PrintRotation rotation){
		lock(this){
			int stationInt = (int)station;
			int rotationInt = (int)rotation;
			CheckOpenClaimEnable();
			int iIndex = GetStationIndex(stationInt);

			//Station Check.
			if (stationInt == (int)PrinterStation.Journal){
				throw new Microsoft.PointOfService.PosControlException("\"station\" parameter is illegal.",
				                          ErrorCode.Illegal, 1004 );
			}

			//Parameter Check.( In order not to display a response of 90 degrees.)
			Boolean is90Degrees = false;
			Boolean barcode90Degrees = false;

			// These flags record whether the request also asks to rotate bitmaps or barcodes. They
			// are passed to CheckRotatePrint and used in the check below.
			is90Degrees = ( (rotationInt & (int)PrintRotation.Bitmap) == 0 ) ? false : true;
			barcode90Degrees = ( (rotationInt & (int)PrintRotation.Barcode) == 0 ) ? false : true;

			int iCheckedMode = CheckRotatePrint(iIndex, rotationInt, true, is90Degrees, barcode90Degrees);

			// If validation falls back to Normal while bitmap or barcode rotation was requested,
			// the request is rejected with 1004 rather than silently ignored.
			if (iCheckedMode == (int)PrintRotation.Normal){
				if (is90Degrees || barcode90Degrees) {
					throw new Microsoft.PointOfService.PosControlException("The 2nd parameter is illegal.",
					                          ErrorCode.Illegal, 1004 );
				}
			}

			if ( (m_aobjPageMode[iIndex] != null) &&
			     (m_aobjPageMode[iIndex].IsPageMode()) ){
				// A rotation change during page mode fails with 1005, after the parameter checks.
				throw new Microsoft.PointOfService.PosControlException("Under pagemode printing.",
				                          ErrorCode.Illegal, 1005 );
			}

			// Repeating the exact stored mode returns at once, with no output and no state change.
			if ( (m_aobjRotatePrint[iIndex] != null ) &&
			     (m_aobjRotatePrint[iIndex].GetMode() == rotationInt) ){
				return;
			}


			int beforeState = (int)PrintRotation.Normal;
			if ( m_aobjRotatePrint[iIndex] != null ){
				//Gets the current status. Except the barcode and bitmap flags.
				beforeState = m_aobjRotatePrint[iIndex].GetMode() & unchecked((int)0xFFFFCFFF);
			}
			
			// Output is sent only when the orientation differs, so changing only the bitmap or
			// barcode flags sends nothing to the printer.
			if( beforeState != iCheckedMode ){
				//Execute RotatePrint out.
				ExecuteRotatePrint(iIndex, iCheckedMode, AsyncMode);
			}

			//Holds values.
			if ( m_aobjRotatePrint[iIndex] != null ){
				// The full requested value, with its bitmap and barcode flags, is stored, but only
				// when the station has a rotate-print object at this point.
				m_aobjRotatePrint[iIndex].SetMode(rotationInt);
			}
		}
	}
	#endregion
	#endregion

}
}
