/*
 * Keeps the base RicohStatistics counter loading but replaces supply loading with two black toner
 * entries. They are read directly by SNMP from rows 1 and 2 of a table whose column 3 gives the
 * description and column 5 the remaining level.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohDoubleBlackToner : RicohStatistics
    {
        
        public RicohDoubleBlackToner(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 7 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
           base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The list is replaced rather than appended to, so any supplies already on the device
            // are dropped before the two entries are added.
            printerDevice.SuppliesList = new System.Collections.Generic.List<Supply>();

            var supply = new Supply(SupplyType.BlackInk);
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.1", printerDevice).ToString();
            // The value read from column 5 serves as both StatusRemain and Level, converted with
            // Convert.ToInt32.
            supply.StatusRemain = System.Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice));
            supply.MaxCapacity = -2;
            supply.ColorantValue = "Black";
            supply.Level = supply.StatusRemain;
            Statistic.AddSupply(printerDevice, supply);

            // The second entry repeats the first with row index 2, using a fresh Supply so the
            // object already added is not modified.
            supply = new Supply(SupplyType.BlackInk);
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.2", printerDevice).ToString();
            supply.StatusRemain = System.Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", printerDevice));
            supply.MaxCapacity = -2;
            supply.ColorantValue = "Black";
            supply.Level = supply.StatusRemain;
            Statistic.AddSupply(printerDevice, supply);
        }


    }
}
