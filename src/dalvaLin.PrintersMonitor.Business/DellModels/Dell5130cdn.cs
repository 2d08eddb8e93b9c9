/*
 * Reads a Dell 5130cdn over SNMP. The capability getters set fixed flags on the device without
 * querying it, and the firmware getter cuts the tail out of the model response. Counter loading
 * runs the Dell base counters first, clears the mono and colour split of the general counters,
 * then adds a printed counter built from two vendor OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels
{
    public class Dell5130cdn : DellStatistics
    {
        public Dell5130cdn(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = false;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            var firmWare = SnmpHelper.GetResponse(OidModel, PrinterDevice).ToString();
            try
            {
                // Keeps the text from the first ';' onward, turns commas into '¬' and drops "; ",
                // so "A; b,c" becomes "b¬c". With no ';', IndexOf gives -1, Substring throws, and
                // the catch returns an empty string.
                return firmWare.Substring(firmWare.IndexOf(';'), firmWare.Length - firmWare.IndexOf(';')).Replace(',', '¬').Replace("; ", "");
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in PrinterDevice.CountersList)
            {
                if (counter.Type.Equals(CounterType.General))
                {
                    // Only the split is cleared; each general counter keeps the Total that the
                    // base call set.
                    counter.Mono = counter.Color = 0;
                }
            }
            var countersScanned = new Counter(CounterType.Printed)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", PrinterDevice)
            };
            // Total is the sum of the two readings, so 800 mono and 200 colour give 1000.
            countersScanned.Total = countersScanned.Mono + countersScanned.Color;
            Statistic.AddCounter(PrinterDevice, countersScanned);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
