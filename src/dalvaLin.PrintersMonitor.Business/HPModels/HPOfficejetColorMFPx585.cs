/*
 * Builds statistics for a model read only over SNMP and through shared engines, with no XML
 * document. Capability flags are set to true rather than queried from the device. Supplies come
 * from the base loader and are then reclassified and given part numbers taken from their
 * descriptions. Counters come from HPDefaultModel and HPDuplexEngine, after which any ScansMono
 * counter is replaced by a direct SNMP reading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejetColorMFPx585 : HPStatistics
    {
        public HPOfficejetColorMFPx585(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability getter in this class sets its flag to true without asking the device.
        /// </summary>
        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Joins two SNMP values with "¬" between them, after passing each through HexToString and
        /// dropping its first two characters ("AB1234" becomes "1234"). Any failure, including a
        /// result shorter than two characters, returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice)).Remove(0, 2);
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            // Must run first: it fills _printerDevice.SuppliesList, which the loop below edits in
            // place.
            base.LoadSuppliesList();

            //tratativa para reclassificar o cleaner kit que sempre é classificado como Toner cartridge
            foreach (var sup in _printerDevice.SuppliesList)
            {
                // Matches the lower-cased description against phrases in several languages.
                if (sup.Description.ToLower().Contains("kit aliment")
                    || sup.Description.ToLower().Contains("document feeder")
                    || sup.Description.ToLower().Contains("kit alimentador")
                    || sup.Description.ToLower().Contains("limpiar rodillos")
                    || sup.Description.ToLower().Contains("rouleaux propres")
                    || sup.Description.ToLower().Contains("schone rollen")
                    || sup.Description.ToLower().Contains("czyste rolki")
                    || sup.Description.ToLower().Contains("netejar rodets")
                    || sup.Description.ToLower().Contains("rulli puliti")
                    || sup.Description.ToLower().Contains("rollóirí glan"))
                {
                    sup.Type = SupplyType.CleaningKit;
                }

                // Runs after the cleaning-kit check and independently of it, so a description
                // matching both lists, such as one containing "limpiar rodillos", ends up as
                // Maintenance. The "[[c" and "]]" markers are stripped only for these supplies.
                if (sup.Description.ToLower().Contains("clean rollers")
                    || sup.Description.ToLower().Contains("clean document")
                    || sup.Description.ToLower().Contains("limpiar rodillos")
                    || sup.Description.ToLower().Contains("document propre")
                    || sup.Description.ToLower().Contains("schoon document")
                    || sup.Description.ToLower().Contains("czysty dokument")
                    || sup.Description.ToLower().Contains("document net")
                    || sup.Description.ToLower().Contains("documento pulito")
                    || sup.Description.ToLower().Contains("doiciméad glan"))
                {
                    sup.Type = SupplyType.Maintenance;
                    sup.Description = sup.Description.Replace("[[c", "").Replace("]]", "");
                }

                try
                {
                    // The part number is the last space-separated word with its parentheses
                    // removed. "Kit (AB12345)" gives "AB12345", which is kept because it has at
                    // least six characters, while a shorter word such as "2" leaves PartNumber
                    // empty. With no space, LastIndexOf returns -1, Substring throws, and the
                    // catch also leaves PartNumber empty.
                    var index = sup.Description.LastIndexOf(" ");
                    var length = sup.Description.Length - index;
                    string aux = sup.Description.Substring(index, length).Replace('(', ' ').Replace(')', ' ').Trim();

                    if (aux.Length >= 6)
                    {
                        sup.PartNumber = aux;
                    }
                    else
                    {
                        sup.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    sup.PartNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Order matters: both engines add to _printerDevice.CountersList before the ScansMono
            // cleanup below.
            var engine = new HPDefaultModel(_printerDevice);
            engine.LoadCountersList();
            //Loads Impressions (same as above) + Duplex
            var duplex = new HPDuplexEngine(_printerDevice);
            duplex.LoadCountersList();

            // Iterates over a ToList copy so counters can be removed from CountersList during the
            // loop.
            foreach (Counter counter in _printerDevice.CountersList.ToList())
            {
                // Every ScansMono counter the engines added is dropped, so the SNMP reading added
                // below is the only one left.
                if (counter.Type == CounterType.ScansMono)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
            }

            var counterClass = new Counter(CounterType.ScansMono);
            counterClass.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.89.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterClass);

        }
    }
}
