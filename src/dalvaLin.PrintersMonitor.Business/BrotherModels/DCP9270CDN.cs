/*
 * Reads the same kind of device as its siblings, but reuses the inherited loaders and then patches
 * their results. LoadCountersList lets the base class fill the device's counter list, then
 * rewrites the values of selected counter types in place from private SNMP values.
 * LoadSuppliesList replaces the device's supply list with entries parsed from one private byte
 * string and drops those whose description mentions a unit. It falls back to the inherited loader
 * only when that reply is empty. Capability flags are fixed to true, not queried.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP9270CDN : BrotherStatistics
    {
        public DCP9270CDN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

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
            // The base call must come first, because the loop only edits counters already in the
            // list. A counter type the base did not add gets no values here.
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.PagesTotal)
                {
                    // The total counter keeps the Total the base gave it, but its mono and color
                    // split is cleared to zero.
                    counter.Mono = 0;
                    counter.Color = 0;

                    continue;
                }

                if (counter.Type == CounterType.PagesPrinted)
                {
                    // Mono, color and total are all re-read, so any values the base stored for
                    // these types are overwritten.
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
                    continue;
                }

                if (counter.Type == CounterType.PagesCopies)
                {
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
                    continue;
                }

                if (counter.Type == CounterType.PagesFax)
                {
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
                    continue;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The base loader runs only in the else branch. Parsed private data therefore replaces
            // the generic supplies instead of adding to them, which is the opposite of DCP9045CDN.
            var supplyInfo = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            if (supplyInfo.Trim() != string.Empty)
            {
                try
                {
                    string[] suppliesData = null;

                    // The reply is turned into bytes the same way as in DCP9045CDN. The longest
                    // replacement patterns go first, so shorter ones cannot split them.
                    if (!supplyInfo.ToLower().Contains(" ff") && !supplyInfo.ToLower().Contains("-ff"))
                    {
                        supplyInfo = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                        supplyInfo = supplyInfo.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                        supplyInfo = supplyInfo.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                        supplyInfo = supplyInfo.Replace("01-02-20", "01-02-00");
                    }

                    suppliesData = supplyInfo.Trim().Split('-');

                    if (suppliesData.Length == 1)
                    {
                        suppliesData = supplyInfo.Trim().Split(' ');                        
                    }                    

                    List<byte> bytes = new List<byte>();

                    foreach (string s in suppliesData)
                    {
                        bytes.Add(byte.Parse(s, System.Globalization.NumberStyles.HexNumber));                        
                    }

                    var engine = new PrivateMibInfoMaintenance(bytes);
                    engine.DoParser();

                    // The device's list is set to the parser's list, and only the removals below
                    // change it afterwards.
                    printerDevice.SuppliesList = engine.SuppliesList;

                    // The loop walks a snapshot copy. Remove on the device's list then cannot
                    // disturb the enumeration, even when the device holds the parser's own list
                    // object. Every entry whose description contains "unit" in any letter case is
                    // dropped.
                    foreach (var supply in new List<Supply>(engine.SuppliesList))
                    {
                        if(supply.Description.ToLower().Contains("unit"))
                        {
                            printerDevice.SuppliesList.Remove(supply);
                        }
                    }
                }
                catch
                {
                    // Read, parse and parser errors go to the caller. The base loader is not used
                    // as a fallback when parsing fails.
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
