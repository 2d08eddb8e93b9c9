/*
 * Adjusts the counters and supplies produced by the shared base loader for one monochrome
 * multifunction printer model, and sets its capability flags to fixed values. LoadCountersList
 * runs the base loader, then removes, relabels or fixes counters in place, and finally adds its
 * own copier and copy readings. LoadSuppliesList also runs the base loader first and then sets one
 * part number. Both depend on the printerDevice field stored by the constructor.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysM2040dn : KyoceraStatistics
{
    public KyoceraEcosysM2040dn(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }
    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Joins three reads with '¬' between them, for example "A¬B¬C". An exception in any
            // read returns an empty string.
            return GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" +
                GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var item in printerDevice.SuppliesList)
        {
            // Only the first toner cartridge whose colorant is "black", in any letter case, gets
            // its part number from the device. The break stops the scan, so later matches keep
            // their values.
            if (item.Type == SupplyType.TonerCartridge && item.ColorantValue.ToLower() == "black")
            {
                item.PartNumber = GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                break;
            }
        }
    }
    public override void LoadCountersList()
    {
        // The base counters must exist before the loop below edits them.
        base.LoadCountersList();

        // Enumerates a ToList copy, so Remove can change CountersList without changing the
        // sequence being walked.
        foreach (var counter in printerDevice.CountersList.ToList())
        {
            if (counter.Type == CounterType.Copier_All ||
                counter.Type == CounterType.Copier_Mono)
            {
                // The base Copier_All and Copier_Mono entries are dropped; the reads added after
                // the loop replace them.
                printerDevice.CountersList.Remove(counter);
            }
            else if (counter.Type == CounterType.Copier_Color)
            {
                // The base Copier_Color counter keeps its values but is relabelled as
                // ImageSend_Scan_Total.
                counter.Type = CounterType.ImageSend_Scan_Total;
            }
            else if (counter.Type == CounterType.ImageSend_Total ||
                counter.Type == CounterType.ImageSend_EmailSend ||
                counter.Type == CounterType.Fax_Receiving)
            {
                // For these three types, Mono is set equal to Total, overwriting any Mono the base
                // loader set.
                counter.Mono = counter.Total;
            }
        }

        // Copier_All
        var counterCopierAll = new Counter(CounterType.Copier_All)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
        };
        counterCopierAll.Mono = counterCopierAll.Total;
        Statistic.AddCounter(printerDevice, counterCopierAll);

        // CopierMono
        var counterCopierMono = new Counter(CounterType.Copier_Mono)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
        };
        counterCopierMono.Mono = counterCopierMono.Total;
        Statistic.AddCounter(printerDevice, counterCopierMono);

        // CopyMono
        var counterCopyMono = new Counter(CounterType.Copy_Mono)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
        };
        counterCopyMono.Mono = counterCopyMono.Total;
        Statistic.AddCounter(printerDevice, counterCopyMono);
    }
}
