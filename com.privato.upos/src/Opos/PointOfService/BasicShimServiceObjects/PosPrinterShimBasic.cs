/*
 * Adapts a POS printer service written against protected OPOS-style members to the POS for .NET
 * PosPrinter API. Public overrides forward state and lifecycle calls to a ShimDeviceState instance
 * and read the descriptive properties from the CommonProperties it holds. Other overrides cast
 * their int arguments to enums, or pass values through ref, and then call the protected abstract
 * members that the derived service implements. PrintMemoryBitmap differs from the rest because it
 * encodes the Bitmap as BMP bytes before handing it on. Events the service passes to QueueEvent
 * come back through FireQueuedEvent, which raises the DirectIO, StatusUpdate, Error and
 * OutputComplete events with no service hook in between.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.PointOfService;
using Microsoft.PointOfService.BasicServiceObjects;

namespace Opos.PointOfService.BasicShimServiceObjects
{
    /// <summary>
    /// Base of the POS printer services: it implements the POS for .NET members the service does not,
    /// forwarding the public ones with int or object arguments to the protected OPOS-style ones the service
    /// overrides, and it keeps the device state and queues and delivers the events.
    /// </summary>
    public abstract class PosPrinterShimBasic : PosPrinter
    {
        /// <summary>
        /// Holds the state and queued events of this one service instance; every public state and
        /// lifecycle member reads or writes it.
        /// </summary>
        private readonly ShimDeviceState m_objState;

        protected PosPrinterShimBasic()
        {
            // FireQueuedEvent is the delivery callback, so each queued event comes back through
            // this instance's dispatcher below.
            m_objState = new ShimDeviceState(FireQueuedEvent);
        }

        #region For the service
        /// <summary>The service's description and state: DeviceName, ServiceObjectVersion, CapPowerReporting, State, ...</summary>
        protected CommonProperties CommonProperties
        {
            get { return m_objState.Properties; }
        }

        /// <summary>The port or path of the device, set by the service in Open.</summary>
        protected string DevicePath
        {
            get { return m_objState.DevicePath; }
            set { m_objState.DevicePath = value; }
        }

        /// <summary>Throws Closed, NotClaimed or Disabled unless the device is open, and claimed and enabled where asked.</summary>
        protected void VerifyState(bool mustBeClaimed, bool mustBeEnabled)
        {
            m_objState.VerifyState(mustBeClaimed, mustBeEnabled);
        }

        /// <summary>Queues one of the device's events; it reaches the application's handlers later, in order.</summary>
        protected void QueueEvent(EventArgs e)
        {
            m_objState.QueueEvent(e);
        }

        /// <summary>
        /// The ref parameters let the service change the data and object it receives; the public
        /// DirectIO returns whatever they hold when this call ends.
        /// </summary>
        protected abstract void DirectIO(int command, ref int data, ref object obj);
        protected abstract void CompareFirmwareVersion(string firmwareFileName, ref int result);
        protected abstract void ResetStatistics(string statistics);
        protected abstract void RetrieveStatistics(ref string statistics);
        protected abstract void UpdateStatistics(string statistics);
        /// <summary>
        /// Only the alignment is converted by the public overload; the station, data, symbology,
        /// sizes and text position pass through unchanged.
        /// </summary>
        protected abstract void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, BarCodeAlignment alignment, BarCodeTextPosition textPosition);
        protected abstract void PrintBitmap(PrinterStation station, string fileName, PrinterBitmapWidth width, PrinterBitmapAlignment alignment);
        /// <summary>
        /// Takes the width and alignment as enums, cast from the ints of the public overload.
        /// </summary>
        protected abstract void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, PrinterBitmapWidth width, PrinterBitmapAlignment alignment);
        /// <param name="data">The image as the bytes of an image file.</param>
        protected abstract void PrintMemoryBitmap(PrinterStation station, byte[] data, PrintBitmapType type, PrinterBitmapWidth width, PrinterBitmapAlignment alignment);
        #endregion

        #region PosCommon
        /// <summary>
        /// Claimed, DeviceEnabled, FreezeEvents and PowerNotify come from the state object, while
        /// State and the descriptive properties come from its CommonProperties.
        /// </summary>
        public override bool Claimed
        {
            get { return m_objState.Claimed; }
        }

        public override string DeviceName
        {
            get { return CommonProperties.DeviceName; }
        }

        public override string DeviceDescription
        {
            get { return CommonProperties.DeviceDescription; }
        }

        public override string ServiceObjectDescription
        {
            get { return CommonProperties.ServiceObjectDescription; }
        }

        public override Version ServiceObjectVersion
        {
            get { return CommonProperties.ServiceObjectVersion; }
        }

        public override ControlState State
        {
            get { return CommonProperties.State; }
        }

        public override PowerReporting CapPowerReporting
        {
            get { return CommonProperties.CapPowerReporting; }
        }

        public override bool CapCompareFirmwareVersion
        {
            get { return CommonProperties.CapCompareFirmwareVersion; }
        }

        public override bool CapUpdateFirmware
        {
            get { return CommonProperties.CapUpdateFirmware; }
        }

        public override bool DeviceEnabled
        {
            get { return m_objState.DeviceEnabled; }
            set { m_objState.DeviceEnabled = value; }
        }

        public override bool FreezeEvents
        {
            get { return m_objState.FreezeEvents; }
            set { m_objState.FreezeEvents = value; }
        }

        public override PowerNotification PowerNotify
        {
            get { return m_objState.PowerNotify; }
            set { m_objState.PowerNotify = value; }
        }

        /// <summary>
        /// Field-like events that FireQueuedEvent reads into a local before raising them.
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent;
        public override event StatusUpdateEventHandler StatusUpdateEvent;

        public override void Open()
        {
            m_objState.Open();
        }

        public override void Close()
        {
            m_objState.Close();
        }

        public override void Claim(int timeout)
        {
            m_objState.Claim(timeout);
        }

        public override void Release()
        {
            m_objState.Release();
        }

        /// <summary>
        /// The ref arguments make this call go to the protected overload, and the local copies of
        /// data and obj, possibly changed by the service, are wrapped into the result.
        /// </summary>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            DirectIO(command, ref data, ref obj);
            return new DirectIOData(data, obj);
        }

        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            // Starts at 0, so if the service never writes the result, the caller gets 0 cast to
            // CompareFirmwareResult.
            int iResult = 0;
            CompareFirmwareVersion(firmwareFileName, ref iResult);
            return (CompareFirmwareResult)iResult;
        }

        public override void ResetStatistic(string statistic)
        {
            ResetStatistics(statistic);
        }

        public override void ResetStatistics()
        {
            // An empty statistics buffer, which UnifiedPOS reads as all statistics.
            ResetStatistics("");
        }

        public override void ResetStatistics(string[] statistics)
        {
            // Joins the names with commas, so {"A", "B"} becomes "A,B"; a null array makes
            // string.Join throw ArgumentNullException.
            ResetStatistics(string.Join(",", statistics));
        }

        public override void ResetStatistics(StatisticCategories statistics)
        {
            ResetStatistics(ShimDeviceState.GetCategoryBuffer(statistics));
        }

        public override string RetrieveStatistic(string statistic)
        {
            return RetrieveStatisticsBuffer(statistic);
        }

        public override string RetrieveStatistics()
        {
            return RetrieveStatisticsBuffer("");
        }

        public override string RetrieveStatistics(string[] statistics)
        {
            return RetrieveStatisticsBuffer(string.Join(",", statistics));
        }

        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            return RetrieveStatisticsBuffer(ShimDeviceState.GetCategoryBuffer(statistics));
        }

        public override void UpdateStatistic(string name, object value)
        {
            // Builds a single name=value pair: name "A" and value 5 give "A=5", and a null value
            // gives "A=".
            UpdateStatistics(name + "=" + value);
        }

        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UpdateStatistics(ShimDeviceState.GetCategoryBuffer(statistics) + "=" + value);
        }

        public override void UpdateStatistics(Statistic[] statistics)
        {
            UpdateStatistics(ShimDeviceState.GetUpdateBuffer(statistics));
        }

        /// <summary>The statistics XML that RetrieveStatistics(ref) gives for a statistics buffer.</summary>
        private string RetrieveStatisticsBuffer(string strStatistics)
        {
            // The same string is the request going in and the statistics coming out, because the
            // service overwrites it through ref.
            RetrieveStatistics(ref strStatistics);
            return strStatistics;
        }
        #endregion

        #region PosPrinter
        /// <summary>
        /// Output events that only this printer shim declares and raises; they are queued through
        /// QueueEvent like the common ones.
        /// </summary>
        public override event DeviceErrorEventHandler ErrorEvent;
        public override event OutputCompleteEventHandler OutputCompleteEvent;

        /// <summary>Drops the queued OutputCompleteEvents and output ErrorEvents.</summary>
        public override void ClearOutput()
        {
            // ClearOutput needs the device open and claimed, but not enabled.
            VerifyState(true, false);
            m_objState.ClearOutput();
        }

        public override void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, int alignment, BarCodeTextPosition textPosition)
        {
            // A plain enum cast does no range check, so an int that names no BarCodeAlignment
            // member still reaches the service.
            PrintBarCode(station, data, symbology, height, width, (BarCodeAlignment)alignment, textPosition);
        }

        public override void PrintBitmap(PrinterStation station, string fileName, int width, int alignment)
        {
            PrintBitmap(station, fileName, (PrinterBitmapWidth)width, (PrinterBitmapAlignment)alignment);
        }

        public override void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment)
        {
            SetBitmap(bitmapNumber, station, fileName, (PrinterBitmapWidth)width, (PrinterBitmapAlignment)alignment);
        }

        /// <summary>The bitmap is handed to the service as the bytes of a BMP file.</summary>
        public override void PrintMemoryBitmap(PrinterStation station, Bitmap data, int width, int alignment)
        {
            // The Bitmap itself is not disposed here; it stays owned by the caller.
            byte[] abyData;
            using (MemoryStream objStream = new MemoryStream())
            {
                // A null Bitmap fails here with a NullReferenceException before the service is
                // called.
                data.Save(objStream, ImageFormat.Bmp);
                // ToArray copies the whole stream whatever its position, so the stream can be
                // disposed before the bytes are handed on.
                abyData = objStream.ToArray();
            }
            // The width and alignment ints are cast to enums, and the bitmap type is fixed to
            // Normal.
            PrintMemoryBitmap(station, abyData, PrintBitmapType.Normal, (PrinterBitmapWidth)width, (PrinterBitmapAlignment)alignment);
        }
        #endregion

        /// <summary>Delivers one queued event to the application's handlers, the service's hook first.</summary>
        private void FireQueuedEvent(EventArgs e)
        {
            // Dispatch depends on the runtime type of the arguments; a DataEventArgs or any other
            // unmatched type is dropped without being raised.
            if (e is DirectIOEventArgs)
            {
                // Because the delegate is copied to a local, a handler removed between the null
                // check and the call cannot cause a NullReferenceException.
                DirectIOEventHandler handler = DirectIOEvent;
                if (handler != null)
                {
                    handler(this, (DirectIOEventArgs)e);
                }
            }
            else if (e is StatusUpdateEventArgs)
            {
                StatusUpdateEventHandler handler = StatusUpdateEvent;
                if (handler != null)
                {
                    handler(this, (StatusUpdateEventArgs)e);
                }
            }
            else if (e is DeviceErrorEventArgs)
            {
                // Unlike the check scanner shim, no PreFireEvent hook runs before the printer's
                // error event is raised.
                DeviceErrorEventHandler handler = ErrorEvent;
                if (handler != null)
                {
                    handler(this, (DeviceErrorEventArgs)e);
                }
            }
            else if (e is OutputCompleteEventArgs)
            {
                // OutputCompleteEvent is raised only when a handler is subscribed; otherwise the
                // event is consumed with no effect.
                OutputCompleteEventHandler handler = OutputCompleteEvent;
                if (handler != null)
                {
                    handler(this, (OutputCompleteEventArgs)e);
                }
            }
        }
    }
}
