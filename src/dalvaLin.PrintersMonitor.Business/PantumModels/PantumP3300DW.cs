/*
 * Fixes the capability flags for this model, which is duplex only, and post-processes the base
 * PantumStatistics lists. Counters other than Pages have Mono copied from Total. Every supply,
 * whatever its type, has MaxCapacity set to the unknown marker. No extra SNMP reads are made here
 * beyond those done by the base.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumP3300DW : PantumStatistics
    {
        public PantumP3300DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Copier, fax and scan are set to false and duplex to true; none of these is queried from
        /// the device.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Must run after the base call so the list holds its entries. For example, a non-Pages
            // counter with Total 60 ends with Mono 60.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type != CounterType.Pages)
                { 
                    counter.Mono = counter.Total;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Unlike sibling models, this loop does not filter by supply type, so every supply
            // loses any capacity the base set.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                supply.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
            }
        }
    }
}
