using torrelio.SharedKernel.Exceptions;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Counters come only from SNMP. Supplies use the base loader, with every MaxCapacity forced to
    /// -2.
    /// </summary>
    public class HPOfficejetPro8500A909a : HPStatistics
    {
        #region [ Constructors ]

        public HPOfficejetPro8500A909a(PrinterDevice printerDevice)
        {

            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");


        }

        #endregion

        #region [ Methods ]

        public override void LoadSuppliesList()
        {

            base.LoadSuppliesList();

            //HP can provide the value in percentage, so when we receive the percentage we have to make sure that MaxCapacity is -2
            //and we need to calculate the Remaining quantity base on the percentage. If we can't the we will use the percentage in the
            //Remaining quantity and discard it.
            foreach (var supply in this.Printer.SuppliesList)
            {
                // This applies to every supply type, unlike the 8210, which limits it to ink and
                // toner.
                supply.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter();

            counter = new Counter(CounterType.IBMTotal);
            // The IBMTotal counter carries only a Total, read from the shared general OID.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Printer);
            Statistic.AddCounter(this.Printer, counter);


            counter = new Counter(CounterType.Total);
            // Reads Total, Mono and Color as three separate SNMP values, so Total is not checked
            // against Mono plus Color.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", this.Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.Printer);
            Statistic.AddCounter(this.Printer, counter);
        }

        #endregion

    }
}
