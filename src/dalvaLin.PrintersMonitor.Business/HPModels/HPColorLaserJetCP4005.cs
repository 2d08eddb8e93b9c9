/*
 * Tailors the shared HP statistics reader to a color laser model, writing capability flags, supply
 * types and counters into the PrinterDevice given to the constructor. All of its counters come
 * from direct SNMP reads. Per-key integers from the black and color simplex and duplex tables are
 * summed by two GetCountersValue overloads into mono and color figures, and the sum of those two
 * becomes each Total. Firmware text is decoded by a local hex-to-text helper.
 */
using System.Collections.Generic;
using System.Text;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetCP4005 : HPStatistics
    {
        public HPColorLaserJetCP4005(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region GetIs
        /// <summary>
        /// Both values pass through ConvertHexToString and lose their first two characters before
        /// being joined with a space. Any exception from the reads, the decoding or Remove makes
        /// the method return an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string firmwareMain = ConvertHexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString());
                string firmwareComponent = ConvertHexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString());
                return firmwareMain.Remove(0, 2) + " " + firmwareComponent.Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Capability flags are fixed for this model: only color and duplex are true.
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
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        #endregion

        /// <summary>
        /// The base-loaded supplies are retyped in order: an OtherSupplyType becomes a Cartridge,
        /// then a description containing the transfer or fuser phrase becomes a TransferUnit or
        /// FuserUnit. If both phrases match, the fuser check wins.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.OtherSupplyType)
                {
                    supply.Type = SupplyType.Cartridge;
                }
                if (supply.Description.ToLower().Contains("image transfer"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }
                if (supply.Description.ToLower().Contains("image fuser"))
                {
                    supply.Type = SupplyType.FuserUnit;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Each prefix is completed as prefix + key + ".0", so oidDuplexBlack with key "26"
            // reads .1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0. The duplex and simplex tables
            // each have their own key list.
            string oidDuplexBlack = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.";

            string oidDuplexColor = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.";

            string oidSimplexBlack = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.";

            string oidSimplexColor = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.1.";

            List<string> oidKeyDuplex = new List<string>()
            {
                "1","2","3","10","26","45"
            };

            List<string> oidKeySimplex = new List<string>()
            {
                "1","2","3","10","15","17","18","25","26","45","72","80","81","90","91","100","101", "32767"
            };

            Counter total; // MarkerLifeCount
            // LifeCount carries only the overall total; Color and Mono are set to zero rather than
            // derived.
            total = new Counter(CounterType.LifeCount) { Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice), Color = 0, Mono = 0 };
            Statistic.AddCounter(printerDevice, total);

            Counter lineSize;
            // PaperOut sums every duplex and simplex key once. ImpressionsOut below repeats the
            // same reads with the duplex sums doubled, and each counter's Total is Mono plus
            // Color.
            lineSize = new Counter(CounterType.PaperOut)
            {
                Mono = GetCountersValue(oidDuplexBlack, oidSimplexBlack, oidKeyDuplex, oidKeySimplex, false),
                Color = GetCountersValue(oidDuplexColor, oidSimplexColor, oidKeyDuplex, oidKeySimplex, false)
            };
            lineSize.Total = lineSize.Mono + lineSize.Color;
            Statistic.AddCounter(printerDevice, lineSize);

            Counter lateEdge;
            lateEdge = new Counter(CounterType.ImpressionsOut)
            {
                Mono = GetCountersValue(oidDuplexBlack, oidSimplexBlack, oidKeyDuplex, oidKeySimplex, true),
                Color = GetCountersValue(oidDuplexColor, oidSimplexColor, oidKeyDuplex, oidKeySimplex, true)
            };
            lateEdge.Total = lateEdge.Mono + lateEdge.Color;
            Statistic.AddCounter(printerDevice, lateEdge);

            Counter duplex;
            // DuplexPages reads only the duplex keys, with no doubling.
            duplex = new Counter(CounterType.DuplexPages)
            {
                Mono = GetCountersValue(oidDuplexBlack, oidKeyDuplex),
                Color = GetCountersValue(oidDuplexColor, oidKeyDuplex)
            };
            duplex.Total = duplex.Mono + duplex.Color;
            Statistic.AddCounter(printerDevice, duplex);

            Counter insertedInTray;
            // PaperJam adds key 26 from both the simplex and duplex tables for each color. The
            // sums above already include these same reads.
            insertedInTray = new Counter(CounterType.PaperJam){
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.1.26.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.26.0", printerDevice)
            };

            insertedInTray.Total = insertedInTray.Mono + insertedInTray.Color;
            Statistic.AddCounter(printerDevice, insertedInTray);

        }

        /// <summary>
        /// Sums one table over the given keys, which costs one SNMP read per key.
        /// </summary>
        private int GetCountersValue(string oidDuplex, List<string> oidKeyDuplex)
        {
            int count = 0;

            foreach (string key in oidKeyDuplex)
            {
                count += SnmpHelper.GetResponseInt32(oidDuplex + key + ".0", printerDevice);
            }

         return count;
        }

        /// <summary>
        /// The duplex keys are summed first and doubled when duplicateDuplex is true, then the
        /// simplex keys are added. With duplex reads totalling 100 and simplex reads 50, the result
        /// is 150 without doubling and 250 with it.
        /// </summary>
        private int GetCountersValue(string oidDuplex, string oidSimplex, List<string> oidKeyDuplex, List<string> oidKeySimplex, bool duplicateDuplex)
        {
            int count = 0;

            foreach (string key in oidKeyDuplex)
            {
                count += SnmpHelper.GetResponseInt32(oidDuplex + key + ".0", printerDevice);
            }

            if(duplicateDuplex)
            {
                count = count * 2;
            }

            foreach (string key in oidKeySimplex)
            {
                count += SnmpHelper.GetResponseInt32(oidSimplex + key + ".0", printerDevice);
            }

            return count;
        }

        /// <summary>
        /// Removes spaces, then, if "0x" is present, walks the text two characters at a time. It
        /// skips the "0x" pair and turns every other pair into the character for that byte, so
        /// "0x4142" becomes "AB". Input without "0x" comes back with only its spaces removed.
        /// </summary>
        private string ConvertHexToString(string hexString)
        {
            hexString = hexString.Replace(" ", "");
                if (hexString.ToLower().Contains("0x"))
                {
                    StringBuilder rawValue = new StringBuilder();
                    for (int i = 0; i < hexString.Length; i = i + 2)
                    {
                        string characters = hexString.Substring(i, 2);
                        if (!characters.ToLower().Contains("0x"))
                        {
                            rawValue.Append((char)System.Convert.ToByte(characters, 16));
                        }
                    }
                    return rawValue.ToString();
                }
                else
                {
                    return hexString;
                }
        }
    }
}
