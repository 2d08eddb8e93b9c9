/*
 * Reports a Ricoh model as copier, duplex, fax and scanner, but not colour. It takes the supply
 * list the base class builds and then corrects it. Toner entries named with "left" or "right" get
 * their remaining level from rows 1 and 2 of the standard supplies table. Ink entries have their
 * colorant set to "NoApply". Counters come from the base class unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8200s : RicohStatistics
    {
        public RicohPro8200s(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }        
        
        public override void LoadSuppliesList()
        {
            // The loop below only edits entries the base class has already added. If the list
            // comes back empty, nothing is changed.
            base.LoadSuppliesList();
            
            foreach (var supply in printerDevice.SuppliesList)
            {
                // The match ignores case because the description is lower-cased first. It looks
                // for English words only.
                if (supply.Description.ToLower().Contains("left"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    supply.Level = supply.StatusRemain;
                }

                // This is a separate if, not an else-if. A description containing both words ends
                // up with the "right" reading.
                if (supply.Description.ToLower().Contains("right"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                    supply.Level = supply.StatusRemain;
                }
                
                // This check does not depend on the name checks above, so an ink entry named
                // "left" would get both changes.
                if (supply.Type == SupplyType.Ink)
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }
        
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        
        public override void GetIsColor() => printerDevice.IsColor = false;
        
        public override void GetIsFax() => printerDevice.IsFax = true;
        
        public override void GetIsScan() => printerDevice.IsScan = true;
    }
}
