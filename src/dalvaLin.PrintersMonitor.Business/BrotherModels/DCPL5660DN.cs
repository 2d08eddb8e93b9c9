/*
 * Reads statistics for a monochrome Brother device. The constructor binds a PrinterDevice, the
 * GetIs overrides set fixed capability flags, and the two Load overrides fill the device's
 * supplies and counters. LoadSuppliesList reads one maintenance OID over SNMP and, when needed,
 * rereads it as raw bytes and normalizes it into a dash- or space-separated hex string.
 * ReadbyteInfoMaintenace turns that string into bytes for PrivateMibInfoMaintenance, and the
 * parsed supplies are then filtered and renamed. A blank reply falls back to the base reading.
 * LoadCountersList lets the base class build the counters, rewrites their mono/color split, then
 * appends sheet-media and tray counters read from further OIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5660DN : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every override below uses as its SNMP target and as the place its
        /// results go; the debug line dereferences it at once, so a null device fails here.
        /// </summary>
        public DCPL5660DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are fixed constants rather than queried over SNMP, and color is the
        /// only one reported as absent.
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
            // Reads the maintenance block as text first; the form of this text decides below
            // whether a second, raw byte read is needed.
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice).ToString();
            // A blank reply means the block is unavailable, so the generic base reading fills the
            // supplies and nothing below runs.
            if (brInfoMaintenance.Trim() == String.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                //Muitas das impressoras da série 5xxx possuem problema(vícios).
                //Não conseguem enviar dados de info maintenance em hex, necessita realizar uma
                //conversão entre os bytes de retorno.
                if (!brInfoMaintenance.ToLower().Contains (" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    // Text without an ' ff' or '-ff' token (checked case-insensitively) is not
                    // taken as hex, so the same OID is read again as raw bytes, and
                    // BitConverter.ToString formats them as uppercase pairs such as '01-04-20'.
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice) as Byte[]).Trim();
                    // Rewrites 20 bytes that directly follow the 01-04, 01-03 and 01-02 pairs into
                    // 00, longest pattern first. '01-04-20-20-31' matches the second pattern and
                    // becomes '01-04-00-00-31'; running the single-byte pattern first would leave
                    // '01-04-00-20-31'.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }
                // Whichever separator is present, the helper turns the string into bytes; a piece
                // that is not hex throws here and is rewrapped by the catch below.
                var infoMaintenance = new PrivateMibInfoMaintenance(ReadbyteInfoMaintenace(brInfoMaintenance));
                infoMaintenance.DoParser();
                // The loop edits the device's list in place and iterates a ToList snapshot, so
                // Remove does not break enumeration.
                this.printerDevice.SuppliesList = infoMaintenance.SuppliesList;
                foreach (var supply in this.printerDevice.SuppliesList.ToList())
                {
                    var description = supply.Description.ToLower();
                    // Other, Fuser and ToonerContainer entries are dropped unless their
                    // description mentions 'unit' or 'pf'. This runs before the retyping below, so
                    // a toner cartridge turned into ToonerContainer later in the same pass is not
                    // filtered.
                    if (supply.Type == SupplyType.Other || supply.Type == SupplyType.Fuser || supply.Type == SupplyType.ToonerContainer)
                    {
                        if (!description.Contains("unit") && !description.Contains("pf"))
                        {
                            this.printerDevice.SuppliesList.Remove(supply);
                            continue;
                        }
                    }

                    // The black photoconductor is republished as a Drum Unit with a fixed 75000
                    // capacity, overwriting whatever capacity was parsed.
                    if (supply.Type == SupplyType.PhotoconductorBlack)
                    {
                        supply.ColorantValue = "Black";
                        supply.Description = "Drum Unit";
                        supply.MaxCapacity = 75000;
                        supply.Type = SupplyType.DrumUnit;
                    }
                    else if (supply.Type == SupplyType.Other)
                    {
                        // Only Other entries that passed the filter reach here, so 'laser' matches
                        // only descriptions that also contain 'unit' or 'pf'; for example, 'Laser
                        // Unit' becomes ScannerMaintenanceUnit.
                        if (description.Contains("kit 1"))
                        {
                            supply.Description = "Paper Feeding Kit 1";
                            supply.Type = SupplyType.PFKit;
                        }
                        else if (description.Contains("kit mp"))
                        {
                            supply.Description = "Paper Feeding Kit MP";
                            supply.Type = SupplyType.PFKit;
                        }
                        else if (description.Contains("laser"))
                        {
                            supply.Type = SupplyType.ScannerMaintenanceUnit;
                        }
                    }
                    else if (supply.Type == SupplyType.TonerBlackCartridge)
                    {
                        // Black toner is retyped to ToonerContainer and given a fixed description.
                        supply.Type = SupplyType.ToonerContainer;
                        supply.Description = "Black Toner Cartridge";
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown with the raw maintenance string, the original message
                // and the stack trace in the text, so the reply that failed is visible to whoever
                // catches it.
                throw new Exception($"brInfoMaintenance: {brInfoMaintenance} \r\nFalha ao realizar parser do info maintenance: {e.Message} Stack trace: {e.StackTrace}");
            }
        }

        public override void LoadCountersList()
        {
            // The base class builds CountersList first; the loop below only adjusts what it
            // produced.
            base.LoadCountersList();

            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalScanClicks)
                {
                    // Scan clicks keep their Total but contribute nothing to Mono.
                    counter.Mono = 0;
                }
                else if (counter.Type == CounterType.PrintedClickMono)
                {
                    // Folds the color part into Mono before Color is cleared below.
                    counter.Mono += counter.Color;
                }
                else if (counter.Type == CounterType.NumberOfCopyImpressions)
                {
                    // Copies are counted wholly as mono.
                    counter.Mono = counter.Total;
                }
                // Runs for every counter after its type branch, so the PrintedClickMono sum
                // already holds the color part: Mono 100 and Color 5 end as Mono 105 and Color 0.
                counter.Color = 0;
            }

            // The sheet-media total is the sum of table indexes 5 and 6, all counted as mono.
            var counterB = new Counter(CounterType.SheetMediaCounters);
            counterB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.printerDevice);
            counterB.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.printerDevice);
            counterB.Mono = counterB.Total;
            Statistic.AddCounter(this.printerDevice, counterB);

            // Three tray counters are read from OID indexes 1 to 3, and only Total is set on each.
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

        /// <summary>
        /// Splits on '-' and, when that yields a single piece, on ' ', then parses each piece as a
        /// hex byte. '01 04 FF' has no dash, so the space split gives 0x01, 0x04 and 0xFF. Empty
        /// pieces, as from doubled spaces, make byte.Parse throw FormatException.
        /// </summary>
        private static List<byte> ReadbyteInfoMaintenace(string brInfoMaintenance)
        {
            List<byte> ret = new List<byte>();
            string[] data = null;
            //Pular vícios das impressoras que usam '-' como separador, 
            //para impressoras de série com vícios de resposta, usar ' ' como separador e converter cada byte como Hec.
            data = brInfoMaintenance.Trim().Split('-');
            if (data.Length == 1)
            {
                data = brInfoMaintenance.Trim().Split(' ');
            }
            foreach (var b in data)
            {
                ret.Add(byte.Parse(b, NumberStyles.HexNumber));
            }
            return ret;
        }

    }
}
