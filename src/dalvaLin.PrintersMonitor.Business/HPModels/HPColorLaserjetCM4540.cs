/*
 * Reads capabilities, firmware, counters and supplies for one HP colour multifunction model over
 * SNMP, with capability flags set to true without querying the device. Counters come from the
 * generic FutureSmart and duplex engines, followed by print, copy, scan and fax counters read one
 * OID each into Total. Supplies are loaded by the base class, then each gets a part number taken
 * from its description and its type remapped.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserjetCM4540 : HPStatistics
    {
        public HPColorLaserjetCM4540(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            try
            {

                // Unlike the CM3530 class, the response is passed through ToString before hex
                // decoding; a null response or a decoded string under two characters throws and
                // yields an empty version.
                string dataCode = HexToString(SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString()).Remove(0, 2);
                string revision = HexToString(SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString()).Remove(0, 2);
                return dataCode + "¬" + revision;
            }
            catch
            {
                return string.Empty;
            }
        }
        
        public override void LoadCountersList()
        {                        
            HPFutureSmartDefault impression = new HPFutureSmartDefault(device);
            impression.LoadCountersList();
            HPDuplexEngine duplexes = new HPDuplexEngine(device);
            duplexes.LoadCountersList();

            // Each of these counters fills only Total from a single OID and is added straight
            // away, so a new Counter is constructed before each read.
            Counter counter = new Counter(CounterType.PagesPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", device);
            Statistic.AddCounter(device, counter);
            counter = new Counter(CounterType.PagesCopied);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.90.0", device);
            Statistic.AddCounter(device, counter);
            counter = new Counter(CounterType.PagesScanned);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", device);
            Statistic.AddCounter(device, counter);

            counter = new Counter(CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", device);
            Statistic.AddCounter(device, counter);
            counter = new Counter(CounterType.ColorCopy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", device);
            Statistic.AddCounter(device, counter);

            // Fax is read as three counters, black, total and colour, each from its own OID.
            counter = new Counter(CounterType.FaxBlack); 
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", device);
            Statistic.AddCounter(device, counter);
            counter = new Counter(CounterType.FaxTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", device);
            Statistic.AddCounter(device, counter);
            counter = new Counter(CounterType.FaxColor);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", device);
            Statistic.AddCounter(device, counter);            
            counter = new Counter(CounterType.CounterCopies);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", device);
            Statistic.AddCounter(device, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();           
            // Part number fix
            foreach (Supply item in device.SuppliesList)
            {
                // Part number is the last word of the description, up to 9 characters, unless it says "none".
                try
                {
                    // The last space splits off the final word, e.g. "Toner Unit AB123" gives pos
                    // 10 and num 6, so Substring returns " AB123" and trimming leaves "AB123". A
                    // description without a space makes pos -1, Substring throws, and the catch
                    // clears the part number, as it also does for a null description.
                    int pos = item.Description.LastIndexOf(" ");
                    int num = item.Description.Length - pos;
                    string part = item.Description.Substring(pos, num).Trim();
                    // A word of up to nine characters that contains "none" in any case leaves the
                    // base part number untouched; a longer word clears it.
                    if(part.Length<=9) 
                    {
                        if(!part.ToLower().Contains("none"))
                        {
                            item.PartNumber = part;
                        }
                    } else
                    {
                        item.PartNumber = string.Empty;
                    }
                }
                catch {
                    item.PartNumber = string.Empty;
                }                
            }

            // Types are remapped in a separate pass; no target type is tested by a later check, so
            // every supply changes type at most once.
            foreach (Supply item in device.SuppliesList)
            {
                if(item.Type == SupplyType.ImageUnit)
                {
                    item.Type = SupplyType.OPC;
                }
                if(item.Type == SupplyType.Toner)
                {
                    item.Type = SupplyType.Consumable;
                }
                if(item.Type == SupplyType.MaintenanceKit)
                {
                    item.Type = SupplyType.MaintenanceAwaitingTrashToner;
                }
                if(item.Type == SupplyType.developerCartridge)
                {
                    item.Type = SupplyType.Developer;
                }
            }
        }
    }
}
