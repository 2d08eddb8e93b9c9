/*
 * Sets fixed capability flags for one mono model and extends the Okidata base readings. The
 * capability methods assign constants and make no SNMP query. The firmware string joins four SNMP
 * values. Supplies are taken as the base loads them. Counters start from the base list, which is
 * pruned and retyped, and then eight more counters are read and added.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class ES5162LP : OkidataStatistics
    {
        public ES5162LP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each Get* override here only assigns a constant flag on printerDevice and replaces any
        /// device query the base may make.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        /// <summary>
        /// IsColor is false. LoadCountersList matches this by retyping the base color page counter
        /// to Other and setting Color to 0 on the scans counter.
        /// </summary>
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Four SNMP responses are turned into strings and joined with '¬' as the separator, giving
        /// "a¬b¬c¬d", so code that splits the result must use that character.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.56.0", this.printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.2.1.1.10.0", this.printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.1.3160.0", this.printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.1.3170.0", this.printerDevice).ToString();
        }
        /// <summary>
        /// The override adds nothing and only calls the base.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            
        }
        /// <summary>
        /// The base list must be loaded first, because the loop below edits the counters it added.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            
            // ToList iterates over a copy, so calling Remove on CountersList inside the loop does
            // not disturb the enumeration.
            foreach (var counter in this.printerDevice.CountersList.ToList())
            {
                // Every DevCountingPrinterScannerPrints counter is dropped, and every
                // EngineColorPageCount counter is kept but retyped to Other.
                if (counter.Type.Equals(CounterType.DevCountingPrinterScannerPrints)) { this.printerDevice.CountersList.Remove(counter); }
                if (counter.Type.Equals(CounterType.EngineColorPageCount)) { counter.Type = CounterType.Other; }
            }

            Counter devCounter;
            // Total and Mono are read from two different OIDs, and Color is set to 0 explicitly.
            devCounter = new Counter(CounterType.DevCountingPrinterScans)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1", this.printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", this.printerDevice),
                Color = 0
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            // Each remaining counter carries only a Total, read from an OID that differs from its
            // neighbours in a single index element.
            devCounter = new Counter(CounterType.DevCountingPrinterScansFacePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.25.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingCopierScannerSheetsFacePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.26.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingDocumentTotalFacePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.27.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingPrinterScansSheetsFacePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.28.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingDevicePageCount)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.29.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingCopierSheetsFacePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.30.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok

            devCounter = new Counter(CounterType.DevCountingPrinter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.31.1", this.printerDevice)
            };
            Statistic.AddCounter(printerDevice, devCounter);//ok


        }
    }
}
