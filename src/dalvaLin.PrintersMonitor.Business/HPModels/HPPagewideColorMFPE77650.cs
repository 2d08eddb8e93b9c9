/*
 * Gathers one device's data over SNMP onto the PrinterDevice kept by the constructor. All
 * capability flags are set to true, and part numbers come from the last word of each supply
 * description. Supplies left as Other become Kit. Counters are byte-array print readings with
 * running sums, plus scan, copy and a Page2Session counter derived from four readings.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPPagewideColorMFPE77650 : HPStatistics
{
  public HPPagewideColorMFPE77650(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;
    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// All five capability flags are set to true with no query to the device.
  /// </summary>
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

  public override void LoadSuppliesList()
  {
    base.LoadSuppliesList();
    foreach (Supply supplies in printerDevice.SuppliesList.Where((Func<Supply, bool>) (c => true)))
    {
      try
      {
        // PartNumber becomes the last space-separated word when that word has at most nine
        // characters and does not contain "none". A longer word clears it, and a "none" word keeps
        // the base value. A description with no space throws in Substring and is cleared by the
        // catch.
        int startIndex = supplies.Description.LastIndexOf(" ");
        if (supplies.Description.Substring(startIndex, supplies.Description.Length - startIndex).Trim().Length <= 9)
        {
          if (!supplies.Description.Substring(startIndex, supplies.Description.Length - startIndex).Trim().ToLower().Contains("none"))
            supplies.PartNumber = supplies.Description.Substring(startIndex, supplies.Description.Length - startIndex).Trim();
        }
        else
          supplies.PartNumber = string.Empty;
      }
      catch
      {
        supplies.PartNumber = string.Empty;
      }
      // This sits outside the try, so Other becomes Kit even when the part-number step failed.
      if (supplies.Type == SupplyType.Other)
        supplies.Type = SupplyType.Kit;
    }
  }

  public override void LoadCountersList()
  {
    // monoTotal and colorTotal collect the mono and color parts of the print counters so the PrintMono
    // counter below can report their sums.
    int monoTotal = 0;
    int colorTotal = 0;
    Counter counter1 = new Counter(CounterType.TotalCounter);
    counter1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
    Statistic.AddCounter(printerDevice, counter1);
    Counter counter2 = new Counter(CounterType.PrintTotal);
    counter2.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0");
    monoTotal += counter2.Mono;
    counter2.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0");
    colorTotal += counter2.Color;
    counter2.Total = counter2.Mono + counter2.Color;
    Statistic.AddCounter(printerDevice, counter2);
    Counter counter3 = new Counter(CounterType.PrintFormatLarge);
    counter3.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0");
    monoTotal += counter3.Mono;
    counter3.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0");
    colorTotal += counter3.Color;
    counter3.Total = counter3.Mono + counter3.Color;
    Statistic.AddCounter(printerDevice, counter3);
    Counter counter4 = new Counter(CounterType.MediaSizeLargeMono);
    counter4.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.3.0");
    counter4.Total = counter4.Mono;
    monoTotal += counter4.Mono;
    Statistic.AddCounter(printerDevice, counter4);
    // With PrintTotal at 100 mono and 50 color, PrintFormatLarge at 10 and 5, and
    // MediaSizeLargeMono at 3, this gives Mono 113, Color 55 and Total 168.
    Counter counter5 = new Counter(CounterType.PrintMono);
    counter5.Mono = monoTotal;
    counter5.Color = colorTotal;
    counter5.Total = counter5.Mono + counter5.Color;
    Statistic.AddCounter(printerDevice, counter5);
    Counter counter6 = new Counter(CounterType.Scan);
    counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
    counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
    counter6.Total = counter6.Mono + counter6.Color;
    Statistic.AddCounter(printerDevice, counter6);
    Counter counter7 = new Counter(CounterType.Copies);
    counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter7);
    Counter counter8 = new Counter(CounterType.Page2Session);
    // Total is read directly. Mono is the first reading, plus twice the second, plus the third:
    // 200 + 2×50 + 30 = 330.
    counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", printerDevice);
    counter8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.27.0", printerDevice);
    counter8.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.27.0", printerDevice) * 2;
    counter8.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.10.27.0", printerDevice);
    // IsColor is whatever GetIsColor or earlier code left on the device. When it is false, Color
    // is not assigned and only Total and Mono are set. With Total 500 and Mono 330, Color is 170.
    if (printerDevice.IsColor)
      counter8.Color = counter8.Total - counter8.Mono;
    Statistic.AddCounter(printerDevice, counter8);
  }
}
