/*
 * Describes one HP colour MFP to the monitor. It marks the device as copier and scanner. Counters
 * come from the FutureSmart default counter load, followed by two page-size counters read over
 * SNMP. After the base supply load, each supply gets a part number read from a Printer MIB
 * supply-description row, chosen by its type and colour. Every step reads and writes the same
 * PrinterDevice given to the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPE67550 : HPStatistics
    {
        public HPColorLaserJetMFPE67550(PrinterDevice printerDevice)
        {
            // Every override below reads and writes this device. It is stored before the debug
            // line so the log can print its manufacturer, model and resolved address.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {
            // The default engine fills the common counters first. The two size counters below are
            // then added to the same device.
            new HPFutureSmartDefault(this.printerDevice).LoadCountersList();

            // Tamanho Pequeno
            Counter small = new Counter(CounterType.SmallSize);
            // The raw value from an HP-specific OID is used as Total with no scaling, and
            // Statistic.AddCounter then attaches the counter to the device.
            small.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, small);

            // Legal
            Counter arch = new Counter(CounterType.Large);
            arch.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, arch);
        }
        public override void LoadSuppliesList()
        {
            // The base load runs first; the loop below only changes part numbers on entries it
            // left in SuppliesList.
            base.LoadSuppliesList();

            // The tests are separate ifs, not an else chain. A supply still matches at most one
            // colour test, because each is an exact comparison of the lowercased colorant: "Black"
            // matches, but "Black Toner" does not.
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // PN para TONERS
                if (supply.Type == SupplyType.MarkerSupplies && supply.ColorantValue.ToLower().Equals("black"))
                {
                    // Each part number is read from a fixed row (1 to 8) of the Printer MIB
                    // supply-description column. The pairing therefore relies on that row order,
                    // not on where the supply sits in SuppliesList.
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
                if (supply.Type == SupplyType.MarkerSupplies && supply.ColorantValue.ToLower().Equals("cyan"))
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.2");
                }
                if (supply.Type == SupplyType.MarkerSupplies && supply.ColorantValue.ToLower().Equals("magenta"))
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");
                }
                if (supply.Type == SupplyType.MarkerSupplies && supply.ColorantValue.ToLower().Equals("yellow"))
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.4");
                }
                // PN para TRANSFER KIT
                if (supply.Type == SupplyType.TransferUnit)
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.5");
                }
                // PN para FUSER KIT
                if (supply.Type == SupplyType.Fuser)
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.6");
                }
                // Pn para COLLETCION UNIT
                if (supply.Type == SupplyType.CleanerUnit)
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.7");
                }
                // PN para Registration Unit
                if (supply.Type == SupplyType.Other && supply.Description.ToLower().Contains("document feeder kit"))
                {
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.8");
                }
            }
        }

        /// <summary>
        /// Returns the text from the last case-insensitive "hp" to the end, trimmed, with the "HP"
        /// kept. Example: "Black Toner HP 655A" gives "HP 655A". If "hp" is absent, an empty string
        /// is returned.
        /// </summary>
        private string GetPartNumber(string oid)
        {
            // One SNMP request is made per matching supply, and the response object is turned into
            // text before the search.
            string pn = SnmpHelper.GetResponse(oid, this.printerDevice).ToString();
            int startIndex = pn.ToLower().LastIndexOf("hp");
            if (startIndex < 0) return string.Empty;
            int length = pn.Length - startIndex;
            return pn.Substring(startIndex, length).Trim();
        }
    }
}
