/*
 * Reports statistics for one Epson model through one EpsonDefaultEngine built in the constructor.
 * Capability flags are constants set true. Firmware is reordered from the base value, and the
 * serial number is read over SNMP, with empty-string fallbacks. Counters come from the engine, and
 * its first black-images entry is replaced by one built from four direct queries. Supplies come
 * from the engine as well, and cyan, magenta and yellow ink entries then get part numbers. Each
 * part number is the last word of a per-colour SNMP reply, extracted by GetPartNumber.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC5890 : EpsonStatistics
{
    #region - Constructor ======================================================
    
    public EpsonWFC5890(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // Kept in a readonly field so both loaders use the same engine for this device.
        _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    #endregion

    #region - Overriden ========================================================

    public override void GetIsCopier() {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsFax() {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan() {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // "1.23.XY" becomes "XY 1.23". Fewer than three parts or a null base value is caught
            // and returns an empty string.
            string epsonFirmwareVersion = base.GetFirmwareVersion();
            var valuesF = epsonFirmwareVersion.Split('.');
            return $"{valuesF[2]} {valuesF[0]}.{valuesF[1]}";
        } catch {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            // Same serial-number OID as WF-C5810, not the one the other models in this folder use.
            string serialNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            return serialNumber;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion  

    #region - Public features ==================================================

    public override void LoadCountersList()
    {
        _epsonDefaultEngine.LoadCountersList();

        // Retira os contadores para sobrescrev-los
        foreach(Counter cnt in printerDevice.CountersList.ToList()) {
            if (cnt.Type.Equals(CounterType.BLACKIMG)) {
                printerDevice.CountersList.Remove(cnt);
                break;
            }
        }

        //BlackImages Process
        Counter blackImagesCounter = new(CounterType.BLACKIMG);
        // Each field sums two entries, so Total 700 + 500 = 1200 and Color 200 + 100 = 300.
        blackImagesCounter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);                                
        blackImagesCounter.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

        blackImagesCounter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
        blackImagesCounter.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);

        // From those numbers, Mono is 900. It is not clamped, so a Color above Total gives a
        // negative value.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }

    public override void LoadSuppliesList()
    {
        _epsonDefaultEngine.LoadSuppliesList();

        // Runs after the engine has filled SuppliesList and edits its ink entries in place.
        foreach (Supply supp in printerDevice.SuppliesList)
        {
            if (supp.Type.Equals(SupplyType.ink))
            {
                // Matching uses Description here, not ColorantValue. A null Description throws,
                // and nothing catches it.
                var auxDescription = supp.Description.ToLower();
                var partNumber = string.Empty;

                // The else-if chain picks only the first colour found in the description. Ink
                // entries naming none of the three, such as black, keep whatever PartNumber the
                // engine set.
                if (auxDescription.Contains("cyan"))
                {
                    partNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    supp.PartNumber = GetPartNumber(partNumber);
                }
                else if (auxDescription.Contains("magenta"))
                {
                    partNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                    supp.PartNumber = GetPartNumber(partNumber);
                }
                else if (auxDescription.Contains("yellow"))
                {
                    partNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                    supp.PartNumber = GetPartNumber(partNumber);
                }
            }
        }

    }

    #endregion

    #region - Private features =================================================

    /// <summary>
    /// Returns the last space-separated word of the reply, e.g. "Ink Cyan 123" gives "123".
    /// </summary>
    private string GetPartNumber(string partNumberStr)
    {
        try
        {
            // Split always returns at least one element, so a reply with no spaces comes back
            // whole, and a trailing space gives an empty last word. A null argument throws, and
            // the catch turns it into an empty string.
            return partNumberStr.Split(' ').LastOrDefault();
        }
        catch
        {
            return string.Empty;
        }
    }

    #endregion

    #region - Properties =======================================================

    /// <summary>
    /// Assigned only in the constructor.
    /// </summary>
    private readonly EpsonDefaultEngine _epsonDefaultEngine;

    #endregion
}
