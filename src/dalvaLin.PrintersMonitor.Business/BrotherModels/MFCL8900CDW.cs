/*
 * Models one specific colour multifunction device for the monitor: its feature flags are set to
 * fixed values, and its firmware text, supplies and counters are read over SNMP into the shared
 * printerDevice. The constructor stores the device, and every later method reads from it or writes
 * to it. LoadSuppliesList turns one SNMP status value into a byte list. PrivateMibInfoMaintenance
 * parses that list into supplies, which are then filtered and retyped before being stored on the
 * device. LoadCountersList builds one Counter per group of OIDs and hands each to
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL8900CDW : BrotherStatistics
    {
        /// <summary>
        /// The device is kept in the inherited printerDevice field, which every override below
        /// reads from or writes to, so it must be constructed with a non-null device.
        /// </summary>
        public MFCL8900CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Joins two SNMP values with a "¬" separator, so responses "A" and "B" produce "A¬B";
            // a caller that needs the parts back must split on that character.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.24.0", printerDevice).ToString()+"¬"
                + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0", printerDevice).ToString();
        }

        /// <summary>
        /// The capability flags here and in the next four methods are fixed true for this class and
        /// ignore anything the device reports.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            //MFC-L8900CDW
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            //MFC-L8900CDW
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The same status OID is read twice: here as text to decide the format, and again
            // below as raw bytes when the text form can't be parsed directly.
            var listStatus = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // An empty or whitespace-only response hands the whole job to the base implementation,
            // and this method then returns without parsing.
            if (listStatus.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] bytesArr = null;

                // A text response that already contains a hex byte "ff" after a space or dash is
                // parsed as it stands; any other response is re-read as raw bytes.
                if (listStatus.ToLower().Contains(" ff") || listStatus.ToLower().Contains("-ff"))
                {
                    //Nessa parte do retorno do byte a virgula é o ponto
                    //em alguns modelo este valor vem valor vem com ponto e nao com virgula, nesse caso a parte detro do if deve ser ignorada
                }
                else
                {
                    // BitConverter.ToString renders bytes as upper-case hex pairs joined by
                    // dashes, e.g. {0x01,0x04,0x20} becomes "01-04-20", which is the form the
                    // Replace calls and Split('-') below expect.
                    listStatus = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                    // The longest pattern runs first: "01-04-20-20-20" turns fully into
                    // "01-04-00-00-00". If the shortest ran first it would give "01-04-00-20-20",
                    // the longer patterns would no longer match, and 0x20 bytes would be left
                    // behind.
                    listStatus = listStatus.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    listStatus = listStatus.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    listStatus = listStatus.Replace("01-02-20", "01-02-00");
                }

                // The dash split handles the BitConverter form; if no dash is present the whole
                // string comes back as one element and the space-separated form is tried instead.
                bytesArr = listStatus.Trim().Split('-');

                // Space-separated example: "01 04 ff" becomes ["01","04","ff"].
                if (bytesArr.Length == 1)
                {
                    bytesArr = listStatus.Trim().Split(' ');
                }

                var bytes = new List<byte>();
                foreach (var b in bytesArr)
                {
                    // A token that is not valid hex, or is empty because of doubled separators,
                    // makes byte.Parse throw. A value above ff overflows the byte. Either
                    // exception leaves the method through the rethrow below.
                    bytes.Add(byte.Parse(b, NumberStyles.HexNumber));
                }

                // The parser receives the byte list and fills SuppliesList when DoParser runs, so
                // DoParser must be called before the list is read.
                var suppliesEngine = new PrivateMibInfoMaintenance(bytes);
                suppliesEngine.DoParser();

                // The loop runs over a copy so that removals from the parser's own list don't
                // invalidate the enumerator.
                foreach (var supply in new List<Supply>(suppliesEngine.SuppliesList))
                {
                    // The match is on a substring, so any description containing "ink" or "unit"
                    // anywhere is dropped. A removed supply still passes through the type checks
                    // below, but that no longer affects the stored list.
                    if (supply.Description.ToLower().Contains("ink") ||
                        supply.Description.ToLower().Contains("unit"))
                    {
                        suppliesEngine.SuppliesList.Remove(supply);
                    }

                    // The type checks are independent, so a description matching more than one
                    // keeps the last one assigned: "belt laser" ends as Scanner.
                    if (supply.Description.ToLower().Contains("belt"))
                    {
                        supply.Type = SupplyType.TransferRoller;
                    }

                    if (supply.Description.ToLower().Contains("laser"))
                    {
                        supply.Type = SupplyType.Scanner;
                    }

                    if (supply.Description.ToLower().Contains("pf kit"))
                    {
                        supply.Type = SupplyType.MaintenanceKit;
                    }
                }

                // The device receives the parser's own list, already filtered in place, rather
                // than a copy.
                printerDevice.SuppliesList = suppliesEngine.SuppliesList;
            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            var counterNew = new Counter(CounterType.Printed);
            // Printed comes from the inherited OidGeneral. Every other counter below reads OIDs
            // specific to this model.
            counterNew.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);            
            Statistic.AddCounter(printerDevice, counterNew);

            var counter = new Counter(CounterType.Page);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counterPrintedSheets = new Counter(CounterType.PrintedSheets);
            counterPrintedSheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counterPrintedSheets.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            counterPrintedSheets.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrintedSheets);

            var counterMpTrayOptionPrintedPages = new Counter(CounterType.MpTrayOptionPrintedPages);
            counterMpTrayOptionPrintedPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterMpTrayOptionPrintedPages);

            var counterJamInOriginPages = new Counter(CounterType.JamInOriginPages);
            counterJamInOriginPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterJamInOriginPages);

            var counterJamInOrigin1Pages = new Counter(CounterType.JamInOrigin1Pages);
            counterJamInOrigin1Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, counterJamInOrigin1Pages);

            var counterJamInOrigin2Pages = new Counter(CounterType.JamInOrigin2Pages);
            counterJamInOrigin2Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterJamInOrigin2Pages);

            var counterBTrayJamInOriginPages = new Counter(CounterType.BTrayJamInOriginPages);
            counterBTrayJamInOriginPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4", printerDevice);
            Statistic.AddCounter(printerDevice, counterBTrayJamInOriginPages);

            var counterCopy = new Counter(CounterType.Copy);
            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.13", printerDevice);
            counterCopy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", printerDevice);
            counterCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.15", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopy);

            var counterScanned = new Counter(CounterType.Scanned);
            // Each part of Scanned is the sum of two OIDs: if the first returns 10 and the second
            // 5, Mono becomes 15. Color and Total are built the same way from their own pairs.
            counterScanned.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.12", printerDevice) + 
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counterScanned.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", printerDevice) + 
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            counterScanned.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.10", printerDevice) + 
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned);

            var counterManualFeederCount = new Counter(CounterType.ManualFeederCount);
            counterManualFeederCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.18", printerDevice);
            counterManualFeederCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.19", printerDevice);
            counterManualFeederCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.17", printerDevice);
            Statistic.AddCounter(printerDevice, counterManualFeederCount);
        }
    }
}
