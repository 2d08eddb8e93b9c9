/*
 * Reports the device as a colour copier with duplex, fax and scan by setting every capability flag
 * to true. Data is read through base-class calls and one EpsonDefaultEngine created in the
 * constructor. Supplies come from that engine; ink entries are retyped as toner and, when four
 * distinct part numbers can be read, get a part number matched by colour keyword. Counters are the
 * engine's set plus a copy counter summed from two SNMP rows. Firmware and serial reads return an
 * empty string on any exception.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonAMC6000 : EpsonStatistics
    {
        /// <summary>
        /// Built once in the constructor and shared by LoadSuppliesList and LoadCountersList, which
        /// both act on the same device.
        /// </summary>
        private readonly EpsonDefaultEngine _epsonDefaultEngine;
        /// <summary>
        /// Filled by ValidatePartNumbers; LoadSuppliesList reads it only when that call returned
        /// true.
        /// </summary>
        private Dictionary<string, string> _partNumbers;

        public EpsonAMC6000(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            _epsonDefaultEngine = new EpsonDefaultEngine(_printerDevice);
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Reorders a dotted version, so "1.20.ABC" becomes "ABC 1.20". With fewer than
                // three parts, or any exception from the base call, the catch returns an empty
                // string.
                var firmwareVersion = base.GetFirmwareVersion().Split('.');

                return $"{firmwareVersion[2]} {firmwareVersion[0]}.{firmwareVersion[1]}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            _epsonDefaultEngine.LoadSuppliesList();

            // Validated once before the loop, so every ink supply uses the same lookup.
            var validPartNumber = ValidatePartNumbers();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Ink)
                {
                    supply.Type = SupplyType.Toner;

                    // Part numbers are set only after a successful validation. The first matching
                    // colour keyword wins, and a supply that matches none keeps its existing part
                    // number.
                    if (validPartNumber)
                    {
                        var description = supply.Description.ToLower();

                        if (description.Contains("black"))
                        {
                            supply.PartNumber = _partNumbers["blackInkPartNumber"];
                        }
                        else if (description.Contains("cyan"))
                        {
                            supply.PartNumber = _partNumbers["cyanInkPartNumber"];
                        }
                        else if (description.Contains("magenta"))
                        {
                            supply.PartNumber = _partNumbers["magentaInkPartNumber"];
                        }
                        else if (description.Contains("yellow"))
                        {
                            supply.PartNumber = _partNumbers["yellowInkPartNumber"];
                        }
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            _epsonDefaultEngine.LoadCountersList();

            var copyCounter = new Counter(CounterType.CopyPages);

            copyCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", _printerDevice);
            copyCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", _printerDevice);

            copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", _printerDevice);
            copyCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", _printerDevice);

            // Mono is derived from the other two: totals 500+300 and colour 200+100 give Total
            // 800, Color 300 and Mono 500.
            copyCounter.Mono = copyCounter.Total - copyCounter.Color;

            Statistic.AddCounter(_printerDevice, copyCounter);
        }

        private bool ValidatePartNumbers()
        {
            try
            {
                // Reads entries 1 to 4 and keeps the last space-separated word of each, so "Black
                // Ink T01" yields "T01".
                var blackInkPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
                var cyanInkPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString();
                var magentaInkPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString();
                var yellowInkPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString();

                _partNumbers = new Dictionary<string, string>();

                _partNumbers.Add("blackInkPartNumber", blackInkPartNumber.Split(' ').Last());
                _partNumbers.Add("cyanInkPartNumber", cyanInkPartNumber.Split(' ').Last());
                _partNumbers.Add("magentaInkPartNumber", magentaInkPartNumber.Split(' ').Last());
                _partNumbers.Add("yellowInkPartNumber", yellowInkPartNumber.Split(' ').Last());

                // True only when all four words differ. A duplicate, such as every read returning
                // the same text, or any exception gives false.
                return _partNumbers.Values.Distinct().Count() == 4;
            }
            catch
            {
                return false;
            }
        }
    }
}
