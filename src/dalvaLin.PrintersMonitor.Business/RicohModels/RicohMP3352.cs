/*
 * Reads page counters through RicohDefaultHelper, which resolves numeric counter IDs for one
 * device, and records each counter through Statistic.AddCounter. Some counters take Total, Mono
 * and Color straight from three IDs. Others compute Total as Mono plus Color, or derive Mono as
 * Total minus Color. After all counters are added, a mono device gets a final pass over
 * printerDevice.CountersList that overwrites Mono with Total, so that pass must come last.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using FensaTra.SDK.Setup;
using System;
using System.Web;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP3352 : RicohStatistics
    {
        public RicohMP3352(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // One helper instance serves every lookup in this method, all against the same device.
            RicohDefaultHelper counterHelp = new RicohDefaultHelper(printerDevice);
            Counter auxCounter = new Counter(CounterType.Total);

            // All three values are read independently, so Mono plus Color is not forced to equal
            // Total for this counter or the next two.
            auxCounter.Total = counterHelp.GetCounter(10);
            auxCounter.Mono = counterHelp.GetCounter(609);
            auxCounter.Color = counterHelp.GetCounter(608);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyTotal);
            auxCounter.Total = counterHelp.GetCounter(400);
            auxCounter.Mono = counterHelp.GetCounter(607);
            auxCounter.Color = counterHelp.GetCounter(606);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            auxCounter.Total = counterHelp.GetCounter(811);
            auxCounter.Mono = counterHelp.GetCounter(605);
            auxCounter.Color = counterHelp.GetCounter(604);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            auxCounter.Mono = counterHelp.GetCounter(300);
            auxCounter.Color = counterHelp.GetCounter(361);
            // The scan total is the sum of its parts: Mono 120 and Color 30 give 150.
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Transmitted);
            // The value goes to Mono first and then to Total, leaving Color unset.
            auxCounter.Total = auxCounter.Mono = counterHelp.GetCounter(872);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxReceived);
            auxCounter.Mono = counterHelp.GetCounter(871);
            auxCounter.Color = counterHelp.GetCounter(870);
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxTotal);
            auxCounter.Mono = counterHelp.GetCounter(874);
            auxCounter.Color = counterHelp.GetCounter(873);
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Scanner);
            auxCounter.Total = counterHelp.GetCounter(700);
            auxCounter.Color = counterHelp.GetCounter(610);
            // Mono is Total minus Color, and the split is discarded when Color exceeds Total. For
            // example, Total 100 and Color 150 would give Mono -50, so Mono and Color become 0
            // while Total stays 100.
            auxCounter.Mono = auxCounter.Total - auxCounter.Color;
            if (auxCounter.Mono < 0)
            {
                auxCounter.Mono = 0;
                auxCounter.Color = 0;
            }
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyPrint);
            auxCounter.Total = counterHelp.GetCounter(701);
            Statistic.AddCounter(printerDevice, auxCounter);

            //if the printer is not is color, all print * is set te be '... Mono'
            if (!printerDevice.IsColor)
            {
                // Iterates printerDevice.CountersList, so it relies on AddCounter storing counters there.
                foreach (var c in printerDevice.CountersList)
                {
                    // Fax counters are left untouched, so their Mono and Color split survives on
                    // mono devices. Every other counter gets Mono equal to its Total, and its
                    // Color is not changed.
                    if (c.Type != CounterType.FaxTotal && c.Type != CounterType.FaxReceived)
                    {
                       c.Mono = c.Total;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
