/*
 * Reads statistics for one Brother model over SNMP and writes them onto the shared printerDevice
 * held in the inherited field. Capability flags are fixed to true. Counters are read from fixed
 * private OIDs and registered through Statistic.AddCounter. For supplies, a maintenance block is
 * read as text, falling back to the base loader when it is blank. Otherwise it is normalised into
 * hex bytes, decoded by PrivateMibInfoMaintenance, and filtered by description.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCJ430W : BrotherStatistics
    {

        /// <summary>
        /// Stores the device in the inherited printerDevice field that every override reads and
        /// writes, then logs manufacturer, model and resolved address at debug level.
        /// </summary>
        public MFCJ430W(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));

        }

        /// <summary>
        /// The capability flags below are hard-coded to true, so no SNMP query is made and the
        /// device's replies do not affect them.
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
            printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {

            // Total comes from the inherited OidGeneral; each counter below is built, filled from
            // fixed private OIDs and passed to Statistic.AddCounter before the variable is reused
            // for the next one.
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PagesDoneAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copies);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
            // The Copies total is derived rather than read: mono 120 and color 80 give 200.
            counter.Total = (counter.Mono + counter.Color);
            Statistic.AddCounter(printerDevice, counter);



            counter = new Counter(CounterType.Scanned);

            // Scanned carries only a Total, the sum of three sibling OIDs ending in .1, .2 and .3.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);

            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);

            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // The list is replaced first, so both the fallback branch and the parser path start
            // from an empty list.
            printerDevice.SuppliesList = new List<Supply>();
            
            // A blank text reply sends the method to the base loader and skips the description
            // filtering at the end.
            var aux = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            
            if (aux.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                
                string[] vAux = null;

                // Text that lacks "ff" after a space or a dash, in any case, is not used as is;
                // the same OID is re-read as raw bytes, which BitConverter.ToString renders as
                // uppercase hex pairs joined by dashes.
                if (!aux.ToLower().Contains(" ff") && !aux.ToLower().Contains("-ff"))
                {
                    aux = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Longer patterns are replaced first: "01-04-20-20-20" becomes
                    // "01-04-00-00-00" in one step, whereas replacing "01-04-20" first would leave
                    // "01-04-00-20-20", which the longer pattern no longer matches.
                    aux = aux.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    aux = aux.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    aux = aux.Replace("01-02-20", "01-02-00");
                }

                // Dashed text splits into pairs; text with no dash yields a single piece, so it is
                // split on spaces instead.
                vAux = aux.Trim().Split('-');

                if (vAux.Length == 1)
                {
                    vAux = aux.Trim().Split(' ');
                }

                List<byte> vBulk = new List<byte>();

                foreach (string value in vAux)
                {
                    
                    // Every piece must be one hex byte; an empty or malformed piece makes
                    // byte.Parse throw, and the catch below rethrows it to the caller.
                    vBulk.Add(byte.Parse(value, System.Globalization.NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance parser = new PrivateMibInfoMaintenance(vBulk);

                parser.DoParser();

                printerDevice.SuppliesList.AddRange(parser.SuppliesList);
            }
            catch
            {
                throw;
            }

            // Removals go to a copy because the loop enumerates the live list. Matching is a
            // case-insensitive substring test, so "Drum Unit" is dropped, as is any description
            // containing "toner/ink".
            var ListRemove = new List<Supply>(printerDevice.SuppliesList);

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("unit") > -1)
                {
                    ListRemove.Remove(supply);
                }
                if (supply.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    ListRemove.Remove(supply);
                }
            }

            printerDevice.SuppliesList = ListRemove;
        }

    }
}
