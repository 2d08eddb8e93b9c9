/*
 * Fills a receipt printer's record with fixed capability flags, a firmware string, a serial string
 * and six counters. The five capability methods only assign false and make no device call. The
 * firmware and serial reads remove CRLF pairs from the reply and turn any failure into an empty
 * string, while the counter load lets a failure escape. Each socket method stores a new helper in
 * the one shared field, replacing whatever an earlier call left there.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Helper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

/// <summary>
/// Receipt printer read over a raw socket with byte command sequences instead of SNMP. Each method
/// opens its own SocketHelper and disposes it.
/// </summary>
public class EpsonTMT20X : EpsonStatistics
{
    /// <summary>
    /// Shared by the three socket methods, and used only by the method that has just assigned it.
    /// </summary>
    private SocketHelper _helperSocket;
    
    public EpsonTMT20X(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }
    
    public override string GetFirmwareVersion()
    {
        _helperSocket = new SocketHelper(_printerDevice.IpAddressResolved);

        try
        {
            var firmwareVersionBytes = new byte[] { 29, 73, 65 };
            // Line breaks are removed before the first five characters are taken. A reply shorter
            // than five characters makes Substring throw, and the catch then disposes the helper
            // and returns an empty string.
            var firmwareVersionString = _helperSocket.GetPrinterInformation(firmwareVersionBytes)
                .Replace("\r\n", string.Empty).Substring(0, 5);

            // Disposal is written out on both the success and catch paths, with no finally block,
            // so any new return added here must also dispose the helper.
            _helperSocket.DoDispose();
            return firmwareVersionString;
        }
        catch
        {
            _helperSocket.DoDispose();
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        _helperSocket = new SocketHelper(_printerDevice.IpAddressResolved);

        try
        {
            var serialBytes = new byte[] { 29, 73, 68 };
            // The whole reply is kept, with no length cut, once every CRLF pair is removed.
            var serialString = _helperSocket.GetPrinterInformation(serialBytes).Replace("\r\n", string.Empty);

            _helperSocket.DoDispose();
            return serialString;
        }
        catch
        {
            _helperSocket.DoDispose();
            return string.Empty;
        }
    }

    /// <summary>
    /// No try/catch here. If any request throws, DoDispose is skipped and the exception propagates.
    /// </summary>
    public override void LoadCountersList()
    {
        _helperSocket = new SocketHelper(_printerDevice.IpAddressResolved);
        
        // These requests differ only in their fifth byte, and the other five bytes are the same
        // for every counter.
        byte[] counterRequestLifetime = { 29, 103, 50, 0, 198, 0 };
        byte[] counterRequestCutter = { 29, 103, 50, 0, 148, 0 };
        byte[] counterRequestPapperClip = { 29, 103, 50, 0, 149, 0 };
        byte[] counterRequestRollover = { 29, 103, 50, 0, 150, 0 };
        byte[] counterRequestQrCode = { 29, 103, 50, 0, 178, 0 };
        
        var counterLifetime = new Counter(CounterType.Lifetime);
        // Each counter is added to the device before the next request is sent, so a throw part way
        // through leaves the earlier counters already added.
        counterLifetime.Total = _helperSocket.GetCounterValues(counterRequestLifetime);
        Statistic.AddCounter(_printerDevice, counterLifetime);
        
        var counterManualCutter = new Counter(CounterType.ManualCutter);
        counterManualCutter.Total = _helperSocket.GetCounterValues(counterRequestCutter);
        Statistic.AddCounter(_printerDevice, counterManualCutter);

        var counterLowEnd = new Counter(CounterType.LowEnd);
        // The LowEnd counter is read with the request named for the cutter, and AutomaticCutter
        // uses the request named for paper clip. The name-to-type mapping is as written here.
        counterLowEnd.Total = _helperSocket.GetCounterValues(counterRequestCutter);
        Statistic.AddCounter(_printerDevice, counterLowEnd);

        var counterMecCut = new Counter(CounterType.AutomaticCutter);
        counterMecCut.Total = _helperSocket.GetCounterValues(counterRequestPapperClip);
        Statistic.AddCounter(_printerDevice, counterMecCut);

        var counterRollover = new Counter(CounterType.Rollover);
        counterRollover.Total = _helperSocket.GetCounterValues(counterRequestRollover);
        Statistic.AddCounter(_printerDevice, counterRollover);

        var counterQrCode = new Counter(CounterType.QRCode);
        counterQrCode.Total = _helperSocket.GetCounterValues(counterRequestQrCode);
        Statistic.AddCounter(_printerDevice, counterQrCode);
        
        // Reached only when every counter request has succeeded.
        _helperSocket.DoDispose();
    }
}
