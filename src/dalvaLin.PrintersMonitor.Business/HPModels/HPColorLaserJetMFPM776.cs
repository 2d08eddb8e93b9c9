/*
 * Builds the statistics for one colour MFP model. The constructor only stores the device and logs
 * it, and each override fills the shared PrinterDevice. Capability flags are set to true without
 * querying the printer, and the firmware text is assembled from two vendor SNMP values. Counters
 * come from the default model followed by the duplex engine. Supplies start from the base list and
 * are reclassified by words in their descriptions. Two marker-table entries are then appended;
 * they come after the reclassification loop, so they are not run through the description rules.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Classifies supplies by description words in several languages, then adds two marker-table
    /// entries read directly over SNMP.
    /// </summary>
    public class HPColorLaserJetMFPM776 : HPStatistics
    {
        public HPColorLaserJetMFPM776(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override below sets its flag to true directly, with no SNMP query, so
        /// the result is the same for every device built with this class.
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
            // If either SNMP read or HexToString throws, or a decoded value has fewer than two
            // characters so Remove fails, the catch returns an empty string instead of a partial
            // result.
            try
            {
                // Data code comes first and revision second, joined by "¬"; two leading characters
                // are removed from each decoded value.
                string fd = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2);
                string fr = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice)).Remove(0, 2);
                return fd + "¬" + fr;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Iterates a copy because supplies are added to the list later in this method.
            foreach (Supply supply in printerDevice.SuppliesList.ToList())
            {
                // Matching is case-insensitive substring search on the description, so a
                // description with both a cartridge and a transfer word ends up as OtherResource.
                if (supply.Description.ToLower().Contains("cartucho") || supply.Description.ToLower().Contains("cartridge")
                    || supply.Description.ToLower().Contains("nabój") || supply.Description.ToLower().Contains("patron")
                    || supply.Description.ToLower().Contains("cartutx") || supply.Description.ToLower().Contains("cartuccia")
                    || supply.Description.ToLower().Contains("cartouche") )
                {
                        supply.Type = SupplyType.Cartridge;
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                }

                if (supply.Description.ToLower().Contains("transfer") || supply.Description.ToLower().Contains("transferir")
                    || supply.Description.ToLower().Contains("przenosić") || supply.Description.ToLower().Contains("overførsel")
                    || supply.Description.ToLower().Contains("overføre") || supply.Description.ToLower().Contains("transferència")
                    || supply.Description.ToLower().Contains("trasferimento") || supply.Description.ToLower().Contains("transfert"))
                {
                    supply.Type = SupplyType.OtherResource;
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                }

                // Checked last, so a description matching a fusion word ends as OtherMaintenance
                // even after an earlier block set Cartridge or OtherResource, while the part
                // number from those blocks is kept.
                if (supply.Description.ToLower().Contains("fusion") || supply.Description.ToLower().Contains("fusión")
                    || supply.Description.ToLower().Contains("fusão") || supply.Description.ToLower().Contains("fusió")
                    || supply.Description.ToLower().Contains("fusione") || supply.Description.ToLower().Contains("połączenie")
                    || supply.Description.ToLower().Contains("fusjon"))
                {
                    supply.Type = SupplyType.OtherMaintenance;
                }
            }

            string description1 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", printerDevice).ToString();
            int statusRemain1 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", printerDevice);
            // Marker index 14 is added as an extra supply whose level equals its remaining status;
            // MaxCapacity -2 and "NoApply" are stored as given.
            Supply supply1 = new Supply(SupplyType.OtherDeveloper)
            {
                Description = description1,
                StatusRemain = statusRemain1,
                Level = statusRemain1,
                PartNumber = GetPartnumberFromDescription(description1),
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };
            // supply1 is appended after the loop has finished, so the OtherDeveloper type,
            // MaxCapacity and colorant set here are not changed by the description rules above.
            Statistic.AddSupply(printerDevice, supply1);

            int statusRemain2 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", printerDevice);
            // Marker index 15 gets no part number, unlike index 14.
            Supply supply2 = new Supply(SupplyType.OtherDeveloper)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", printerDevice).ToString(),
                StatusRemain = statusRemain2,
                Level = statusRemain2,
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };
            Statistic.AddSupply(printerDevice, supply2);
        }

        /// <summary>
        /// The default model's counters are loaded first and the duplex engine's second, with no
        /// DuplexSide counter removed in between, so both sets of counters stay on the device.
        /// </summary>
        public override void LoadCountersList()
        {
            HPDefaultModel hPDefaultModel = new(printerDevice);
            hPDefaultModel.LoadCountersList();

            HPDuplexEngine duplexEngine = new(printerDevice);
            duplexEngine.LoadCountersList();
        }

        /// <summary>
        /// Takes the text between the first "(" and the last ")", e.g. "Toner (W2120A)" gives
        /// "W2120A"; without parentheses the trimmed whole description is returned.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            // Any exception is caught and yields an empty string, for example a null description,
            // or a ")" that is missing or sits before the first "(", which makes the length b - a
            // negative.
            try
            {
                int i = description.LastIndexOf("");
                string value = description.Remove(0, i).Trim();
                if (description.Contains('('))
                {
                    // Substring starts at the "(" itself and stops before the last ")", so Replace
                    // strips the opening bracket and any other "(" inside, e.g. "Kit (A (B))"
                    // gives "A B)".
                    int a = description.IndexOf("(");
                    int b = description.LastIndexOf(")");
                    value = description.Substring(a, b - a).Replace("(", "");
                }
                return value;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
 }
