/*
 * Reads capabilities, firmware, counters and supplies for one printer model and stores them on the
 * shared PrinterDevice. The capability methods set fixed values without querying the device: color
 * and duplex on, and fax, scan and copier off. Firmware is five SNMP strings, each cut down to its
 * last ";"-separated piece and joined with "¬". Counters are recorded through
 * Statistic.AddCounter, and supply reading runs the base logic before renaming two supply types.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube8580DN : XeroxStatistics, IColorLevelBehavior
    {
        public XeroxColorQube8580DN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = false;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = false;
        }

        public override string GetFirmwareVersion()
        {
            string express = GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.1", ";");
            string printsystem = GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.2", ";");
            string scansystem = GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.3", ";");
            string controlpanel = GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.4", ";");
            string minimumAutonomousVersion = GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.2500", ";");

            // The five parts keep this order, separated by "¬", so an empty part still leaves its
            // separator, e.g. "a¬b¬¬d¬e".
            return $"{express}¬{printsystem}¬{scansystem}¬{controlpanel}¬{minimumAutonomousVersion}";
        }

        /// <summary>
        /// Splits the response on every character of splitValue and keeps the last piece trimmed,
        /// e.g. "Controller ; 1.2.3" gives "1.2.3"; a response with no separator comes back whole,
        /// trimmed. A null response makes ToString throw.
        /// </summary>
        private string GetFirmwareValue(string oid, string splitValue)
        {
            string[] firmwareList = SnmpHelper.GetResponse(oid, PrinterDevice).ToString().Split(splitValue.ToCharArray());
            return firmwareList[firmwareList.Length - 1].Trim();
        }

        public override void LoadCountersList()
        {
            Counter counterGeneral = new Counter(CounterType.TotalCopiesPrinted);
            counterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterGeneral);

            Counter counterTotalPagesPrinted = new Counter(CounterType.TotalPagesPrinted);
            counterTotalPagesPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", PrinterDevice);
            counterTotalPagesPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", PrinterDevice);
            // Total is computed rather than read here: Mono 500 and Color 300 give 800.
            counterTotalPagesPrinted.Total = counterTotalPagesPrinted.Mono + counterTotalPagesPrinted.Color;
            Statistic.AddCounter(PrinterDevice, counterTotalPagesPrinted);

            Counter counterTotalColorPrinted = new Counter(CounterType.TotalColorPrinted);
            counterTotalColorPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", PrinterDevice);
            counterTotalColorPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", PrinterDevice);
            counterTotalColorPrinted.Total = counterTotalColorPrinted.Mono + counterTotalColorPrinted.Color;
            Statistic.AddCounter(PrinterDevice, counterTotalColorPrinted);

            // The returned list is empty, so this AddRange adds nothing; the per-color counters
            // are recorded inside the call.
            PrinterDevice.CountersList.AddRange(GetColorLevelListCounters());
        }

        /// <summary>
        /// Reads cyan, magenta and yellow totals only, one OID each; the Counter created first is
        /// replaced at once, and result is returned empty.
        /// </summary>
        public List<Counter> GetColorLevelListCounters()
        {
            List<Counter> result = new List<Counter>();
            Counter counter = new Counter();

            counter = new Counter(CounterType.TotalCyanSheetsPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counter);

            Counter counterMagenta = new Counter(CounterType.TotalMagentaSheetsPrinted);
            counterMagenta.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.84", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterMagenta);

            Counter counterYellow = new Counter(CounterType.TotalYellowSheetsPrinted);
            counterYellow.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.85", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterYellow);

            return result;
        }

        public override void LoadSuppliesList()
        {
            // The base reading must fill PrinterDevice.SuppliesList before the remapping below can
            // act on it.
            base.LoadSuppliesList();

            foreach (var supply in PrinterDevice.SuppliesList)
            {
                // On each supply Drum is checked before MaintenanceKit, and each match rewrites
                // the type in place.
                if (supply.Type == SupplyType.Drum)
                    supply.Type = SupplyType.MaintenanceKitCistern;

                if (supply.Type == SupplyType.MaintenanceKit)
                    supply.Type = SupplyType.WasteCartridgeBoardsPrintheadsColor;
            }
        }
    }
}
