using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{    
    /// <summary>
    /// Model-specific reader for the CX625adhe; capability flags are fixed, not queried.
    /// </summary>
    public class LexmarkCX625adhe : LexmarkStatistics {

        public LexmarkCX625adhe(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }        

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Ten name/value pairs joined with "¬"; unlike other models any null response
                // throws and the whole string falls back to empty.
                return
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", bx).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", bx).ToString();
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            // A remaining value of -3 on any supply makes the whole list unusable for this model,
            // so it is emptied and no remapping runs.
            base.LoadSuppliesList();

            // CX625adhe Exception
            if (bx.SuppliesList.Any(s => s.StatusRemain == -3))
            {
                bx.SuppliesList.Clear();
                return;
            }

            // Only transfer belt and fuser kit are remapped; all other types keep what the base
            // assigned.
            foreach (var s in bx.SuppliesList)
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

            // Iterates over a copy so Remove on the live list does not break enumeration.
            foreach (var counter in bx.CountersList.ToList())
            {
                // These four counter types are dropped for this model before scan counters are
                // added.
                if (counter.Type == Monitor.Business.Counters.CounterType.Color || counter.Type == Monitor.Business.Counters.CounterType.BlackAndWhiteAndCopies || counter.Type == Monitor.Business.Counters.CounterType.NoColorCopies || counter.Type == Monitor.Business.Counters.CounterType.NoColorPages)
                {
                    bx.CountersList.Remove(counter);
                }
            }

            Engines.LexmarkScan scan = new(bx);
            scan.LoadCountersList();
        }
    }
}
