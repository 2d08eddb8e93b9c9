/*
 * Reads page counters and toner capacity over SNMP for one printer model, on top of the inherited
 * statistics class. The constructor stores the device in the inherited printerDevice field, and
 * every later read uses it. LoadCountersList adds a general counter, a combined page counter and a
 * duplex counter. It then appends the per-function counters from GetPapersByFunc, which probes
 * function ids 1 to 36 through GetCommonCounter and folds unlisted ids into one PageOthers
 * counter.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class B420 : OkidataStatistics
    {
        /// <summary>
        /// Base OID for the per-function reads; callers append a column digit (4 is read into Mono,
        /// 3 into Color) and then an id, so id 9 gives this prefix followed by 4.9 and 3.9.
        /// </summary>
        private const string Oid = ".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.";

        public B420(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Normal pages by media
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Counter> GetPapersByFunc()
        {
            List<Counter> listCounter = new List<Counter>();
            // Ids run from 1 through 36; extending the range means growing this array, since the
            // loop only visits its entries.
            int[] funcId = new int[36];
            for (int i = 0; i < funcId.Length; i++)
            {
                funcId[i] = i + 1;
            }
            Counter cSpecialCounter = null;
            Counter cOthers = new Counter(CounterType.PageOthers);

            foreach (var id in funcId)
            {
                // Reset on each pass so the counter from the previous id is never added twice.
                cSpecialCounter = null;
                switch (id)
                {
                    case 2:
                        cSpecialCounter = GetCommonCounter(CounterType.PageEmailIn, id);
                        break;
                    case 3:
                        cSpecialCounter = GetCommonCounter(CounterType.PageStandard, id);
                        break;
                    case 4:
                        cSpecialCounter = GetCommonCounter(CounterType.PageRawColor, id);
                        break;
                    case 5:
                        cSpecialCounter = GetCommonCounter(CounterType.PageEmailOut, id);
                        break;
                    case 9:
                        cSpecialCounter = GetCommonCounter(CounterType.PageFaxIn, id);
                        break;
                    case 14:
                        cSpecialCounter = GetCommonCounter(CounterType.PageFaxOut, id);
                        break;                    
                    // Any id not listed above is read as PageOthers and merged: with Mono 10 and
                    // Color 5 for id 7, cOthers gains 10 and 5, and the temporary counter is
                    // nulled so it is not added on its own.
                    default:
                        cSpecialCounter = GetCommonCounter(CounterType.PageOthers, id);
                        if (cSpecialCounter != null)
                        {
                            cOthers.Mono += cSpecialCounter.Mono;
                            cOthers.Color += cSpecialCounter.Color;
                            cSpecialCounter = null;
                        }
                        break;
                }
                if (cSpecialCounter != null)
                {
                    listCounter.Add(cSpecialCounter);
                }
            }
            // Total is rebuilt from the merged Mono and Color, and the PageOthers entry is only
            // added when that total is positive.
            cOthers.Total = cOthers.Mono + cOthers.Color;
            if (cOthers.Total > 0)
            {
                listCounter.Add(cOthers);
            }
            return listCounter;
        }
        /// <summary>
        /// Common counters for common trays
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private Counter GetCommonCounter(CounterType type, int id)
        {
            // Both halves are always fetched; a counter whose Mono plus Color is not above zero
            // comes back as null, which GetPapersByFunc treats as absent.
            Counter counter = new Counter(type);
            string oid = $"{Oid}{4}.{id}";
            counter.Mono = SnmpHelper.GetResponseInt32(oid, this.printerDevice);
            oid = $"{Oid}{3}.{id}";
            counter.Color = SnmpHelper.GetResponseInt32(oid, this.printerDevice);
            counter.Total = counter.Mono + counter.Color;
            return (counter.Total > 0) ? counter : null;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Every toner cartridge loaded by the base class gets the same capacity from one fixed
            // OID, so several toner entries end up with identical MaxCapacity.
            foreach (var item in this.printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.TonerCartridge)
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1", this.printerDevice);
                }
            }
        }




        public override void LoadCountersList()
        {              
            //"General counter"
            Counter cGeneral = new Counter(CounterType.Page);
            cGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice, 0);
            Statistic.AddCounter(this.printerDevice, cGeneral);
     
            
            // pages
            Counter c4 = new Counter(CounterType.PageRawBlack);
            // Uses id 100 with the same column digits as GetCommonCounter, but unlike that method
            // this counter is added even when its total is zero.
            c4.Color = SnmpHelper.GetResponseInt32($"{Oid}{3}{'.'}{100}", this.printerDevice, 0);
            c4.Mono = SnmpHelper.GetResponseInt32($"{Oid}{4}{'.'}{100}", this.printerDevice, 0);
            c4.Total = c4.Mono + c4.Color;
            Statistic.AddCounter(this.printerDevice, c4);

            // duplex
            Counter cDuplex = new Counter(CounterType.PageDuplexUnit);
            //Duplex unit pages (2)
            cDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", this.printerDevice, 0);
            //Duplex unit pages (2) MONO
            cDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", this.printerDevice, 0);
            cDuplex.Total = cDuplex.Mono + cDuplex.Color;
            Statistic.AddCounter(this.printerDevice, cDuplex);

            //FuncType
            this.printerDevice.CountersList.AddRange(GetPapersByFunc());
        }

        private int GetSpecialCounter(string baseOid, int region, int id)
        {
            return SnmpHelper.GetResponseInt32(string.Format("{0}.{1}.{2}", baseOid, region, id), this.printerDevice);
        }
    }
}
