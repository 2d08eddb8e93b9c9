/*
 * Builds three counters for this model from SNMP reads alone. Several readings are summed into
 * Mono and Color for a BlackAndWhite counter and for a Copies counter. A PrinterEngine counter,
 * counterCopier, takes its Total from OidGeneral. It also accumulates the mono and color sums of
 * both other counters plus four large-format readings. Every reply is parsed with int.TryParse, so
 * a non-numeric reply is skipped instead of throwing. counterCopier is added last, after all its
 * accumulation is done.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{    public class SamsungCLX8385 : SamsungStatistics
    {
        #region Methods

        public SamsungCLX8385(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter();
            var counterCopier = new Counter();

            #region Bypass

            // counterCopier lives across every region below. Each section adds its sums to it, and
            // it is only handed to Statistic.AddCounter at the end.
            counterCopier = new Counter(CounterType.PrinterEngine);

            int value;
            // Total is set only when the reply parses as an integer. Otherwise it keeps the
            // counter's initial value.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out value))
                counterCopier.Total = value;

            #endregion

            #region Mono Counter

            counter = new Counter(CounterType.BlackAndWhite);

            // The first reading is assigned and later ones are added. If the first fails to parse,
            // the later readings add to the counter's initial Mono.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.1", printerDevice).ToString(), out value))
                counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.3", printerDevice).ToString(), out value))
                counter.Mono += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.7", printerDevice).ToString(), out value))
                counter.Mono += value;

            // The engine's Mono collects print mono, copy mono and large-format mono. For example,
            // print readings 100+20+5 give 125. Copy readings 30+10 give 40, and large-format
            // readings 3+2 give 5, so counterCopier.Mono becomes 170 over its initial value.
            counterCopier.Mono += counter.Mono;

            #endregion

            #region Color Counter

            // Color is stored on the same BlackAndWhite counter as Mono.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.33", printerDevice).ToString(), out value))
                counter.Color = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.34", printerDevice).ToString(), out value))
                counter.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.35", printerDevice).ToString(), out value))
                counter.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.36", printerDevice).ToString(), out value))
                counter.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.39", printerDevice).ToString(), out value))
                counter.Color += value;

            counterCopier.Color += counter.Color;

            #endregion

            // Total is the sum of both parts, so 125 mono and 80 color give 205.
            counter.Total = counter.Mono + counter.Color;

            // The counter must be added before the variable is reassigned to the Copies counter
            // below.
            Statistic.AddCounter(printerDevice, counter);

            #region Copies

            counter = new Counter(CounterType.Copies);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.11", printerDevice).ToString(), out value))
                counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.15", printerDevice).ToString(), out value))
                counter.Mono += value;

            // Copy mono is folded into the engine counter as well as kept on Copies.
            counterCopier.Mono += counter.Mono;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.43", printerDevice).ToString(), out value))
                counter.Color = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.47", printerDevice).ToString(), out value))
                counter.Color += value;

            counterCopier.Color += counter.Color;

            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Large Format

            // The large-format readings have no counter of their own. They only increase the
            // engine counter's Mono and Color.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.27", printerDevice).ToString(), out value))
                counterCopier.Mono += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.31", printerDevice).ToString(), out value))
                counterCopier.Mono += value;


            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.57", printerDevice).ToString(), out value))
                counterCopier.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.59", printerDevice).ToString(), out value))
                counterCopier.Color += value;

            // The engine counter's Total still comes only from OidGeneral. It is not recomputed
            // from the Mono and Color accumulated above.
            Statistic.AddCounter(printerDevice, counterCopier);

            #endregion
        }

        #endregion

    }

}
