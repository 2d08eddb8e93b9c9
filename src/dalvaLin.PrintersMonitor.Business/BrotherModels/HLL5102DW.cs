/*
 * Reads counters and supplies for this model from Brother private-MIB values. LoadCountersList
 * starts from the inherited counters, rewrites or drops some of them, and adds two more built from
 * the private counter table. LoadSuppliesList reads the maintenance byte record, parses it with
 * PrivateMibInfoMaintenance and keeps only its consumables. It falls back to the inherited loader
 * when the record comes back blank.
 */
#region Using

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

#endregion

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL5102DW : BrotherStatistics
    {
        #region Constructor

        public HLL5102DW(PrinterDevice printerDevice) : base()
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }
        #endregion


        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter totalCounters;

            // Walks a copy so that TotalPages1 and TotalPages2 can be removed from the device list
            // inside the loop. TotalPrints1 is overwritten with private-table entry 1, all of it
            // counted as mono.
            foreach (var counter in new List<Counter>(_device.CountersList))
            {
                if (counter.Type == CounterType.BrotherMonochrome)
                {
                    counter.Mono = counter.Color = 0;
                }
                if (counter.Type == CounterType.TotalPrints1)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _device);
                    counter.Mono = counter.Total;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.TotalPages1)
                    _device.CountersList.Remove(counter);
                if (counter.Type == CounterType.TotalPages2)
                    _device.CountersList.Remove(counter);
            }

            // TotalPrints2 comes from entry 2, all as mono. TotalPages3 is entries 3 and 4 added
            // together, so 1200 and 300 give 1500.
            totalCounters = new Counter(CounterType.TotalPrints2);
            totalCounters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _device);

            totalCounters.Mono = totalCounters.Total;
            Statistic.AddCounter(_device, totalCounters);

            Counter pageCount = new Counter(CounterType.TotalPages3);
            pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _device);
            pageCount.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _device);
            Statistic.AddCounter(_device, pageCount);

        }

        #region Private Methods to load consumable

        public override void LoadSuppliesList()
        {
            // A blank answer means there is no record to parse, so the inherited loader fills the
            // supplies and nothing below runs.
            string str = (SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device)).ToString();
            if (str.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] splittedString = null;
                //Workarround for some diferent responses:
                if (!str.ToLower().Contains(" ff") && !str.ToLower().Contains("-ff"))
                {
                    // When the text has no "ff" byte, the same OID is read again as raw bytes and
                    // formatted as dashed hex. Hex 20 bytes after tag 01 and a length of 4, 3 or 2
                    // then become 00, longest pattern first.
                    str = BitConverter.ToString(
                        SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as byte[]
                        ).Trim();
                    str = str.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    str = str.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    str = str.Replace("01-02-20", "01-02-00");
                }

                // Splits on dashes and falls back to spaces when no dash is present. Every token
                // must parse as a hex byte, or the method throws.
                splittedString = str.Trim().Split('-');

                ////At LaserJet's new models it is possible that the string between bytes be blank (" ")
                if (splittedString.Length == 1)
                {
                    splittedString = str.Trim().Split(' ');
                }

                List<byte> byteArray = new List<byte>();

                foreach (var byteString in splittedString)
                {
                    byteArray.Add(Byte.Parse(byteString, System.Globalization.NumberStyles.HexNumber));
                }

                // DoParser has to run before SuppliesList is read. Entries whose description
                // contains "ink" or "unit" are removed while a copy is walked. The parser's list
                // then replaces the device list outright.
                PrivateMibInfoMaintenance InfoMaintenance = new PrivateMibInfoMaintenance(byteArray);

                InfoMaintenance.DoParser();
                foreach (Supply supply in new List<Supply>(InfoMaintenance.SuppliesList))
                {
                    //Removes non a consumable
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit"))
                    {
                        InfoMaintenance.SuppliesList.Remove(supply);
                    }
                }
                _device.SuppliesList = InfoMaintenance.SuppliesList;
            }
            catch
            {
                // Rethrows unchanged. Because the device list is assigned only as the last step of
                // the try, an error reaches the caller with the list left as it was.
                throw;
            }

        }

        #endregion

    }
}
