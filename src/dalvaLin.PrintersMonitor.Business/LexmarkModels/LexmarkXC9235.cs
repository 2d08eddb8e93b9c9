/*
 * Collects SNMP readings for one color multifunction model into the shared printerDevice object,
 * which every override here reads and updates. The capability overrides set fixed flags. The
 * firmware reader joins name and value entries from one table. The supply and counter loaders
 * first let helper readers fill printerDevice.SuppliesList and CountersList, then rework those
 * lists in place. In LoadSuppliesList the description checks run before the checks on Type, so a
 * retype by description decides whether a supply later takes a colorant-specific serial.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using System;
using System.Linq;
using System.Collections.Generic;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Color multifunction model with all capability flags set to true and serial numbers read per
    /// supply from fixed table entries.
    /// </summary>
    public class LexmarkXC9235 : LexmarkStatistics
    {
        public LexmarkXC9235(PrinterDevice printerDevice)
        {
            // Stored in the inherited field that every override reads; it has to be set before the
            // log line, which reads the field rather than the parameter.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// None of these five capability overrides makes an SNMP read; each assigns a constant.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Returns eleven "name value" pairs joined by "¬", with no trailing separator; any failed
        /// read makes the whole result empty rather than partial.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // The whole concatenation sits in one try, so an exception from any of the twenty-two
            // reads discards the pairs already read.
            try
            {
                // Each pair reads two OIDs that differ only in the component before ".1.N", with N
                // running 1 to 11; the first reply goes before the space and the second after it.
                // For example, row 1 yields "name1 value1¬" and row 11 closes the string with no
                // separator.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();
            }
            catch
            {
                // Failure gives an empty string, not null, so callers cannot tell which read
                // failed.
                return string.Empty;
            }
        }
        /// <summary>
        /// Serials are read from rows 1 to 16 of one table, and each row is used by exactly one
        /// branch below. A supply matching no branch keeps the type and serial the default model
        /// gave it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The supply list comes from LexmarkDefaultModel on the same device, not from the base
            // class.
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            // The helper writes into the same printerDevice, so the loop below walks the list it
            // has just filled.
            lexmarkDefaultModel.LoadSuppliesList();
            // The checks below are independent ifs, so a description matching several of them
            // keeps the type and serial of the last match.
            foreach (var _supply in printerDevice.SuppliesList)
            {
                // The description is lowercased before matching, so "Black Photoconductor" becomes
                // OpcUnit here; its serial is set later by colorant in the OpcUnit branch.
                if (_supply.Description.ToLower().Contains("photoconductor") ||
                    _supply.Description.ToLower().Contains("fotogeleider") ||
                    _supply.Description.ToLower().Contains("fotoprzewodnik"))
                {
                    _supply.Type = SupplyType.OpcUnit;
                }

                // Sets the type only; the maintenance serial comes from the localized kit check
                // further down.
                if (_supply.Description.ToLower().Contains("maintenance"))
                {
                    _supply.Type = SupplyType.MaintenanceKit;
                }

                // Matched as plain substrings, so any description containing these letters
                // anywhere also takes this serial.
                if (_supply.Description.ToLower().Contains("hcf"))
                {
                    // The hcf and mpf checks set only the serial, from rows 1 and 2, and leave the
                    // type unchanged.
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
                }

                if (_supply.Description.ToLower().Contains("mpf"))
                {
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                }

                // Localized maintenance kit names; these set only the serial, while the English
                // "maintenance" check above sets the type.
                if (
                    _supply.Description.ToLower().Contains("kit de manuten") ||
                    _supply.Description.ToLower().Contains("kit de mantenimiento") ||
                    _supply.Description.ToLower().Contains("kit de maintenance") ||
                    _supply.Description.ToLower().Contains("maintenance kit") ||
                    _supply.Description.ToLower().Contains("onderhoudskit") ||
                    _supply.Description.ToLower().Contains("zestaw do konserwacji") ||
                    _supply.Description.ToLower().Contains("kit di manutenzione") ||
                    _supply.Description.ToLower().Contains("kit de manteniment"))
                {
                    // English "maintenance kit" also lands here, so such a kit gets both the
                    // MaintenanceKit type from above and the row 3 serial. A description
                    // containing "maintenance" but none of these phrases gets the type and keeps
                    // its earlier serial.
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                }

                // Substring match: any description containing "adf" is retyped here, which can
                // override a type set above.
                if (_supply.Description.ToLower().Contains("adf"))
                {
                    // Both the type and the row 4 serial are set, so an earlier type from the
                    // photoconductor or maintenance checks is lost.
                    _supply.Type = SupplyType.Adf;
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                }

                // Localized black developer names, checked before color so each developer picks
                // its own serial entry.
                if (
                    _supply.Description.ToLower().Contains("black developer") ||
                    _supply.Description.ToLower().Contains("revelador preto") ||
                    _supply.Description.ToLower().Contains("zwarte ontwikkelaar") ||
                    _supply.Description.ToLower().Contains("forbróir dubh") ||
                    _supply.Description.ToLower().Contains("sviluppatore nero") ||
                    _supply.Description.ToLower().Contains("développeur noir") ||
                    _supply.Description.ToLower().Contains("desenvolupador negre"))
                {
                    // Developer matches neither of the Type branches at the end, so this row 5
                    // serial is not overwritten later.
                    _supply.Type = SupplyType.Developer;
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", printerDevice).ToString();
                }

                // Any description matching one of these phrases takes the single row 8 serial,
                // whatever its colorant.
                if (
                    _supply.Description.ToLower().Contains("color developer") ||
                    _supply.Description.ToLower().Contains("revelador colorido") ||
                    _supply.Description.ToLower().Contains("revelador de color") ||
                    _supply.Description.ToLower().Contains("forbróir datha") ||
                    _supply.Description.ToLower().Contains("sviluppatore di colore") ||
                    _supply.Description.ToLower().Contains("révélateur de couleur") ||
                    _supply.Description.ToLower().Contains("desenvolupador de colors"))
                {
                    _supply.Type = SupplyType.Developer;
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.8", printerDevice).ToString();
                }

                // Localized fuser kit names; these supplies become FuserKit and take the fuser
                // serial.
                if (
                    _supply.Description.ToLower().Contains("fuser kit") ||
                    _supply.Description.ToLower().Contains("kit fusor") ||
                    _supply.Description.ToLower().Contains("kit de fusion") ||
                    _supply.Description.ToLower().Contains("zestaw utrwalający") ||
                    _supply.Description.ToLower().Contains("kit de fusor") ||
                    _supply.Description.ToLower().Contains("kit fusore"))
                {
                    // FuserKit is not tested in the Type branches below, so the row 11 serial
                    // stays.
                    _supply.Type = SupplyType.FuserKit;
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.11", printerDevice).ToString();
                }

                // Sets only the row 14 serial. If the supply's type is OpcUnit or TonerCartridge
                // with a matching colorant, the branches below replace this serial.
                if (_supply.Description.ToLower().Contains("waste"))
                {
                    _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.14", printerDevice).ToString();
                }

                // Runs after the description checks, so it sees the type they set; each colorant
                // gets its own serial entry, distinct from the toner entries below.
                if (_supply.Type == SupplyType.OpcUnit)
                {
                    // ColorantValue is lowercased and matched by substring. For example, "Cyan"
                    // becomes "cyan" and takes row 9. A colorant matching none of the four keeps
                    // the serial from the earlier checks.
                    if (_supply.ColorantValue.ToLower().Contains("black"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("cyan"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("magenta"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.12", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("yellow"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.15", printerDevice).ToString();

                    }
                }

                // Toner serials use rows 7, 10, 13 and 16, while photoconductors use rows 6, 9, 12
                // and 15. So a cyan toner reads row 10 and a cyan photoconductor reads row 9.
                if (_supply.Type == SupplyType.TonerCartridge)
                {
                    if (_supply.ColorantValue.ToLower().Contains("black"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("cyan"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("magenta"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.13", printerDevice).ToString();
                    }

                    if (_supply.ColorantValue.ToLower().Contains("yellow"))
                    {
                        _supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.16", printerDevice).ToString();

                    }
                }
            }
        }
        /// <summary>
        /// Starts from the default counters, adds the scan counters, then swaps the Total counter
        /// for duplex and two-sided impression counters.
        /// </summary>
        public override void LoadCountersList()
        {
            // Default counters go in first and the scan counters are appended to the same
            // CountersList. The Total removal below therefore sees the entries from both helpers.
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();

            // Iterates over a copy so that removing from CountersList does not break the
            // enumeration; only the first Total counter is removed.
            foreach (var _counter in printerDevice.CountersList.ToList())
            {
                // If no Total entry exists, nothing is removed and the two counters below are
                // still added.
                if (_counter.Type == CounterType.Total)
                {
                    printerDevice.CountersList.Remove(_counter);
                    break;
                }
            }

            // Mono and Color are read from two OIDs that differ only in the .6 or .7 component,
            // both at index 7.
            Counter _dupCounter = new Counter(CounterType.ImpressionsDuplex);
            _dupCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1.7", printerDevice);
            _dupCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1.7", printerDevice);
            // Total is the sum of the two reads, e.g. Mono 1200 plus Color 300 gives 1500.
            _dupCounter.Total = _dupCounter.Mono + _dupCounter.Color;

            // Added only after Total is assigned, so the stored counter already carries the summed
            // value.
            Statistic.AddCounter(printerDevice, _dupCounter);

            // Reads index 8 of the same two columns and sums them the same way; for example, Mono
            // 500 and Color 0 give a Total of 500.
            Counter _sideCounter = new Counter(CounterType.ImpressionsTwoSidedImage);
            _sideCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1.8", printerDevice);
            _sideCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1.8", printerDevice);
            _sideCounter.Total = _sideCounter.Mono + _sideCounter.Color;

            // The list now holds the default and scan counters minus one Total, followed by the
            // duplex and two-sided counters in that order.
            Statistic.AddCounter(printerDevice, _sideCounter);
        }
    }
}
