/*
 * Describes this color printer model with fixed capability flags and extends the base statistics
 * class with three additions: an SNMP firmware read, reclassification of toner-typed supplies, and
 * a Total counter built from separate mono and color SNMP reads. The supply and counter overrides
 * call the base loader first and then adjust or append to what it produced.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkC543 : LexmarkStatistics
{
    public LexmarkC543(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier() => this.printerDevice.IsCopier = false;

    public override void GetIsDuplex() => this.printerDevice.IsDuplex = true;

    public override void GetIsColor() => this.printerDevice.IsColor = true;

    public override void GetIsFax() => this.printerDevice.IsFax = false;

    public override void GetIsScan() => this.printerDevice.IsScan = false;

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.641.2.1.2.1.4.1",
                this.printerDevice)
                .ToString();
        }
        catch
        {
            // Any failure of the SNMP read or of ToString returns an empty version instead of
            // propagating.
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply supplies in this.printerDevice.SuppliesList)
        {
            string lower = supplies.Description.ToLower();
            
            // Only toner-typed supplies change: a fuser word in any of the listed spellings makes
            // it Fuser, otherwise a description containing "itu" makes it TransferKit.
            if (supplies.Type == SupplyType.Toner)
            {
                if (lower.Contains("fusor") ||
                    lower.Contains("fuser") ||
                    lower.Contains("fusion") ||
                    lower.Contains("fuzor") ||
                    lower.Contains("fusore") ||
                    lower.Contains("utrwalacz") ||
                    lower.Contains("fusible"))
                    supplies.Type = SupplyType.Fuser;
                else if (lower.Contains("itu"))
                    supplies.Type = SupplyType.TransferKit;
            }
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        Counter counter = new Counter(CounterType.Total);

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", this.printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.3.0", this.printerDevice);
        // Total is derived, not read: 1200 mono and 300 color give 1500, and the counter is added
        // after whatever the base loader already stored.
        counter.Total = counter.Mono + counter.Color;

        Statistic.AddCounter(this.printerDevice, counter);
    }
}
