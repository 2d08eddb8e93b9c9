/*
 * Reads one device's page counters over SNMP and registers each one as a Counter through
 * Statistic.AddCounter. It also fills in missing supply part numbers. The constructor stores the
 * device that every later SnmpHelper read in the class targets. LoadCountersList builds the
 * general counters first (total, print, life-cycle, copy, original, scan and print totals). It
 * then builds per-paper-size counters, whose index layout depends on whether one probe value
 * parses as an integer, and ends with GetSpecificColorLevel. LoadSuppliesList lets the base class
 * load supplies before it patches their part numbers.
 */
using System;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Counter and supply reader for one device model. The _printerDevice field it uses is not
    /// declared here, so it comes from the base class, and the constructor is what sets it.
    /// </summary>
    public class KyoceraFS2126MFP : KyoceraStatistics
    {
        /// <summary>
        /// The device is stored before the log call because the log line reads its manufacturer,
        /// model and resolved address from the field. Every SNMP query made later by this instance
        /// goes to this same device.
        /// </summary>
        public KyoceraFS2126MFP(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Each counter is filled from one or more SNMP integer reads and handed to
        /// Statistic.AddCounter as soon as it is complete, so counters are registered in the order
        /// written here. GetSpecificColorLevel runs last, after both size-table branches.
        /// </summary>
        public override void LoadCountersList()
        {
            // Total comes from the OidGeneral member of the base class. Mono copies Total only
            // when the device is not color; on a color device Mono is left unset by this method.
            var obj = new Counter(CounterType.TotalRectoVerso);
            obj.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            if (!this._printerDevice.IsColor)
            {
                obj.Mono = obj.Total;
            }
            Statistic.AddCounter(this._printerDevice, obj);
            // Color sums the .3 and .2 entries of the same column, and Total is computed locally
            // as Mono + Color rather than read from the device. For example, mono 1000 with
            // entries 200 and 50 gives Color 250 and Total 1250.
            var obj2 = new Counter(CounterType.PrintPage);
            obj2.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", _printerDevice);
            obj2.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", _printerDevice);
            obj2.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", _printerDevice);
            obj2.Total = obj2.Mono + obj2.Color;
            Statistic.AddCounter(this._printerDevice, obj2);
            // Built the same way as the print-page counter, from the .1 column instead of the .2
            // column, but with a fallback when the sum is zero.
            var obj3 = new Counter(CounterType.LifeCycle);
            obj3.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", _printerDevice);
            obj3.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", _printerDevice);
            obj3.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", _printerDevice);
            obj3.Total = obj3.Mono + obj3.Color;
            // A zero sum means all three per-color reads produced nothing usable. Total is then
            // read from a separate OID and booked entirely as mono. For example, reads of 0, 0 and
            // 0 followed by a fallback read of 5000 give Total 5000 and Mono 5000 while Color
            // stays 0.
            if (obj3.Total == 0)
            {
                obj3.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", _printerDevice);
                obj3.Mono = obj3.Total;
            }
            Statistic.AddCounter(this._printerDevice, obj3);
            // Color is the sum of the .3 and .2 entries of the .3 column. Total comes from a
            // different OID, and the counter is registered with Mono equal to that Total.
            var obj4 = new Counter(CounterType.Copy);
            obj4.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", _printerDevice);
            obj4.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", _printerDevice);
            obj4.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", _printerDevice);
            obj4.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", _printerDevice);
            obj4.Mono = obj4.Total;


            Statistic.AddCounter(this._printerDevice, obj4);
            // These three counters carry only a Total read straight from the device. No mono or
            // color split is set for them.
            var obj5 = new Counter(CounterType.TotalOriginalPage);
            obj5.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", _printerDevice);
            Statistic.AddCounter(this._printerDevice, obj5);
            var obj6 = new Counter(CounterType.TotalScan);
            obj6.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice);
            Statistic.AddCounter(this._printerDevice, obj6);
            var obj7 = new Counter(CounterType.TotalPrint);
            obj7.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", _printerDevice);
            Statistic.AddCounter(this._printerDevice, obj7);
            // The value at index 11 of the .6.1 column serves as a probe. If its text parses as an
            // integer, the device is handled with the longer twelve-entry size layout; otherwise
            // the shorter layout in the else branch is used.
            var count = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice).ToString();
            if (int.TryParse(count, out int PagesCount))
            {
                // In this layout the last index selects the paper size: 1 A3, 2 B4, 3 A4, 4 B5, 5
                // A5, 6 Folio, 7 Ledger, 8 Legal, 9 Letter, 10 Statement, and 11 plus 12 merged
                // into Other. Column .6 supplies Total, .7 supplies Mono and .8 supplies Color.
                var obj8 = new Counter(CounterType.A3);
                obj8.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
                obj8.Mono = obj8.Total;
                obj8.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
                obj8.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);

                Statistic.AddCounter(this._printerDevice, obj8);
                var obj11 = new Counter(CounterType.B4);
                obj11.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
                obj11.Mono = obj11.Total;
                obj11.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
                obj11.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj11);
                var obj9 = new Counter(CounterType.A4);
                obj9.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
                obj9.Mono = obj9.Total;
                obj9.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
                obj9.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj9);
                var obj12 = new Counter(CounterType.B5);
                obj12.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
                obj12.Mono = obj12.Total;
                obj12.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
                obj12.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj12);
                var obj10 = new Counter(CounterType.A5);
                obj10.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
                obj10.Mono = obj10.Total;
                obj10.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
                obj10.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj10);
                var obj13 = new Counter(CounterType.Folio);
                obj13.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
                obj13.Mono = obj13.Total;
                obj13.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
                obj13.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj13);
                var obj14 = new Counter(CounterType.Ledger);
                obj14.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
                obj14.Mono = obj14.Total;
                obj14.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
                obj14.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj14);
                var obj15 = new Counter(CounterType.Legal);
                obj15.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
                obj15.Mono = obj15.Total;
                obj15.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice);
                obj15.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj15);
                var obj16 = new Counter(CounterType.Letter);
                obj16.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
                obj16.Mono = obj16.Total;
                obj16.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
                obj16.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj16);
                var obj17 = new Counter(CounterType.Statement);
                obj17.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", _printerDevice);
                obj17.Mono = obj17.Total;
                obj17.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", _printerDevice);
                obj17.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj17);
                var obj18 = new Counter(CounterType.Other);
                obj18.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice); // other == .11 + .12
                obj18.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", _printerDevice);
                obj18.Mono = obj18.Total;
                obj18.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", _printerDevice);
                obj18.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", _printerDevice);
                // Mono and Color also accumulate both indices 11 and 12, so all three figures of
                // Other cover both entries together. For example, totals of 30 and 12 give Total
                // 42.
                obj18.Mono += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", _printerDevice);
                obj18.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj18);

            }
            else
            {
                // The shorter layout shifts the indices: 1 A4, 2 B5, 3 A5, 4 Folio, 5 Legal, 6
                // Letter, 7 Statement, and 8 plus 9 merged into Other. No A3, B4 or Ledger counter
                // is created on this path.
                var obj9 = new Counter(CounterType.A4);
                obj9.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
                obj9.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
                obj9.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj9);
                var obj11 = new Counter(CounterType.B5);
                obj11.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
                obj11.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
                obj11.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj11);
                var obj10 = new Counter(CounterType.A5);
                obj10.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
                obj10.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
                obj10.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj10);

                var obj12 = new Counter(CounterType.Folio);
                obj12.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
                obj12.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
                obj12.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj12);
                var obj13 = new Counter(CounterType.Legal);
                obj13.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
                obj13.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
                obj13.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj13);
                var obj14 = new Counter(CounterType.Letter);
                obj14.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
                obj14.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
                obj14.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj14);
                var obj16 = new Counter(CounterType.Statement);
                obj16.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
                obj16.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
                obj16.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj16);
                var obj19 = new Counter(CounterType.Other);
                obj19.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
                obj19.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
                obj19.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice); // other == .8 + .9
                obj19.Mono += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
                // Color merges the same two indices as Total and Mono, so the three figures of
                // Other stay on the same basis.
                obj19.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
                obj19.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
                Statistic.AddCounter(this._printerDevice, obj19);
            }

            // Runs after either size branch, once every counter has been added.
            GetSpecificColorLevel();
        }

        /// <summary>
        /// The base loading must run first so that SuppliesList is filled before the loop inspects
        /// it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                // ToLower makes the match case-insensitive, so "TK" anywhere in the description
                // qualifies. A PartNumber that is already set is kept; only a null or empty one
                // takes the whole description as its value.
                if (supply.Description.ToLower().Contains("tk"))
                    if (string.IsNullOrEmpty(supply.PartNumber))
                        supply.PartNumber = supply.Description;
            }
        }
    }
}
