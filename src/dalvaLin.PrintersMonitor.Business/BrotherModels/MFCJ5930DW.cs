/*
 * Reads statistics for one Brother model and overrides only supplies and counters, so capability
 * flags come from the inherited BrotherStatistics behaviour. Supplies are decoded from a private
 * maintenance byte block by PrivateMibInfoMaintenance and kept as the device's list. Toner entries
 * are then dropped and cartridges are relabelled as ink. One waste supply read from the standard
 * Printer MIB is added afterwards. Counters start from the base loader. Four types are then
 * removed and re-read from fixed private OIDs, and the Total counter's mono and color parts are
 * cleared.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCJ5930DW : BrotherStatistics
    {
        public MFCJ5930DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
        }


        public override void LoadSuppliesList()
        {
            // A blank reply falls back to the base loader and returns before the waste supply is
            // added.
            var aux = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            
            if (aux.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] vAux = null;
                
                // Text without " ff" or "-ff" is replaced by the same OID's raw bytes rendered as
                // dashed hex; the listed byte runs are then rewritten, longest first, before
                // splitting and hex parsing.
                if (!aux.ToLower().Contains(" ff") && !aux.ToLower().Contains("-ff"))
                {
                    aux = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    aux = aux.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    aux = aux.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    aux = aux.Replace("01-02-20", "01-02-00");
                }

                vAux = aux.Trim().Split('-');

                if (vAux.Length == 1)
                {
                    vAux = aux.Trim().Split(' ');
                }

                List<byte> vBulk = new List<byte>();

                foreach (string value in vAux)
                {

                    vBulk.Add(byte.Parse(value, System.Globalization.NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance parser = new PrivateMibInfoMaintenance(vBulk);

                parser.DoParser();

                // The device now holds the parser's own list object, so the loop walks a copy:
                // removing from printerDevice.SuppliesList also changes parser.SuppliesList.
                printerDevice.SuppliesList = parser.SuppliesList;

                foreach (var supply in new List<Supply>(parser.SuppliesList))
                {
                    // Toner entries are removed, while TonerCartridge entries stay as Ink; the
                    // case-sensitive replace turns "Black Toner" into "Black Ink".
                    if (supply.Type == SupplyType.Toner)
                    {
                        printerDevice.SuppliesList.Remove(supply);
                    }
                    if (supply.Type == SupplyType.TonerCartridge)
                    {
                        supply.Type = SupplyType.Ink;
                        supply.Description = supply.Description.Replace("Toner", "Ink");
                    }
                }
            }
            catch
            {
                // Decoding errors, such as a piece that is not a hex byte, reach the caller
                // unchanged.
                throw;
            }

            // The waste supply comes from row 1.5 of the Printer MIB supplies table. Column 6
            // supplies its description and column 8 its maximum capacity. Column 9 supplies the
            // level, which is stored in both Level and StatusRemain.
            var wasteInk = new Supply(SupplyType.Waste);
            wasteInk.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            wasteInk.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
            wasteInk.Level = wasteInk.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);

            Statistic.AddSupply(printerDevice, wasteInk);
        }

        public override void LoadCountersList()
        {
            // Base counters are loaded first and then adjusted. The Total counter keeps only its
            // total, and the four listed types are removed so that the re-read versions below
            // replace them rather than sit beside them. The loop walks a copy because it removes
            // items from the live list.
            base.LoadCountersList();

            foreach (Counter counter in new List<Counter>(printerDevice.CountersList))
            {
                if (counter.Type == CounterType.Total)
                {
                    counter.Mono = counter.Color = 0;
                }
                if (counter.Type == CounterType.PagesDoneAll || counter.Type == CounterType.PrintedAll || counter.Type == CounterType.FaxAll || counter.Type == CounterType.PrintedDuplex)
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            var counterPagesDone = new Counter(CounterType.PagesDoneAll);
            counterPagesDone.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counterPagesDone.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            counterPagesDone.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterPagesDone);

            var counterPrinted = new Counter(CounterType.PrintedAll);
            counterPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            counterPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            counterPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrinted);

            var counterFax = new Counter(CounterType.FaxAll);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counterFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            counterFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, counterFax);

            var counterPrintedDuplex = new Counter(CounterType.PrintedDuplex);
            // PrintedDuplex gets only a Total, the sum of two OIDs: 300 and 50 give 350.
            counterPrintedDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrintedDuplex);
        }
    }
}
