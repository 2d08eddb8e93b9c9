/*
 * Reads another Lexmark colour multifunction model over SNMP on top of LexmarkStatistics, setting
 * fixed capability flags and then adjusting the supplies and counters that the base class loads.
 * Both list overrides call the base first and then edit printerDevice's lists in place.
 * LoadSuppliesList can empty the list entirely, and LoadCountersList drops several counter types
 * before a LexmarkScan engine loads more counters on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{    
    public class LexmarkCX625adhe : LexmarkStatistics {

        public LexmarkCX625adhe(PrinterDevice printerDevice)
        {
            // Set before logging, because the debug line reads its fields.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are set true outright for this model, with no SNMP query.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }        

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Ten pairs for trailing indexes 1 to 10, each made of the .6 value, a space and
                // the .7 value, joined by '¬'. Without ?., a null response throws inside the try,
                // so one missing value makes the method return string.Empty rather than a partial
                // string.
                return
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString();
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            // Supplies come from the base; the rest of the method only discards or retypes them.
            base.LoadSuppliesList();

            // CX625adhe Exception
            if (printerDevice.SuppliesList.Any(s => s.StatusRemain == -3))
            {
                // If any supply has StatusRemain equal to -3, every supply is discarded and the
                // retyping loop is skipped, so the device ends with an empty supplies list.
                printerDevice.SuppliesList.Clear();
                return;
            }

            // Only two renames here: transfer belts become transfer units and fuser kits become
            // fixing units; maintenance kits keep their type, unlike in the CX532adwe reader.
            foreach (var s in printerDevice.SuppliesList)
            {
                if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferBelt)
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferUnit;
                }
                else if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyFuserKit)
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyFixingUnit;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates a ToList snapshot so Remove can be called on CountersList inside the loop
            // without disturbing the enumeration.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                // Any counter of these four types is removed whatever its value; every other
                // counter stays as the base loaded it.
                if (counter.Type == Monitor.Business.Counters.CounterType.Color || counter.Type == Monitor.Business.Counters.CounterType.BlackAndWhiteAndCopies || counter.Type == Monitor.Business.Counters.CounterType.NoColorCopies || counter.Type == Monitor.Business.Counters.CounterType.NoColorPages)
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            // The scan engine runs after the removal loop, so counters it adds are not filtered by
            // it.
            Engines.LexmarkScan scan = new(printerDevice);
            scan.LoadCountersList();
        }
    }
}
