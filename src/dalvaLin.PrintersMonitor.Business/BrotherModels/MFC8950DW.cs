/*
 * Describes a multifunction model that reports no colour. Its counters come from the base loader,
 * with the total-impressions mono and colour split cleared afterwards. Its supplies come from a
 * private maintenance block read over SNMP. The block is fetched as text, normalised to
 * hyphen-separated hex bytes, parsed into a byte list and handed to PrivateMibInfoMaintenance. The
 * parsed supplies are kept, except those described as units or toner/ink, and an empty reply falls
 * back to the base supplies loader.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFC8950DW : BrotherStatistics
    {
        public MFC8950DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            printerDevice.IsColor = false;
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
            // Only the first TotalImpressions counter is changed; its Total stays as the base
            // loader set it, while Mono and Color are forced to 0.
            base.LoadCountersList();
            foreach (Counter c in printerDevice.CountersList)
            {
                if (c.Type == CounterType.TotalImpressions)
                {
                    c.Mono = 0;
                    c.Color = 0;
                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Starts from an empty list, so the parsed supplies are the only entries, whatever the
            // device held before.
            printerDevice.SuppliesList = new List<Supply>();
            string privateMibInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (privateMibInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            else
            {
                try
                {
                    string[] bufferArray= null;

                    // A reply with neither " ff" nor "-ff" is taken as not yet in hex form, so the
                    // raw bytes are fetched again and rendered by BitConverter as text such as
                    // "01-04-20-20".
                    if (!privateMibInfoMaintenance.ToLower().Contains(" ff") && !privateMibInfoMaintenance.ToLower().Contains("-ff"))
                    {
                        privateMibInfoMaintenance = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                        // The longest patterns go first so a whole run of 20 bytes after 01-04,
                        // 01-03 or 01-02 becomes 00; "01-04-20-20-20" becomes "01-04-00-00-00",
                        // whereas the short pattern alone would leave "01-04-00-20-20".
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00");
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-04-20-20", "01-04-00-00");
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-04-20", "01-04-00");
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-03-20-20", "01-03-00-00");
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-03-20", "01-03-00");
                        privateMibInfoMaintenance = privateMibInfoMaintenance.Replace("01-02-20", "01-02-00");
                    }
                    bufferArray = privateMibInfoMaintenance.Trim().Split(new char[] { '-' });
                    // A single token means the text held no hyphens, so it is split on spaces
                    // instead.
                    if (bufferArray.Length == 1)
                    {
                        bufferArray = privateMibInfoMaintenance.Trim().Split(new char[] { ' ' });
                    }

                    List<byte> lb = new List<byte>();
                    foreach (string s in bufferArray)
                    {
                        // Each token must be a hex byte; an empty or non-hex token makes
                        // Byte.Parse throw, and the exception leaves this method.
                        lb.Add(Byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
                    }
                    PrivateMibInfoMaintenance p = new PrivateMibInfoMaintenance(lb);
                    p.DoParser();
                    printerDevice.SuppliesList.AddRange(p.SuppliesList);
                }
                catch
                {
                    throw;
                }
                List<Supply> suppliesfiltered = new List<Supply>(printerDevice.SuppliesList);
                foreach (Supply s in printerDevice.SuppliesList)
                {
                    if (s.Description.ToLower().IndexOf("unit") > -1)
                    {
                        suppliesfiltered.Remove(s);
                    }
                    if (s.Description.ToLower().IndexOf("toner/ink") > -1)
                    {
                        suppliesfiltered.Remove(s);
                    }
                }
                printerDevice.SuppliesList = suppliesfiltered;
            }
        }
    }
}
