/*
 * Adjusts the generic counter and supply data that XeroxStatistics reads for one color
 * multifunction model. LoadCountersList lets the base class fill printerDevice.CountersList, then
 * rewrites some entries in place and appends six extra counters read over SNMP, passing each to
 * Statistic.AddCounter. LoadSuppliesList also runs the base loader first, then retypes, colors and
 * cleans each supply using its description and serial text. The capability getters report fixed
 * values instead of querying the device. Each loader override depends on its base call having
 * filled the list, so that call must stay first.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxAltaLinkC8070: XeroxStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited printerDevice field, which every override reads, then
        /// logs which device is being read.
        /// </summary>
        public XeroxAltaLinkC8070(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Reading => " + this.printerDevice.Manufacturer + ", " + this.printerDevice.Model + ", " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // Fills CountersList first; the loop below only edits what this call produced, and it
            // never sees the six counters added afterwards.
            base.LoadCountersList();
            foreach (var c in printerDevice.CountersList)
            {
                // Lifetime counters keep their Total, but their mono and color split is set to
                // zero.
                if (c.Type == CounterType.LifeCount)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }

                // The base duplex counter is relabeled as Duplex4Images, and its Total is replaced
                // by a model-specific SNMP reading, discarding whatever the base loader stored.
                if (c.Type == CounterType.Duplex)
                {
                    c.Type = CounterType.Duplex4Images;
                    c.Total = Convert.ToInt32(SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.11", printerDevice));
                }
            }

            // Each extra counter follows the same pattern: create it with its type, set Total from
            // one SNMP integer read, then register it with Statistic.AddCounter for this device.
            var nLargeMono = new Counter(CounterType.LargeMono);
            nLargeMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, nLargeMono);

            var nLargeColor = new Counter(CounterType.LargeColor);
            nLargeColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.14.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, nLargeColor);
            
            var nDuplexColorImages = new Counter(CounterType.DuplexColorImages);
            nDuplexColorImages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.12", printerDevice);
            Statistic.AddCounter(printerDevice, nDuplexColorImages);

            var nDuplexMono = new Counter(CounterType.DuplexMonoImages);
            nDuplexMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.13.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, nDuplexMono);
            
            var nDuplexLargeMono = new Counter(CounterType.DuplexLargeMonoImages);
            nDuplexLargeMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printerDevice);
            Statistic.AddCounter(printerDevice, nDuplexLargeMono);
            
            var nDuplexLargeColor = new Counter(CounterType.DuplexLargeColorImages);
            nDuplexLargeColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.14.20.14", printerDevice);
            Statistic.AddCounter(printerDevice, nDuplexLargeColor);
        }

        public override void LoadSuppliesList()
        {
            // The base loader must run first; the loop only edits the supplies it produced.
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Only MarkingUnit supplies are retyped. A description containing both "belt" and
                // "roll" is checked for belt first and becomes TransferBelt, so it no longer
                // matches the roll test.
                if (s.Type == SupplyType.MarkingUnit && s.Description.ToLower().Contains("belt"))
                {
                    s.Type = SupplyType.TransferBelt;
                }

                if (s.Type == SupplyType.MarkingUnit && s.Description.ToLower().Contains("roll"))
                {
                    s.Type = SupplyType.BiasTransferRoll;
                }

                // The color checks below run one after another, so when a toner description names
                // several colors the last matching one wins, with yellow tested last. Only yellow
                // toner also gets MaxCapacity set to -2.
                if (s.Description.ToLower().Contains("black"))
                {
                    if (s.Type.Equals(SupplyType.Toner))
                    {
                       s.ColorantValue = "Black";
                    }
                }
                
                if (s.Description.ToLower().Contains("cyan"))
                {
                    if (s.Type.Equals(SupplyType.Toner))
                    {
                       s.ColorantValue = "Cyan";
                    }
                }
                
                if (s.Description.ToLower().Contains("magenta"))
                {
                    if (s.Type.Equals(SupplyType.Toner))
                    {
                       s.ColorantValue = "Magenta";
                    }
                }
                
                if (s.Description.ToLower().Contains("yellow"))
                {
                    if (s.Type.Equals(SupplyType.Toner))
                    {
                       s.ColorantValue = "Yellow";
                       s.MaxCapacity = -2;
                    }
                }
                
                //r1 - Preto
                if (s.Description.ToLower().Contains("r1"))
                {
                    // Drum units are matched by an r1 to r4 tag in the description rather than by
                    // a color word; as with toner, a later match overwrites an earlier one.
                    if (s.Type.Equals(SupplyType.DrumUnit))
                    {
                        s.ColorantValue = "Black";
                    }
                }
                
                //r2 - Ciano
                if (s.Description.ToLower().Contains("r2"))
                {
                    if (s.Type.Equals(SupplyType.DrumUnit))
                    {
                        s.ColorantValue = "Cyan";
                    }
                }
                
                //r3 - Magenta
                if (s.Description.ToLower().Contains("r3"))
                {
                    if (s.Type.Equals(SupplyType.DrumUnit))
                    {
                        s.ColorantValue = "Magenta";
                    }
                }
                
                //r4 - Amarelo
                if (s.Description.ToLower().Contains("r4"))
                {
                    if (s.Type.Equals(SupplyType.DrumUnit))
                    {
                        s.ColorantValue = "Yellow";
                    }
                }
                
                // Serial numbers that contain "unknown" in any letter case are blanked.
                if (s.SerialNumber.ToLower().Contains("unknown"))
                {
                    s.SerialNumber = string.Empty;
                }
                
                // Trimming first keeps the LastIndexOf(" ") below from landing on trailing
                // whitespace.
                s.Description = s.Description.Trim();
                // Descriptions of the form "name, PN part" are split: the text after the last
                // space becomes PartNumber, and the description is rebuilt as the text before the
                // first comma plus " (part)". For "Drum, PN ABC123" the last space sits before
                // ABC123, so PartNumber becomes "ABC123" and Description becomes "Drum (ABC123)".
                if(s.Description.ToLower().IndexOf(", pn") > -1)
                {
                    var nIndex = s.Description.LastIndexOf(" ");
                    var nEndPoint = s.Description.Length;
                    // With no parenthesis, Length - nIndex is the number of characters from the
                    // last space to the end, so the Substring takes the final word including its
                    // leading space, which Trim then removes.
                    if (s.Description.IndexOf("(") == -1)
                    {
                        nEndPoint = s.Description.Length - nIndex;
                        var partNumbertemp = s.Description.Substring(nIndex, nEndPoint).Trim();
                        // An "unknown" part number is stored as empty, which leaves the rebuilt
                        // description ending in " ()".
                        if (partNumbertemp.ToLower().Contains("unknown"))
                        {
                            s.PartNumber = string.Empty;
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                        else
                        {
                            s.PartNumber = partNumbertemp;
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                    }
                    else if (s.Description.ToLower().IndexOf("110 v") > -1)
                    {
                        // For descriptions that contain "110 v" and a parenthesis, the part number
                        // is the trimmed text from 14 characters before the last space up to the
                        // last "(".
                        nIndex -= 14;
                        nEndPoint = s.Description.LastIndexOf("(");
                        s.PartNumber = s.Description.Substring(nIndex, nEndPoint - nIndex).Trim();
                        s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                    }
                    else
                    {
                        // Other descriptions that contain a parenthesis are handled exactly like
                        // the no-parenthesis case: the last word becomes the part number.
                        nEndPoint = s.Description.Length - nIndex;
                        var partNumbertemp = s.Description.Substring(nIndex, nEndPoint).Trim();
                        if (partNumbertemp.ToLower().Contains("unknown"))
                        {
                            s.PartNumber = string.Empty;
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                        else
                        {
                            s.PartNumber = partNumbertemp;
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The capability getters set fixed flags on the device without any SNMP query; for this
        /// model copier, fax, color, duplex and scan are all set to true.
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
    }
}
