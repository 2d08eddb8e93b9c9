/*
 * Reads status for one printer model over SNMP and writes the results onto a shared PrinterDevice
 * held by the base statistics class. The constructor stores that device, and every other method
 * reads from or writes to it. The capability methods set fixed flags. GetFirmwareVersion joins six
 * SNMP text values into one string. LoadSuppliesList and LoadCountersList each run the base loader
 * first and then adjust, remove or add entries, so they depend on the base lists already being
 * filled.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Adds model-specific overrides on top of BrotherStatistics; the printerDevice field it
    /// assigns is declared in the base class.
    /// </summary>
    public class MFC9340CDW : BrotherStatistics
    {
        /// <summary>
        /// The device must be stored here before any other override runs, because every method
        /// reads printerDevice.
        /// </summary>
        public MFC9340CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This and the next four overrides set their capability flag to true without querying the
        /// device.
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
            try
            {
                var fwDate = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", printerDevice).ToString();
                // Keeps the text from two characters past the first '=', then turns quotes into
                // spaces and trims, so a response like x = "abc" gives abc. With no '=', IndexOf
                // returns -1 and only the first character is dropped.
                fwDate = fwDate.Substring(fwDate.IndexOf('=') + 2).Replace('\"', ' ').Trim();
                var fwTime = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", printerDevice).ToString();
                fwTime = fwTime.Substring(fwTime.IndexOf('=') + 2).Replace('\"', ' ').Trim();

                var mainCode = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", printerDevice).ToString();
                mainCode = mainCode.Substring(mainCode.IndexOf('=') + 2).Replace('\"', ' ').Trim();
                var mainCodeData = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", printerDevice).ToString();
                mainCodeData = mainCodeData.Substring(mainCodeData.IndexOf('=') + 2).Replace('\"', ' ').Trim();

                var mcuCode = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", printerDevice).ToString();
                mcuCode = mcuCode.Substring(mcuCode.IndexOf('=') + 2).Replace('\"', ' ').Trim();
                var mcuCodeData = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", printerDevice).ToString();
                mcuCodeData = mcuCodeData.Substring(mcuCodeData.IndexOf('=') + 2).Replace('\"', ' ').Trim();

                // Produces three groups separated by '¬': date and time, main code and its data,
                // MCU code and its data.
                return fwDate + " " + fwTime + "¬" + mainCode + " " + mainCodeData + "¬" + mcuCode + " " + mcuCodeData;
            }
            catch (Exception)
            {
                // Any failure in the six reads or the string handling gives an empty version
                // string instead of an exception.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            var brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            // A blank response leaves the supplies from the base loader untouched.
            if (brInfoMaintenance.Trim() == string.Empty)
                return;

            try
            {
                string[] valores = null;
                // When the text form has no " ff" or "-ff", the value is read again as raw bytes,
                // and BitConverter.ToString formats them as hex pairs, for example
                // {0x01,0x04,0x20} becomes "01-04-20".
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Longer patterns go first. Replacing "01-04-20" first would turn
                    // "01-04-20-20-20" into "01-04-00-20-20", and the longer pattern would then no
                    // longer match.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }
                
                
                // Hyphen-separated hex comes from BitConverter. If splitting on hyphens gives one
                // piece, the value is split on spaces instead.
                valores = brInfoMaintenance.Trim().Split(new char[] { '-' });
                if (valores.Length == 1)
                    valores = brInfoMaintenance.Trim().Split(new char[] { ' ' });

                var hexadecimal = new System.Collections.Generic.List<byte>();
                foreach (var item in valores)
                {
                    // A piece that is not valid hex, such as an empty string from doubled spaces,
                    // throws here and is rewrapped in the catch below.
                    hexadecimal.Add(Byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                }

                // DoParser must run before SuppliesList is read, because the list is filled from
                // the byte list passed to the constructor.
                var privateMibInfoMaintenance = new Engines.PrivateMibInfoMaintenance(hexadecimal);
                privateMibInfoMaintenance.DoParser();

                // Iterates a copy so entries whose description contains "unit", in any case, can
                // be removed from the parsed list during the loop.
                foreach (var parsedSupply in privateMibInfoMaintenance.SuppliesList.ToList())
                    if (parsedSupply.Description.ToLower().IndexOf("unit") > -1)
                        privateMibInfoMaintenance.SuppliesList.Remove(parsedSupply);

                foreach (var supply in printerDevice.SuppliesList.ToList())
                {
                    if (supply.Type == SupplyType.Input)
                    {
                        // Find returns the first parsed input with the same colorant, compared
                        // case-insensitively. With no match, the device supply keeps its current
                        // StatusRemain.
                        var x = privateMibInfoMaintenance.SuppliesList.Find(s => s.Type == SupplyType.Input && s.ColorantValue.ToLower() == supply.ColorantValue.ToLower());
                        if (x != null)
                            supply.StatusRemain = x.StatusRemain;
                    }
                    // Every toner supply from the base loader is retyped, whether or not a parsed
                    // match exists.
                    if (supply.Type == SupplyType.Toner)
                        supply.Type = SupplyType.AntiCounterfeit_B;
                }
            }
            catch (Exception ex)
            {
                // The new message carries the raw maintenance string, the original message and the
                // stack trace as text; the original exception is not attached as inner.
                throw new Exception($"brInfoMaintenance = {brInfoMaintenance}\r\nFalha ao realizar parser do info maintenance: {ex.Message} Stack trace: {ex.StackTrace}");
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // A copy of the list is iterated because one branch removes from printerDevice.CountersList.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.MonoPrintMedia)
                {
                    // Only Total is kept for this counter; the color and mono splits are zeroed.
                    counter.Color = 0;
                    counter.Mono = 0;
                    continue;
                }
                else if (counter.Type == Monitor.Business.Counters.CounterType.MonoCopyFromScan)
                {
                    // The six consecutive OID suffixes map in order: 1–3 to the mono copy counter
                    // and 4–6 to the color copy counter, as Total, Color, Mono.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
                    continue;
                }
                else if (counter.Type == Monitor.Business.Counters.CounterType.ColorCopyFromScan)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
                    continue;
                }
                else if (counter.Type == Monitor.Business.Counters.CounterType.MonoLargePrintMediaImpressions)
                {
                    // Removing from the real list is allowed here because the loop walks the
                    // ToList copy.
                    printerDevice.CountersList.Remove(counter);
                    continue;
                }
            }

            // The three added counters set only Total, each read from consecutive suffixes 1, 2
            // and 3. They are added after the loop, so the loop's removals and overrides never
            // touch them.
            var duplex = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Print_Duplex_SimulatedFromSimplex);
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, duplex);

            var scanColor = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxScanImpression_Color);
            scanColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, scanColor);

            var scanMono = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxScanImpression_BlackAndWhite);
            scanMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, scanMono);
        }
    }
}
