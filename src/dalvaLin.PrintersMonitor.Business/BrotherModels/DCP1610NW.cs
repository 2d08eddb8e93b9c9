/*
 * Reports fixed capability flags for one model and adjusts the supply and counter lists built by
 * the base class. LoadSuppliesList keeps the base supplies and parses a private SNMP octet-string
 * block only to read the first toner's remaining level, which it writes into the base list's toner
 * entries. LoadCountersList clears the mono value of the first PageCount counter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP1610NW : BrotherStatistics
    {
        public DCP1610NW(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Flags are fixed: copier, fax and scan capable, neither duplex nor color.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // Stays 0 when the parsed block holds no Toner supply, and that 0 is then written into
            // the toner entries below.
            int blackToner = 0;
            // The base class builds SuppliesList first; the private block below only provides the
            // toner figure that overrides part of it.
            base.LoadSuppliesList();

            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // On a blank response the base list is loaded again, and the method returns without
            // any toner or colorant adjustment.
            if (brInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] result = null;

                // A response without an ' ff' or '-ff' token is re-read as raw bytes and turned
                // into dashed hex. Any 20 bytes after the listed prefixes are rewritten to 00,
                // longest pattern first, so a shorter pattern cannot break a longer run.
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                // Dashes are tried first, and a single token means a space-separated dump. Non-hex
                // or empty tokens make byte.Parse throw.
                result = brInfoMaintenance.Trim().Split('-');

                if (result.Length == 1)
                {
                    result = brInfoMaintenance.Trim().Split(' ');
                }

                List<byte> byteList = new List<byte>();

                foreach (string item in result)
                {
                    byteList.Add(byte.Parse(item, NumberStyles.HexNumber));
                }

                dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance privateMib = new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance(byteList);
                privateMib.DoParser();

                // Only the first Toner entry's StatusRemain is taken.
                foreach (Supply item in privateMib.SuppliesList)
                {
                    if (item.Type == SupplyType.Toner)
                    {
                        blackToner = item.StatusRemain;
                        break;
                    }
                }
            }
            catch
            {
                throw;
            }

            // Every WasteToner entry is labelled Black, and every Toner entry gets the parsed
            // level as both StatusRemain and Level.
            foreach (Supply item in this.printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.WasteToner)
                {
                    item.ColorantValue = "Black";
                }
                else if (item.Type == SupplyType.Toner)
                {
                    item.StatusRemain = item.Level = blackToner;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first PageCount counter has Mono cleared, because return ends the scan
            // there.
            foreach (var item in this.printerDevice.CountersList)
            {
                if (item.Type == CounterType.PageCount)
                {
                    item.Mono = 0;
                    return;
                }
            }
        }
    }
}
