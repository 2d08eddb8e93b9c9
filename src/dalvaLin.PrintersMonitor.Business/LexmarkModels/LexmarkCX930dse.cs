/*
 * Collects statistics for one fixed device model by filling in a shared PrinterDevice object. The
 * constructor stores the device. The capability overrides set fixed flags instead of querying it,
 * and the remaining overrides read values over SNMP. Supplies are first loaded by the
 * LexmarkStatistics base, then reclassified and given serial numbers by matching each description
 * or colorant against fixed keywords, with one SNMP query per matched item. Counters come from
 * LexmarkDefaultModel, are pruned of send and fax-send entries, and are then extended by
 * LexmarkScan. All three steps work on the same CountersList, so their order matters.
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
    /// Every method here writes its result into printerDevice rather than returning it, except
    /// GetFirmwareVersion.
    /// </summary>
    public class LexmarkCX930dse : LexmarkStatistics
    {
        public LexmarkCX930dse(PrinterDevice printerDevice)
        {
            // Every method below reads from, and writes its results into, this stored device.
            this.printerDevice = printerDevice;
            // The device identity is logged at debug level before any SNMP request is made.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability checks send no query: each one sets its flag to true unconditionally, so
        /// every device handled by this class reports the same five capabilities whatever its
        /// actual configuration.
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
        /// Builds one string from eleven numbered entries, indexes 1 to 11. Each entry pairs the
        /// value at column 6 with the value at column 7 for that index, joined by a space. Entries
        /// are separated by '¬' with no trailing separator, so index 1 contributes '&lt;col6&gt;
        /// &lt;col7&gt;¬'. The twenty-two requests run one after another.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // ToString is called directly on each response, so if any response is null the
                // call throws and control passes to the catch below.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", this.printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", this.printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", this.printerDevice).ToString();
            }
            catch
            {
                // Any failure among the twenty-two requests discards the values already read, so
                // the caller gets either the full string or an empty one, never a partial list.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The loop below works on whatever SuppliesList holds after the base call, so it must
            // run after it; an empty list leaves nothing to adjust.
            base.LoadSuppliesList();
            foreach (Supply item in this.printerDevice.SuppliesList)
            {
                // Matching is case-insensitive through ToLower and uses substring search, so a
                // keyword found anywhere in the description counts. The groups are tested in this
                // order, and an item matching several takes only the first. Description must not
                // be null, because ToLower is called on it directly.
                if (item.Description.ToLower().Contains("kit de manuten") ||
                    item.Description.ToLower().Contains("kit de mantenimiento") ||
                    item.Description.ToLower().Contains("kit de maintenance") ||
                    item.Description.ToLower().Contains("maintenance kit") ||
                    item.Description.ToLower().Contains("onderhoudskit") ||
                    item.Description.ToLower().Contains("zestaw do konserwacji") ||
                    item.Description.ToLower().Contains("kit di manutenzione") ||
                    item.Description.ToLower().Contains("kit de manteniment"))
                {
                    // Type is overwritten whatever the base assigned. Each keyword branch reads
                    // its serial number from a fixed index of the same SNMP table: index 1 here,
                    // and 2, 7 and 8 in the branches below.
                    item.Type = SupplyType.MaintenanceKit;
                    item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", this.printerDevice).ToString();
                    // continue skips the cartridge checks further down, so a reclassified item
                    // never receives a cartridge serial number.
                    continue;
                }
                else if (item.Description.ToLower().Contains("adf"))
                {
                    item.Type = SupplyType.TonerCollectionKit;
                    item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", this.printerDevice).ToString();
                    continue;
                }
                else if (item.Description.ToLower().Contains("developer") ||
                         item.Description.ToLower().Contains("revelador") ||
                         item.Description.ToLower().Contains("ontwikkelaar") ||
                         item.Description.ToLower().Contains("sviluppatore") ||
                         item.Description.ToLower().Contains("forbróir") ||
                         item.Description.ToLower().Contains("desenvolupador ") ||
                         item.Description.ToLower().Contains("développeur"))
                {
                    item.Type = SupplyType.DeveloperUnit;
                    item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", this.printerDevice).ToString();
                    continue;
                }
                else if (item.Description.ToLower().Contains("multipurpose") ||
                         item.Description.ToLower().Contains("multiuso") ||
                         item.Description.ToLower().Contains("multiusos") ||
                         item.Description.ToLower().Contains("ilchuspóireacha") ||
                         item.Description.ToLower().Contains("polyvalent") ||
                         item.Description.ToLower().Contains("polivalent") ||
                         item.Description.ToLower().Contains("multifunctionele "))
                {
                    item.Type = SupplyType.TonerCollectionKit;
                    item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.8", this.printerDevice).ToString();
                    continue;
                }

                // Items that matched no keyword keep the Type set by the base. Toner cartridges
                // are then told apart by ColorantValue, each colour with its own table index. For
                // example, a toner whose colorant is 'Black' lowercases to 'black' and reads index
                // 3. A cartridge with any other colorant keeps whatever SerialNumber it already
                // had.
                if (item.Type == SupplyType.TonerCartridge)
                {
                    if (item.ColorantValue.ToLower().Contains("black"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("cyan"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("magenta"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", this.printerDevice).ToString();
                    }
                    else if (item.ColorantValue.ToLower().Contains("yellow"))
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.12", this.printerDevice).ToString();
                    }
                }

                // Ink cartridges use different indexes from toner for the same colours: 4, 6, 10
                // and 13 instead of 3, 5, 9 and 12. An item of any other type falls through both
                // blocks unchanged.
                if (item.Type == SupplyType.InkCartridge)
                {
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
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.13", this.printerDevice).ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            // Inicia os contadores padrão da classe O.I.D.s
            LexmarkDefaultModel engine = new LexmarkDefaultModel(this.printerDevice);
            // The default engine fills printerDevice.CountersList directly and returns nothing, so
            // the pruning below sees exactly what it added.
            engine.LoadCountersList();

            // ToList takes a copy to iterate, so removing from CountersList inside the loop does
            // not change the sequence being enumerated.
            foreach (Counter item in this.printerDevice.CountersList.ToList<Counter>())
            {
                // The total-send counter and both fax-send counters are dropped; every other
                // counter from the default engine stays.
                if (item.Type == CounterType.SendTotal || item.Type == CounterType.FaxColorSend || item.Type == CounterType.FaxMonoSend)
                {
                    this.printerDevice.CountersList.Remove(item);
                }
            }

            LexmarkScan scan = new LexmarkScan(this.printerDevice);
            // Scan counters are added only after the pruning, so any counter LexmarkScan
            // contributes is kept, even one with a type removed above.
            scan.LoadCountersList();
        }
    }
}
