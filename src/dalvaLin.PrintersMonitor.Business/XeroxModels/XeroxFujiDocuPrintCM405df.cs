/*
 * Reads a Fuji DocuPrint CM405df over SNMP, built on the shared Xerox reading logic. The
 * constructor tags the model, the capability methods report fixed values, and firmware is reported
 * as empty without a query. LoadSuppliesList lets the base load the supplies, then sets
 * MaxCapacity on each one from fixed rows of the printer supplies table. LoadCountersList reads
 * seven counters from fixed OIDs and passes each to Statistic.AddCounter for the same
 * printerDevice.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxFujiDocuPrintCM405df : XeroxStatistics
    {
        public XeroxFujiDocuPrintCM405df(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            // The prefix is added on every constructor run, and the debug line logs the prefixed
            // model.
            base.printerDevice.Model = "Fuji " + printerDevice.Model;
            AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed to true here and in the four methods below; nothing is read from
        /// the device.
        /// </summary>
        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Returns an empty string without any SNMP query.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return "";
        }

        public override void LoadSuppliesList()
        {
            // The base call fills printerDevice.SuppliesList, and the checks below only adjust
            // MaxCapacity on those entries.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // These are separate ifs, not an else chain, matched on the lowercased
                // Description. A description that names two colors gets the capacity from the
                // later check, so one containing both cyan and black ends with row 4. Rows here
                // are cyan 1, magenta 2, yellow 3 and black 4.
                if (supply.Type.Equals(SupplyType.Toner) && supply.Description.ToLower().Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                }
                if (supply.Type.Equals(SupplyType.Toner) && supply.Description.ToLower().Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                }
                if (supply.Type.Equals(SupplyType.Toner) && supply.Description.ToLower().Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                }
                if (supply.Type.Equals(SupplyType.Toner) && supply.Description.ToLower().Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                }
                // Every drum reads row 5 whatever its color, and the waste toner box reads row 6.
                if (supply.Type.Equals(SupplyType.Drum))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
                }
                if (supply.Type.Equals(SupplyType.WasteTonerBox))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                }
            }
        }

        public override void LoadCountersList()
        {
            // The general total is read from OidGeneral.
            Counter countersGeneral = new(CounterType.TotalGeneral)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
            };
            Statistic.AddCounter(printerDevice, countersGeneral);

            Counter countersPageMonitor = new(CounterType.PageMonitor)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice), // Printer monochrome mode impression
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", printerDevice), // Print color impression mode printer
            };
            // Total is the sum of the two reads: for example, Mono 800 and Color 200 give 1000.
            // Scans below use the same rule.
            countersPageMonitor.Total = countersPageMonitor.Mono + countersPageMonitor.Color;
            Statistic.AddCounter(printerDevice, countersPageMonitor);

            Counter countersDigitalization = new(CounterType.ScanTotal)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice), // Scan black
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", printerDevice), // Scan color
            };
            countersDigitalization.Total = countersDigitalization.Mono + countersDigitalization.Color;
            Statistic.AddCounter(printerDevice, countersDigitalization);

            Counter countersCopiesMonochrome = new(CounterType.CopiesMonochrome) // Página total de impressão copiada a preto
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice),
            };
            // Only Mono is read for copies, so Total simply mirrors it.
            countersCopiesMonochrome.Total = countersCopiesMonochrome.Mono;
            Statistic.AddCounter(printerDevice, countersCopiesMonochrome);

            // Each fax counter and the prefax counter carries just a Total, read from its own OID.
            Counter countersFaxPagesPrinted = new(CounterType.FaxPagesPrinted) // Página total recebida por fax
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", printerDevice),
            };
            Statistic.AddCounter(printerDevice, countersFaxPagesPrinted);

            Counter countersFaxPagesScanned = new(CounterType.FaxPagesScanned) // Total de páginas digitalizadas para enviar por fax
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", printerDevice),
            };
            Statistic.AddCounter(printerDevice, countersFaxPagesScanned);

            Counter countersPrefax = new(CounterType.Prefax) // Total de páginas armazenadas na caixa de entrada de fax
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice),
            };
            Statistic.AddCounter(printerDevice, countersPrefax);
        }
    }
}
