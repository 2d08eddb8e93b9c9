/*
 * Reads a Lexmark CX944adtse over SNMP into the PrinterDevice given to the constructor; each
 * override reads that object through the inherited printerDevice field. Capability flags are set
 * to true without querying the device, and the firmware string is built from eighteen sequential
 * requests. The two load overrides run the base loader first and then edit the device's lists in
 * place. Counters are pruned before LexmarkScan adds its own, and fuser-kit entries are retyped by
 * keyword while kits and cartridges get serials from fixed table rows.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    /// <summary>
    /// CX944adtse reader: fixed feature flags, a nine-entry firmware string, counters with fax,
    /// copy and send entries removed, and serials for every retyped supply.
    /// </summary>
    internal class LexmarkCX944adtse : LexmarkStatistics
    {
        /// <summary>
        /// Sets the field first because the debug line and every later override read from it;
        /// construction sends no SNMP request.
        /// </summary>
        public LexmarkCX944adtse(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These five overrides write true unconditionally, so the reported capabilities do not
        /// depend on any reply from the printer.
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
            this.printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Nine "name value" pairs from indexes 1 to 9 joined by "¬"; a single failed request makes
        /// the whole result empty.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Eighteen requests run in order inside one try. For rows 1 to 9 the result reads "a1
            // b1¬a2 b2¬…¬a9 b9": nine pairs joined by eight separators, with none at the end.
            // Column 6 supplies the part before the space and column 7 the part after it, row by
            // row.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", this.printerDevice).ToString();
            }
            catch
            {
                // Any exception, including one from calling ToString on a null response, turns the
                // whole result into an empty string rather than a partial list.
                return string.Empty;
            }
        }

        /// <summary>
        /// Base counters are loaded, filtered, and only then extended with scan counters so that
        /// the filter never touches them.
        /// </summary>
        public override void LoadCountersList()
        {
            // Inicia os contadores padrão da classe O.I.D.s
            base.LoadCountersList();

            // Copies with ToList because the loop body removes items from the source list.
            foreach (Counter item in this.printerDevice.CountersList.ToList<Counter>())
            {
                // Removes send total, all fax send/print and all copy and duplex counters.
                // FaxMonoPrint appears twice, which has no effect.
                if (item.Type == CounterType.SendTotal || item.Type == CounterType.FaxMonoSend || item.Type == CounterType.FaxColorSend || item.Type == CounterType.FaxMonoPrint || item.Type == CounterType.FaxColorPrint
                    || item.Type == CounterType.CopyMono || item.Type == CounterType.CopyColor || item.Type == CounterType.CopyRecto || item.Type == CounterType.CopyVerso || item.Type == CounterType.RectoVerso || item.Type == CounterType.FaxMonoPrint)
                {
                    // Removal hits the live list while the loop walks the snapshot, so each
                    // snapshot item is tested once, whatever was removed before it.
                    this.printerDevice.CountersList.Remove(item);
                }
            }

            // LexmarkScan receives this same device object, which is how its counters reach the
            // list trimmed above.
            LexmarkScan scan = new LexmarkScan(this.printerDevice);
            scan.LoadCountersList();
        }

        /// <summary>
        /// Unlike the sibling models, colour here is matched against the lowercased description,
        /// not ColorantValue, so a cartridge description without an English colour name gets no
        /// serial.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base loader fills SuppliesList. The loop then edits each item's fields without
            // adding or removing entries, so enumerating the live list works.
            base.LoadSuppliesList();
            foreach (Supply item in this.printerDevice.SuppliesList)
            {
                // Lowercased once and reused by every test below.
                var description = item.Description.ToLower();
                // Because the lowercasing above runs for every supply, a null Description stops
                // the loop even for supply types this method never edits.
                if (item.Type == SupplyType.FuserMaintenanceKit)
                {
                    // Tests "240k"/"480k" with the suffix, so a bare "240" in the text does not
                    // match here. Order decides ties: the first matching phrase wins.
                    if (description.Contains("240k"))
                    {
                        // Each branch fetches the serial before changing the type, so if the
                        // request throws, the item keeps FuserMaintenanceKit and the exception
                        // leaves the method. Example: "Maintenance Kit 240K" lowercases to
                        // "maintenance kit 240k", matches here and reads row 1.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", this.printerDevice).ToString();
                        item.Type = SupplyType.MaintenanceKit;
                    }
                    else if (description.Contains("480k"))
                    {
                        // Row 2 serves the 480k kit; a description naming both sizes never reaches
                        // this branch.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", this.printerDevice).ToString();
                        item.Type = SupplyType.MaintenanceKit;
                    }
                    else if (description.Contains("adf"))
                    {
                        // Rows 3, 8, 9 and 12 back the adf, developer, multipurpose and second
                        // branches. Adf and multipurpose both become TonerCollectionKit but read
                        // different rows.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", this.printerDevice).ToString();
                        item.Type = SupplyType.TonerCollectionKit;
                    }
                    else if (description.Contains("developer"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.8", this.printerDevice).ToString();
                        item.Type = SupplyType.DeveloperUnit;
                    }
                    else if (description.Contains("multipurpose"))
                    {
                        // This test comes after "adf", so a description containing both words
                        // takes row 3 instead of row 9.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", this.printerDevice).ToString();
                        item.Type = SupplyType.TonerCollectionKit;
                    }
                    else if (description.Contains("second"))
                    {
                        // A description containing "second" becomes TransferUnit, the only branch
                        // here that produces that type. A kit matching none of the six keywords
                        // keeps its type and gets no serial.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.12", this.printerDevice).ToString();
                        item.Type = SupplyType.TransferUnit;
                    }
                }
                else if (item.Type == SupplyType.TonerCartridge)
                {
                    // Toner rows are 4, 6, 10 and 14, and ink rows 5, 7, 11 and 15, the same table
                    // the CX942adse reader uses. The colour tests run in a fixed order, so a
                    // description containing "black" takes row 4 even if it also names another
                    // colour.
                    if (description.Contains("black"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", this.printerDevice).ToString();
                    }
                    else if (description.Contains("cyan"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", this.printerDevice).ToString();
                    }
                    else if (description.Contains("magenta"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", this.printerDevice).ToString();
                    }
                    else if (description.Contains("yellow"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.14", this.printerDevice).ToString();
                    }
                }
                else if (item.Type == SupplyType.InkCartridge)
                {
                    // Ink mirrors toner one row higher per colour; a cartridge whose description
                    // names none of the listed colours keeps the SerialNumber the base class set.
                    if (description.Contains("black"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", this.printerDevice).ToString();
                    }
                    else if (description.Contains("cyan"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", this.printerDevice).ToString();
                    }
                    else if (description.Contains("magenta"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.11", this.printerDevice).ToString();
                    }
                    else if (description.Contains("yellow"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.15", this.printerDevice).ToString();
                    }
                }
            }
        }
    }
}
