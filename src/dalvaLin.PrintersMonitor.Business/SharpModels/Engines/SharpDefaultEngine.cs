/*
 * Reads Sharp counters over SNMP in two passes. LoadCountersList adds a total counter from
 * OidGeneral. It then walks a description column with GetNext, mapping each description to its row
 * suffix. GetSharpCounters reads the matching value column for each description it recognizes and
 * adds the value into Counter objects chosen by the lowercased label. Finally, missing totals are
 * derived from Mono plus Color, and every counter, empty ones included, is handed to
 * Statistic.AddCounter, while supplies come unchanged from SharpStatistics.
 */
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;
using System.Diagnostics;
// ReSharper disable All
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines
{
    public class SharpDefaultEngine : SharpStatistics
    {

        public SharpDefaultEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Sharp 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            //Get total counter
            var totalCounter = new Counter(CounterType.Total);
            // This total comes from the general OID rather than from the table walked below.
            totalCounter.Total = Convert.ToInt32(SnmpHelper.GetResponseInt32(OidGeneral, printerDevice));
            Statistic.AddCounter(printerDevice, totalCounter);

            //Get all counters
            var counterValues = new Dictionary<string, string>();
            var objId = ".1.3.6.1.4.1.2385.1.1.19.2.1.4";
            // objId is passed by ref and replaced with the OID of the returned row, so each call
            // moves one step along the table.
            var response = SnmpHelper.GetNextResponse(ref objId, printerDevice);
            // The walk stops once GetNext leaves the description column (the returned OID no
            // longer contains the prefix) or returns no value.
            while (objId.Contains("1.3.6.1.4.1.2385.1.1.19.2.1.4"))
            {
                if (response == null)
                    break;
                var valuedescription = response.ToString();
                // Stripping the prefix keeps the row suffix. ".1.3.6.1.4.1.2385.1.1.19.2.1.4.1.5"
                // becomes "..1.5", and the check below drops one dot to give ".1.5". Without a
                // leading dot, the OID becomes ".1.5" directly and is left alone. Either form can
                // then be appended to the value column's OID.
                var val = objId.Replace("1.3.6.1.4.1.2385.1.1.19.2.1.4", "");

                if (val.ToCharArray()[1].Equals('.'))
                    val = val.Remove(0, 1);
                // What is stored is the suffix, not the count; the counts are read one by one in
                // GetSharpCounters.
                counterValues.Add(valuedescription, val);
                response = SnmpHelper.GetNextResponse(ref objId, printerDevice);
            }
            //Set counters values
            GetSharpCounters(counterValues);
        }


        private void GetSharpCounters(Dictionary<string, string> counterValues)
        {

            var printsCounter = new Counter(CounterType.Print);
            var fullColorPrintCounter = new Counter(CounterType.A3FullColorPrint);
            var copiesCounter = new Counter(CounterType.Copy);
            var printTotalCounter = new Counter(CounterType.PrintTotal);
            var duplexCounter = new Counter(CounterType.Duplex);
            var scanCounter = new Counter(CounterType.Other);
            var fax = new Counter(CounterType.FaxSent);
            var postCardCounter = new Counter(CounterType.PostCardCounter);
            var email = new Counter(CounterType.Email);
            var receivedCounter = new Counter(CounterType.Received);
            var singleColorTotalCounter = new Counter(CounterType.SingleColorTotal);

            var copyAndPrintFullColorCounter = new Counter(CounterType.CopyAndPrint);

            var scantoHDDCounter = new Counter(CounterType.ScanToHDD);
            var individualScanCounter = new Counter(CounterType.Individual);
            var distributeScanCounter = new Counter(CounterType.Distribute);

            var scanCountTotalCounterA3 = new Counter(CounterType.ScanHDDA3FullColorAndMono);

            foreach (KeyValuePair<string, string> kvp in counterValues)
            {
                // A label must match a case exactly after lowercasing, spaces and punctuation
                // included; anything else is ignored.
                switch (kvp.Key.ToLower())
                {
                    case "prints":
                        // Each recognized row is a separate SNMP GET, so n recognized rows cost n
                        // requests after the walk.
                        printsCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "black & white print count":
                        printsCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color print count":
                    case "single color print count":
                    case "two color print count":
                    case "three color print count":
                        printsCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;


                    case "duplex":
                        duplexCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "copies":
                        copiesCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "black & white copy count":
                        copiesCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color copy count":
                    case "single color copy count":
                    case "three color total count":
                    case "two color copy count":
                        copiesCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "black & white total count":
                        printTotalCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color total count":
                        fullColorPrintCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "two color total count":
                        copyAndPrintFullColorCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "single color total count":
                        singleColorTotalCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;



                    // The "other" rows fill the counter typed Other, split only into Mono and
                    // Color.
                    case "black & white other count":
                        scanCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color other count":
                        scanCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;



                    case "scan to hdd":
                        scantoHDDCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "black & white scan to hdd count":
                        scantoHDDCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color scan to hdd count":
                    case "two color scan to hdd count":
                        scantoHDDCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;


                    case "prints (document filing)":
                        individualScanCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "black & white document filing print count":
                        individualScanCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "full color document filing print count":
                    case "two color document filing print count":
                    case "single color document filing count":
                        individualScanCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "document feeder":
                        email.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "fax send":
                        fax.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "fax receive":
                        receivedCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "scan to e-mail/ftp":
                        distributeScanCounter.Total += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "black & white scanner count":
                        distributeScanCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                    case "full color scanner count":
                        distributeScanCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;


                    // Every A3-or-above row, whatever its job kind, collapses into one counter:
                    // black & white rows go into Mono and all color rows into Color.
                    case "black & white copy count (a3 or above)":
                    case "black & white document filing print count (a3 or above)":
                    case "black & white other count (a3 or above)":
                    case "black & white print count (a3 or above)":
                    case "black & white total count (a3 or above)":
                        scanCountTotalCounterA3.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "single color total count (a3 or above)":
                    case "single color copy count (a3 or above)":
                    case "two color copy count (a3 or above)":
                    case "full color copy count (a3 or above)":
                    case "two color total count (a3 or above)":
                    case "full color document filing print count (a3 or above)":
                    case "full color other count (a3 or above)":
                    case "full color print count (a3 or above)":
                    case "full color total count (a3 or above)":
                    case "single color document filing print count (a3 or above)":
                    case "two color document filing print count (a3 or above)":
                        scanCountTotalCounterA3.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;


                    // Postcard rows collapse the same way into a single counter.
                    case "black & white copy count (postcard)":
                    case "black & white print count(postcard)":
                    case "black & white total count(postcard)":
                    case "black & white document filing print count(postcard)":
                        postCardCounter.Mono += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;

                    case "two color total count(postcard)":
                    case "single color total count(postcard)":
                    case "full color copy count (postcard)":
                    case "full color print count(postcard)":
                    case "full color total count(postcard)":
                    case "full color document filing print count(postcard)":
                    case "single color copy count(postcard)":
                    case "single color document filing print count(postcard)":
                    case "two color copy count(postcard)":
                    case "two color document filing print count(postcard)":
                        postCardCounter.Color += Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2385.1.1.19.2.1.3" + kvp.Value, printerDevice));
                        break;
                }
            }

            // A device total wins when present; Total is derived from Mono plus Color only when no
            // nonzero total row was read. With no "prints" row, 1200 black & white and 300 full
            // color prints give a Total of 1500. A "prints" row of 1600 would be kept as is.
            if (printsCounter.Total == 0)
                printsCounter.Total = printsCounter.Mono + printsCounter.Color;
            Statistic.AddCounter(printerDevice, printsCounter);

            if (copiesCounter.Total == 0)
                copiesCounter.Total = copiesCounter.Mono + copiesCounter.Color;
            Statistic.AddCounter(printerDevice, copiesCounter);

            // These counters are added as read, so one whose label never appeared still goes in
            // with zeros.
            Statistic.AddCounter(printerDevice, duplexCounter);
            Statistic.AddCounter(printerDevice, copyAndPrintFullColorCounter);
            Statistic.AddCounter(printerDevice, fullColorPrintCounter);
            Statistic.AddCounter(printerDevice, singleColorTotalCounter);
            Statistic.AddCounter(printerDevice, printTotalCounter);

            // Unlike prints and copies, this total is always Mono plus Color, since no case writes
            // a device total for it.
            scanCounter.Total = scanCounter.Color + scanCounter.Mono;
            Statistic.AddCounter(printerDevice, scanCounter);

            // Scan to HDD, document filing and scan to e-mail/FTP follow the prints rule: a
            // nonzero device total is kept, otherwise Mono plus Color is used.
            if (scantoHDDCounter.Total == 0)
                scantoHDDCounter.Total = scantoHDDCounter.Mono + scantoHDDCounter.Color;
            Statistic.AddCounter(printerDevice, scantoHDDCounter);

            // The total is settled here, but the counter itself is added a few lines later, after
            // the fax, received and email counters.
            if (individualScanCounter.Total == 0)
                individualScanCounter.Total = individualScanCounter.Mono + individualScanCounter.Color;

            Statistic.AddCounter(printerDevice, fax);
            Statistic.AddCounter(printerDevice, receivedCounter);
            Statistic.AddCounter(printerDevice, email);
            Statistic.AddCounter(printerDevice, individualScanCounter);

            if (distributeScanCounter.Total == 0)
                distributeScanCounter.Total = distributeScanCounter.Mono + distributeScanCounter.Color;
            Statistic.AddCounter(printerDevice, distributeScanCounter);

            // The A3 and postcard totals always become Mono plus Color, because no case writes
            // their Total directly.
            scanCountTotalCounterA3.Total = scanCountTotalCounterA3.Mono + scanCountTotalCounterA3.Color;
            Statistic.AddCounter(printerDevice, scanCountTotalCounterA3);

            postCardCounter.Total = postCardCounter.Mono + postCardCounter.Color;
            Statistic.AddCounter(printerDevice, postCardCounter);
        }


        public override void LoadSuppliesList()
        {
            // Supplies come unchanged from SharpStatistics.
            base.LoadSuppliesList();
        }
    }
}
