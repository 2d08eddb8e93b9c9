/*
 * Reads counters for a KM2820 over SNMP and delegates its supplies to the KM2810 routine. A fixed
 * set of job and list counters is read first. Then a paper-size table is walked from index 1: the
 * name at each row picks a counter type and the value at the same row fills it, until a row's name
 * is empty.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraKM2820 : KyoceraStatistics
{
    public KyoceraKM2820(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    
    public override void LoadCountersList()
    {
        // Every job counter here copies Total into Mono; the list counters below keep only Total.
        Counter counter = new Counter(CounterType.Copy);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Page);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Print);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Scan);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PrintableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.CopiableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PrintableList2);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ScannableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ScannableList2);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        string page = null;
        int index = 1;
        
        while (true)
        {
            // Names come from the .2.1.1.1.2.1 column and values from the .6.1 column at the same
            // index, so row 3 named "A4" fills an A4 counter from .6.1.3.
            page = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.2.1." + index.ToString(), printerDevice).ToString();
            if (String.IsNullOrEmpty(page))
            {
                // An empty name ends the walk, so a table with rows 1 to 8 stops at index 9.
                break;
            }

            // An unknown name is skipped and the walk moves on to the next index.
            switch (page.ToLower())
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
                case "other1":
                    counter = new Counter(CounterType.OthersB5);
                    break;
                case "other2":
                    // other2 creates no counter: it looks up the OthersB5 counter registered by an
                    // earlier other1 row and sets its Total and Mono from this row, without a
                    // second AddCounter; with no earlier other1 row nothing is set.
                    foreach (var c in printerDevice.CountersList)
                    {
                        if (c.Type == CounterType.OthersB5)
                        {
                            counter = c;
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + index.ToString(), printerDevice);
                            counter.Mono = counter.Total;
                            break;
                        }
                    }

                    // The increment is repeated here because continue skips the one at the end of
                    // the loop; without it the same row would be read forever.
                    index++;
                    continue;
                default:
                    index++;
                    continue;
            }

            // Only matched names reach this point, and each of them assigns a fresh counter, so
            // the counter left over from the fixed reads above is never registered twice.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + index.ToString(), printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
            index++;
        }
    }
    
    public override void LoadSuppliesList()
    {
        // The KM2810 routine receives this printerDevice, so the supplies it adds land on this
        // device.
        new KyoceraKM2810(printerDevice).LoadSuppliesList();
    }
}
