/*
 * Reads this model's firmware, serial number, supplies and counters over SNMP. LoadSuppliesList
 * first runs the base supply load. It then drops every entry whose description names black, cyan,
 * magenta or yellow in one of several languages. Finally it adds five entries of its own: four
 * inks and a maintenance unit, with each description and remaining value read from rows 1 to 5.
 * All counters come from EpsonDefaultEngine.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL14150 : EpsonStatistics
    {


        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every SNMP read below
        /// targets, then logs its manufacturer, model and resolved address.
        /// </summary>
        public EpsonL14150(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Joins the values at rows 1 and 3 of the same OID column with a single space, so "A1" and
        /// "B2" give "A1 B2".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString(); ;
        }

        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The loop walks a ToList copy because it removes items from printerDevice.SuppliesList. Changing
            // a List while enumerating that same list throws.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                // Each test is a lower-cased substring match, so any description containing a
                // listed word is dropped, whatever its supply type. When a later test in the same
                // pass also matches, Remove on the entry already gone just returns false.
                if (supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("noir") || supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("nero") || supply.Description.ToLower().Contains("czarny") || supply.Description.ToLower().Contains("svart") || supply.Description.ToLower().Contains("sort"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }

                if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("cyjan"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }
                if (supply.Description.ToLower().Contains("magenta"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }
                if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("jaune") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("gul"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }
            }
            // Each of the five entries below pairs description row n with remaining-value row n,
            // for n from 1 to 5. Level mirrors StatusRemain, and MaxCapacity is fixed at -2 rather
            // than read.
            var black = new Supply();
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            // this.PrinterDevice is used here while the description read uses printerDevice. Both must refer
            // to the same device for the pair to match.
            black.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", this.PrinterDevice);
            black.MaxCapacity = -2;
            black.Level = black.StatusRemain;
            black.Type = SupplyType.ink_cartridge;
            black.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, black);
            var cyan = new Supply();
            cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            cyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", this.PrinterDevice);
            cyan.MaxCapacity = -2;
            cyan.Level = cyan.StatusRemain;
            cyan.Type = SupplyType.ink_cartridge;
            cyan.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, cyan);
            var magenta = new Supply();
            magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            magenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", this.PrinterDevice);
            magenta.MaxCapacity = -2;
            magenta.Level = magenta.StatusRemain;
            magenta.Type = SupplyType.ink_cartridge;
            magenta.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, magenta);
            var yellow = new Supply();
            yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            yellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", this.PrinterDevice);
            yellow.MaxCapacity = -2;
            yellow.Level = yellow.StatusRemain;
            yellow.Type = SupplyType.ink_cartridge;
            yellow.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, yellow);
            // The maintenance description comes from a different OID column than the ink
            // descriptions, and its part number is cut from that description's last word.
            var mantenanceUnit = new Supply();
            mantenanceUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            mantenanceUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", this.PrinterDevice);
            mantenanceUnit.MaxCapacity = -2;
            mantenanceUnit.Level = mantenanceUnit.StatusRemain;
            mantenanceUnit.Type = SupplyType.mantenanceUnit;
            mantenanceUnit.PartNumber = GetPartnumberFromDescription(mantenanceUnit.Description);
            mantenanceUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, mantenanceUnit);
        }

        /// <summary>
        /// Counters are loaded entirely by a fresh EpsonDefaultEngine on the same device; this
        /// class adds or removes none.
        /// </summary>
        public override void LoadCountersList()
        { 
            new Manufacturers.EpsonModels.Engines.EpsonDefaultEngine(printerDevice).LoadCountersList();
        }

        /// <summary>
        /// Takes the text after the last space and trims it, so "Box X1" becomes "X1". With no
        /// space, Remove(0, -1) throws, and a null description throws as well; the catch turns both
        /// into an empty string.
        /// </summary>
        string GetPartnumberFromDescription(string description)
        {
            try
            {
                var afterIndex = description.LastIndexOf(" ");
                return description.Remove(0, afterIndex).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
