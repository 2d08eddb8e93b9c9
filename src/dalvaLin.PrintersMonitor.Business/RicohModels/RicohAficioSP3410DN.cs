/*
 * Reads statistics for a Ricoh model that keeps the base supplies. After the base supply read,
 * every toner supply's StatusRemain is overwritten with one Ricoh-specific SNMP value.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSP3410DN : RicohStatistics
    {
        public RicohAficioSP3410DN(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // The OID ends in a fixed index 1, so every toner gets the same number. The
                    // response is converted from its string form, and a non-numeric value makes
                    // Convert.ToInt32 throw out of the method.
                    supply.StatusRemain = Convert.ToInt32(
                         SnmpHelper.GetResponse(
                         ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1",
                         _device).ToString());
                }
            }
        }
    }
}
