/*
 * Reads statistics for a Canon colour model whose capability flags are fixed rather than queried:
 * colour, and no copier, fax, duplex or scanner. The serial number and firmware come from SNMP,
 * and any failure yields an empty string. Supplies start from the base list, are classified by
 * colour words in several languages, and lose their matte black entries. They then gain up to two
 * matte black entries tagged [K1] and [K2], built from supply indexes 4 and 5 with their levels
 * converted to percentages. Counters come from the base class, since no override exists here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Events;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF710 : CanonStatistics
    {
        public CanoniPF710(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability getter sets a fixed value without contacting the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetSerialNumber()
        {
            try
            {
                // Serial number comes from the Canon private MIB; any SNMP failure yields an
                // empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers cannot tell a failed read from a device
                // that reports an empty serial number.
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Uses a different firmware OID from the models that read
                // .1.3.6.1.4.1.1602.1.3.1.1.1.5.1.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Iterates over a ToList copy so that Remove below does not break the enumeration of
            // SuppliesList.
            foreach (Supply sp in printerDevice.SuppliesList.ToList())
            {
                // The removed entry still runs through the checks below, since "mattblack" also
                // contains "black". Those changes land on an object no longer in the list, and
                // matte black reappears only through the [K1] and [K2] entries added at the end.
                if (sp.Description.ToLower().Contains("mattblack"))
                {
                    printerDevice.SuppliesList.Remove(sp);
                }
                // The colour and tank checks are independent ifs, so the last match wins: "Black
                // Ink Tank" first becomes Ink/Black, then WasteInk/NoApply. Matching is by
                // substring, so short words such as "gul" or "sort" also match inside longer
                // words.
                if (sp.Description.ToLower().Contains("black") ||
                    sp.Description.ToLower().Contains("negro") ||
                    sp.Description.ToLower().Contains("preto") ||
                    sp.Description.ToLower().Contains("czarny") ||
                    sp.Description.ToLower().Contains("sort") ||
                    sp.Description.ToLower().Contains("svart") ||
                    sp.Description.ToLower().Contains("negre") ||
                    sp.Description.ToLower().Contains("nero") ||
                    sp.Description.ToLower().Contains("noir"))
                {
                    sp.Type = SupplyType.Ink;
                    sp.MaxCapacity = -2;
                    sp.ColorantValue = "Black";
                }
                if (sp.Description.ToLower().Contains("yellow") ||
                    sp.Description.ToLower().Contains("amarillo") ||
                    sp.Description.ToLower().Contains("amarelo") ||
                    sp.Description.ToLower().Contains("żółty") ||
                    sp.Description.ToLower().Contains("gul") ||
                    sp.Description.ToLower().Contains("groc") ||
                    sp.Description.ToLower().Contains("giallo") ||
                    sp .Description.ToLower().Contains("jaune"))
                {
                    sp.Type = SupplyType.Ink;
                    sp.MaxCapacity = -2;
                    sp.ColorantValue = "Yellow";
                }
                if (sp.Description.ToLower().Contains("cyan") ||
                    sp.Description.ToLower().Contains("cian") ||
                    sp.Description.ToLower().Contains("ciano") ||
                    sp.Description.ToLower().Contains("cyjan"))
                {
                    sp.Type = SupplyType.Ink;
                    sp.MaxCapacity = -2;
                    sp.ColorantValue="Cyan";
                }
                if (sp.Description.ToLower().Contains("magenta"))
                {
                    sp.Type = SupplyType.Ink;
                    sp.MaxCapacity = -2;
                    sp.ColorantValue="Magenta";
                }
                if (sp.Description.ToLower().Contains("tank") ||
                        sp.Description.ToLower().Contains("tanque") ||
                        sp.Description.ToLower().Contains("zbiornik") ||
                        sp.Description.ToLower().Contains("tanc") ||
                        sp.Description.ToLower().Contains("carro armato") ||
                        sp.Description.ToLower().Contains("char"))
                {
                    // WasteInk is used here, whereas the 6400s and 755 readers use WasteTonerOrInk
                    // for waste entries.
                    sp.Type = SupplyType.WasteInk;
                    sp.MaxCapacity = -2;
                    sp.ColorantValue = "NoApply";
                }
            }

            // A zero max capacity for index 4 both avoids the division below and keeps the [K1]
            // entry out of the list.
            var UnidadeMaxK1 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
            // Level is scaled to a percentage with integer division, e.g. level 45 of max 60 gives
            // 4500 / 60 = 75; a max of 0 leaves this supply out.
            var NivelKasPorcent1 = UnidadeMaxK1 != 0 ? (SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice) * 100) / UnidadeMaxK1 : 0;

            Supply resBKmatK1 = new Supply(SupplyType.Ink);
            // The description is read even when the entry is later skipped, and Level is set to
            // the percentage, not to the raw SNMP level.
            resBKmatK1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            resBKmatK1.Description += " [K1]";
            resBKmatK1.StatusRemain = NivelKasPorcent1;
            resBKmatK1.MaxCapacity = -2;
            resBKmatK1.ColorantValue = "MatteBlack";
            resBKmatK1.Level = resBKmatK1.StatusRemain;
            if (UnidadeMaxK1 != 0)
                Statistic.AddSupply(printerDevice, resBKmatK1); //Adiciona MatteBlack 1

            // The same steps for index 5 produce the [K2] entry. The two entries are independent,
            // so either can be present without the other.
            var UnidadeMaxK2 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
            var NivelKasPorcent2 = UnidadeMaxK2 != 0 ? (SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice) * 100) / UnidadeMaxK2 : 0;

            Supply resBKmatK2 = new Supply(SupplyType.Ink);
            resBKmatK2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            resBKmatK2.Description += " [K2]";
            resBKmatK2.StatusRemain = NivelKasPorcent2;
            resBKmatK2.MaxCapacity = -2;
            resBKmatK2.ColorantValue = "MatteBlack";
            resBKmatK2.Level = resBKmatK2.StatusRemain;
            if (UnidadeMaxK2 != 0)
                Statistic.AddSupply(printerDevice, resBKmatK2); //Adiciona MatteBlack 2
        }
    }
}
