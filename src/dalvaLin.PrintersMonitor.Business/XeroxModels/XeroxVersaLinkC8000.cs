/*
 * Describes another printer model: colour and duplex are on, fax, scan and copier are off, and
 * firmware is taken from the SNMP system description. Supplies and counters are built by shared
 * loaders and then adjusted for this model. Every method works on the inherited printerDevice
 * assigned in the constructor. LoadSuppliesList runs the base loader, then reclassifies transfer
 * and cleaner parts and fills toner and drum capacities from fixed supply rows. LoadCountersList
 * lets XeroxVersaLinkEngine fill the counters, then adds one asset counter read directly from the
 * device.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxVersaLinkC8000 : XeroxStatistics
{
    public XeroxVersaLinkC8000(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The flags are fixed here and never probed over SNMP.
    /// </summary>
    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = false;
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Here the ", " to "¬" replacement runs on the whole description before the cut at the
            // first ";". Example: "Model; SS 1.2, NC 3.4" becomes "SS 1.2¬NC 3.4". With no ";",
            // IndexOf gives -1 and the whole text is kept.
            var firmwareS = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString()!.Replace(", ", "¬");
            return firmwareS.Substring(firmwareS.IndexOf(";") + 1).TrimStart();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // Runs first, so the loop below only reclassifies entries the base already put in
        // SuppliesList.
        base.LoadSuppliesList();

        // Each entry enters at most one branch of the else-if chain. An entry retyped in the
        // TransferUnit branch is therefore not revisited as toner or drum in the same pass.
        foreach (var supply in printerDevice.SuppliesList)
        {

            if (supply.Type.Equals(SupplyType.TransferUnit))
            {
                var serialNumber = supply.Description.ToLower();

                // "transfer" is tested first, so a description with both "transfer" and "tray"
                // becomes EThermalTransfero. Bypass and tray entries both become EFeedRoller, and
                // only tray entries lose their part number. A TransferUnit entry with none of the
                // three keywords keeps its type.
                if (serialNumber.Contains("transfer"))
                {
                    supply.Type = SupplyType.EThermalTransfero;
                }

                else if (serialNumber.Contains("bypass"))
                {
                    supply.Type = SupplyType.EFeedRoller;
                }

                else if (serialNumber.Contains("tray"))
                {
                    supply.Type = SupplyType.EFeedRoller;
                    supply.PartNumber = string.Empty;
                }
            }
            else if (supply.Type.Equals(SupplyType.CleanerUnit))
            {
                // Every CleanerUnit entry is retyped, with no description check.
                supply.Type = SupplyType.Eitbm;
            }

            else if (supply.Type.Equals(SupplyType.Toner))
            {
                var serialNumber = supply.Description.ToLower();

                // The first colour found wins, and it picks capacity row 1 to 4. A toner naming no
                // colour keeps the values the base gave it.
                if (serialNumber.Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    supply.PartNumber = GetPartNumber(supply.Description);
                }

                else if (serialNumber.Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                    supply.PartNumber = GetPartNumber(supply.Description);
                }

                else if (serialNumber.Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    supply.PartNumber = GetPartNumber(supply.Description);
                }

                else if (serialNumber.Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    supply.PartNumber = GetPartNumber(supply.Description);
                }
            }
            else if (supply.Type.Equals(SupplyType.WasteToner))
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
            }
            else if (supply.Type.Equals(SupplyType.Opc))
            {
                var serialNumber = supply.Description.ToLower();

                // Drum entries map black, yellow, magenta and cyan to rows 6 to 9 and also receive
                // a colorant name.
                if (serialNumber.Contains("black"))
                {
                    supply.ColorantValue = "Black";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                }

                else if (serialNumber.Contains("yellow"))
                {
                    supply.ColorantValue = "Yellow";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                }

                else if (serialNumber.Contains("magenta"))
                {
                    supply.ColorantValue = "Magenta";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                }

                else if (serialNumber.Contains("cyan"))
                {
                    supply.ColorantValue = "Cyan";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                }
            }
        }
    }

    public override void LoadCountersList()
    {
        // The engine fills the standard counters first. The asset counter is then added, with
        // total, mono and colour each read from its own OID rather than derived from one another.
        new XeroxVersaLinkEngine(printerDevice).LoadCountersList();

        var counter = new Counter(CounterType.AssetCustom);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.200", printerDevice);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.201", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.202", printerDevice);

        Statistic.AddCounter(printerDevice, counter);
    }

    /// <summary>
    /// The match on "PN" is case-sensitive, and a result is kept only when exactly nine characters
    /// remain. Example: "Cyan Toner PN 006R01702" gives "PN 006R01702", then "006R01702", which has
    /// length 9 and is returned. A longer tail such as "006R01702 Genuine" gives an empty string. A
    /// missing "PN" makes IndexOf return -1, Substring throws, and the catch returns empty.
    /// </summary>
    private string GetPartNumber(string description)
    {
        try
        {
            var key = "PN";
            var startIndex = description.IndexOf(key);
            var count = description.Length - startIndex;
            var result = description.Substring(startIndex, count).Trim();
            int desireLegth = 9;

            if (result.StartsWith("PN"))
            {
                // Drops the marker and the one character that follows it.
                result = result.Remove(0, 3);
            }

            if (result.Length.Equals(desireLegth))
            {
                return result;
            }
            else
            {
                return string.Empty;
            }
        }
        catch
        {
            return string.Empty;
        }
    }
}
