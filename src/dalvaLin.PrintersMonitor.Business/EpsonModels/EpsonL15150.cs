/*
 * Reports this model as copier, fax, color, duplex and scan capable, and reads its serial number
 * and firmware over SNMP. LoadSuppliesList runs the base supply load and removes ink_cartridge
 * entries whose description names a color in one of several languages. It then adds four inks and
 * a maintenance entry read from rows 1 to 5. LoadCountersList lets EpsonDefaultEngine load its
 * counters, then adds an engine_cycles counter summed from two rows.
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
    public class EpsonL15150 : EpsonStatistics
    {
        /// <summary>
        /// The inherited printerDevice field set here is the device that all later SNMP reads and
        /// list edits act on. The constructor also logs the device's manufacturer, model and
        /// resolved address.
        /// </summary>
        public EpsonL15150(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These capability flags are fixed true values; no SNMP read decides them.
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

        /// <summary>
        /// The serial number comes from a single OID read and is returned as its text form.
        /// </summary>
        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        /// <summary>
        /// The firmware text is rows 1 and 3 of one OID column, joined by a single space.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The loop iterates a copy because items are removed from printerDevice.SuppliesList during the
            // loop. Only ink_cartridge entries are checked, so base maintenance entries stay in
            // the list.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                if (supply.Type == SupplyType.ink_cartridge)
                {
                    // Each test is a lower-cased substring match, and several color words can
                    // match one entry. A repeated Remove on an entry already gone returns false
                    // without effect.
                    if (supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("svart") || supply.Description.ToLower().Contains("sort") || supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("czarny") || supply.Description.ToLower().Contains("nero") || supply.Description.ToLower().Contains("noir"))
                    {
                        printerDevice.SuppliesList.Remove(supply);
                    }
                    if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("gul") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("jaune"))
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
                }
            }

            #region Ink Cartridge  

            // Each ink pairs description row n with remaining row n, for n from 1 to 4. Level
            // mirrors StatusRemain, and MaxCapacity is fixed at -2. The remaining value goes
            // through Convert.ToInt32, which throws when the response cannot be converted to an
            // integer.
            var synergy_black = new Supply(SupplyType.ink_cartridge);
            synergy_black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            synergy_black.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice));
            synergy_black.MaxCapacity = -2;
            synergy_black.ColorantValue = "Black";
            synergy_black.Level = synergy_black.StatusRemain;
            Statistic.AddSupply(printerDevice, synergy_black);

            var synergy_cyan = new Supply(SupplyType.ink_cartridge);
            synergy_cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            synergy_cyan.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice));
            synergy_cyan.MaxCapacity = -2;
            synergy_cyan.ColorantValue = "Cyan";
            synergy_cyan.Level = synergy_cyan.StatusRemain;
            Statistic.AddSupply(printerDevice, synergy_cyan);

            var synergy_magenta = new Supply(SupplyType.ink_cartridge);

            synergy_magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            synergy_magenta.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice));
            synergy_magenta.MaxCapacity = -2;
            synergy_magenta.ColorantValue = "Magenta";
            synergy_magenta.Level = synergy_magenta.StatusRemain;
            Statistic.AddSupply(printerDevice, synergy_magenta);

            var synergy_yellow = new Supply(SupplyType.ink_cartridge);
            synergy_yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            synergy_yellow.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice));
            synergy_yellow.MaxCapacity = -2;
            synergy_yellow.ColorantValue = "Yellow";
            synergy_yellow.Level = synergy_yellow.StatusRemain;
            Statistic.AddSupply(printerDevice, synergy_yellow);

            #endregion Ink Cartridge

            #region Maintenance Cartridge

            // Takes row 5 of the remaining column and a description from a separate OID column.
            // Its part number is the description's last word.
            var maintenance = new Supply(SupplyType.mantenanceUnit);
            maintenance.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            maintenance.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice));
            maintenance.MaxCapacity = -2;
            maintenance.ColorantValue = "NoApply";
            maintenance.PartNumber = GetPartnumberFromDescription(maintenance.Description);
            maintenance.Level = maintenance.StatusRemain;
            Statistic.AddSupply(printerDevice, maintenance);
            #endregion Maintenance Cartridge


        }

        /// <summary>
        /// The engine loads its counters first, then one engine_cycles counter is added on top.
        /// </summary>
        public override void LoadCountersList()
        {
            new Manufacturers.EpsonModels.Engines.EpsonDefaultEngine(printerDevice).LoadCountersList();
            var job = new Counter();

            job.Type = CounterType.engine_cycles;
            // Total and Color each sum rows 1 and 2 of their column, and Mono is the difference.
            // For example, Total 100 + 50 and Color 30 + 20 give Mono 150 - 50 = 100. Each
            // response is turned into text and parsed, so non-numeric text throws a
            // FormatException.
            job.Total = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice).ToString()) + Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice).ToString());
            job.Color = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice).ToString()) + Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice).ToString());
            job.Mono = job.Total - job.Color;
            Statistic.AddCounter(printerDevice, job);
        }

        /// <summary>
        /// Returns the trimmed text after the last space, so "Box X1" gives "X1". A description
        /// without a space makes Remove(0, -1) throw, and a null one throws on LastIndexOf; the
        /// catch maps both to an empty string. A trailing space yields an empty result.
        /// </summary>
        string GetPartnumberFromDescription(string description)
        {
            try
            {
                var afterIndex = description.LastIndexOf(" ");
                return description.Remove(0, afterIndex).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
