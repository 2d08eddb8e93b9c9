/*
 * Adjusts toner entries in an already built supply list using the printer status bits read over
 * SNMP. Only Toner supplies whose StatusRemain is -3 are touched. The LowToner flag sets
 * StatusRemain to -100 and the NoToner flag sets it to 0.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohTonerLevelEvent : RicohStatistics, IRicohSupplySetter
    {
        public void SetSupply(PrinterDevice printerDevice, List<Supply> publicSupplies, List<RicohToner> privateSupplies)
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 12 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");

            PrinterStatusLevel status = PrinterStatusLevel.Ok;
            // Reads through the printerDevice argument passed to this call.
            var response = SnmpHelper.GetResponse(PrinterStatus, printerDevice);
            // A null response leaves every supply unchanged.
            if (response != null)
            {
                status = (PrinterStatusLevel)response;

                foreach (Supply supply in publicSupplies)
                {
                    // The -3 check means entries that already have any other StatusRemain are
                    // never overwritten by the status flags.
                    if (supply.StatusRemain == -3 && supply.Type == SupplyType.Toner)
                    {
                        if ((status & PrinterStatusLevel.LowToner) == PrinterStatusLevel.LowToner)
                            supply.StatusRemain = -100;

                        // This is checked after LowToner, so when both flags are set the final
                        // value is 0.
                        if ((status & PrinterStatusLevel.NoToner) == PrinterStatusLevel.NoToner)
                            supply.StatusRemain = 0;
                    }
                }
            }
        }
    }
}
