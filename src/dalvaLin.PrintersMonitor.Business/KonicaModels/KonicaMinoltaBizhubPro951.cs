/*
 * Adds one supply with fixed values on top of the base supplies. Counters come from
 * KonicaDefaultEngine with no derived counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubPro951 : KonicaStatistics
    {
        public KonicaMinoltaBizhubPro951(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // Base supplies are loaded first, so the extra entry is appended after them.
            base.LoadSuppliesList();

            Supply Supply = new Supply((SupplyType)1);
            // Only the description is read from the device, from the description column of the
            // standard Printer MIB supplies table. Capacity, level and colorant below are fixed
            // values.
            Supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString();
            Supply.MaxCapacity = -2;
            Supply.StatusRemain = Supply.Level = -3;
            Supply.ColorantValue = "NoApply";
            Statistic.AddSupply(this.printerDevice, Supply);
        }

        public override void LoadCountersList()
        {
            //Load Default Counters ".1.3.6.1.4.1.18334.1.1.1.5.1.2.1.4.0"
            KonicaDefaultEngine KonicaDefault = new(this.printerDevice);
            KonicaDefault.LoadCountersList();
        }
    }
}
