/*
 * Refines SNMP-read supply and counter data for one colour multifunction model, on top of a shared
 * Xerox base class. The constructor stores the device that every other method reads and writes,
 * and the capability overrides set fixed flags. LoadSuppliesList runs the base supply load, then
 * rewrites each resulting entry in place by its type and description, fetching capacity and
 * part-number text from Printer MIB supply rows. LoadCountersList hands the standard counters to
 * an engine class and then appends an impressions counter. GetPartNumberOnSupply cuts the fetched
 * text down to the part number.
 */
using System.Collections.Generic;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Uses the base supply load, then adds colorants, capacities, part numbers and subtypes for
    /// this model.
    /// </summary>
    public class XeroxWorkCentreEC7856 : XeroxStatistics
    {
        public XeroxWorkCentreEC7856(PrinterDevice printerDevice)
        {
            // The device goes into the inherited field before logging, because the log line and
            // all later overrides read it through that field.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // Set unconditionally with no SNMP query, as are the duplex, colour, fax and scan
            // flags below.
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

        public override void LoadSuppliesList()
        {
            // The base load must run first, as the loop below only rewrites supplies already in
            // the list.
            base.LoadSuppliesList();
            // The loop only changes properties of existing entries and never adds to or removes
            // from the list.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.toner)
                {
                    // Toner capacity and part number come from fixed rows 1 to 4, chosen by colour
                    // word in the description, not by the supply's own row index.
                    if (supply.Description.ToLower().Contains("black"))
                    {
                        // The colour checks are separate ifs, so a description naming two colours
                        // keeps the values of the last match; one containing both "black" and
                        // "yellow" ends as yellow with row 4's capacity and part number.
                        supply.ColorantValue = "black";
                        // In the Printer MIB supplies table, column 8 is the maximum capacity and
                        // column 6 the description. The description text is stored in PartNumber
                        // first because GetPartNumberOnSupply reads its input from that property.
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    if (supply.Description.ToLower().Contains("cyan"))
                    {
                        supply.ColorantValue = "cyan";
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "magenta";
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    if (supply.Description.ToLower().Contains("yellow"))
                    {
                        supply.ColorantValue = "yellow";
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                }

                if (supply.Type == SupplyType.opc)
                {
                    // Plain "r1" to "r4" substrings are matched here, so any description
                    // containing those letters elsewhere will also set a colorant.
                    if (supply.Description.ToLower().Contains("r1"))
                    {
                        supply.ColorantValue = "black";
                    }
                    if (supply.Description.ToLower().Contains("r2"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    if (supply.Description.ToLower().Contains("r3"))
                    {
                        supply.ColorantValue = "magenta";
                    }
                    if (supply.Description.ToLower().Contains("r4"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                }

                // Both transfer-unit checks are tested, so a description with both phrases ends as
                // a transfer roller.
                if (supply.Type == SupplyType.transferUnit)
                {
                    if (supply.Description.ToLower().Contains("belt cleaner"))
                    {
                        // The type changes here, but the next check still tests the description
                        // rather than the type.
                        supply.Type = SupplyType.cleanerUnit;
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    if (supply.Description.ToLower().Contains("bias transfer roll"))
                    {
                        supply.Type = SupplyType.transferRoller;
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", printerDevice).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                }

                // Unlike the other supply types, waste toner must also mention "waste toner" in
                // its description before row 10 is read.
                if (supply.Type == SupplyType.wasteToner && supply.Description.ToLower().Contains("waste toner"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString();
                    supply.PartNumber = GetPartNumberOnSupply(supply);
                }

                // The value is compared after lowercasing, so "Unknown" or "UNKNOWN" is cleared as
                // well.
                if (supply.SerialNumber.ToLower().Equals("unknown"))
                {
                    supply.SerialNumber = string.Empty;
                }
            }
        }

        /// <summary>
        /// Counters come from the AltaLink engine, then an impressions counter with total, mono and
        /// colour is added from enterprise OIDs.
        /// </summary>
        public override void LoadCountersList()
        {
            // A separate engine object built on the same device loads the standard counters before
            // the impressions counter is added.
            new XeroxAltaLinkEngine(printerDevice).LoadCountersList();

            var impressionsCounter = new Counter(CounterType.impressions);
            // Suffix 200 gives the total, 202 the colour count and 201 the mono count, so the
            // assignment order does not follow the OID order.
            impressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.200", printerDevice);
            impressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.202", printerDevice);
            impressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.201", printerDevice);
            Statistic.AddCounter(printerDevice, impressionsCounter);
        }

        /// <summary>
        /// The "pn" search is case-insensitive here; if it is absent the whole text is used.
        /// </summary>
        private string GetPartNumberOnSupply(Supply supply)
        {
            // Only the first "pn" is used. For example, "Cartridge PN ABC123;X" gives pnIndex 10.
            // The substring from 12 trims to "ABC123;X", and cutting at the semicolon returns
            // "ABC123".
            var pnIndex = supply.PartNumber.ToLower().IndexOf("pn");
            var partNumber = supply.PartNumber.Substring(pnIndex >= 0 ? pnIndex + 2 : 0).Trim();
            var end = partNumber.IndexOf(";");
            // Text without a semicolon is returned whole after trimming.
            return end >= 0 ? partNumber.Remove(end) : partNumber;
        }
    }
}
