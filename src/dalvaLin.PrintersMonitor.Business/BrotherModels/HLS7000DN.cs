/*
 * Loads counters and supplies for the HLS7000DN. Counters are the base set, with the page counter
 * cut down to its Total. Supplies are decoded from a private SNMP maintenance byte array through
 * PrivateMibInfoMaintenance. When that object is empty they come from the base loader instead.
 * Decoded entries are then filtered and relabelled as ink items.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLS7000DN : BrotherStatistics
    {
        public HLS7000DN(Monitor.Business.PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach(Counter counter in device.CountersList)
            {
                if(counter.Type == CounterType.TotalPagesCounter)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
        public override void LoadSuppliesList()
        {
            // The list is reset first because AddRange below appends, so decoded entries end up as
            // the only ones.
            device.SuppliesList = new List<Supply>();
            string res = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();
            
            // An empty reply defers entirely to the base loader, and the return also skips the
            // filtering and relabelling below.
            if(res.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] offset = null;

                // Without an " ff" or "-ff" byte, the raw bytes are re-read and any 20 bytes after
                // 01-04, 01-03 and 01-02 become 00. The longest pattern goes first so that
                // multi-byte runs still match.
                if (!res.ToLower().Contains(" ff") && !res.ToLower().Contains("-ff"))
                {
                    res = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[]).Trim();
                    res = res.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    res = res.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    res = res.Replace("01-02-20", "01-02-00");
                }

                offset = res.Trim().Split('-');

                if (offset.Length == 1)
                {
                    offset = res.Trim().Split(' ');
                }

                var arr = new List<byte>();

                foreach(string item in offset)
                {
                    arr.Add(Byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                };

                var def = new PrivateMibInfoMaintenance(arr);
                def.DoParser();
                device.SuppliesList.AddRange(def.SuppliesList);
            }
            catch
            {
                throw;
            }

            // These two loops each remove only the first match, for "waste toner pack" and then
            // "ink". They run before relabelling, so the "Ink Cartridge" entries created below are
            // not removed.
            foreach (Supply supply in new List<Supply>(device.SuppliesList))
            {
                if (supply.Description.ToLower().Contains("waste toner pack"))
                {
                    device.SuppliesList.Remove(supply);
                    break;
                }
            }

            foreach (Supply supply in new List<Supply>(device.SuppliesList))
            {
                if (supply.Description.ToLower().Contains("ink"))
                {
                    device.SuppliesList.Remove(supply);
                    break;
                }
            }

            // Toner cartridges become WasteContainer "Ink Cartridge", and waste toner or
            // collection boxes become WasteInkOrTonerCollectionUnit "Waste Ink". A relabelled
            // cartridge no longer matches the second test.
            foreach (Supply supply in new List<Supply>(device.SuppliesList))
            {
                if (supply.Type == SupplyType.TonerCartridge)
                {
                    supply.Type = SupplyType.WasteContainer;
                    supply.Description = "Ink Cartridge";
                }

                if(supply.Type == SupplyType.WasteToner || supply.Type == SupplyType.WasteCollectionBox)
                {
                    supply.Type = SupplyType.WasteInkOrTonerCollectionUnit;
                    supply.Description = "Waste Ink";
                }
            }
        }
    }
}
