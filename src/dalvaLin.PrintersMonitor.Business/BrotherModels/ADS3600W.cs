/*
 * Reads supplies and page counters for one scanner model over SNMP, decoding private octet-string
 * blocks into byte lists. LoadSuppliesList turns one block into dashed hex, parses it to bytes
 * with ReadbyteInfoMaintenace and passes them to PrivateMibInfoMaintenance, whose SuppliesList
 * replaces the device's list. LoadCountersList adds four fixed counters. It then decodes two
 * record blocks with different layouts and turns records with known IDs into extra counters
 * through GetCounterFromInfoMaintenanceItem and GetCounterValue.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using System.Text;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class ADS3600W : BrotherStatistics
    {
        public ADS3600W(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // A blank response leaves supply loading to the base class and skips the private
            // parser.
            if (brInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                // Text that already holds an ' ff' or '-ff' token is taken as a hex dump and
                // parsed as it is. Otherwise the value is fetched again as raw bytes and rendered
                // by BitConverter.ToString as upper-case dashed hex, such as "01-04-20".
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Rewrites 20 bytes that follow the 01-04, 01-03 and 01-02 prefixes to 00,
                    // longest pattern first. Replacing "01-04-20" first would turn
                    // "01-04-20-20-20" into "01-04-00-20-20", which the longer patterns no longer
                    // match.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance privateMib = new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance(this.ReadbyteInfoMaintenace(brInfoMaintenance));
                privateMib.DoParser();
                // The parser's list replaces the device's supplies entirely, with nothing merged
                // from the base class.
                this.printerDevice.SuppliesList = privateMib.SuppliesList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Turns a hex dump into bytes, accepting either the dashed form "01-04-FF" or the spaced
        /// form "01 04 FF". Dashes are tried first, and only a single resulting token leads to a
        /// split on spaces, so "FF" alone yields the one byte 255. Any token that is not hex,
        /// including empty tokens from doubled separators, makes byte.Parse throw FormatException.
        /// </summary>
        private List<byte> ReadbyteInfoMaintenace(string brInfoMaintenance)
        {
            List<byte> byteList = new List<byte>();
            string[] result = null;

            result = brInfoMaintenance.Trim().Split('-');

            if (result.Length == 1)
            {
                result = brInfoMaintenance.Trim().Split(' ');
            }

            foreach (string item in result)
            {
                byteList.Add(byte.Parse(item, NumberStyles.HexNumber));
            }

            return byteList;
        }

        public override void LoadCountersList()
        {
            // Go by the types: .3.3 feeds PageCountScan, and that same total is reused as
            // PageCount. Then .3.1 feeds PageCountScan1Sided and .3.2 feeds PageCountScan2Sided.
            Counter totalCounter = new Counter(CounterType.PageCountScan);

            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);

            Statistic.AddCounter(printerDevice, totalCounter);

            Counter monoCounter = new Counter(CounterType.PageCount);

            monoCounter.Total = totalCounter.Total;

            Statistic.AddCounter(printerDevice, monoCounter);

            Counter colorCounter = new Counter(CounterType.PageCountScan1Sided);

            colorCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);

            Statistic.AddCounter(printerDevice, colorCounter);

            Counter totalCounter2 = new Counter(CounterType.PageCountScan2Sided);

            totalCounter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);

            Statistic.AddCounter(printerDevice, totalCounter2);

            // The two maintenance blocks use different record layouts, so each has its own parser,
            // but both lists go through the same ID-to-counter mapping.
            var supplies = this.LoadInfoMaintenances(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.20.0", printerDevice).ToString());
            this.GetInfoMainttenanceCounter(supplies);

            supplies = this.LoadInfoMaintenancesfull(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString());
            this.GetInfoMainttenanceCounter(supplies);
        }

        /// <summary>
        /// Adds one counter per record whose ID is mapped; unmapped IDs come back null and are
        /// skipped.
        /// </summary>
        private void GetInfoMainttenanceCounter(List<InfoMaintenanceItem> infoMaintenancesList)
        {
            foreach (InfoMaintenanceItem item in infoMaintenancesList)
            {
                Counter usage = this.GetCounterFromInfoMaintenanceItem(item);

                if (usage != null)
                {
                    Statistic.AddCounter(printerDevice, usage);
                }
            }
        }

        /// <summary>
        /// Parses records laid out as ID, tag, length, then that many content bytes, stopping at an
        /// FF ID byte or the end of the list. Example: C1 01 02 01 F4 FF gives one item with ID C1,
        /// tag 01 and content 01 F4. i then advances by 2+2 and the loop's ++ to 5, where FF ends
        /// the scan. A record running past the end makes the indexer or GetRange throw.
        /// </summary>
        private List<InfoMaintenanceItem> LoadInfoMaintenancesfull(string infoMaintenance)
        {
            // Text without an ' ff' token is treated as raw characters. Code page 28591
            // (ISO-8859-1) maps each character up to U+00FF to one byte of the same value, which
            // is then rendered as dashed hex.
            if (!infoMaintenance.ToLower().Contains(" ff"))
            {
                infoMaintenance = BitConverter.ToString(Encoding.GetEncoding(28591).GetBytes(infoMaintenance.Trim()));
            }

            List<byte> byteList = this.ReadbyteInfoMaintenace(infoMaintenance);
            List<InfoMaintenanceItem> returnInfoMaintenance = new List<InfoMaintenanceItem>();

            for (int i = 0; i < byteList.Count; i++)
            {
                if (byteList[i] == 0XFF)
                {
                    break;
                }

                InfoMaintenanceItem infoMaintenanceItems = new InfoMaintenanceItem();
                infoMaintenanceItems.ID = byteList[i];
                infoMaintenanceItems.Tag = byteList[i + 1];
                infoMaintenanceItems.Length = byteList[i + 2];
                infoMaintenanceItems.Content = byteList.GetRange(i + 3, infoMaintenanceItems.Length).ToArray();

                returnInfoMaintenance.Add(infoMaintenanceItems);
                i += infoMaintenanceItems.Length + 2;
            }

            return returnInfoMaintenance;
        }

        /// <summary>
        /// Same scan as LoadInfoMaintenancesfull, but for records without a tag byte: ID, length,
        /// content. Example: C1 04 00 00 01 F4 FF gives ID C1 with content 00 00 01 F4. i advances
        /// by 4+1 and the loop's ++ to 6, where FF stops it.
        /// </summary>
        private List<InfoMaintenanceItem> LoadInfoMaintenances(string infoMaintenance)
        {
            if (!infoMaintenance.ToLower().Contains(" ff"))
            {
                infoMaintenance = BitConverter.ToString(Encoding.GetEncoding(28591).GetBytes(infoMaintenance.Trim()));
            }

            List<byte> byteList = this.ReadbyteInfoMaintenace(infoMaintenance);

            List<InfoMaintenanceItem> returnInfoMaintenance = new List<InfoMaintenanceItem>();

            for (int i = 0; i < byteList.Count; i++)
            {
                if (byteList[i] == 0XFF)
                {
                    break;
                }

                InfoMaintenanceItem infoMaintenanceItems = new InfoMaintenanceItem();
                infoMaintenanceItems.ID = byteList[i];
                infoMaintenanceItems.Length = byteList[i + 1];
                infoMaintenanceItems.Content = byteList.GetRange(i + 2, infoMaintenanceItems.Length).ToArray();

                returnInfoMaintenance.Add(infoMaintenanceItems);
                i += infoMaintenanceItems.Length + 1;
            }

            return returnInfoMaintenance;
        }

        /// <summary>
        /// Maps record IDs C1, C3 and CA to scan counter types, with the decoded content as the
        /// total; every other ID returns null.
        /// </summary>
        private Counter GetCounterFromInfoMaintenanceItem(InfoMaintenanceItem item)
        {
            Counter counter = new Counter();

            switch (item.ID)
            {
                case 0xC1:
                    counter.Type = CounterType.PageCountScan2SidedOne2Sided;
                    counter.Total = this.GetCounterValue(item.Content);
                    return counter;

                case 0xC3:
                    counter.Type = CounterType.PageCountScanSimplex;
                    counter.Total = this.GetCounterValue(item.Content);
                    return counter;

                case 0XCA:
                    counter.Type = CounterType.PageCountScanDuplex;
                    counter.Total = this.GetCounterValue(item.Content);
                    return counter;
            }
            return null;
        }

        /// <summary>
        /// Reads 1 to 4 content bytes as a big-endian unsigned number, so {01, F4} gives 1*256 +
        /// 244 = 500. Empty content, or more than four bytes, gives 0. A four-byte value of 80 00
        /// 00 00 or more exceeds Int32, and Convert.ToInt32 then throws OverflowException.
        /// </summary>
        private int GetCounterValue(byte[] content)
        {
            double counter = 0;

            if (content.Length == 4)
            {
                counter = Convert.ToDouble(content[0]) * Math.Pow(0x100, 3);
                counter += Convert.ToDouble(content[1]) * Math.Pow(0x100, 2);
                counter += Convert.ToDouble(content[2]) * Math.Pow(0x100, 1);
                counter += Convert.ToDouble(content[3]) * Math.Pow(0x100, 0);
            }
            else if (content.Length == 3)
            {
                counter = Convert.ToDouble(content[0]) * Math.Pow(0x100, 2);
                counter += Convert.ToDouble(content[1]) * Math.Pow(0x100, 1);
                counter += Convert.ToDouble(content[2]) * Math.Pow(0x100, 0);
            }
            else if (content.Length == 2)
            {
                counter = Convert.ToDouble(content[0]) * Math.Pow(0x100, 1);
                counter += Convert.ToDouble(content[1]) * Math.Pow(0x100, 0);
            }
            else if (content.Length == 1)
            {
                counter = Convert.ToDouble(content[0]) * Math.Pow(0x100, 0);
            }
            else
            {
                counter = 0;
            }
            return Convert.ToInt32(counter);
        }
    }
}
