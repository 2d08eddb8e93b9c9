/*
 * Describes one HP color multifunction model. Its capability overrides report copy, fax, color,
 * duplex and scan as present without asking the device. It builds a firmware string from two SNMP
 * reads, assembles counters by chaining several shared loaders, and takes supplies from the base
 * class before retyping them and filling in part numbers. LoadCountersList and LoadSuppliesList
 * both change the lists held on printerDevice, so their results depend on what the earlier loaders
 * put there.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPM577 : HPStatistics
    {
        public HPColorLaserJetMFPM577(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Spaces are stripped and the first two characters are dropped. A response shorter
                // than two characters makes Remove throw, and the catch turns that into an empty
                // result.
                string t1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Replace(" ", "").Remove(0,2);
                // When the text contains "FD" anywhere, it is treated as hex, decoded character by
                // character, and the first two decoded characters are dropped as well.
                if (t1.Contains("FD"))
                {
                    t1 = HexStringToString(t1).Remove(0, 2);
                }
                
                string t2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Replace(" ", "").Remove(0, 2);
                if (t2.Contains("FD"))
                {
                    t2 = HexStringToString(t2).Remove(0, 2);
                }
                
                // The two labelled parts are joined with a ¬ separator.
                return "FirmwareRevision:" + t1 + "¬FirmwareDataCode:" + t2;
                
            }
            catch
            {
                // An exception from either read or either decode discards both parts, so one bad
                // read returns an empty string rather than a partial value.
                return string.Empty;
            }
        }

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

        public override void LoadCountersList()
        {
            // Order matters here. FutureSmart and scan counters are added first, then the first
            // DuplexSide counter they left is removed before HPDuplexEngine adds its own counters.
            HPFutureSmartDefault hPFutureSmartDefault = new(printerDevice);
            hPFutureSmartDefault.LoadCountersList();

            HPScan hPScan = new(printerDevice);
            hPScan.LoadCountersList();

            // Iterating a ToList copy lets the loop remove from CountersList. Because of the
            // break, only the first DuplexSide counter is removed and any duplicates stay.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.DuplexSide))
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            HPDuplexEngine duplexEngine = new(printerDevice);
            duplexEngine.LoadCountersList();
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // This remap runs first, so a former OpcBlack supply also reaches the
                // black-cartridge check below.
                if (supply.Type == SupplyType.OpcBlack)
                {
                    supply.Type = SupplyType.Cartridge;
                }

                if (supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "black")
                {
                    // Reads Printer MIB supply description entry 1; entries 2 to 4 below serve
                    // cyan, magenta and yellow. The part number is the last space-separated word,
                    // so "Toner X 12A" gives "12A", and a trailing space leaves it empty.
                    string[] array = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array[array.Length - 1];
                }

                if (supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "cyan")
                {
                    string[] array2 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array2[array2.Length - 1];
                }

                if (supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "magenta")
                {
                    string[] array3 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array3[array3.Length - 1];
                }

                if (supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "yellow")
                {
                    string[] array4 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array4[array4.Length - 1];
                }
                
                // These checks match on lower-cased description text, so they depend on the
                // wording of the device's supply names. A description matching several phrases
                // keeps the type set by the last matching check.
                if (supply.Description.ToLower().Contains("kit aliment. documentos"))
                {                    
                    // Uses the same last-word part-number extraction, here from supply description
                    // entry 7.
                    string[] array = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array[array.Length - 1];
                    supply.Type = SupplyType.OtherDeveloper;
                }

                if (supply.Description.ToLower().Contains("fusor"))
                {
                    supply.Type = SupplyType.OtherMaintenance;
                }
                
                if (supply.Description.ToLower().Contains("coleta de toner"))
                {
                    supply.Type = SupplyType.WasteToner;
                    // The waste-toner part number comes from supply description entry 6.
                    string[] array5 = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString().Split(" ".ToCharArray());
                    supply.PartNumber = array5[array5.Length - 1];
                }

                if (supply.Description.ToLower().Contains("limpar cilindros"))
                {
                    supply.Type = SupplyType.OtherDeveloper;
                }
            }
        }
        
        /// <summary>
        /// Splits the input into two-character chunks, using a regex that breaks after every second
        /// character but not at the end; \G anchors each match where the previous one ended. For
        /// example, "0A1B2C" becomes "0A", "1B", "2C". Each chunk is parsed as a base-16 byte and
        /// cast to a char. An odd-length input leaves a one-digit final chunk, and a non-hex chunk
        /// makes Convert.ToByte throw.
        /// </summary>
        private string HexStringToString(string hexString)
        {
            
            IEnumerable<char> enumString = from hex in Regex.Split(hexString, "(?<=\\G..)(?!$)")
                          select (char)Convert.ToByte(hex, 16);
            
            return string.Join(string.Empty, enumString);
        }
    }
}
