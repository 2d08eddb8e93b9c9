/*
 * Reports the G600 with all five capability flags set to true. It takes its firmware version from
 * the reply to the inherited OidModel instead of from a dedicated firmware OID.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonG600 : CanonStatistics
{
    public CanonG600(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            var responseText = SnmpHelper.GetResponse(OidModel, _printerDevice).ToString();
            // The reply is split on single spaces and the last token is kept, so "Model X 1.02"
            // yields "1.02". A reply with no spaces is returned whole.
            var formatedResponse = responseText.Split(' ');

            return formatedResponse.Last();
        }
        catch (Exception e)
        {
            // Any failure ends here with an empty firmware string, including a
            // NullReferenceException from ToString if GetResponse returned null.
            return string.Empty;
        }
    }
}
