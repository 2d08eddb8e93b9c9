/*
 * Reports one MFC model's capabilities, reads its usage counters over SNMP and rebuilds its supply
 * list from a private maintenance byte blob. The constructor stores the PrinterDevice that every
 * override then reads from or writes into. LoadCountersList reads fixed OIDs for the copy, print,
 * impression, large-format, scan and fax counters. It then walks an id/value table and turns each
 * recognised id into another counter. LoadSuppliesList runs the base loading first, parses the
 * blob through PrivateMibInfoMaintenance, and replaces the base's colorant entries with parsed
 * developer-unit entries recast as ink cartridges.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP;
using System.Xml.Linq;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Net.Sockets;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Every override works on the inherited printerDevice field, so the constructor must have
    /// stored the device before any of them runs.
    /// </summary>
    public class MFCJ6520DW : BrotherStatistics
    {

        public MFCJ6520DW(PrinterDevice printerDevice) : base()
        {
            // Stores the device in the inherited field that all the Get and Load overrides use,
            // then logs which device is being read.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are set to fixed true values, without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor =  true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex =  true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan =  true;
        }

        public override void LoadCountersList()
        {
            // The copy total comes from OidGeneral, which is inherited rather than defined here.
            Counter copyCounter = new Counter(CounterType.COPY);
            copyCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, copyCounter);

            //print: page count 
            Counter printCounter = new Counter(CounterType.PRINT);
            // The sub-ids do not follow the assignment order: .1 feeds Total, .3 feeds Mono and .2
            // feeds Color.
            printCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            printCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            printCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, printCounter);

            //print: Media Impressions 
            Counter printMediaImpresssions = new Counter(CounterType.PRINT_MEDIA_IMPRESSIONS);
            // Same row layout as the print counter, shifted by three: .4 feeds Total, .6 feeds
            // Mono and .5 feeds Color.
            printMediaImpresssions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            printMediaImpresssions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            printMediaImpresssions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, printMediaImpresssions);

            // print: Large Format Page Count
            Counter PrintLargeFormatPageCount = new Counter(CounterType.PRINT_LARGE_FORMAT_PAGE_COUNT);
            // The total is the sum of three separate readings, e.g. 10 + 0 + 5 gives 15; the first
            // is assigned and the other two are added to it.
            PrintLargeFormatPageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            PrintLargeFormatPageCount.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            PrintLargeFormatPageCount.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, PrintLargeFormatPageCount);

            // scan
            Counter capturecounter = new Counter(CounterType.CAPTURE);
            // Scan readings are .7 for Total, .8 for Color and .9 for Mono.
            capturecounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            capturecounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            capturecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, capturecounter);

            // fax
            Counter FaxCounter = new Counter(CounterType.FAX_PAGECOUNT);
            // The fax Total is not read from the device but derived as Mono + Color, e.g. 40 mono
            // and 2 color give 42.
            FaxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
            FaxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
            FaxCounter.Total = FaxCounter.Mono + FaxCounter.Color;
            Statistic.AddCounter(printerDevice, FaxCounter);

            //fax Media Impressions
            Counter FaxMediaImpresssions = new Counter(CounterType.FAX_MEDIA_IMPRESSIONS);
            // Total is again derived from the two readings, like the fax page count above.
            FaxMediaImpresssions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", printerDevice);
            FaxMediaImpresssions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", printerDevice);
            FaxMediaImpresssions.Total = FaxMediaImpresssions.Mono + FaxMediaImpresssions.Color;
            Statistic.AddCounter(printerDevice, FaxMediaImpresssions);

            // other counters: count the table entries, then map each counter id
            int index = 0;
            int counterId = 0;
            do
            {
                index++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + index.ToString(), printerDevice).ToString()));

            for (int i = 1; i < index; i++)
            {
                // Each entry is read a second time here; an id that is not a whole number makes
                // the loop skip the entry.
                if (!int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out counterId))
                    continue;

                CounterType counterType;
                bool accumulate = false;
                // Several ids share one counter type, e.g. 26, 893 and 894 all give
                // COPY_PAGECOUNT. Each matching entry still builds its own Counter and passes it
                // to AddCounter. In the default case, continue applies to the enclosing for loop,
                // so ids not listed produce no counter.
                switch (counterId)
                {
                    case 999:
                        counterType = CounterType.TOTAL_PAGECOUNT;
                        break;
                    case 26:
                    case 893:
                    case 894:
                        counterType = CounterType.COPY_PAGECOUNT;
                        break;
                    case 898:
                        counterType = CounterType.COPY_MEDIA_IMPRESSIONS;
                        break;
                    case 25:
                    case 910:
                        counterType = CounterType.LIST_PAGECOUNT;
                        break;
                    case 46:
                        counterType = CounterType.REPORT_PAGECOUNT;
                        break;
                    case 45:
                    case 100:
                    case 899:
                        counterType = CounterType.DUPLEX_PAGECOUNT;
                        break;
                    case 890:
                        counterType = CounterType.SCAN_PAGECOUNT;
                        // Only the two scan types set accumulate, which adds the reading to Total
                        // instead of assigning it.
                        accumulate = true;
                        break;
                    case 891:
                        counterType = CounterType.SCAN_MEDIA_IMPRESSIONS;
                        accumulate = true;
                        break;
                    case 2:
                    case 892:
                        counterType = CounterType.PC_PRINT_PAGECOUNT;
                        break;
                    case 3:
                    case 909:
                        counterType = CounterType.FAX_RECEIVED_PAGECOUNT;
                        break;
                    case 1:
                    case 895:
                        counterType = CounterType.FAX_SENT_PAGECOUNT;
                        break;
                    case 903:
                        counterType = CounterType.DIRECT_PRINT_PAGECOUNT;
                        break;
                    default:
                        continue;
                }

                Counter counter = new Counter(counterType);
                // The value column uses the same index i as the id column, but under .3 instead of
                // .2.
                string valueOid = ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString();
                if (accumulate)
                    counter.Total += SnmpHelper.GetResponseInt32(valueOid, printerDevice);
                else
                    counter.Total = SnmpHelper.GetResponseInt32(valueOid, printerDevice);

                // Mono is copied from Total only when the device is not flagged as color. If
                // GetIsColor in this class has already run, IsColor is true and Mono stays unset
                // for these table counters.
                if (!printerDevice.IsColor)
                    counter.Mono = counter.Total;

                Statistic.AddCounter(printerDevice, counter);
            }
        }

        #region Supplies Level

        public override void LoadSuppliesList()
        {
            // The base call fills printerDevice.SuppliesList first; the filtering below works on
            // that list.
            base.LoadSuppliesList();
            List<Supply> SuppliesList = new List<Supply>();

            // The blob is read as a string here only to test whether it is blank; a blank reply
            // falls back to the base loading and ends the method.
            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (response.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {

                string[] ResponseArray = null;
                // The raw bytes are turned into hex text such as "01-0A-FF" and split on '-'. When
                // there is only one piece, splitting on spaces is tried instead.
                string sourceBytes = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                ResponseArray = sourceBytes.Trim().Split('-');

                if (ResponseArray.Length == 1)
                    ResponseArray = sourceBytes.Trim().Split(' ');

                List<byte> lByte = new List<byte>();
                foreach (var item in ResponseArray)
                {
                    // Each piece is parsed back from hex, e.g. "0A" becomes 10. A piece that is
                    // not hex makes byte.Parse throw, and the catch rethrows it.
                    lByte.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance pimf = new(lByte);

                pimf.DoParser();
                SuppliesList = pimf.SuppliesList;
            }
            catch
            {
                throw;
            }


            // Works on a copy because removing items from printerDevice.SuppliesList while
            // enumerating it would throw. After the loop, only entries whose ColorantValue is
            // "NoApply" remain.
            List<Supply> listOriginalDevice = new List<Supply>(printerDevice.SuppliesList);

            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.ColorantValue != "NoApply")
                {
                    listOriginalDevice.Remove(item);
                }
            }

            printerDevice.SuppliesList = listOriginalDevice;

            // Only parsed developer-unit entries are added, each recast as an ink cartridge with a
            // fixed level of -3 and a description such as "Cyan Ink" built from its colorant.
            // Parsed entries of any other type are dropped.
            foreach (var item in SuppliesList)
            {
                if (item.Type == SupplyType.TYPE_DEVELOPER_UNIT)
                {
                    item.Type = SupplyType.TYPE_INK_CARTRIDGE;
                    item.Level = -3;
                    item.Description = item.ColorantValue + " Ink";
                    Statistic.AddSupply(printerDevice, item);
                }
            }
        } 
        #endregion
    }
}
