/*
 * Reads firmware, supplies and counters for one printer model over SNMP, overriding steps of
 * KonicaStatistics. The constructor stores the PrinterDevice in the inherited _printerDevice
 * field, which each method uses both as the SNMP target and as the place results are written.
 * LoadSuppliesList decodes a private byte block into supplies through PrivateMibInfoMaintenance,
 * and falls back to the base reader when that block is blank. LoadCountersList starts from the
 * base counters, then adjusts them and adds more through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub4000i : KonicaStatistics
    {
        public KonicaMinoltaBizhub4000i(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Joins two firmware strings, each lower-cased, stripped of "firmver=" and with each
        /// double quote turned into a space; a reply FIRMVER="1.02" becomes " 1.02 ", giving "MAIN
        /// 1.02 ¬SUB1 ..." with "¬" between the parts.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string tamanho = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", _printerDevice).ToString();
            string tamanho1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", _printerDevice).ToString();
            
            tamanho = tamanho.ToLower().Replace("firmver=", "").Replace('"', ' ');
            tamanho1 = tamanho1.ToLower().Replace("firmver=", "").Replace('"', ' ');

            return "MAIN" + tamanho + "¬" + "SUB1" + tamanho1;
        }

        public override void LoadSuppliesList()
        {
            // The text form may carry a "0x" marker; when "0x" appears anywhere, the first two
            // characters are dropped.
            string maintenanceBinary = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();
            if (maintenanceBinary.Contains("0x"))
                maintenanceBinary = maintenanceBinary.Remove(0, 2);

            // A blank reply means there is no private block to decode, so the base supply reader
            // is used instead.
            if (maintenanceBinary.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }

            // SuppliesList is assigned only at the end, so any failure in parsing or decoding
            // leaves the device's earlier supplies untouched.
            try
            {
                string[] binaryStatus = null;

                // Without a " ff" or "-ff" byte in the text, the raw bytes are fetched again and
                // formatted by BitConverter.ToString as dash-separated hex pairs such as
                // "01-04-20-20".
                if (!maintenanceBinary.ToLower().Contains(" ff") && !maintenanceBinary.ToLower().Contains("-ff"))
                {
                    maintenanceBinary = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();
                    // Longest patterns run first so "01-04-20-20-20" becomes "01-04-00-00-00"; the
                    // short pattern first would turn only the first 20 into 00.
                    maintenanceBinary = maintenanceBinary.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    maintenanceBinary = maintenanceBinary.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    maintenanceBinary = maintenanceBinary.Replace("01-02-20", "01-02-00");
                }

                // A single token means the text had no dashes, as in the space-separated string
                // reply, so it is split on spaces instead.
                binaryStatus = maintenanceBinary.Trim().Split('-');

                if (binaryStatus.Length == 1)
                {
                    binaryStatus = maintenanceBinary.Trim().Split(' ');
                }

                List<byte> bytes = new List<byte>();
                foreach (string item in binaryStatus)
                {
                    // A token that is not hex, such as an empty one from a double space, throws
                    // and is caught below, abandoning the whole decode.
                    bytes.Add(byte.Parse(item, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance PrivateMibInfo = new PrivateMibInfoMaintenance(bytes);
                PrivateMibInfo.DoParser();

                // Iterates over a copy so entries can be removed from the parsed list; a removed
                // supply still passes through the checks below, with no effect on the result.
                foreach (Supply supply in new List<Supply>(PrivateMibInfo.SuppliesList))
                {
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit"))
                    {
                        PrivateMibInfo.SuppliesList.Remove(supply);
                    }
                    // Uses the parsed type, before the retyping below, so a supply later made
                    // LASER_UNIT, PF_KIT or FUSER keeps the -2 chosen here.
                    if (supply.Type != SupplyType.TONER_CAP && supply.Type != SupplyType.DRUM_CARTRIDGE)
                    {
                        supply.MaxCapacity = -2;
                    }
                    if (supply.Type.Equals(SupplyType.TONER_CAP) || supply.Type.Equals(SupplyType.DRUM_CARTRIDGE) || supply.Type.Equals(SupplyType.TONER))
                    {
                        supply.ColorantValue = "Black";
                    }
                    // Later checks win: a description naming both "laser" and "fuser" ends as
                    // FUSER.
                    if (supply.Description.ToLower().Contains("laser"))
                    {
                        supply.Type = SupplyType.LASER_UNIT;
                    }
                    if (supply.Description.ToLower().Contains("pf kit") || supply.Description.ToLower().Contains("paper feeding kit"))
                    {
                        supply.Type = SupplyType.PF_KIT;
                    }
                    if (supply.Description.ToLower().Contains("fuser"))
                    {
                        supply.Type = SupplyType.FUSER;
                    }
                }

                _printerDevice.SuppliesList = PrivateMibInfo.SuppliesList;
            }
            catch
            {
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Base DOCUMENT_TOTAL counters keep their Total but have Color and Mono set to 0.
            foreach (Counter counter in _printerDevice.CountersList)
            {
                if (counter.Type.Equals(CounterType.DOCUMENT_TOTAL))
                {
                    counter.Color = counter.Mono = 0;
                }
            }
            Counter copy = new Counter(CounterType.PRINT_A4_EQUIVALENT)
            {
                Total= SnmpHelper.GetResponseInt32("1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, copy);
            try
            {
                Counter total = new Counter(CounterType.PAPER_SHEETS);
                // The reply is space-separated hex bytes; tokens 10 to 13 are joined as one hex
                // number, so "00 00 12 34" there gives "00001234" = 4660. With 13 or fewer tokens
                // the string stays empty, TryParse fails and the counter is added without a Total
                // from this reply.
                string retorno = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice).ToString();

                if (retorno != null)
                {
                    string[] binaryArray = retorno.Split(' ');
                    string totalPaginaHex = string.Empty;

                    if (binaryArray.Length > 13)
                    {
                        for (int j = 10; j <= 13; j++)
                        {
                            totalPaginaHex = totalPaginaHex + binaryArray[j];
                        }
                    }

                    if (int.TryParse(totalPaginaHex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out int totalPaginaDec))
                    {
                        total.Total = totalPaginaDec;
                    }
                }

                Statistic.AddCounter(_printerDevice, total);
            }
            catch { }
            Counter countColor = new Counter(CounterType.PRINTED_TOTAL)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice)
            };
            // Mono mirrors Total so the whole printed count is reported as mono.
            countColor.Mono = countColor.Total;
            Statistic.AddCounter(_printerDevice, countColor);
        }
    }
}
