/*
 * Adjusts the shared Ricoh behaviour for this model: duplex is forced on, the firmware string
 * gains an extra SNMP reading, and after the base supply list loads, toner and drum remaining
 * levels are overwritten from two fixed OIDs. The other capability flags and the counters come
 * from RicohStatistics unchanged.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIM430 : RicohStatistics
    {
        public RicohIM430(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Appends "¬" and one reading to whatever the base returns; if either the base
                // call or the query throws, an empty string is returned instead.
                return base.GetFirmwareVersion() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Runs after base.LoadSuppliesList so the base call cannot overwrite these values.
            // Every Toner supply gets the first reading and every Drum supply the second; other
            // types keep their loaded values.
            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", PrinterDevice);
                }
                else if (supply.Type == SupplyType.Drum)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", PrinterDevice);
                }
            }
        }
    }
}
