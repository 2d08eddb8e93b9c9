/*
 * Reads this model's page counters over SNMP and files each reading on the shared Statistic, keyed
 * by the device. The constructor must run first because it stores the printerDevice that every
 * SNMP query and Statistic.AddCounter call uses. Supply levels come entirely from the inherited
 * SharpStatistics logic.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

public class ARM258 : SharpStatistics
{
    public ARM258(PrinterDevice printerDevice)
    {
        // Assigned before the log line below, which reads the manufacturer, model and resolved IP
        // from this field.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #region Contadores de Capacidade
    
    /// <summary>
    /// Builds seven counters in a fixed order, each from one Int32 SNMP read, and adds each to
    /// Statistic as soon as it is read.
    /// </summary>
    public override void LoadCountersList()
    {
        //Color Impressions
        var counter = new Counter(CounterType.ColorImpressions) { Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice) };
        Statistic.AddCounter(printerDevice, counter);
        
        //Mono Impressions
        var counter1 = new Counter(CounterType.MonoImpressions);
        // The chained assignment stores one SNMP reading as both Total and Mono.
        counter1.Total = counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);
        Statistic.AddCounter(printerDevice, counter1);
        
        //Mono Impressions Duplex
        var counter2 = new Counter(CounterType.MonoImpressionsDuplex);
        counter2.Total = counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
        Statistic.AddCounter(printerDevice, counter2);
        
        //Color Impressions Custom
        var counter3 = new Counter(CounterType.ColorImpressionsCustom);
        counter3.Total = counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.60", printerDevice);
        Statistic.AddCounter(printerDevice, counter3);
        
        //Color Impressions Combo
        var counter4 = new Counter(CounterType.ColorImpressionsCombo);
        counter4.Total = counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.60", printerDevice);
        Statistic.AddCounter(printerDevice, counter4);
        
        //Color Impressions Duplex
        var counter5 = new Counter(CounterType.ColorImpressionsDuplex) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.50", printerDevice) };
        Statistic.AddCounter(printerDevice, counter5);
        
        //Color Impressions Combo Duplex
        var counter6 = new Counter(CounterType.ColorImpressionsComboDuplex) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", printerDevice) };
        Statistic.AddCounter(printerDevice, counter6);
    }

    #endregion
    #region Contadores de Suprimentos

    /// <summary>
    /// Adds nothing of its own and simply defers to SharpStatistics.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    #endregion
}
