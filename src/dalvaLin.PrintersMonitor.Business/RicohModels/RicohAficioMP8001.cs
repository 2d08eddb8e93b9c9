/*
 * Reports a mono multifunction model. The capability overrides set copier, duplex, fax and scan to
 * true and color to false, without querying the device. Firmware joins the system and NIB strings
 * with labels. Supplies use the base logic, with Other_Caliper marked NoApply. Counters come from
 * a RicohDefaultEngine for this device. Afterwards, the CopiedPagesFromUsageAB and Unknown
 * counters found in the list are refilled from their own vendor rows.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMP8001 : RicohStatistics
    {
        public RicohAficioMP8001(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }
        public override string GetFirmwareVersion()
        {
            string system = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
            string nib = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", PrinterDevice).ToString();
            // For example, system "1.0" and NIB "2.0" give "System:1.0¬NIB:2.0".
            return "System:" + system + "¬" + "NIB:" + nib;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            // Color is the only capability set to false here.
            PrinterDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Other_Caliper)
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        public override void LoadCountersList()
        {
            RicohDefaultEngine RicohModel = new RicohDefaultEngine(PrinterDevice);
            // The loop below only updates counters already in CountersList and adds none, so a
            // type missing from the list stays missing.
            RicohModel.LoadCountersList();

            foreach (Counter counter in PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.CopiedPagesFromUsageAB)
                {
                    // Both counters take mono and color from adjacent vendor rows and set total to
                    // their sum, so 120 mono plus 30 color gives 150.
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.31", PrinterDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.30", PrinterDevice);
                    counter.Total = counter.Mono + counter.Color;
                }
                if (counter.Type == CounterType.Unknown)
                {
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", PrinterDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", PrinterDevice);
                    counter.Total = counter.Mono + counter.Color;
                }
            }
        }
    }
}
