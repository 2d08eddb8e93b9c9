/*
 * Reads one model's capabilities, firmware, counters and supplies over SNMP into the shared
 * PrinterDevice. The capability overrides set fixed flags. LoadCountersList builds every counter
 * itself from individual OIDs, then walks an indexed media-type table: it probes indices until a
 * response comes back empty to learn the table's size, then reads each entry's type code and maps
 * it to a paper counter. LoadSuppliesList prefers a private byte block decoded by
 * PrivateMibInfoMaintenance. It replaces the whole supplies list with the decoded result, then
 * prunes and retypes entries by description, and falls back to the base loader only when that
 * block is empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5652DN : BrotherStatistics
    {
        /// <summary>
        /// Every later SNMP query targets this device, and every override writes its results into
        /// it.
        /// </summary>
        public DCPL5652DN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Fixed for this model. IsColor being false matters later, because the media counters copy
        /// Total into Mono only while IsColor is false.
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
        /// Returns the raw firmware string, or an empty string if the read or ToString throws for
        /// any reason.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0", this.PrinterDevice).ToString();
            }
            catch 
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Does not call base.LoadCountersList. Each counter is created, filled from its own OID
        /// and passed to Statistic.AddCounter in turn.
        /// </summary>
        public override void LoadCountersList()
        {
            // OidGeneral comes from the base class and supplies the device-wide total.
            Counter deviceCounter = new Counter(CounterType.Device)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, deviceCounter);

            // The scanner and the three scan-to-FTP counters read neighbouring OIDs ending .1 to
            // .4 and set only Total.
            Counter scannerCounter = new Counter(CounterType.Scanner);
            scannerCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scannerCounter);

            Counter scanAsBmpToFtp = new Counter(CounterType.ScanAsBMPToFTP);
            scanAsBmpToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsBmpToFtp);

            Counter scanAsJpegToFtp = new Counter(CounterType.ScanAsJPEGToFTP);
            scanAsJpegToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsJpegToFtp);

            Counter scanAsTiffToFtp = new Counter(CounterType.ScanAsTIFFToFTP);
            scanAsTiffToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsTiffToFtp);

            // The printer, other, copier and fax-received counters are mono-only. Mono copies
            // Total, and Color is never set here.
            Counter printerCounter = new Counter(CounterType.Printer);
            printerCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.PrinterDevice);
            printerCounter.Mono = printerCounter.Total;
            Statistic.AddCounter(this.PrinterDevice, printerCounter);

            Counter otherCounter = new Counter(CounterType.Other);
            otherCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.PrinterDevice);
            otherCounter.Mono = otherCounter.Total;
            Statistic.AddCounter(this.PrinterDevice, otherCounter);

            Counter copierCounter = new Counter(CounterType.Copier);
            copierCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.PrinterDevice);
            copierCounter.Mono = copierCounter.Total;
            Statistic.AddCounter(this.PrinterDevice, copierCounter);

            Counter faxReceivedMono = new Counter(CounterType.FaxReceivedMono);
            faxReceivedMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.PrinterDevice);
            faxReceivedMono.Mono = faxReceivedMono.Total;
            Statistic.AddCounter(this.PrinterDevice, faxReceivedMono);

            // The duplex total is the sum of four OIDs: reads of 10, 5, 0 and 2 give 17, and Mono
            // mirrors that sum.
            Counter printerCopyDuplex = new Counter(CounterType.Duplex);

            printerCopyDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.PrinterDevice);
            printerCopyDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.PrinterDevice);
            printerCopyDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", this.PrinterDevice);
            printerCopyDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", this.PrinterDevice);
            printerCopyDuplex.Mono = printerCopyDuplex.Total;
            Statistic.AddCounter(this.PrinterDevice, printerCopyDuplex);

            // Probes the media table from index 1 until a read returns null or empty text.
            // countCalls is incremented before each probe, so it ends one past the last filled
            // index. With entries at 1, 2 and 3 and index 4 empty, countCalls ends at 4. If index
            // 1 is already empty, countCalls stays 1 and the loop below does not run.
            int countCalls = 0;
            do
            {
                countCalls++;
            }
            while (!string.IsNullOrEmpty(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{countCalls}", this.PrinterDevice).ToString()));

            // Visits indices 1 to countCalls - 1 and reads each type code a second time. A code
            // that does not parse as an integer is skipped.
            for (int counter = 1; counter < countCalls; counter++)
            {
                int mediaType = 0;
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{counter}", this.PrinterDevice).ToString(), out mediaType))
                {
                    // Each recognised code adds a counter of the matching paper type. Its Total is
                    // the value at the same index in the .52.1.1.3 column. Several codes map to
                    // one type, and each matching index adds its own counter, so two indices with
                    // code 26 and 893 yield two Photo counters rather than one summed counter.
                    switch (mediaType)
                    {
                        // Plain
                        case 999:
                            Counter plainCounter = new Counter(CounterType.Plain);
                            plainCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                plainCounter.Mono = plainCounter.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, plainCounter);
                            // break leaves the switch and continue moves to the next index.
                            // Nothing follows the switch, so both end the iteration the same way.
                            break;

                        // Photo
                        case 26:
                        case 893:
                        case 894:
                            Counter photoCounter = new Counter(CounterType.Photo);
                            photoCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                photoCounter.Mono = photoCounter.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, photoCounter);
                            continue;

                        // Transparency
                        case 898:
                            Counter transpaCounter = new Counter(CounterType.Transparency);
                            transpaCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                transpaCounter.Mono = transpaCounter.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, transpaCounter);
                            continue;

                        // Self_Adhesive_Label
                        case 27:
                            Counter label = new Counter(CounterType.Label);
                            label.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                label.Mono = label.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, label);
                            continue;

                        // Others
                        case 25:
                        case 910: 
                            Counter other = new Counter(CounterType.NonStandard);
                            other.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                other.Mono = other.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, other);
                            continue;

                        // Bond
                        case 46:
                            Counter bond = new Counter(CounterType.Bond);
                            bond.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                bond.Mono = bond.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, bond);
                            continue;

                        // Recycled Paper
                        case 45:
                        case 100:
                        case 899:
                            Counter recycled = new Counter(CounterType.RecycledPaper);
                            recycled.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                recycled.Mono = recycled.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, recycled);
                            continue;

                        // Thick
                        case 890:
                            Counter thick = new Counter(CounterType.Thick);
                            thick.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                thick.Mono = thick.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, thick);
                            continue;

                        // Thick 2
                        case 891:
                            Counter thick2 = new Counter(CounterType.Thick2);
                            thick2.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                thick2.Mono = thick2.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, thick2);
                            continue;

                        // Thicker
                        case 2:
                        case 892:
                            Counter thicker = new Counter(CounterType.Thicker);
                            thicker.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                thicker.Mono = thicker.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, thicker);
                            continue;

                        // Thin
                        case 3:
                        case 909:
                            Counter thin = new Counter(CounterType.Thin);
                            thin.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                thin.Mono = thin.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, thin);
                            continue;

                        // Thinner
                        case 1:
                        case 895:
                            Counter thinner = new Counter(CounterType.Thinner);
                            thinner.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                thinner.Mono = thinner.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, thinner);
                            continue;

                        // Letterhead
                        case 903:
                            Counter letterhead = new Counter(CounterType.Letterhead);
                            letterhead.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{counter}", this.PrinterDevice);
                            if (!this.PrinterDevice.IsColor)
                            {
                                letterhead.Mono = letterhead.Total;
                            }
                            Statistic.AddCounter(this.PrinterDevice, letterhead);
                            continue;

                        // Codes not listed above add no counter.
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the private supplies block. An empty response falls back to base.LoadSuppliesList
        /// and returns without any of the pruning below.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var value = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice).ToString();
            if (value.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] hexadecimals = null;
                // A response that already contains " ff" or "-ff" is used as hex text. Otherwise
                // the same OID is read again as raw bytes and rendered by BitConverter.ToString as
                // dashed hex.
                if (!value.ToLower().Contains(" ff") && !value.ToLower().Contains("-ff"))
                {
                    value = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice) as byte[]).Trim();
                    // Rewrites 20 bytes that follow the 01-04, 01-03 and 01-02 prefixes to 00. The
                    // longest pattern goes first so that "01-04-20-20-20" becomes "01-04-00-00-00"
                    // in full.
                    value = value.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    value = value.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    value = value.Replace("01-02-20", "01-02-00");
                }
                // Splits on dashes, or on spaces when no dash gives more than one piece. A piece
                // that is not a hex byte makes byte.Parse throw, and the catch below passes the
                // exception on to the caller.
                hexadecimals = value.Trim().Split('-');
                if (hexadecimals.Length == 1)
                {
                    hexadecimals = value.Trim().Split(' ');
                }
                List<byte> bytes = new List<byte>();
                foreach (var number in hexadecimals)
                {
                    bytes.Add(byte.Parse(number, NumberStyles.HexNumber));
                }
                // The parser's list replaces SuppliesList entirely, so nothing the base loader
                // would produce is merged in.
                PrivateMibInfoMaintenance result = new PrivateMibInfoMaintenance(bytes);
                result.DoParser();
                this.PrinterDevice.SuppliesList = new List<Monitor.Business.Supplies.Supply>(result.SuppliesList);
                this.PrinterDevice.SuppliesList = result.SuppliesList;

                // Iterates a ToList snapshot because entries are removed from SuppliesList inside
                // the loop, and removing from a List during its own foreach throws
                // InvalidOperationException. The checks are independent ifs on the lower-cased
                // Description: "unit" or "ink" removes the entry, "pf kit" makes it a
                // MaintenanceKit and "laser" makes it a Fuser.
                foreach (var consumable in this.PrinterDevice.SuppliesList.ToList())
                {
                    // Drum cartridges are labelled Black whatever their description says.
                    if (consumable.Type == SupplyType.DrumCartridge)
                    {
                        consumable.ColorantValue = "Black";
                    }
                    if (consumable.Description.ToLower().Contains("unit"))
                    {
                        this.PrinterDevice.SuppliesList.Remove(consumable);
                    }
                    if (consumable.Description.ToLower().Contains("ink"))
                    {
                        this.PrinterDevice.SuppliesList.Remove(consumable);
                    }
                    if (consumable.Description.ToLower().Contains("pf kit"))
                    {
                        consumable.Type = SupplyType.MaintenanceKit;
                    }
                    // A description containing both "pf kit" and "laser" ends as Fuser, because
                    // this check runs last.
                    if (consumable.Description.ToLower().Contains("laser"))
                    {
                        consumable.Type = SupplyType.Fuser;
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
