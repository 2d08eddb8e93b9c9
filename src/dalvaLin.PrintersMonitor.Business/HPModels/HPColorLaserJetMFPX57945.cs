/*
 * Collects statistics for one colour MFP model onto the shared PrinterDevice; the constructor only
 * stores the device and logs it. Capability flags are set to true without any SNMP query, and the
 * firmware text is two vendor values read as plain text. Supplies come from the base reader and
 * are remapped by type in one pass. Two extra marker entries are appended after that pass, so they
 * keep their own settings. Counters are built by the default model and the duplex engine first,
 * then six vendor counters are added on top, each filled from three separate SNMP reads.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Capabilities are fixed to true; counters are read from fixed vendor OIDs on top of the
    /// default and duplex engines.
    /// </summary>
    public class HPColorLaserJetMFPX57945 : HPStatistics
    {
        public HPColorLaserJetMFPX57945(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each of these overrides writes true to its flag without reading the device, so the flags
        /// are the same for every printer this class handles.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // No hex decoding or space stripping is applied; the ToString text is used as is,
            // apart from its first two characters. Because both reads sit in one expression, a
            // failure in either discards both.
            try
            {
                // Data code then revision, each with its first two characters removed, joined by
                // "¬"; a short or failed response gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2) + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // An else-if chain, so each supply gets at most one remap, checked in this order.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Because the chain stops at the first match, a supply turned from OpcBlack into
                // Cartridge gets no part number or colorant here, and Cartridge supplies from the
                // base are left untouched.
                if (supply.Type == SupplyType.OpcBlack)
                {
                    supply.Type = SupplyType.Cartridge;
                }
                else if (supply.Type == SupplyType.Fuser)
                {
                    supply.Type = SupplyType.OtherMaintenance;
                }
                else if (supply.Type == SupplyType.TransferKit)
                {
                    supply.Type = SupplyType.OtherResource;
                    // TransferKit, Toner and WasteToner supplies take their part number from the
                    // static helper on HPStatistics, and that value overwrites whatever part
                    // number the base had set.
                    supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                }
                else if (supply.Type == SupplyType.Toner)
                {
                    // The colour is inferred from Portuguese colour words; descriptions in other
                    // languages keep the colorant reported by the base.
                    supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    // Lower-casing first makes the match case-insensitive, e.g. "Toner Ciano"
                    // becomes "toner ciano" and gets Cyan. "magenta" is spelled the same in
                    // English, so an English magenta description also matches, while "black" or
                    // "cyan" do not.
                    string desc = supply.Description.ToLower();
                    // Checked in this order and the first match wins.
                    if (desc.Contains("preto"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    else if (desc.Contains("ciano"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    else if (desc.Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    else if (desc.Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }
                else if (supply.Type == SupplyType.WasteToner)
                {
                    supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                }
            }

            // Marker indexes 15 and 16 are added as extra supplies with level equal to remaining
            // status; only index 15 gets a part number.
            string description1 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", printerDevice).ToString();
            // These entries are added with Statistic.AddSupply after the remapping loop, so they
            // keep the OtherDeveloper type, MaxCapacity -2 and colorant NoApply exactly as set
            // here.
            int statusRemain1 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", printerDevice);
            Supply supply1 = new Supply(SupplyType.OtherDeveloper)
            {
                Description = description1,
                PartNumber = HPStatistics.GetPartNumberFromDescription(description1),
                Level = statusRemain1,
                StatusRemain = statusRemain1,
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };
            Statistic.AddSupply(printerDevice, supply1);

            string description2 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString();
            int statusRemain2 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", printerDevice);
            // Marker 16 is built the same way as marker 15, except that no PartNumber is set for
            // it here.
            Supply supply2 = new Supply(SupplyType.OtherDeveloper)
            {
                Description = description2,
                Level = statusRemain2,
                StatusRemain = statusRemain2,
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };
            Statistic.AddSupply(printerDevice, supply2);
        }


        public override void LoadCountersList()
        {
            // The default model and the duplex engine run before the vendor counters, so their
            // counters are added first, and no counter is removed at any step of this method.
            HPDefaultModel hPDefaultModel = new(printerDevice);
            hPDefaultModel.LoadCountersList();

            HPDuplexEngine duplexEngine = new(printerDevice);
            duplexEngine.LoadCountersList();

            // Each counter reads three OIDs that differ in one arc: 13 for total, 1 for mono and 2
            // for colour, with the following arc choosing the counter kind.
            Counter c1 = new Counter(CounterType.PrintEngine)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice)
            };
            // These counters are added regardless of value, including zero, unlike the
            // positive-only checks elsewhere.
            Statistic.AddCounter(printerDevice, c1);

            // Total is read from its own OID rather than computed, so a Total of 1000 is stored as
            // read even if Mono and Color add up to a different figure.
            Counter c2 = new Counter(CounterType.CopierEngine)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, c2);

            // This is added alongside the duplex engine's counters above, with nothing removed
            // first.
            Counter c3 = new Counter(CounterType.DuplexEngine)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, c3);

            // OtherImpressionFR and DuplexImpressionFP follow the same three-read pattern using
            // final arcs 25 and 26. Across c1 to c6, only that arc and the CounterType change.
            Counter c4 = new Counter(CounterType.OtherImpressionFR)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, c4);

            Counter c5 = new Counter(CounterType.DuplexImpressionFP)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, c5);

            // The A4-equivalent values come from GetResponseInt32, so they arrive as integers from
            // the device rather than being parsed from decimal text as on the XML-based model.
            Counter c6 = new Counter(CounterType.ImprEquivalentA4)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, c6);
        }
    }
}
