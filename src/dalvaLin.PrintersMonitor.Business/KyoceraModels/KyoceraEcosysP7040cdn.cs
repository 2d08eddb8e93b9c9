/*
 * Reworks the counters and supply part numbers loaded by KyoceraStatistics for another Ecosys
 * model. LoadCountersList clears the Mono and Color split of the Prints counters. It then replaces
 * the first PrintedPages counter with one built from SNMP mono and color reads, and adds a
 * JamPages counter. LoadSuppliesList turns descriptions containing "tk" into part numbers and
 * drops a trailing s.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysP7040cdn : KyoceraStatistics
    {
        public KyoceraEcosysP7040cdn(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in this.PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.Prints)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }

            // Only the first PrintedPages counter is removed, because the break leaves the loop
            // right after Remove and the enumeration never resumes over the changed list.
            foreach (var counter in this.PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.PrintedPages)
                {
                    PrinterDevice.CountersList.Remove(counter);
                    break;
                }
            }

            //QUANTIDADE IMPRESSÕES MONO E COLOR
            var cntStatistic1 = new Counter(CounterType.PrintedPages);
            cntStatistic1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            cntStatistic1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);
            // Total is derived here rather than read, so Mono 1200 and Color 300 give a Total of
            // 1500.
            cntStatistic1.Total = cntStatistic1.Mono + cntStatistic1.Color;

            Statistic.AddCounter(this.PrinterDevice, cntStatistic1);
            
            //PAGINAS IMPRESSAS DESCARTADAS POR ESTOUR DE BUFFER
            var cntStatistic6 = new Counter(CounterType.JamPages);
            cntStatistic6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic6);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in PrinterDevice.SuppliesList) 
            {
                if (supply.Description.ToLower().Contains("tk")) 
                {
                    // The description contains "tk", so it has at least two characters and the
                    // last-character index is valid. A final s in either case is stripped, so
                    // "TK-1S" becomes "TK-1".
                    if(supply.Description[supply.Description.Length - 1].ToString().ToLower() == "s")
                    {
                        supply.PartNumber = supply.Description.Remove(supply.Description.Length - 1, 1);
                    }
                    else
                    {
                        // Any part number already set on the supply is overwritten here.
                        supply.PartNumber = supply.Description;
                    }
                }
            }
        }

    }
}
