/*
 * Reads page counters from one printer over SNMP and registers them with Statistic. The
 * constructor keeps the device in the inherited _printerDevice field. LoadCountersList then passes
 * that field to every SnmpHelper read and to each Statistic.AddCounter call, so the constructor
 * must run first. Each region builds one Counter, fills part of it from integer SNMP readings and
 * derives the rest.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkX560n : LexmarkStatistics
{
    /// <summary>
    /// Implements Total, Monochrome and Color pages count for the model Lexmark X560n
    /// </summary>
    /// <param name="printerDevice">The printerDevice</param>
    public LexmarkX560n(PrinterDevice printerDevice)
        : base()
    {
        // Stored before logging because the debug message reads manufacturer, model and resolved
        // address from it.
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Implements Total, Monochrome and Color pages count for the model Lexmark X560n
    /// </summary>
    public override void LoadCountersList()
    {
        #region Total
        {
            var counter = new Counter(CounterType.Total);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", _printerDevice);

            // Color is not read but derived: a Total of 1000 with Mono 600 gives Color 400.
            counter.Color = counter.Total - counter.Mono;

            Statistic.AddCounter(_printerDevice, counter);
        }
        #endregion
        #region Print
        {
            var counter = new Counter(CounterType.Print);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", _printerDevice);

            // Here both parts are read and Total is their sum, e.g. Mono 300 plus Color 200 gives
            // 500.
            counter.Total = counter.Color + counter.Mono;

            Statistic.AddCounter(_printerDevice, counter);
        }
        #endregion
        #region Fax
        {
            var counter = new Counter(CounterType.Fax);

            // Only Total is set for the fax counter; Mono and Color are left as the Counter
            // constructor sets them.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", _printerDevice);

            Statistic.AddCounter(_printerDevice, counter);
        }
        #endregion
        #region Copy
        {
            var counter = new Counter(CounterType.Copy);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", _printerDevice);

            counter.Total = counter.Color + counter.Mono;

            Statistic.AddCounter(_printerDevice, counter);
        }
        #endregion
        #region A3
        {
            var counter = new Counter(CounterType.A3);

            var short11x17 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", _printerDevice);
            var a3 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", _printerDevice);

            // The A3 counter combines two separate size readings into one Total, e.g. 40 and 10
            // give 50.
            counter.Total = short11x17 + a3;

            Statistic.AddCounter(_printerDevice, counter);
        }
        #endregion
    }


    /// <summary>
    /// Implments Supplies list for the model Lexmark X560n
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Supplies come solely from the base implementation; no model-specific reading is added.
        base.LoadSuppliesList();
    }
}
