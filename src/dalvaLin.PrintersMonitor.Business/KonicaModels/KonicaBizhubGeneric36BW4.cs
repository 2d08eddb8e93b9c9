/*
 * Reports a Konica Bizhub model by taking its counters straight from the shared Konica engine. It
 * keeps the supplies from the base load but retypes them by keywords found in their descriptions.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaBizhubGeneric36BW4 : KonicaStatistics
    {
        public KonicaBizhubGeneric36BW4(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new KonicaDefaultEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Matching is on the lower-cased description, so case does not matter. Each test is
            // independent and a later match wins, so a description such as "dust roller" ends as
            // TransferRol. Entries with none of the keywords keep the type the base load gave
            // them.
            foreach (var x in printerDevice.SuppliesList.ToList())
            {
                if (x.Description.ToLower().Contains("ozone"))
                    x.Type = SupplyType.ImagingUnitOzoneFilter;
                
                if (x.Description.ToLower().Contains("dust"))
                    x.Type = SupplyType.ImagingUnitDustFilter;
                
                if (x.Description.ToLower().Contains("roller"))
                    x.Type = SupplyType.TransferRol;
            }
        }
    }
}
