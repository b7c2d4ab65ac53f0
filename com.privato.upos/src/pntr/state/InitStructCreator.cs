/*
 * Builds configuration structs for printer state handling. CreateClassNameStruct loads the device
 * tree for a device name and copies seven pairs of class name and assembly name from the
 * PrinterState section, for the ink, journal, main, receipt, slip, slip reverse and validation
 * states. CreateDeviceInfoStruct copies the physical printer name, port name and port type out of
 * a UPOSEntry. Each method returns null instead of a partly filled struct when any step throws.
 */
using System;
namespace com.privato.upos.pntr.state
{



    public class InitStructCreator
    {

        public static PrinterStateClassNameStruct CreateClassNameStruct(String strDeviceName)
        {

            PrinterStateClassNameStruct printerStateClassNameStruct = new PrinterStateClassNameStruct();
            com.privato.uposcommon.util.XML.XMLParser xmlParser = new com.privato.uposcommon.util.XML.XMLParser();
            try
            {
                // Loading comes first; if it fails, all the reads below are skipped and the method
                // returns null.
                xmlParser.LoadDeviceTree(strDeviceName);
                printerStateClassNameStruct.SetInkClassAssemName(xmlParser.GetValue("PrinterState", "StateInkAssem"));
                printerStateClassNameStruct.SetInkClassName(xmlParser.GetValue("PrinterState", "StateInk"));
                printerStateClassNameStruct.SetJournalClassAssemName(xmlParser.GetValue("PrinterState", "StateJournalAssem"));
                printerStateClassNameStruct.SetJournalClassName(xmlParser.GetValue("PrinterState", "StateJournal"));
                printerStateClassNameStruct.SetMainClassAssemName(xmlParser.GetValue("PrinterState", "StateMainAssem"));
                printerStateClassNameStruct.SetMainClassName(xmlParser.GetValue("PrinterState", "StateMain"));
                printerStateClassNameStruct.SetReceiptClassAssemName(xmlParser.GetValue("PrinterState", "StateReceiptAssem"));
                printerStateClassNameStruct.SetReceiptClassName(xmlParser.GetValue("PrinterState", "StateReceipt"));
                printerStateClassNameStruct.SetSlipClassAssemName(xmlParser.GetValue("PrinterState", "StateSlipAssem"));
                printerStateClassNameStruct.SetSlipClassName(xmlParser.GetValue("PrinterState", "StateSlip"));
                printerStateClassNameStruct.SetSlipReverseClassAssemName(xmlParser.GetValue("PrinterState", "StateSlipReverseAssem"));
                printerStateClassNameStruct.SetSlipReverseClassName(xmlParser.GetValue("PrinterState", "StateSlipReverse"));
                printerStateClassNameStruct.SetValidationClassAssemName(xmlParser.GetValue("PrinterState", "StateValidationAssem"));
                printerStateClassNameStruct.SetValidationClassName(xmlParser.GetValue("PrinterState", "StateValidation"));
            }
            catch (System.Exception e)
            {
                // Fields already copied are thrown away together with the struct.
                return null;
            }
            return printerStateClassNameStruct;
        }


        public static DeviceInfoStruct CreateDeviceInfoStruct(com.privato.uposcommon.util.UPOSEntry uposEntry)
        {

            DeviceInfoStruct deviceInfoStruct = new DeviceInfoStruct();

            try
            {
                deviceInfoStruct.SetPhysicalDeviceName(uposEntry.GetStringValue("PhysicalPrinterName"));
                deviceInfoStruct.SetPortName(uposEntry.GetStringValue("PortName"));
                // PortType is read as text and parsed with Int32.Parse: "2" becomes 2, while a
                // null or non-numeric string throws, and the method then returns null.
                deviceInfoStruct.SetPortType(System.Int32.Parse(uposEntry.GetStringValue("PortType")));
            }
            catch (System.Exception e)
            {
                // The two names already set are discarded together with the struct.
                return null;
            }

            return deviceInfoStruct;
        }
    }
}
