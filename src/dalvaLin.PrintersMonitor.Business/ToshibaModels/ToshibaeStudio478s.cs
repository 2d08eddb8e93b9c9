/*
 * Describes one model whose counters are read with two engines from the LexmarkModels.Engines
 * namespace rather than a ToshibaModels engine. The base supply list is adjusted by type, with
 * serial numbers taken over SNMP. The firmware text is built from eleven pairs of SNMP values. The
 * capability flags are constants, with duplex set to true.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio478s : ToshibaStatistics
    {
        public ToshibaeStudio478s(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void GetIsCopier()  => Device.IsCopier  = true;
        public override void GetIsFax()     => Device.IsFax     = true;
        public override void GetIsColor()   => Device.IsColor   = false;
        public override void GetIsDuplex()  => Device.IsDuplex  = true;
        public override void GetIsScan()    => Device.IsScan    = true;
        /// <summary>
        /// Issues 22 SNMP requests, one for each of the .6 and .7 columns in rows 1 to 11. Each
        /// pair is joined with a space and the pairs are separated by "¬", giving "a1 b1¬a2
        /// b2¬…¬a11 b11".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", Device).ToString() +
                      "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", Device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", Device).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Runs after the base has filled Device.SuppliesList and rewrites entries in place by
        /// type. Each Drum entry gets the same SNMP value as its serial, and so does each Toner
        /// entry.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in Device.SuppliesList)
            {
                switch (supply.Type)
                {
                    case SupplyType.Drum:
                        // These SNMP calls are outside any try, so a failed request propagates to
                        // the caller.
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", Device).ToString();
                        break;
                    case SupplyType.Toner:
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", Device).ToString();
                        // Toner colorant is forced to "Black", whatever the base loading set.
                        supply.ColorantValue = "Black";
                        break;
                    case SupplyType.WasteToner:
                        // Waste toner entries are reclassified as Other and get no serial number.
                        supply.Type = SupplyType.Other;
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// The default-model engine runs first, then the scan engine. Both act on the same Device.
        /// </summary>
        public override void LoadCountersList()
        {
            new LexmarkModels.Engines.LexmarkDefaultModel(Device).LoadCountersList();
            new LexmarkModels.Engines.LexmarkScan(Device).LoadCountersList();
        }
    }
}
