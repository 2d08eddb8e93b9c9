/*
 * Reads one Epson model's capability flags, firmware, serial number, counters and supplies over
 * SNMP and writes them onto the PrinterDevice held in the inherited field. The capability methods
 * set fixed flags, and firmware and serial number come straight from the engine. The two Load
 * methods let the engine fill the device lists first, then post-process those lists: counters get
 * a rebuilt BLACKIMG entry, and supplies get part numbers overwritten. Because the post-processing
 * edits what the engine produced, the engine call must stay first in each Load method.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

/// <summary>
/// Status reader for this model. Each method creates its own EpsonDefaultEngine instead of sharing
/// one.
/// </summary>
internal class EpsonWFC869R : EpsonStatistics
{
    #region - Construtor =======================================================

    public EpsonWFC869R(PrinterDevice printerDevice)
    {
        // Every method below reads and writes this device object, and the constructor itself makes
        // no SNMP read.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }
    #endregion

    #region - Overriden ========================================================

    /// <summary>
    /// The flags are set to true whatever the device reports, and none of these capability methods
    /// queries the printer.
    /// </summary>
    public override void GetIsCopier() {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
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
        var _engine = new EpsonDefaultEngine(printerDevice);
        return _engine.GetFirmwareVersion();
    }

    public override string GetSerialNumber()
    {
        var _engine = new EpsonDefaultEngine(printerDevice);
        return _engine.GetSerialNumber();
    }

    public override void LoadCountersList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        // The engine fills CountersList here, so the removal loop below only finds a BLACKIMG
        // entry once this call has run.
        _epsonDefaultEngine.LoadCountersList();

        // Retira os contadores para sobrescrev-los
        foreach (Counter cnt in printerDevice.CountersList.ToList())
        {
            // The loop runs over a ToList copy, so Remove does not disturb enumeration, and break
            // stops after the first BLACKIMG entry, so any second one stays in the list.
            if (cnt.Type.Equals(CounterType.BLACKIMG))
            {
                printerDevice.CountersList.Remove(cnt);
                break;
            }
        }

        //BlackImages Process
        Counter blackImagesCounter = new(CounterType.BLACKIMG)
        {
            Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice)
                                  + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice),
            Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice)
                                  + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice)
        };
        // Total and Color are each the sum of rows .1 and .2; for example, Total 700 + 500 = 1200
        // and Color 250 + 150 = 400 give Mono 800.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }

    /// <summary>
    /// Only inkCartridge supplies whose lowercased colorant matches exactly black, cyan, magenta or
    /// yellow are mapped to vendor OID rows 1 to 4. A maintenance kit reads row 5 raw, without
    /// trimming.
    /// </summary>
    public override void LoadSuppliesList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        // The loop below only overwrites PartNumber, so every other field the engine set on a
        // supply is kept.
        _epsonDefaultEngine.LoadSuppliesList();
        foreach (Supply s in printerDevice.SuppliesList)
        {
            // Only the inkCartridge and maintenanceKit types are touched, and supplies of any
            // other type keep the engine's part number.
            if (s.Type == SupplyType.inkCartridge)
            {
                // ColorantValue must not be null, because ToLower is called on it. A colorant such
                // as "photo black" matches no case and keeps the engine's value.
                switch (s.ColorantValue.ToLower())
                {
                    case "black":
                        {
                            {
                                // No try/catch surrounds these reads, so a failed SNMP request
                                // propagates out of LoadSuppliesList.
                                s.PartNumber = GetPartNumberFromSupply(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.1", printerDevice).ToString());
                            }

                            break;
                        }
                    case "cyan":
                        {
                            {
                                s.PartNumber = GetPartNumberFromSupply(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.2", printerDevice).ToString());
                            }
                            break;
                        }
                    case "magenta":
                        {
                            {
                                s.PartNumber = GetPartNumberFromSupply(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.3", printerDevice).ToString());
                            }

                            break;
                        }
                    case "yellow":
                        {
                            {
                                s.PartNumber = GetPartNumberFromSupply(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.4", printerDevice).ToString());
                            }
                            break;
                        }
                }
            }

            // This read is not passed through GetPartNumberFromSupply, so the whole response text
            // becomes the part number, including any "initial" text.
            if (s.Type == SupplyType.maintenanceKit)
                s.PartNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.5", printerDevice).ToString();
        }
    }

    #endregion

    #region - Private methods ==================================================

    /// <summary>
    /// Keeps the trimmed text after the last space; for example, "Ink XYZ" gives "XYZ". With no
    /// space, LastIndexOf returns -1, so index becomes 0 and the whole string is kept. A value
    /// containing "initial" in any case maps to an empty string.
    /// </summary>
    private string GetPartNumberFromSupply(string pn)
    {
        var index = 0;
        // Worked example: for "Black T123", LastIndexOf gives 5 and index becomes 6, so
        // Substring(6, 4) yields "T123".
        index = pn.LastIndexOf(" ") + 1;
        var finalUpper = pn.Substring(index, pn.Length - index).Trim();
        if (finalUpper.ToLower().Contains("initial"))
        {
            return string.Empty;
        }
        else
        {
            return finalUpper;
        }
    }

    #endregion
}
