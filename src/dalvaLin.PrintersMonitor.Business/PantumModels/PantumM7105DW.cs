/*
 * Sets fixed capability flags for this model and extends the PantumStatistics supply and counter
 * lists. Each Load method lets the base fill the device's lists first, then edits them in place
 * and appends one SNMP-read item. The Copier counter here comes from a different response than in
 * the BM-series classes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    internal class PantumM7105DW : PantumStatistics
    {
        /// <summary>
        /// The class is internal, so it can only be constructed from within this assembly.
        /// </summary>
        public PantumM7105DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are hard-coded rather than read from the printer.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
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
            _printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            Supply pc;

            // Only the first Toner entry is edited, because the loop breaks after it.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1", _printerDevice).ToString();
                    break;
                }
            }

            pc = new Supply(SupplyType.PhotoConductor);
            pc.Description = "PhotoConductor";
            // One integer response fills both Level and StatusRemain of the photoconductor.
            pc.Level = pc.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.8.1.4", _printerDevice);
            pc.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.8.1.3", _printerDevice).ToString();
            pc.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
            pc.ColorantValue = "Black";
            Statistic.AddSupply(_printerDevice, pc);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter count;

            // Each counter other than Pages gets Mono equal to Total. For example, Total 90 gives
            // Mono 90.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type != CounterType.Pages)
                {
                    counter.Mono = counter.Total;
                }
            }

            count = new Counter(CounterType.Copier);
            // The Copier counter's Mono and Total both come from this one integer response.
            count.Mono = count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.8.1.7", _printerDevice);
            Statistic.AddCounter(_printerDevice, count);
        }
    }
}
