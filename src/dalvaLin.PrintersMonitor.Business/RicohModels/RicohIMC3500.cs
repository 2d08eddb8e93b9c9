/*
 * Reads a colour multifunction device by fixing its capabilities instead of querying them,
 * building a firmware string from two SNMP values, and refining the supply list that the base
 * class produces. Supply loading runs the base reader first and then walks the filled
 * SuppliesList. For each toner whose colorant name matches a known colour, it overwrites the level
 * and the description. Other supply types, and toners with unmatched names, keep the base values.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// Colour model reader that replaces each toner's level and description with values from
    /// Ricoh's private supply table, indexed by colour.
    /// </summary>
    public class RicohIMC3500 : RicohStatistics
    {
        public RicohIMC3500(Monitor.Business.PrinterDevice printerDevice)
        {
            // The device is stored before logging because the log message reads its manufacturer,
            // model and resolved address.
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This and the capability overrides below set constant flags, so nothing the device
        /// reports can change them for this model.
        /// </summary>
        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Both reads share one try block, so a failure in either returns an empty string
            // rather than a partial firmware value.
            try
            {
                var firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();
                var firmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();

                // The result is the version, then "¬", then the ID, e.g. version "1.02" and ID "7"
                // give "1.02¬7".
                return $"{firmwareVersion}¬{firmwareID}";
            }
            catch
            {
                return String.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call must come first because it fills SuppliesList; the loop below only
            // adjusts entries already there and adds none.
            base.LoadSuppliesList();

            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                // The four colour checks are separate ifs, but their name lists share no entries,
                // so each toner is overwritten by at most one colour's readings.
                if (supply.Type == SupplyType.Toner)
                {
                    // Colorant names are matched in several languages because devices report
                    // localised names; an unmatched name keeps the base values. Here yellow maps
                    // to table index 4.
                    if (supply.ColorantValue.ToLower().Equals("yellow") ||
                        supply.ColorantValue.ToLower().Equals("amarillo") ||
                        supply.ColorantValue.ToLower().Equals("amarelo") ||
                        supply.ColorantValue.ToLower().Equals("jaune") ||
                        supply.ColorantValue.ToLower().Equals("geel") ||
                        supply.ColorantValue.ToLower().Equals("buí") ||
                        supply.ColorantValue.ToLower().Equals("żółty"))
                    {
                        // The level is read as an integer and the description as text from OIDs
                        // that differ only in the sub-identifier before the index (5 for level, 3
                        // for description), so both describe the same colour entry.
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", PrinterDevice);
                        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.4", PrinterDevice).ToString();
                    }

                    // Magenta is matched by one spelling only and maps to index 3.
                    if (supply.ColorantValue.ToLower().Equals("magenta"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", PrinterDevice);
                        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.3", PrinterDevice).ToString();
                    }

                    // Cyan maps to index 2.
                    if (supply.ColorantValue.ToLower().Equals("cyan") ||
                        supply.ColorantValue.ToLower().Equals("cian") ||
                        supply.ColorantValue.ToLower().Equals("ciano") ||
                        supply.ColorantValue.ToLower().Equals("cyan") ||
                        supply.ColorantValue.ToLower().Equals("cyaan") ||
                        supply.ColorantValue.ToLower().Equals("cyjan") ||
                        supply.ColorantValue.ToLower().Equals("cian"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", PrinterDevice);
                        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.2", PrinterDevice).ToString();
                    }

                    // Black maps to index 1.
                    if (supply.ColorantValue.ToLower().Equals("black") ||
                        supply.ColorantValue.ToLower().Equals("negro") ||
                        supply.ColorantValue.ToLower().Equals("preto") ||
                        supply.ColorantValue.ToLower().Equals("noir") ||
                        supply.ColorantValue.ToLower().Equals("zwart") ||
                        supply.ColorantValue.ToLower().Equals("czarny") ||
                        supply.ColorantValue.ToLower().Equals("dubh"))
                    {
                        // For black both reads use final index 1, e.g. level from ...24.1.1.5.1
                        // and description from ...24.1.1.3.1.
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", PrinterDevice);
                        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.1", PrinterDevice).ToString();
                    }
                }
            }
        }
    }
}
