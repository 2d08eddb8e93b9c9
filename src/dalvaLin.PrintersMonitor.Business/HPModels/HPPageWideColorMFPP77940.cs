/*
 * Gathers one device's data over SNMP. It sets every capability flag to true without a query,
 * joins two firmware values with "¬", and leaves all counters to three shared engines. Supplies
 * come from base.LoadSuppliesList and only have their type adjusted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPPageWideColorMFPP77940 : HPStatistics
{
  public HPPageWideColorMFPP77940(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;
    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  public override void GetIsCopier()
  {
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

  public override void GetIsFax()
  {
    printerDevice.IsFax = true;
  }

  public override void GetIsScan()
  {
    printerDevice.IsScan = true;
  }

  public override string GetFirmwareVersion()
  {
    try
    {
      // Reads the same two values as its neighbours but puts the .6.0 value first. Any exception,
      // including a converted value too short for Remove(0, 2), returns an empty string.
      string revision = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
      string dataCode = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2);
      return revision + "¬" + dataCode;
    }
    catch
    {
      return string.Empty;
    }
  }

  public override void LoadSuppliesList()
  {
    base.LoadSuppliesList();
    foreach (Supply supplies in printerDevice.SuppliesList.Where((Func<Supply, bool>) (c => true)))
    {
      // Any supply the base left as Other is reported as Kit.
      if (supplies.Type == SupplyType.Other)
        supplies.Type = SupplyType.Kit;
    }
  }

  public override void LoadCountersList()
  {
    // The engines run in this order and each adds its own counters to the device; this class reads
    // no counter itself.
    new HPFutureSmartDefault(printerDevice).LoadCountersList();
    new HPFourthAccentCountersRule(printerDevice).LoadCountersList();
    new HPScan(printerDevice).LoadCountersList();
  }
}
