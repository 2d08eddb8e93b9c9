/*
 * Reads statistics for a monochrome Brother device through fixed capability flags, a
 * maintenance-block supplies reader and a counters reader. LoadSuppliesList reads one SNMP OID and
 * rereads a reply that is not hex as raw bytes. It splits and parses the hex itself, copies the
 * PrivateMibInfoMaintenance result into the device, then filters or retypes entries by their
 * description. A blank reply defers to the base class. LoadCountersList post-processes the base
 * counters, replaces the PrintedClickMono counter with one read from its own OID, and appends
 * sheet-media and tray counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5662DN : BrotherStatistics
    {
        /// <summary>
        /// Binds the device that every override uses as SNMP target and result holder; the debug
        /// line dereferences it immediately.
        /// </summary>
        public DCPL5662DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are hardcoded, and all of them except color are reported present.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false ;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice).ToString();
            // Blank text falls back to the base reading and skips the custom parser.
            if (brInfoMaintenance.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] data = null;
                //Muitas das impressoras da série 5xxx possuem problema(vícios).
                //Não conseguem enviar dados de info maintenance em hex, necessita realizar uma
                //conversão entre os bytes de retorno.
                if (!brInfoMaintenance.ToLower().Contains (" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    // A reply lacking an ' ff' or '-ff' token is reread as raw bytes and formatted
                    // as dash-separated uppercase hex. The 20 bytes after 01-04, 01-03 and 01-02
                    // are then rewritten to 00, longest pattern first, so '01-03-20-20' becomes
                    // '01-03-00-00' in one step.
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice) as Byte[]).Trim();
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }
                //Pular vícios das impressoras que usam '-' como separador, 
                //para impressoras de série com vícios de resposta, usar ' ' como separador e converter cada byte como Hex.
                data = brInfoMaintenance.Trim().Split('-');
                // A single piece after the dash split means there were no dashes, as in '01 04
                // FF', so the space split is used instead. Each piece is then parsed as one hex
                // byte, and an empty or non-hex piece throws.
                if (data.Length == 1)
                {
                    data = brInfoMaintenance.Trim().Split(' ');
                }
                List<byte> bytes = new List<byte>();
                foreach (var b in data)
                {
                    bytes.Add(byte.Parse(b, NumberStyles.HexNumber));
                }
                var infoMaintenance = new PrivateMibInfoMaintenance(bytes);
                infoMaintenance.DoParser();
                // The parsed supplies are copied into a new list, so removals change only the
                // device's list; the loop walks a snapshot so Remove is allowed.
                this.printerDevice.SuppliesList = new List<Supply>(infoMaintenance.SuppliesList);
                foreach (var supply in this.printerDevice.SuppliesList.ToList())
                {
                    var description = supply.Description.ToLower();
                    // Branches are exclusive and checked in order. The photoconductor is kept even
                    // if its description has 'unit', and a 'laser unit' entry is removed rather
                    // than retyped because the 'unit' test comes first.
                    if (supply.Type == SupplyType.PhotoconductorBlack)
                    {
                        supply.ColorantValue = "Black";
                    }
                    else if (description.Contains("unit") || description.Contains("ink"))
                    {
                        this.printerDevice.SuppliesList.Remove(supply);
                    }
                    else if (description.Contains ("pf kit"))
                    {
                        supply.Type = SupplyType.PFKit;
                    }
                    else if (description.Contains ("laser"))
                    {
                        supply.Type = SupplyType.ScannerMaintenanceUnit;
                    }
                }
            }
            catch (Exception e)
            {
                // The raw string and the full exception text go into the new message, so the reply
                // that failed parsing travels with the error.
                throw new Exception("brInfoMaintenance = " + brInfoMaintenance + "\r\nFalha ao realizar parser do info maintenance: " + e.ToString());
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates a snapshot because PrintedClickMono entries are removed from the live list;
            // counters of other types keep their Color value.
            foreach (var counter in this.printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.TotalScanClicks)
                {
                    // Scan clicks keep Total but report zero in both Mono and Color.
                    counter.Mono = counter.Color = 0;
                }
                else if (counter.Type == CounterType.NumberOfCopyImpressions)
                {
                    counter.Color = 0;
                    counter.Mono = counter.Total;
                }
                else if (counter.Type == CounterType.PrintedClickMono)
                {
                    // The base PrintedClickMono counter is discarded here and rebuilt below from
                    // its own OID.
                    this.printerDevice.CountersList.Remove(counter);
                }
            }

            var counterA = new Counter(CounterType.PrintedClickMono);
            // The chained assignment gives Total and Mono the same single reading.
            counterA.Mono = counterA.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterA);

            var counterB = new Counter(CounterType.SheetMediaCounters);
            // Sheet media is the sum of table indexes 5 and 6, stored as both Total and Mono; this
            // is plain int addition, so a sum above int.MaxValue wraps.
            int mp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            int manualmp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counterB.Mono = counterB.Total = mp + manualmp;
            Statistic.AddCounter(printerDevice, counterB);

            // Tray counters for indexes 1 to 3 set only Total.
            var counterC = new Counter(CounterType.OivTrayCassette1);
            counterC.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterC);

            var counterD = new Counter(CounterType.OivTrayCassette2);
            counterD.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterD);

            var counterE = new Counter(CounterType.OivTrayCassette3);
            counterE.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterE);
        }
    }
}
