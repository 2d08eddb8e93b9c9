/*
 * Reads statistics for one color MFP model over SNMP by overriding HPStatistics hooks on the
 * PrinterDevice it was built with. The capability flags are set to true without querying the
 * device, and the firmware string is built from two values in the HP tree. Supplies come from the
 * base loader and are then retyped and given part numbers parsed from their descriptions. Counters
 * are first loaded by two shared engines and then extended with mono/color pairs and a JBIG2
 * total, which is summed by walking two SNMP subtrees. Every step writes into PrinterDevice's
 * lists, so the engines must run before the additions and the removal that follow them.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetFlowMFPM577 : HPStatistics
    {
        /// <summary>
        /// Stores the device that every later override reads from and writes into, then logs which
        /// device is being read.
        /// </summary>
        public HPColorLaserJetFlowMFPM577(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }
        /// <summary>
        /// These capability flags are fixed for the model, and no SNMP call is made.
        /// </summary>
        public override void GetIsColor() => PrinterDevice.IsColor = true;
        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;
        public override string GetFirmwareVersion()
        {
            try
            {
                // Reads two HP-tree values, converts each with HexToString and drops its first two
                // characters, then joins the two with '¬'. Any exception, including a converted
                // string shorter than two characters reaching Remove(0, 2), yields an empty
                // string.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice).ToString()).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The base loader fills PrinterDevice.SuppliesList, and this loop then edits those
            // entries in place.
            base.LoadSuppliesList();
            foreach (var supply in PrinterDevice.SuppliesList)
            {
                try
                {
                    // Entries reported as Staple are treated as Toner here, which also sends them
                    // through the parenthesis stripping below.
                    if (supply.Type == SupplyType.Staple)
                    {
                        supply.Type = SupplyType.Toner;
                    }

                    // The part number is taken as the last space-separated word. Example: for
                    // "Black Cartridge AB123C", posi points at the last space, the substring "
                    // AB123C" trims to "AB123C", and at 6 characters it is kept.
                    int posi = supply.Description.LastIndexOf(" ");
                    int lenghth = supply.Description.Length - posi;

                    string aux = supply.Description.Substring(posi, lenghth).Trim();
                    if (aux.Length <= 9)
                    {
                        // A word containing "none" leaves whatever PartNumber the base loader set.
                        if (!aux.ToLower().Contains("none"))
                        {
                            supply.PartNumber = aux;
                        }
                    }
                    else
                    {
                        // A last word longer than nine characters is not taken as a part number.
                        supply.PartNumber = string.Empty;
                    }

                    if (supply.Type == SupplyType.Toner)
                    {
                        // Example: a toner word "(AB123C)" has 8 characters, so it is kept, and
                        // here it becomes "AB123C".
                        supply.PartNumber = supply.PartNumber.Replace("(", string.Empty).Replace(")",string.Empty);
                    }
                }
                catch
                {
                    // Any failure in the parsing clears the part number. For example, a
                    // description with no space makes LastIndexOf return -1, so Substring throws,
                    // and a null PartNumber makes Replace throw.
                    supply.PartNumber = string.Empty;
                }

                // These keyword checks run after the parsing and outside the try. Each later match
                // overrides an earlier one, so the last keyword that matches decides the type.
                if (supply.Description.ToLower().Contains("kit de fusor"))
                {
                    supply.Type = SupplyType.FuserRoller;
                }

                if (supply.Description.ToLower().Contains("unidad de recogida"))
                {
                    supply.Type = SupplyType.PickupRoller;
                }

                if (supply.Description.ToLower().Contains("kit alimentador"))
                {
                    supply.Type = SupplyType.FeedRoller;
                }

                if (supply.Description.ToLower().Contains("ccleanrollers"))
                {
                    supply.Type = SupplyType.CleanRoller;
                }
            }
        }
        public override void LoadCountersList()
        {
            // Both engines add their counters to PrinterDevice.CountersList before the entries
            // below are added.
            new HPFutureSmartDefault(PrinterDevice).LoadCountersList();
            new HPDefaultModel(PrinterDevice).LoadCountersList();

            //TotalCopyImpressions
            var counterAux = new Counter(CounterType.TotalCopyImpressions);
            // Each block reads mono from the ...38.1.N.0 branch and color from ...38.2.N.0 with
            // the same N, and sets Total to their sum.
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            //InPrinterScan
            counterAux = new Counter(CounterType.InPrinterScan);
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            counterAux = new Counter(CounterType.Client_Application);
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            counterAux = new Counter(CounterType.SCAN430);
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            counterAux = new Counter(CounterType.SCAN400);
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            counterAux = new Counter(CounterType.Client_Miscellaneous);
            counterAux.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", PrinterDevice);
            counterAux.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", PrinterDevice);
            counterAux.Total = counterAux.Mono + counterAux.Color;
            Statistic.AddCounter(PrinterDevice, counterAux);

            #region JBIG2
            // Iterates a copy so that Remove can change the real list. Only the first
            // Client_RegulatoryCopy entry left by the engines is dropped, before the value summed
            // below is added.
            foreach (Counter c in PrinterDevice.CountersList.ToList())
            {
                if (c.Type.Equals(CounterType.Client_RegulatoryCopy))
                {
                    PrinterDevice.CountersList.Remove(c);
                    break;
                }
            }

            Counter JBIG2 = new Counter(CounterType.Client_RegulatoryCopy);
            // Both walks start at a table prefix and use GETNEXT to visit each row under it,
            // adding up every row's value.
            string oidMono = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3";
            int counterMono = 0;

            string oidColor = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3";
            int counterColor = 0;

            string currentOidMono = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3";
            // The loop condition only guards the first pass. After each step the returned OID is
            // checked again just below.
            while (oidMono.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3"))
            {
                try
                {
                    // GetNextResponseInt32 advances oidMono by ref. If it throws, the walk stops
                    // and the rows read so far are kept.
                    counterMono = SnmpHelper.GetNextResponseInt32(ref oidMono, PrinterDevice);
                    currentOidMono = oidMono;
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + PrinterDevice.Model + " Failed to capture NextReponse OidMono SNMP");
                    break;
                }

                // Stops once GETNEXT has moved past the subtree, so values from the next table are
                // not added.
                if (!currentOidMono.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3")) break;

                //Checking limits to avoid returning negative values
                JBIG2.Mono += counterMono >= 0 ? counterMono : 0;

                // Stops if the returned OID is the bare prefix, since the next GETNEXT would then
                // start from the same place again.
                if (oidMono == ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3" || oidMono == "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3") break;
            }

            while (oidColor.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3"))
            {
                try
                {
                    counterColor = SnmpHelper.GetNextResponseInt32(ref oidColor, PrinterDevice);
                    // The color walk reuses currentOidMono to hold the color OID that is checked
                    // next.
                    currentOidMono = oidColor;
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + PrinterDevice.Model + " Failed to capture NextReponse OidColor SNMP");
                    break;
                }

                if (!currentOidMono.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3")) break;

                // Negative row values count as 0, as in the mono walk.
                JBIG2.Color += counterColor >= 0 ? counterColor : 0;

                if (oidColor == ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3" || oidColor == "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3") break;
            }

            // Example: mono rows of 100 and 50 and one color row of 30 give Mono 150, Color 30 and
            // Total 180.
            JBIG2.Total = JBIG2.Color + JBIG2.Mono;
            Statistic.AddCounter(PrinterDevice, JBIG2);

            #endregion
        }
    }
}
