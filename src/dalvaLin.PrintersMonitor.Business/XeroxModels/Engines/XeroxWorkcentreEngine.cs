namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

/// <summary>
/// Xerox 3 - specific implementation
/// Following documentation from Xerox (https://www.support.xerox.com/en-us/product/485-2/cmd/tree/2/)
/// </summary>
public class XeroxWorkcentreEngine : XeroxStatistics
{
    #region Methods

    /// <summary>
    /// Class constructor.
    /// </summary>
    public XeroxWorkcentreEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Engine: Xerox 3 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Load a list containing all the counters of the printer.
    /// Verification if Unit[2] exists for differentiated sum.
    /// Calculation counter for each type.
    /// Color logic 1.x:
    /// - if total is equals mono, then printer is mono
    /// - if mono is zero, total is equals color
    /// - if mono is less then one, total is equals color
    /// - if color is zero, then total is equals mono color
    /// - else total is equals mono + color.
    /// </summary>
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Iterates over a copy because counters are removed from the live list inside the loop.
        foreach (Counter c in printerDevice.CountersList.ToList())
        {
            // Only the scan and unknown counters from the base load are discarded; they are
            // replaced below by sums over units 10, 11 and 12.
            if (!(c.Type.Equals(CounterType.EngineScans) || c.Type.Equals(CounterType.unknown)))
            {
                continue;
            }

            printerDevice.CountersList.Remove(c);
        }

        var counterTemp = new Counter(CounterType.unknown);
        // Counter 13 is summed across units 10 to 12 for the unknown counter and counter 14 across
        // the same units for scans.
        counterTemp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.13", printerDevice);
        counterTemp.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.13", printerDevice);
        counterTemp.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", printerDevice);
        Statistic.AddCounter(printerDevice, counterTemp);

        var counterTemp2 = new Counter(CounterType.EngineScans);
        counterTemp2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.14", printerDevice);
        counterTemp2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.14", printerDevice);
        counterTemp2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printerDevice);
        Statistic.AddCounter(printerDevice, counterTemp2);
    }

    /// <summary>
    /// Load the supplies of models Xerox 3.
    /// Verifies the suppliers, identifies those that are actually supplies, add max capacityorage, add SN and k value colorant.If it is not a supply, delete it from the list.
    /// Check Documentation (https://www.support.xerox.com/en-us/product/485-2/cmd/tree/2/)
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (Supply supply in printerDevice.SuppliesList)
        {
            // Colourant is set first because GetMaxCapacity matches on it to choose the column to
            // read.
            GetColorantValue(supply);
            if (supply.Type != SupplyType.InkCartridge)
            {
                if (supply.Type.Equals(SupplyType.InkCartridgeWasteInk))
                {
                    GetMaxCapacity(supply);
                }

                if (supply.Type != SupplyType.PotentialEventDocument)
                {
                    GetPartNumber(supply);
                }
            }
            // These description checks run after the type tests above, so a renamed type does not
            // change whether capacity or part number was read.
            if (supply.Description.ToLower().Contains("transfer belt"))
            {
                supply.Type = SupplyType.Transfer;
            }

            if (supply.Description.ToLower().Contains("second bias"))
            {
                supply.Type = SupplyType.SecondBiasTransferRoller;
            }

            // Assumes SerialNumber is not null; a null here throws and stops the rest of the list.
            if (supply.SerialNumber.ToLower().Contains("unknown"))
            {
                supply.SerialNumber = string.Empty;
            }
        }
    }

    /// <summary>
    /// Get Max Capacity of waste toner container.
    /// </summary>
    /// <param name="supply">Supply class.</param>
    private void GetMaxCapacity(Supply supply)
    {
        try
        {
            // Each colour reads the max-capacity column of the printer MIB for device 1 at rows 1
            // to 4; a colourant of "NoApply" leaves MaxCapacity unchanged.
            if (supply.ColorantValue.ToLower().IndexOf("black") > -1)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
            }

            if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
            }

            if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
            }

            if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
            }
        }
        catch
        {
            // -2 marks a failed read, distinct from any capacity the device reports.
            supply.MaxCapacity = -2;
        }
    }

    /// <summary>
    /// Try to precisely define the ink color
    /// </summary>
    /// <param name="supply"></param>
    private static void GetColorantValue(Supply supply)
    {
        // The r1 shortcut for black applies only to ink cartridges, while r2 to r4 match any
        // supply type, so a description containing for example "r2" becomes Cyan whatever its
        // type.
        if (supply.Description.ToLower().IndexOf("black") > -1
            || (supply.Description.ToLower().Contains("r1")
                && supply.Type == SupplyType.InkCartridge))
        {
            supply.ColorantValue = "Black";
        }
        else if (supply.Description.ToLower().IndexOf("cyan") > -1
            || supply.Description.ToLower().Contains("r2"))
        {
            supply.ColorantValue = "Cyan";
        }
        else if (supply.Description.ToLower().IndexOf("magenta") > -1
            || supply.Description.ToLower().Contains("r3"))
        {
            supply.ColorantValue = "Magenta";
        }
        else if (supply.Description.ToLower().IndexOf("yellow") > -1
            || supply.Description.ToLower().Contains("r4"))
        {
            supply.ColorantValue = "Yellow";
        }
        else
        {
            supply.ColorantValue = "NoApply";
        }
    }

    /// <summary>
    /// Get partumber of products.
    /// </summary>
    /// <param name="supply">Supply class.</param>
    private static void GetPartNumber(Supply supply)
    {
        try
        {
            // With no "pn " in the description IndexOf returns -1 and Substring throws, which the
            // catch turns into an empty part number.
            var i = supply.Description.ToLower().IndexOf("pn ");
            var f = supply.Description.Length - i;
            supply.PartNumber = supply.Description.Substring(i, f).TrimEnd();
            if (supply.PartNumber.ToLower().Contains("pn"))
            {
                // Removes the three characters of the "pn " prefix, for example "PN 108R00001"
                // gives "108R00001".
                supply.PartNumber = supply.PartNumber.Remove(0, 3);
            }
        }
        catch
        {
            supply.PartNumber = string.Empty;
        }
    }

    #endregion Methods

}
