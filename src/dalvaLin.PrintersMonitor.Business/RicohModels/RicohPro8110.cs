/*
 * Reports a Ricoh model as duplex only; copier, fax, scan and colour are all forced to false.
 * Counters come from the base class. Supplies come from the RicohDoubleBlackToner engine, followed
 * by one extra ink entry read from row 3 of the standard SNMP supplies table. Each capability
 * override writes a fixed value to the device, so nothing is queried for these flags.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8110 : RicohStatistics
    {
        public RicohPro8110(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
                
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        
        public override void LoadSuppliesList()
        {
            // The engine fills the supplies first. The ink entry is then added on top of that list
            // through Statistic.AddSupply.
            var engineRicoh = new RicohDoubleBlackToner(printerDevice);
            engineRicoh.LoadSuppliesList();

            Supply sBlack = new Supply(SupplyType.Ink);
            sBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            // "NoApply" is used as the colorant for this ink entry, and MaxCapacity -2 matches the
            // toner entries made elsewhere.
            sBlack.ColorantValue = "NoApply";
            sBlack.MaxCapacity = -2;
            // StatusRemain and Level come from two separate requests to the same OID. Each costs a
            // network round trip, and they could differ if the device updates between them.
            sBlack.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
            sBlack.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
            Statistic.AddSupply(printerDevice, sBlack);
        }
    }
}
