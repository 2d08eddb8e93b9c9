/*
 * Reuses the base supply and counter loaders and adjusts what they produce. After the base fills
 * SuppliesList, each supply's MaxCapacity is re-read from the maximum-level OID using its 1-based
 * position in the list, not an id returned by the device. Total counters get Mono and Color
 * zeroed, and totalPrinted and copy counters are removed.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

#endregion

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

internal class XeroxWorkCentre7665 : XeroxStatistics
{
    public XeroxWorkCentre7665(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(
            $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #region Supplies

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        var index = 0;
        const string lstrSupplyMaxLevelOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";

        foreach (var lobjSupply in printerDevice.SuppliesList)
        {
            // Position 1 pairs with the first list entry, so the values match only if the list
            // holds supplies in device index order starting at 1.
            index += 1;
            lobjSupply.MaxCapacity =
                SnmpHelper.GetResponseInt32(lstrSupplyMaxLevelOID + index, printerDevice);
        }
    }

    #endregion

    #region Counters

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Iterates a copy so that Remove on the real list does not break the enumeration.
        foreach (var counter in new List<Counter>(printerDevice.CountersList))
        {
            if (counter.Type == CounterType.total) counter.Mono = counter.Color = 0;
            if (counter.Type == CounterType.totalPrinted) printerDevice.CountersList.Remove(counter);
            if (counter.Type == CounterType.copy) printerDevice.CountersList.Remove(counter);
        }
    }

    #endregion
}
