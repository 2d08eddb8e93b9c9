/*
 * Reads one device's counters over SNMP, and each counter created here records Mono equal to Total
 * with no color figure. After four fixed counters and GetSpecificScans, it walks a table of size
 * names by increasing index until a name comes back empty. It maps known names to counter types
 * and reads each count from the same index in the .6.1 column. LoadSuppliesList runs the base
 * supply loading and then rewrites counters already present in CountersList, so it only affects
 * counters collected before it is called.
 */
using System;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFS3040MFP : KyoceraStatistics
    {
        public KyoceraFS3040MFP(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }

        #region DLLAbstract
        /// <summary>
        /// Fixed counters are registered first, then GetSpecificScans runs, then the walk over the
        /// size-name table.
        /// </summary>
        public override void LoadCountersList()
        {

            var counter = new Counter(CounterType.TotalRectoVerso);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintPage);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.LifeCycle);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);
            GetSpecificScans();
            string size = null;
            int loopIndex = 1;
            // The loop stops only when a name read comes back empty. An unrecognized name is
            // skipped by advancing the index without adding a counter. For example, index 1
            // reading "A4" creates an A4 counter whose Total comes from .6.1.1.
            while (true)
            {
                size = SnmpHelper.GetResponse($@".1.3.6.1.4.1.1347.42.2.1.1.1.2.1.{loopIndex}", _printerDevice).ToString();
                if (string.IsNullOrEmpty(size))
                    break;

                switch (size.ToLower())
                {
                    case "a4":
                        counter = new Counter(CounterType.A4);
                        break;
                    case "b5":
                        counter = new Counter(CounterType.B5);
                        break;
                    case "a5":
                        counter = new Counter(CounterType.A5);
                        break;
                    case "folio":
                        counter = new Counter(CounterType.Folio);
                        break;
                    case "legal":
                        counter = new Counter(CounterType.Legal);
                        break;
                    case "letter":
                        counter = new Counter(CounterType.Letter);
                        break;
                    case "statement":
                        counter = new Counter(CounterType.Statement);
                        break;
                    // "other1" starts the Other counter. "other2" creates nothing: it overwrites
                    // Total and Mono of the first Other counter found in CountersList with the
                    // value at its own index. Its continue skips the AddCounter call below.
                    case "other1":
                        counter = new Counter(CounterType.Other);
                        break;
                    case "other2":
                        foreach (var count in _printerDevice.CountersList)
                        {
                            if (count.Type == CounterType.Other)
                            {
                                counter = count;
                                counter.Total = SnmpHelper.GetResponseInt32($@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.{loopIndex}", _printerDevice);
                                counter.Mono = counter.Total;
                                break;
                            }
                        }
                        loopIndex++;
                        continue;
                    default:
                        loopIndex++;
                        continue;
                }
                // Reached only for recognized names. One loopIndex addresses both the name column
                // (.2.1) and the count column (.6.1), so the two tables must line up by index.
                counter.Total = SnmpHelper.GetResponseInt32($@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.{loopIndex}", _printerDevice);
                counter.Mono = counter.Total;
                Statistic.AddCounter(_printerDevice, counter);
                loopIndex++;
            }
        }


        /// <summary>
        /// After the base supply loading, the TotalRectoVerso counter has Mono and Color set to
        /// zero, and any TotalPrint counter is retyped as TotalScan.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var counter in this._printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalRectoVerso)
                    counter.Mono = counter.Color = 0;

                if (counter.Type == CounterType.TotalPrint)
                    counter.Type = CounterType.TotalScan;
            }
        }
        #endregion
    }
}
