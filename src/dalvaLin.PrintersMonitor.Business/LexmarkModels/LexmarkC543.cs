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
        this.bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void GetIsCopier() => this.bx.IsCopier = false;

    public override void GetIsDuplex() => this.bx.IsDuplex = true;

    public override void GetIsColor() => this.bx.IsColor = true;

    public override void GetIsFax() => this.bx.IsFax = false;

    public override void GetIsScan() => this.bx.IsScan = false;

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.641.2.1.2.1.4.1",
                this.bx)
                .ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply supplies in this.bx.SuppliesList)
        {
            string lower = supplies.Description.ToLower();
            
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

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", this.bx);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.3.0", this.bx);
        counter.Total = counter.Mono + counter.Color;

        this.Statistic.AddCounter(this.bx, counter);
    }
}
