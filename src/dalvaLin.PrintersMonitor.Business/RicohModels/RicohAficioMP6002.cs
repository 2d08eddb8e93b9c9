/*
 * Loads the base supplies, then fills StatusRemain and Level for every InkCartridge supply from
 * vendor supply row 1, so each cartridge gets that one row's value. Other_Caliper supplies get the
 * colorant value NoApply. Counters are loaded only through a RicohDefaultModel built for the same
 * device.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class RicohAficioMP6002 : RicohStatistics
    {
        public RicohAficioMP6002(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.InkCartridge)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", PrinterDevice);
                    supply.Level = supply.StatusRemain;
                }

                if (supply.Type == SupplyType.Other_Caliper)
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        public override void LoadCountersList()
        {
            RicohDefaultModel RicohModel = new RicohDefaultModel(PrinterDevice);
            // The base LoadCountersList is not called; counter loading goes only through this
            // RicohDefaultModel.
            RicohModel.LoadCountersList();
        }
    }
}
