/*
 * Reads an MS823dn over SNMP. Capability flags are set in code, and the firmware text is built
 * from two columns of a device table. Counters come from the base reader, and supplies are loaded
 * by the base and then post-processed. All methods read and write the printerDevice passed to the
 * constructor.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Statistics reader for the MS823dn, with fixed capability flags and a rule that drops all
    /// supplies when any one reports -3.
    /// </summary>
    public class LexmarkMS823dn : LexmarkStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that every method below uses, and logs it once
        /// per instance.
        /// </summary>
        public LexmarkMS823dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five capability flags are set in code rather than queried, so these methods make no
        /// SNMP calls.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            // Duplex is the only capability this model reports as present.
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Counters come entirely from the base class implementation.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        /// <summary>
        /// Nine "name value" pairs joined by "¬"; any failure returns the empty string instead of a
        /// partial result.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // The concatenation runs left to right, so the first failing query stops the remaining
            // ones. On success it makes eighteen queries, reading columns 6 and 7 at indexes 1 to
            // 9.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base list must be built first, because the -3 check and the retyping below only
            // see what it loaded.
            base.LoadSuppliesList();
            // Iterates over a copy because the list may be cleared inside the loop.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                // A single supply with StatusRemain -3 empties the whole list, so nothing is
                // reported for that read.
                if (supply.StatusRemain == -3)
                {
                    // Suppose three supplies, where the second reports -3. The first may already
                    // have been retyped, but Clear then leaves the list empty.
                    printerDevice.SuppliesList.Clear();
                    // Stopping here also skips the rest of the copy, whose entries are no longer
                    // in the list.
                    break;
                }
                // Only TonerKit entries whose description contains "kit" are retyped; other kits
                // keep their type.
                if (supply.Type == SupplyType.TonerKit && supply.Description.ToLower().Contains("kit"))
                    supply.Type = SupplyType.WasteContainer;
            }
        }
    }
}
