/*
 * Gathers one device's data over SNMP onto the PrinterDevice kept by the constructor. All
 * capability flags are set to true. The firmware text is built from two vendor values that may be
 * hex-encoded, and HexStringToString is used only for that decoding. Each supply's part number is
 * taken from the last word of its description. Counters come from byte-array readings, both per
 * type and as running sums, before two shared engines add their own.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPPagewideColorMFP586 : HPStatistics
{
  public HPPagewideColorMFP586(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;
    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  public override string GetFirmwareVersion()
  {
    try
    {
      // Spaces are removed before the first two characters are dropped. Only when the compacted
      // text contains "FD" is it decoded as hex, and then two more characters are dropped. Any
      // failure, such as short text or a non-hex pair, falls to the catch and returns an empty
      // string.
      string firmwareRevision = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Replace(" ", "").Remove(0, 2);
      if (firmwareRevision.Contains("FD"))
        firmwareRevision = this.HexStringToString(firmwareRevision).Remove(0, 2);
      string firmwareDataCodeResponse = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Replace(" ", "").Remove(0, 2);
      if (firmwareDataCodeResponse.Contains("FD"))
        firmwareDataCodeResponse = this.HexStringToString(firmwareDataCodeResponse).Remove(0, 2);
      // Each part gets a label, the revision comes first, and the two are joined with "¬".
      return "FirmwareRevision:" + firmwareRevision + "¬FirmwareDataCode:" + firmwareDataCodeResponse;
    }
    catch
    {
      return string.Empty;
    }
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
        // The part number is the last space-separated word of the description. "Ink X123" gives "
        // X123", which is trimmed to "X123" and kept because it has at most nine characters. A
        // longer word clears PartNumber, and a word containing "none" leaves the base value
        // unchanged. A description with no space makes LastIndexOf return -1, so Substring throws
        // and the catch clears the part number.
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
      // Marks as Kit every supply whose lower-cased description contains either phrase; because it
      // sits inside the outer loop, it runs once for each supply.
      foreach (Supply supply in printerDevice.SuppliesList)
      {
        if (supply.Description.ToLower().Contains("kit aliment"))
          supply.Type = SupplyType.Kit;
        if (supply.Description.ToLower().Contains("limpar cilindros"))
          supply.Type = SupplyType.Kit;
      }
    }
  }

  public override void LoadCountersList()
  {
    // monoTotal and colorTotal collect the mono and color parts of the separate print counters so the
    // PrintMono counter below can report their sums.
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
    // This counter has only a mono value, so Total equals Mono and nothing is added to colorTotal.
    counter4.Total = counter4.Mono;
    monoTotal += counter4.Mono;
    Statistic.AddCounter(printerDevice, counter4);
    // Uses the running sums. With PrintTotal at 100 mono and 50 color, PrintFormatLarge at 10 and
    // 5, and MediaSizeLargeMono at 3, this gives Mono 113, Color 55 and Total 168.
    Counter counter5 = new Counter(CounterType.PrintMono);
    counter5.Mono = monoTotal;
    counter5.Color = colorTotal;
    counter5.Total = counter5.Mono + counter5.Color;
    Statistic.AddCounter(printerDevice, counter5);
    Counter counter6 = new Counter(CounterType.Scan);
    // Scan's Total is the sum of its two readings, while Copies below has only a Total.
    counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
    counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
    counter6.Total = counter6.Mono + counter6.Color;
    Statistic.AddCounter(printerDevice, counter6);
    Counter counter7 = new Counter(CounterType.Copies);
    counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter7);
    // These engines run after all the counters above have been added, and they add their own.
    new HPFourthAccentCountersRule(printerDevice).LoadCountersList();
    new HPScan(printerDevice).LoadCountersList();
  }

  private string HexStringToString(string hexString)
  {
    // The regex splits after every two characters, except at the end. Each pair is parsed as a hex
    // byte and cast to a char, and the chars are joined, so "4142" gives "AB". A non-hex pair
    // makes Convert.ToByte throw.
    return string.Join<char>(string.Empty, ((IEnumerable<string>) Regex.Split(hexString, "(?<=\\G..)(?!$)")).Select<string, char>((Func<string, char>) (hex => Convert.ToChar(Convert.ToByte(hex, 16)))));
  }
}
