/*
 * Gathers what the printer layers need from the service: the confirm state, the printer setting, a
 * command creator per station, error event data, event firing and per-station device setting
 * updates. BaseAccessToServiceEJ adds a GetCommandCreator overload that also takes a
 * BaseCommandSetter, and the int-only overload stays inherited.
 */
namespace com.privato.upos.pntr.io
{
    using Microsoft.PointOfService;

    public interface BaseAccessToService
    {
        pntr.state.BaseConfirmState GetConfirmState();
        pntr.prop.BasePrinterSetting GetPrinterSetting();
        com.privato.upos.pntr.cmd.BaseCommandCreator GetCommandCreator(int iStationIndex);
        void SetErrorEventInformation(int iStation, int iLevel, string strErrorString);
        void FireOposEvent(object objEvent);
        void WaitErrorEventResponse();
        void UpdateDeviceSetting(int iStationIndex, pntr.prop.BasePrinterSetting printerSetting);
    }

    public interface BaseAccessToServiceEJ : BaseAccessToService
    {
        com.privato.upos.pntr.cmd.BaseCommandCreator GetCommandCreator(int iStation, com.privato.upos.pntr.cmd.BaseCommandSetter commandSetter);
    }
}
