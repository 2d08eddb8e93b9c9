/*
 * Describes one HP DesignJet model to the monitoring engine. It sets fixed capability flags
 * (colour only, with no copy, duplex, fax or scan), reads a firmware string over SNMP, and builds
 * counter and supply lists with shared HP code before adjusting them. The constructor stores the
 * device that every other method reads and writes. Counters come from the default HP model with
 * the extra-function, fax and scan entries removed. Each supply gets a part number cut from its
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT650 : HPStatistics
    {
        public HPDesignJetT650(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            new HPDefaultModel(printerDevice).LoadCountersList();

            // Enumerates a copy of the list so that entries can be removed from
            // printerDevice.CountersList without disturbing the loop. Counters of other types stay
            // in the list as loaded.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.ExtraFunction))
                {
                    printerDevice.CountersList.Remove(counter);
                }

                if (counter.Type.Equals(CounterType.Fax))
                {
                    printerDevice.CountersList.Remove(counter);
                }

                if (counter.Type.Equals(CounterType.Scan))
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call fills SuppliesList first, so part numbers are only derived for
            // supplies it found.
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                supply.PartNumber = GetPartNumberOnSupply2(supply.Description);
            }
        }

        /// <summary>
        /// Returns the trimmed text after the first "hp", matched without regard to case, or an
        /// empty string when there is no "hp". For example, "HP 728 Cyan" gives "728 Cyan" (index 0
        /// + 2 leaves " 728 Cyan", which is then trimmed).
        /// </summary>
        private string GetPartNumberOnSupply2(string description)
        {
            if (description.ToLower().Contains("hp"))
            {
                return description.Substring(description.ToLower().ToLower().IndexOf("hp") + 2).Trim();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
