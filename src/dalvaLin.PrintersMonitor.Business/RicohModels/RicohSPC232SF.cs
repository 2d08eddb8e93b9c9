/*
 * Fills supply levels from a per-position SNMP table. The list index i maps to OID suffix i+1.
 * Each reading is treated as a percentage and scaled by the supply's capacity. Counters and the
 * base supplies load come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC232SF : RicohStatistics, IRicohSupplySetter
    {
        public RicohSPC232SF(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public void SetSupply(PrinterDevice printerDevice, List<Supply> publicSupplies, List<RicohToner> privateSupplies)
        {
            for (var i = 0; i < publicSupplies.Count; i++)
            {
                var indexOf = i + 1;
                string Oid = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.{0}";
                // The exact OID queried is stored on the supply as its ClientControlID, even when
                // the reading is later rejected.
                publicSupplies[i].ClientControlID = string.Format(Oid, indexOf);
                int level = SnmpHelper.GetResponseInt32(string.Format(Oid, indexOf), this.printerDevice);

                // Only readings from 1 to 100 are accepted. Zero, negative or larger values leave
                // Level and StatusRemain as they were.
                if (level > 0 && level <= 100)
                {
                    // The multiply happens before the divide. For example, MaxCapacity 2000 and
                    // level 35 give 2000*35/100 = 700.
                    publicSupplies[i].Level = (publicSupplies[i].MaxCapacity * level) / 100;
                    publicSupplies[i].StatusRemain = level;
                }
            }
        }

        public override void LoadCountersList()
        { 
            base.LoadCountersList();            
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
