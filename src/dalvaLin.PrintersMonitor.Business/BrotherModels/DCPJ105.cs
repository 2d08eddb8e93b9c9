/*
 * Reads the device's capability flags, page counters and supplies over SNMP. The five capability
 * methods query nothing and set their flag to true. LoadCountersList adds four counters: the
 * overall total from OidGeneral, plus printed, copied and sent-document totals with mono and
 * colour parts from the vendor's private counter table. LoadSuppliesList turns the private
 * maintenance reply into a byte list, hands it to PrivateMibInfoMaintenance, and rebuilds the
 * supply list from the parsed entries; an empty reply falls back to the base loader.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Inkjet reader. Capability flags are hard-coded, and every supply is reported as ink.
    /// </summary>
    public class DCPJ105 : BrotherStatistics
    {
        public DCPJ105(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability methods make no SNMP call, so the flags stay true whatever the device
        /// reports.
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

        /// <summary>
        /// Rows in the private table follow a fixed order: 1, 2 and 3 are printed total, colour and
        /// mono; 4, 5 and 6 are the same for copies. The total from OidGeneral has no mono or
        /// colour split.
        /// </summary>
        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.PagesTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counter2 = new Counter(CounterType.PagesPrinted);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);            
            Statistic.AddCounter(printerDevice, counter2);

            var counter3 = new Counter(CounterType.PagesCopies);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);

            // Rows 7, 8 and 9 are stored as sent documents here, while DCP9045CDN reads the same
            // rows as fax.
            var counter4 = new Counter(CounterType.PagesSendDocuments);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter4);
        }

        public override void LoadSuppliesList()
        {
            // An empty or whitespace reply means the private maintenance OID is unsupported, and
            // the base loader is used instead.
            var supplyInfo = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            if (supplyInfo.Trim() != string.Empty)
            {
                try
                {
                    string[] suppliesData = null;

                    // If the text already holds FF bytes after a space or dash, it is parsed as it
                    // is. Otherwise the raw bytes are fetched again and written as dash-separated
                    // hex, e.g. "01-04-20-20".
                    if (!supplyInfo.ToLower().Contains(" ff") && !supplyInfo.ToLower().Contains("-ff"))
                    {
                        supplyInfo = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                        // Longer patterns are replaced first, so "01-04-20-20-20" becomes
                        // "01-04-00-00-00" as a whole instead of having only its first 20
                        // rewritten.
                        supplyInfo = supplyInfo.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                        supplyInfo = supplyInfo.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                        supplyInfo = supplyInfo.Replace("01-02-20", "01-02-00");
                    }

                    // Dash splitting suits the hex form built above. A single element means the
                    // reply used spaces, so it is split again on spaces.
                    suppliesData = supplyInfo.Trim().Split('-');

                    if (suppliesData.Length == 1)
                    {
                        suppliesData = supplyInfo.Trim().Split(' ');
                    }

                    List<byte> bytes = new List<byte>();

                    foreach (string s in suppliesData)
                    {
                        // An empty token or a non-hex token makes byte.Parse throw.
                        bytes.Add(byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
                    }

                    // DoParser must run before SuppliesList is read, because the parsed entries
                    // come from it.
                    var engine = new PrivateMibInfoMaintenance(bytes);
                    engine.DoParser();

                    // PrinterDevice.SuppliesList is used through the type name, not through printerDevice,
                    // and is replaced with a new list. Supplies already typed Ink are not carried
                    // over.
                    PrinterDevice.SuppliesList = new List<Supply>();

                    foreach (var supply in engine.SuppliesList)
                    {
                        // Each non-ink entry is renamed from its colorant and retyped as ink, e.g.
                        // "Ink Cyan" when ColorantValue is Cyan.
                        if (supply.Type != SupplyType.Ink)
                        {
                            supply.Description = $"Ink {supply.ColorantValue}";
                            supply.Type = SupplyType.Ink;
                            PrinterDevice.SuppliesList.Add(supply);
                        }
                    }
                }
                catch
                {
                    // The catch only rethrows, so a parse error reaches the caller. Any failure in
                    // parsing or DoParser happens before the list is replaced, so the previous
                    // supplies stay as they were.
                    throw;
                }
            }
            else
            {
                base.LoadSuppliesList();
            }
        }
    }
}
