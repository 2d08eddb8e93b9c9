/*
 * Reads a Lexmark CX942adse over SNMP into the PrinterDevice given to the constructor; every
 * override reads that one object, and all but the firmware method write to it, through the
 * inherited printerDevice field. The capability overrides set flags without asking the device,
 * while the firmware method sends twenty requests and joins the replies into one string. Counter
 * and supply loading each let the base class fill the device's list first and then adjust it in
 * place. Counters are pruned and then extended through LexmarkScan; supplies are retyped and given
 * serials.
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
    /// CX942adse reader: fixed feature flags, a ten-entry firmware string, and counters from the
    /// base class with fax and copy entries removed.
    /// </summary>
    public class LexmarkCX942adse : LexmarkStatistics
    {
        /// <summary>
        /// Assigns the field before logging because the log line reads Manufacturer, Model and
        /// IpAddressResolved from it; construction sends no SNMP request.
        /// </summary>
        public LexmarkCX942adse(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These capability overrides send no request and return nothing: each writes true onto the
        /// device unconditionally, so the reported flags never depend on a reply from the printer.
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
        /// Same "name value" pairing and "¬" separator as the other models, but the indexes run 1
        /// to 9 and then jump to 12; 10 and 11 are not read. Any failure returns empty.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // The twenty GetResponse calls run one after another inside a single try, so an
            // exception on any of them discards the pairs already read. With parts a1 and b1 from
            // row 1 and so on, the result reads "a1 b1¬a2 b2¬…¬a12 b12": ten pairs, nine
            // separators, nothing trailing.
            try
            {
                // Each pair takes its first part from column 6 and its second from column 7 of the
                // same row, so both OIDs in a pair must keep the same row suffix when a row is
                // added or changed.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.12", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.12", this.printerDevice).ToString();
            }
            catch
            {
                // The bare catch also covers a null response, whose ToString would throw, so
                // callers get the same empty string for an unreachable device and for a single
                // missing value.
                return string.Empty;
            }
        }

        /// <summary>
        /// Counter order matters: base counters first, then removal, then scan counters, so none of
        /// the scan counters are filtered.
        /// </summary>
        public override void LoadCountersList()
        {
            // Inicia os contadores padrão da classe O.I.D.s
            base.LoadCountersList();

            // Works over a ToList copy because items are removed from the list being walked.
            foreach (Counter item in this.printerDevice.CountersList.ToList<Counter>())
            {
                // Removes fax send and fax colour print, duplex, and all copy counters. SendTotal
                // and FaxMonoSend-related totals outside this list stay in.
                if (item.Type == CounterType.FaxMonoSend || item.Type == CounterType.FaxColorPrint || item.Type == CounterType.FaxColorSend || item.Type == CounterType.RectoVerso || item.Type == CounterType.CopyRecto
                    || item.Type == CounterType.CopyVerso || item.Type == CounterType.CopyMono || item.Type == CounterType.CopyColor)
                {
                    // Remove acts on the live list while the loop keeps walking the snapshot, so
                    // later items are still tested after earlier ones are gone.
                    this.printerDevice.CountersList.Remove(item);
                }
            }

            // LexmarkScan is given this same device object, which is how what it loads ends up in
            // the CountersList that was just filtered.
            LexmarkScan scan = new LexmarkScan(this.printerDevice);
            scan.LoadCountersList();
        }

        /// <summary>
        /// Retypes FuserMaintenanceKit entries by description text. Only the "480" kit gets a
        /// serial here; the 240, ADF/roller and developer entries are retyped without one.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The loop changes only fields of each supply, never the list itself, so enumerating
            // SuppliesList directly does not disturb the enumerator.
            base.LoadSuppliesList();
            foreach (Supply item in this.printerDevice.SuppliesList)
            {
                // Descriptions are lowercased inside this branch only, so the keyword tests are
                // case-insensitive; a kit whose description contains none of the keywords below
                // keeps FuserMaintenanceKit and gets no serial.
                if (item.Type == SupplyType.FuserMaintenanceKit)
                {
                    // The "240" test runs before "480", so a description containing both becomes
                    // the 240 case and gets no serial.
                    if (item.Description.ToLower().Contains("240"))
                    {
                        item.Type = SupplyType.MaintenanceKit;
                    }
                    else if (item.Description.ToLower().Contains("480"))
                    {
                        item.Type = SupplyType.MaintenanceKit;
                        // The type is changed before this request, and no try surrounds it, so an
                        // SNMP exception here leaves this item retyped without a serial and stops
                        // processing of the remaining supplies.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", this.printerDevice).ToString();
                    }
                    else if (item.Description.ToLower().Contains("adf") || item.Description.ToLower().Contains("roller"))
                    {
                        // Either keyword is enough: "ADF Roller" lowercases to "adf roller" and is
                        // retyped here, as is any description that mentions a roller.
                        item.Type = SupplyType.TonerCollectionKit;
                    }
                    else if (item.Description.ToLower().Contains("developer"))
                    {
                        item.Type = SupplyType.DeveloperUnit;
                    }
                }
                else if (item.Type == SupplyType.TonerCartridge)
                {
                    // Toner serials come from rows 4, 6, 10 and 14 for black, cyan, magenta and
                    // yellow. A colorant such as "Photo Black" lowercases to "photo black", passes
                    // the first test and gets row 4. Any other colour keeps the SerialNumber the
                    // base class set.
                    if (item.ColorantValue.ToLower().Contains("black"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("cyan"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("magenta"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("yellow"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.14", this.printerDevice).ToString();
                    }
                }
                else if (item.Type == SupplyType.InkCartridge)
                {
                    // Ink rows sit one above the toner row for each colour: 5, 7, 11 and 15.
                    if (item.ColorantValue.ToLower().Contains("black"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("cyan"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("magenta"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.11", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("yellow"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.15", this.printerDevice).ToString();
                    }
                }
            }
        }
    }
}
