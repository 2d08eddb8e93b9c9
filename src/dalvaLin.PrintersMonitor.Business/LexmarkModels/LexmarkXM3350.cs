/*
 * Reads a non-color multifunction model whose firmware text is fetched as eleven fixed SNMP
 * name/value pairs inside one try block. The base loads the supplies, their Types are remapped,
 * and each supply then gets a serial number from an OID chosen by its final Type. The base also
 * loads the counters; the first Duplex counter is dropped, and the scan reader then adds its
 * counters to the same device.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business;
using System.Collections.Generic;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM3350 : LexmarkStatistics
    {
        public LexmarkXM3350(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are constants: copier, duplex, fax and scan on, color off.
        /// </summary>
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
            printerDevice.IsColor = false;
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
            // Any exception from the 22 requests or their ToString calls throws away the whole
            // partial string and returns an empty one. Callers therefore get either all eleven
            // pairs or nothing.
            try
            {
                // Pairs are written as "name value" and joined by "¬", as in "n1 v1¬n2 v2¬...¬n11
                // v11", with no trailing separator.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Maps each supply Type to the OID that holds that supply's serial number. Only these
            // four types have an entry.
            Dictionary<SupplyType, string> _serialOids = new Dictionary<SupplyType, string>
            {
                { dalvaLin.Monitor.Business.Supplies.SupplyType.Adf, ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1" },
                { dalvaLin.Monitor.Business.Supplies.SupplyType.OpcUnit, ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2" },
                { dalvaLin.Monitor.Business.Supplies.SupplyType.TonerCartridge, ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3" },
                { dalvaLin.Monitor.Business.Supplies.SupplyType.MaintenanceKit, ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4" }
            };

            foreach (var _supply in printerDevice.SuppliesList)
            {
                // The remapping must happen before the lookup below, because the alternate
                // maintenance-unit type and Engine are not keys of _serialOids. After remapping
                // they read as Adf and MaintenanceKit.
                if (_supply.Type == SupplyType.MaintUnitAlternateType)
                {
                    _supply.Type = SupplyType.Adf;
                }
                else if (_supply.Type == SupplyType.Engine)
                {
                    _supply.Type = SupplyType.MaintenanceKit;
                }
                // The dictionary indexer throws KeyNotFoundException for any Type outside the four
                // keys, and nothing here catches it. The base must therefore only produce supplies
                // that end as one of those types.
                _supply.SerialNumber = SnmpHelper.GetResponse(_serialOids[_supply.Type], printerDevice).ToString();
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var _counter in printerDevice.CountersList)
            {
                // Only the first Duplex counter is removed. The break leaves the foreach right
                // after Remove, so the enumerator never advances over the changed list. If there
                // are two Duplex entries, the second one stays.
                if (_counter.Type == CounterType.Duplex)
                {
                    printerDevice.CountersList.Remove(_counter);
                    break;
                }
            }

            // Scan counters are added after the removal, so the Duplex filter applies only to the
            // counters the base loaded.
            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
