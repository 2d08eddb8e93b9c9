/*
 * Adjusts one HP model's supplies after HPStatistics has loaded them; counters and firmware are
 * not overridden here. LoadSuppliesList retags as FuserKit the first supply whose lowercased
 * description contains a maintenance word in any of several languages.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM612 : HPStatistics
    {
        /// <summary>
        /// HP Device that are using Engine - AG - Flow
        /// </summary>
        /// <param name="printerDevice"></param>
        public HPLaserJetM612(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Loops over a ToList copy. There is no catch, so a null Description would throw out
            // of the method.
            foreach (var supply in PrinterDevice.SuppliesList.ToList())
            {
                if (supply.Description.ToLower().Contains("maintenance")
                    || supply.Description.ToLower().Contains("manutencao")
                    || supply.Description.ToLower().Contains("mantenimiento")
                    || supply.Description.ToLower().Contains("manteniment")
                    || supply.Description.ToLower().Contains("manutenzione")
                    || supply.Description.ToLower().Contains("konserwacja")
                    || supply.Description.ToLower().Contains("vedligeholdelse")
                    || supply.Description.ToLower().Contains("vedlikehold"))
                {
                    supply.Type = SupplyType.FuserKit;
                    // Stops at the first match, so at most one supply becomes FuserKit and later
                    // matches keep their type.
                    return;
                }
            }
        }
    }
}
