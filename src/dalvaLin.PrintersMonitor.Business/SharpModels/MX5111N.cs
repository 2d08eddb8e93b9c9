/*
 * Loads counters through SharpDefaultEngine and supplies through the base class. It then derives
 * each toner, drum and developer supply's ColorantValue by stripping the type name from its
 * Description. Capability flags are fixed, with fax off.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX5111n : SharpStatistics
    {
        public MX5111n(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            sharpDefaultEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // Must run first: the loop below only rewrites entries that the base class has already
            // placed in SuppliesList.
            base.LoadSuppliesList();
            
            // Define o ColorantValue a partir da Description, sem o nome do tipo de suprimento
            foreach (var supply in printerDevice.SuppliesList)
            {            
                // The three checks test distinct SupplyType values, so each supply matches at most
                // one of them, and supplies of other types keep their ColorantValue as loaded.
                // Each check relies on Description being set.
                if (supply.Type == SupplyType.Toner)
                {
                    // Replace removes every occurrence and is case-sensitive, so "Cyan Toner"
                    // becomes "Cyan " and then "Cyan" after Trim, while "TONER Cyan" is left
                    // unchanged apart from trimming.
                    supply.ColorantValue = supply.Description.Replace("Toner", "").Trim();
                }
                if (supply.Type == SupplyType.PhotoconductiveDrum)
                {
                    supply.ColorantValue = supply.Description.Replace("Photoconductive Drum", "").Trim();
                }
                if (supply.Type == SupplyType.Developer)
                {
                    supply.ColorantValue = supply.Description.Replace("Developer", "").Trim();
                }
            }
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }
    }
}
