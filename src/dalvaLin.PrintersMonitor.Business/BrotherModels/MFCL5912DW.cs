/*
 * Gathers counters and supplies for another model by reusing the base-class counter logic and then
 * correcting it. LoadSuppliesList reads the same maintenance value as MFCL5902DW, defers to the
 * base when it is blank, and otherwise passes hex bytes to PrivateMibInfoMaintenance; it then
 * drops supplies by "unit" or Drum and renames types. LoadCountersList lets the base fill
 * PrinterDevice.CountersList, overwrites several of those counters from fixed OIDs, then adds five
 * more. The capability flags are constants, with IsColor false.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL5912DW : BrotherStatistics
    {
        public MFCL5912DW(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            string brMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice).ToString();
            // When the text contains "0x", its first two characters are removed, which strips a
            // leading 0x before the blank check and the split.
            if(brMaintenance.Contains("0x"))
            {
                brMaintenance = brMaintenance.Remove(0,2);
            }
            if (brMaintenance.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] brConsumables = null;
                // Uses the same hex normalisation as MFCL5902DW: the raw bytes are re-read as
                // hyphenated pairs unless the text already has " ff" or "-ff", and the longest
                // Replace patterns run first.
                if (!(brMaintenance.ToLower().Contains(" ff") || brMaintenance.ToLower().Contains("-ff")))
                {
                    brMaintenance = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice) as byte[]).Trim();
                    //Identifica se não foi possível obter a capacidade exata dos cilindros de impressão (abaixo de 10%)
                    brMaintenance = brMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00")
                                                 .Replace("01-04-20-20", "01-04-00-00")
                                                 .Replace("01-04-20", "01-04-00");
                    brMaintenance = brMaintenance.Replace("01-03-20-20", "01-03-00-00")
                                                 .Replace("01-03-20", "01-03-00");
                    brMaintenance = brMaintenance.Replace("01-02-20", "01-02-00");
                }
                // Splits on hyphens with a space fallback. Any piece that isn't a one-byte hex
                // value makes byte.Parse throw, which the catch below wraps.
                brConsumables = brMaintenance.Trim().Split('-');
                if (brConsumables.Length == 1)
                {
                    brConsumables = brMaintenance.Trim().Split(' ');
                }

                List<byte> bytes = new List<byte>();
                foreach (var s in brConsumables)
                {
                    bytes.Add(byte.Parse(s, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance infoMaintenance = new PrivateMibInfoMaintenance(bytes);
                infoMaintenance.DoParser();
                // Enumerates a ToList copy because matching supplies are removed from
                // infoMaintenance.SuppliesList itself inside the loop.
                foreach (var s in infoMaintenance.SuppliesList.ToList())
                {
                    var title = s.Description.ToLower();
                    // Descriptions containing "unit" are removed first, so the laser and fuser
                    // branches only see descriptions without that word; a "Fuser Unit" entry is
                    // dropped rather than retyped.
                    if (title.Contains("unit") || s.Type == SupplyType.Drum)
                    {
                        infoMaintenance.SuppliesList.Remove(s);
                    }
                    else if (title.Contains("pf"))
                    {
                        s.Type = SupplyType.Paper_Feeding_KIT;
                        // A pf entry whose description holds a 1 becomes "Paper Feeding KIT 1";
                        // otherwise one holding mp becomes "Paper Feeding KIT MP". Any other pf
                        // entry keeps its description but still gets the new type.
                        if (title.Contains("1"))
                        {
                            s.Description = "Paper Feeding KIT 1";
                        }
                        else if (title.Contains("mp"))
                        {
                            s.Description = "Paper Feeding KIT MP";
                        }
                    }
                    else if (title.Contains("laser"))
                    {
                        s.Type = SupplyType.Laser_Unit;
                    }
                    else if (title.Contains("fuser"))
                    {
                        s.Type = SupplyType.FuserUnit;
                    }
                    // The Toner test comes before the TonerCartridge test in one if/else, so a
                    // cartridge retyped to Toner below is not also turned into a drum in the same
                    // pass. Entries that were already Toner become Drum Unit, with MaxCapacity
                    // read from the standard Printer MIB supplies max-capacity column for device
                    // 1, supply 2.
                    if (s.Type == SupplyType.Toner)
                    {
                        s.Type = SupplyType.DrumUnit;
                        s.Description = "Drum Unit";
                        s.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.PrinterDevice);
                    }
                    else if (s.Type == SupplyType.TonerCartridge)
                    {
                        s.Type = SupplyType.Toner;
                        s.Description = "Black Toner Cartridge";
                        s.ColorantValue = "Black";
                    }
                }
                this.PrinterDevice.SuppliesList = infoMaintenance.SuppliesList;
            }
            catch(Exception ex)
            {
                // Any failure, including byte.Parse errors, is rethrown as a new Exception whose
                // message carries the raw maintenance text, the inner message and its stack trace;
                // that text is the only link to the original exception.
                throw new Exception("brInfoMaintenance = " + brMaintenance + "\r\n" +
                                    "Falha ao realizar parser do info maintenance: " + ex.Message + " Stack trace: " +  ex.StackTrace);
            }
        }

        /// <summary>
        /// The base fills PrinterDevice.CountersList first. The loop then only changes properties
        /// of counters that already exist, so it creates nothing for a type the base did not add.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();         

            foreach (var counter in this.PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.PagesTotalCopy)
                {
                    // The total-copy counter keeps its Total, but Mono and Color are zeroed.
                    counter.Mono = counter.Color = 0;
                }
                else if (counter.Type == CounterType.PagesTotalPrinting)
                {
                    // Total printing is replaced by the single .54.2.2.1.3.4 reading; the .3.1 to
                    // .3.3 readings become separate counters below.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4", this.PrinterDevice);
                }
                else if (counter.Type == CounterType.PagesPrintMono)
                {
                    // Each of these two print counters takes Total and Mono from one reading
                    // (suffix .1 or .2) and forces Color to 0.
                    counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.PrinterDevice);
                    counter.Color = 0;
                }
                else if (counter.Type == CounterType.PagesPrintColor)
                {
                    counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.PrinterDevice);
                    counter.Color = 0;
                }
            }
            // The .54.2.2.1.3 readings with suffixes .1 to .3 each become their own counter, with
            // only Total set.
            Counter cpColorPrinterPower = new Counter(CounterType.PagesPrinterPowerColor);
            cpColorPrinterPower.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice,cpColorPrinterPower);

            Counter cpColorMF = new Counter(CounterType.PagesMultifuncionalColor);
            cpColorMF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice,cpColorMF);

            Counter cpColorPack = new Counter(CounterType.PagesPackColor);
            cpColorPack.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice,cpColorPack);

            Counter cpSmallMono = new Counter(CounterType.PagesSmallPrintMono);
            cpSmallMono.Total = cpSmallMono.Mono =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice,cpSmallMono);
            
            // Two-sided pages sum only the .5 and .6 readings; for example, 120 and 30 give 150,
            // which is copied into Mono.
            Counter cpDuplex = new Counter(CounterType.PagesPrint2Sides);
            cpDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.PrinterDevice);
            cpDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.PrinterDevice);
            cpDuplex.Mono = cpDuplex.Total;
            Statistic.AddCounter(this.PrinterDevice,cpDuplex);
        }
    }
}
