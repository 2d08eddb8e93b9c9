/*
 * Reads one colour multifunction model's details over SNMP into the printerDevice that the
 * constructor stores. The five capability flags are fixed to true rather than queried. The serial
 * number and firmware version each come from a single SNMP read and fall back to an empty string
 * on any exception. LoadSuppliesList lets the base class load supplies first, then fills
 * MaxCapacity on the supplies it left, matched by colour words. LoadCountersList builds four
 * counters and hands each to Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels
{
    public class FujiApeosC3570 : FujiFilmStatistics
    {
        public FujiApeosC3570(PrinterDevice printerDevice)
        {
            // Every other member reads and writes this inherited field, so it must be set before
            // any of them runs.
            this.printerDevice = printerDevice;
        }

        /// <summary>
        /// None of the five flags is queried from the device; each is set to true regardless of
        /// what the device would report.
        /// </summary>
        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override string GetSerialNumber()
        {
            // Any exception is swallowed and becomes an empty serial number, including the one
            // thrown when ToString is called on a null response.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.121.960.1.3.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            // Uses the same fallback as the serial number: a failed read yields an empty string
            // instead of an exception.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.81.1.1.2.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call comes first, so the loop below only adjusts the supplies present in
            // SuppliesList once it returns.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Both strings are lowercased so matching ignores case; for example, a colorant of
                // "Black" or "BLACK" both contain "black".
                string colorant = supply.ColorantValue.ToLower();
                string description = supply.Description.ToLower();

                // Toner is matched on its colorant. The else-if chain stops at the first colour
                // found, and a toner naming none of the four keeps its MaxCapacity unchanged. The
                // query index for each colour is fixed for this model and does not follow the
                // order in which the colours are checked.
                if (supply.Type.Equals(SupplyType.Toner))
                {
                    //Capacity Units
                    if (colorant.Contains("black"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    else if (colorant.Contains("cyan"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    else if (colorant.Contains("magenta"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    else if (colorant.Contains("yellow"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                }
                else if (supply.Type.Equals(SupplyType.WasteToner))
                {
                    // Waste toner is matched on the description instead of the colorant, and the
                    // colorant is then overwritten with a capitalised colour name. For example, a
                    // description "Cyan Waste Box" gets the cyan query and ColorantValue "Cyan".
                    if (description.Contains("black"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                        supply.ColorantValue = "Black";
                    }
                    else if (description.Contains("cyan"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                        supply.ColorantValue = "Cyan";
                    }
                    else if (description.Contains("magenta"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                        supply.ColorantValue = "Magenta";
                    }
                    else if (description.Contains("yellow"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                        supply.ColorantValue = "Yellow";
                    }
                }
                else if (supply.Type.Equals(SupplyType.FuserKit))
                {
                    // Any fuser kit gets this one capacity query, whatever its colour text says.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
                }
            }
        }

        public override void LoadCountersList()
        {
            Counter countersHighVolume = new Counter(CounterType.HighVolume);
            // OidGeneral comes from the base class; the high-volume counter carries only a Total.
            countersHighVolume.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, countersHighVolume);

            Counter countersTotal = new Counter(CounterType.Total);
            countersTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
            countersTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice);
            // Total is the sum of the two reads; for example, mono 1200 and colour 300 give 1500.
            // The print counter below follows the same rule.
            countersTotal.Total = countersTotal.Mono + countersTotal.Color;
            Statistic.AddCounter(printerDevice, countersTotal);

            Counter counterPrint = new Counter(CounterType.Print);
            counterPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
            counterPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice);
            counterPrint.Total = counterPrint.Mono + counterPrint.Color;
            Statistic.AddCounter(printerDevice, counterPrint);

            Counter counterScanJet = new Counter(CounterType.TotalScanjet);
            // The scan counter has only a Total, read directly instead of summed.
            counterScanJet.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanJet);
        }
    }
}
