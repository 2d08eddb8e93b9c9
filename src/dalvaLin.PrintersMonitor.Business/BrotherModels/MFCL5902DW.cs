/*
 * Collects page counters and supply levels for one printer model over SNMP and stores them on the
 * PrinterDevice given to the constructor. The capability flags are constants and are never read
 * from the device. LoadCountersList first reads fixed OIDs for print totals. It then walks an
 * indexed table in which an id column decides which counter type each value column feeds.
 * LoadSuppliesList reads one maintenance value, turns it into a byte list for
 * PrivateMibInfoMaintenance to parse, then filters and adjusts the resulting supplies; a blank
 * value defers to the base class instead. Each counter goes to Statistic.AddCounter as soon as it
 * is filled.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Every SNMP read in this class goes through SnmpHelper with this.PrinterDevice as the target,
    /// so the constructor must have set PrinterDevice before any other member runs.
    /// </summary>
    public class MFCL5902DW : BrotherStatistics
    {

        /// <summary>
        /// Stores the device and writes a debug line naming its manufacturer, model and resolved IP
        /// address; no SNMP request is made here.
        /// </summary>
        public MFCL5902DW(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These capability overrides write constant flags onto PrinterDevice and query nothing.
        /// IsColor is false here, and the copy, fax and scan cases of LoadCountersList test it
        /// before copying Total into Mono.
        /// </summary>
        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Works in two phases: fixed OIDs for totals, print, small-format and two-sided pages,
        /// then a table whose rows are found by probing. Every counter is newly created and added;
        /// none is looked up in the device's existing counters.
        /// </summary>
        public override void LoadCountersList()
        {
            //Total counter
            var cpTotal = new Counter(CounterType.PagesTotalCopy);
            // OidGeneral comes from the base class; its single reading becomes the total-copy
            // counter, and Mono is not set here.
            cpTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cpTotal);

            //Total print
            var cpTotalP = new Counter(CounterType.PagesTotalPrinting);

            // Total printing is the sum of three sibling OIDs ending in .1, .2 and .3; for
            // example, readings of 1000, 250 and 40 give a Total of 1290.
            cpTotalP.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.PrinterDevice);
            cpTotalP.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.PrinterDevice);
            cpTotalP.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cpTotalP);

            //Print Mono
            var cpMono = new Counter(CounterType.PagesPrintMono);
            // Each print counter reads one OID from the .52.21.1.3 column, suffixes .1 to .4, and
            // copies Total into Mono because the device is flagged monochrome.
            cpMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.PrinterDevice);
            cpMono.Mono = cpMono.Total;
            Statistic.AddCounter(this.PrinterDevice, cpMono);

            //Print Color
            var cpColor = new Counter(CounterType.PagesPrintColor);
            cpColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.PrinterDevice);
            cpColor.Mono = cpColor.Total;
            Statistic.AddCounter(this.PrinterDevice, cpColor);

            //Print Small Color
            var cpSColor = new Counter(CounterType.PagesSmallPrintColor);
            cpSColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.PrinterDevice);
            cpSColor.Mono = cpSColor.Total;
            Statistic.AddCounter(this.PrinterDevice, cpSColor);

            //Print Small Mono
            var cpSMono = new Counter(CounterType.PagesSmallPrintMono);
            cpSMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.PrinterDevice);
            cpSMono.Mono = cpSMono.Total;
            Statistic.AddCounter(this.PrinterDevice, cpSMono);

            //Print Duplex
            var cpDuplex = new Counter(CounterType.PagesPrint2Sides);
            // Two-sided pages accumulate four readings, suffixes .5 to .8, with +=; for example,
            // 10, 0, 5 and 3 give 18, which is then copied into Mono.
            cpDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.PrinterDevice);
            cpDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.PrinterDevice);
            cpDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", this.PrinterDevice);
            cpDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", this.PrinterDevice);
            cpDuplex.Mono = cpDuplex.Total;
            Statistic.AddCounter(this.PrinterDevice, cpDuplex);

            // Probes the id column .52.1.1.2.N from N = 1 upward until a reply is empty, so
            // lastRecord stops on the first empty index. If rows 1 to 3 answer and row 4 is empty,
            // lastRecord is 4. Rows after the first empty index are never read.
            int lastRecord = 0;
            do
            {
                lastRecord++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + lastRecord.ToString(), this.PrinterDevice).ToString()));

            // Visits indexes 1 to lastRecord - 1 and re-reads each id. With lastRecord = 4 that is
            // 1, 2 and 3; with lastRecord = 1 (index 1 empty) the loop body never runs.
            for (int i = 1; i < lastRecord; i++)
            {
                int id = 0;

                // Ids that don't parse as an integer are skipped. For a parsed id, the value comes
                // from the .52.1.1.3 column at the same index i, so the id row and the value row
                // must line up.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), this.PrinterDevice).ToString(), out id))
                {
                    // Maps table ids to counter types, and several ids can share one type (26, 893
                    // and 894 all give PagesCopyMono). Each matching row makes its own AddCounter
                    // call, so two such rows add two counters. Ids that aren't listed reach
                    // default and add nothing.
                    switch (id)
                    {
                        case 999:
                            {
                                var cpCopyColor = new Counter(CounterType.PagesCopyColor);
                                cpCopyColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                // GetIsColor sets IsColor to false for this model, so Mono is
                                // filled in each of these cases.
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpCopyColor.Mono = cpCopyColor.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpCopyColor);
                                break;
                            }
                        case 26:
                        case 893:
                        case 894:
                            {
                                var cpCopyMono = new Counter(CounterType.PagesCopyMono);
                                cpCopyMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpCopyMono.Mono = cpCopyMono.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpCopyMono);
                                break;
                            }
                        case 898:
                            {
                                var cpCopy2Sides = new Counter(CounterType.PagesCopy2Sides);
                                cpCopy2Sides.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpCopy2Sides.Mono = cpCopy2Sides.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpCopy2Sides);
                                break;
                            }
                        case 27:
                            {
                                var cpFaxMono = new Counter(CounterType.PagesFaxMono);
                                cpFaxMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpFaxMono.Mono = cpFaxMono.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpFaxMono);
                                break;
                            }
                        case 25:
                        case 910:
                            {
                                var cpFaxColor = new Counter(CounterType.PagesFaxColor);
                                cpFaxColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpFaxColor.Mono = cpFaxColor.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpFaxColor);
                                break;
                            }
                        case 46:
                            {
                                var cpScanMfp = new Counter(CounterType.PagesScanMfpTotal);
                                cpScanMfp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpScanMfp.Mono = cpScanMfp.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpScanMfp);
                                break;
                            }
                        case 45:
                        case 100:
                        case 899:
                            {
                                var cpScan = new Counter(CounterType.PagesScan);
                                cpScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpScan.Mono = cpScan.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpScan);
                                break;
                            }
                        case 890:
                            {
                                var cpPCProcessScan = new Counter(CounterType.PagesPcProcessScan);
                                // Unlike most cases this uses +=, so the reading is added to
                                // whatever Total the new Counter starts with.
                                cpPCProcessScan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpPCProcessScan.Mono = cpPCProcessScan.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpPCProcessScan);
                                break;
                            }
                        case 891:
                            {
                                var cpPCProcessFax = new Counter(CounterType.PagesPcProcessFax);
                                cpPCProcessFax.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpPCProcessFax.Mono = cpPCProcessFax.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpPCProcessFax);
                                break;
                            }
                        case 2:
                        case 892:
                            {
                                var cpPagesPrintReceivedFax = new Counter(CounterType.PagesPrintReceivedFax);
                                cpPagesPrintReceivedFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpPagesPrintReceivedFax.Mono = cpPagesPrintReceivedFax.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpPagesPrintReceivedFax);
                                break;
                            }
                        case 3:
                        case 909:
                            {
                                var cpScanFax = new Counter(CounterType.PagesScanFax);
                                cpScanFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpScanFax.Mono = cpScanFax.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpScanFax);
                                break;
                            }
                        case 1:
                        case 895:
                            {
                                var cpCopyTecha = new Counter(CounterType.PagesCopyTecha);
                                cpCopyTecha.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpCopyTecha.Mono = cpCopyTecha.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpCopyTecha);
                                break;
                            }
                        case 903:
                            {
                                var cpScanTecha = new Counter(CounterType.PagesScanTecha);
                                cpScanTecha.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.PrinterDevice);
                                if (this.PrinterDevice.IsColor == false)
                                { //nao eh colorida, entao o monocromatico eh igual ao total
                                    cpScanTecha.Mono = cpScanTecha.Total;
                                }
                                Statistic.AddCounter(this.PrinterDevice, cpScanTecha);
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the maintenance value at .5.5.8.0 as text first. A reply that is blank after Trim
        /// hands the whole job to the base LoadSuppliesList and returns before any parsing.
        /// </summary>
        public override void LoadSuppliesList()
        {
            string brMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice).ToString();
            if (brMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] brConsumables = null;

                // Text that contains " ff" or "-ff" (case-insensitive) is treated as already
                // hex-formatted and parsed as it is. Otherwise the same OID is read again as a raw
                // byte array and rendered with BitConverter.ToString, which gives uppercase pairs
                // joined by hyphens, so the Replace patterns can match.
                if (!(brMaintenance.ToLower().Contains(" ff") || brMaintenance.ToLower().Contains("-ff")))
                {
                    brMaintenance = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice) as byte[]).Trim();
                    //Identifica se não foi possível obter a capacidade exata dos cilindros de impressão (abaixo de 10%)
                    brMaintenance = brMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00")
                                                 .Replace("01-04-20-20", "01-04-00-00")
                                                 .Replace("01-04-20", "01-04-00");
                    // As in the chain above, the longer pattern goes first. Replacing "01-03-20"
                    // first would turn 01-03-20-20 into 01-03-00-20, which the longer pattern then
                    // no longer matches, and one byte would stay unchanged.
                    brMaintenance = brMaintenance.Replace("01-03-20-20", "01-03-00-00")
                                                 .Replace("01-03-20", "01-03-00");
                    brMaintenance = brMaintenance.Replace("01-02-20", "01-02-00");

                }
                // Splits on hyphens. With no hyphen the result has one element, and the text is
                // split on spaces instead.
                brConsumables = brMaintenance.Trim().Split('-');
                if (brConsumables.Length == 1)
                {
                    brConsumables = brMaintenance.Trim().Split(' ');
                }

                List<byte> bytes = new List<byte>();
                foreach (var s in brConsumables)
                {
                    // Each piece must be a one-byte hex value. A piece such as "1FF" overflows,
                    // and an empty piece from doubled separators fails to parse; either way the
                    // exception leaves the method.
                    bytes.Add(byte.Parse(s, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance infoMaintenance = new PrivateMibInfoMaintenance(bytes);
                infoMaintenance.DoParser();
                // The list is copied so the loops below can enumerate PrinterDevice.SuppliesList
                // while removing from the parser's list; removing from the list being enumerated
                // would invalidate the enumeration.
                this.PrinterDevice.SuppliesList = new List<Supply>(infoMaintenance.SuppliesList);

                // Because of the break, only the first supply whose description contains "fuser
                // unit" is removed; a second one would stay. The "laser unit" loop below behaves
                // the same way.
                foreach (var s in this.PrinterDevice.SuppliesList)
                {
                    if (s.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        infoMaintenance.SuppliesList.Remove(s);
                        break;
                    }
                }
                foreach (var s in this.PrinterDevice.SuppliesList)
                {
                    if (s.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        infoMaintenance.SuppliesList.Remove(s);
                        break;
                    }
                }
                // This loop has no break, so every supply whose description contains "ink" is
                // removed.
                foreach (var s in this.PrinterDevice.SuppliesList.ToList())
                {
                    if (s.Description.ToLower().IndexOf("ink") > -1)
                    {
                        infoMaintenance.SuppliesList.Remove(s);
                    }
                }
                // From here PrinterDevice.SuppliesList is the parser's filtered list, not the
                // copy, and the loop below edits those same Supply objects.
                this.PrinterDevice.SuppliesList = infoMaintenance.SuppliesList;
                // Every TonerCartridge gets ColorantValue "Black", matching IsColor = false.
                foreach (var supply in this.PrinterDevice.SuppliesList)
                {
                    if (supply.Type == SupplyType.TonerCartridge)
                    {
                        supply.ColorantValue = "Black";
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
