/*
 * Reports a colour, duplex device with no copy, fax or scan support by setting those flags to
 * fixed values instead of querying it. Counters and supplies are both delegated to a new
 * SamsungDefaultModel built on the same device. After supplies load, every supply other than
 * toner, drum or fuser has its ColorantValue replaced with NoApply.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLP755_SnmpUsb : SamsungStatistics
    {
        public SamsungCLP755_SnmpUsb(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            var engine = new SamsungDefaultModel(_printerDevice);
            engine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            var engine = new SamsungDefaultModel(_printerDevice);
            engine.LoadSuppliesList();

            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // For example, a waste toner box gets NoApply, while a toner cartridge keeps
                // whatever colorant it already had.
                if (!((supply.Type == SupplyType.TonerCartridge) || (supply.Type == SupplyType.Drum) || (supply.Type == SupplyType.Fuser)))
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
