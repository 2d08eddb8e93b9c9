/*
 * Reads one printer model over SNMP into the shared printerDevice held by the base statistics
 * class. Copier, colour, duplex and scan are fixed to true, and fax is fixed to false. Firmware is
 * sixteen raw readings joined by '¬', or an empty string if any read throws. Each Load override
 * runs its base method first, then edits the result: toner part numbers come from fixed rows by
 * colour, fax and colour-equivalent counters are adjusted, and five counters are appended through
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM6235cidn : KyoceraStatistics
    {
        public KyoceraEcosysM6235cidn(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {base.printerDevice.Manufacturer}" +
                $", {base.printerDevice.Model}" +
                $", {base.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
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
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Builds one unlabelled string of sixteen values: the read ending .42.5.4.1.5.1, then
        /// .42.5.11.1.3.1 through .3.14 in order, then .42.5.4.1.5.7. A '¬' goes between each pair,
        /// so splitting on '¬' gives sixteen fields, for example "a¬b¬...¬p".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // The whole build shares one try, so one failing read discards the readings already
            // gathered, and the caller gets an empty string rather than a partial one.
            try
            {
                StringBuilder fw = new StringBuilder();
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", printerDevice).ToString());
                fw.Append('¬');
                fw.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", printerDevice).ToString());

                return fw.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Unlike the M6230cidn, only PartNumber is set here: descriptions from the base load
            // are kept, and toners of any other colorant keep whatever part number they already
            // had.
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                //Get PartNumber
                if (s.Type == SupplyType.Toner)
                {
                    // Colorant is compared case-insensitively with the invariant culture. The
                    // else-if chain sets at most one part number, from row suffix .1 cyan, .2
                    // magenta, .3 yellow or .4 black, whatever the supply's position in the list.
                    if (s.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    }
                    else if (s.ColorantValue.Equals("magenta", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    }
                    else if (s.ColorantValue.Equals("yellow", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                    }
                    else if (s.ColorantValue.Equals("black", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only properties change in this loop, so the live list is enumerated directly.
            foreach (var c in printerDevice.CountersList)
            {
                // The two types are exclusive, so each entry takes at most one branch:
                // colour-equivalent scans are zeroed, and TotalFaxMono entries are relabelled
                // FaxPrinted with their values kept.
                if (c.Type == CounterType.ColourEquivalentFeedScanCount)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }
                else if (c.Type == CounterType.TotalFaxMono)
                { c.Type = CounterType.FaxPrinted; }
            }

            #region Contadores que utilizo no calculo

            // Conta total
            Counter total_printed_and_scans = new Counter(CounterType.TotalPrintedAndScans);
            // All five appended counters are added after the loop, so none of them is zeroed or
            // relabelled; each Total is a single Int32 read.
            total_printed_and_scans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_printed_and_scans);

            //Conta Total F
            Counter total_fax = new Counter(CounterType.TotalFax);
            // TotalFax is read from a different OID than the FaxPrinted total on the M6035cidn,
            // and it sits alongside any FaxPrinted entry relabelled above.
            total_fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.46.10.1.1.5.3", printerDevice);
            Statistic.AddCounter(printerDevice, total_fax);

            //Conta Mono A4 eq
            Counter total_mono_a4_eq = new Counter(CounterType.MonoPrinted_A4);
            total_mono_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_mono_a4_eq);

            //Conta Color A4 eq
            Counter total_color_a4_eq = new Counter(CounterType.ColourPrinted_A4);
            total_color_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_color_a4_eq);

            //Conta Full A4 eq
            Counter total_full_a4_eq = new Counter(CounterType.FullColourPrinted_A4);
            total_full_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_full_a4_eq);

            #endregion Contadores que utilizo no calculo
        }
    }
}
