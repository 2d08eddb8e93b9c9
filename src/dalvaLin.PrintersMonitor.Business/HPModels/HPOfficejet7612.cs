/*
 * Gathers counters, supplies and firmware data for one printer model from three XML documents
 * fetched once in the constructor, plus an SNMP total counter. LoadCountersList adds a Generic
 * total from OidGeneral, per-subunit mono and colour counters with a computed total, and separate
 * ADF and flatbed counters. LoadSuppliesList lets the base build the supply list, then maps each
 * supply's colour to a one-letter label code and copies level, part number and serial from
 * consumable entries with that code. The capability getters set the copier, fax, colour, duplex
 * and scan flags to true without querying the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejet7612 : HPStatistics
    {
        private XmlDocument _xmlDoc;
        private XmlDocument _xmlDocProductConfigDyn;
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// The three documents are fetched here, once per instance, and every later method reads
        /// these fields.
        /// </summary>
        public HPOfficejet7612(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper hPXml = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXml.GetProductUsageDyn();
            _xmlDocProductConfigDyn = hPXml.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = hPXml.GetConsumableConfigDyn();
        }

        public override string GetFirmwareVersion()
        {
            // Any exception, such as a Version node without a Revision child, returns the empty
            // string; with several Version nodes the last Revision wins.
            try
            {
                string fwVersion = "";

                XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
                xnm.AddNamespace(@"prdcfgdyn2", @"http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
                xnm.AddNamespace(@"prdcfgdyn", @"http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
                xnm.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
                xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                XmlNodeList xnl = _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", xnm);
                foreach (XmlNode nd in xnl)
                {
                    fwVersion = nd.SelectSingleNode("dd:Revision", xnmv).InnerText;
                }

                return fwVersion;
            }
            catch { return string.Empty; }
        }

        public override void LoadCountersList()
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnm.AddNamespace(@"pudyn", @"http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            //
            // get total impression from GeneralVariables list
            //
            Counter counter = new Counter(CounterType.Generic);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            // A zero or negative total adds no Generic counter.
            if (counter.Total > 0)
            {
                Statistic.AddCounter(printerDevice, counter);
            }

            //
            // get from subunit list
            //
            XmlNodeList xnl = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnm);
            foreach (XmlNode nd in xnl)
            {
                Counter counter1 = new Counter(CounterType.PrinterPagesOnBase);
                counter1.Mono = Convert.ToInt32(nd.SelectSingleNode("dd:MonochromeImpressions", xnmv).InnerText);
                counter1.Color = Convert.ToInt32(nd.SelectSingleNode("dd:ColorImpressions", xnmv).InnerText);
                // Total is computed rather than read; for example 300 mono and 200 colour give
                // 500, and a subunit with both at zero is skipped.
                counter1.Total = counter1.Color + counter1.Mono;

                if (counter1.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter1);
                }
            }


            // ADF and flatbed images become two separate counters, added even when zero.
            xnl = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", xnm);
            foreach (XmlNode nd in xnl)
            {
                Counter counterAdf = new Counter(CounterType.AdfImages);
                counterAdf.Total = Convert.ToInt32(nd.SelectSingleNode("dd:AdfImages", xnmv).InnerText);
                Statistic.AddCounter(printerDevice, counterAdf);

                Counter counter2 = new Counter(CounterType.FlatbedImages);
                counter2.Total = Convert.ToInt32(nd.SelectSingleNode("dd:FlatbedImages", xnmv).InnerText);
                Statistic.AddCounter(printerDevice, counter2);
            }
        }

        public override void LoadSuppliesList()
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xnm.AddNamespace(@"ccdyn", @"http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The base load fills SuppliesList; the namespace managers created above are used only
            // after it returns.
            base.LoadSuppliesList();

            string cLabelCode = string.Empty;

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Every supply is marked as percentage-based before matching, even if no
                // consumable entry matches it.
                supply.MaxCapacity = (int)SupplyUnit.Percent;
                cLabelCode = string.Empty;

                // The tests are independent ifs, so a later colour wins: a ColorantValue
                // containing both "black" and "yellow" gets "y". An unrecognised colour leaves the
                // code empty, which matches only an entry whose label code is empty.
                if (supply.ColorantValue.ToLower().Contains("black"))
                {
                    cLabelCode = "k";
                }
                if (supply.ColorantValue.ToLower().Contains("cyan"))
                {
                    cLabelCode = "c";
                }
                if (supply.ColorantValue.ToLower().Contains("magenta"))
                {
                    cLabelCode = "m";
                }
                if (supply.ColorantValue.ToLower().Contains("yellow"))
                {
                    cLabelCode = "y";
                }

                // The entry list is queried again for each supply, and each matching entry
                // overwrites the previous one, so the last match wins.
                XmlNodeList xnl = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xnm);
                foreach (XmlNode nd in xnl)
                {

                    try
                    {
                        // An exception on any entry, matching or not, sets Level and StatusRemain
                        // to the Unknow value; a later matching entry can set them again.
                        if (nd.SelectSingleNode("dd:ConsumableLabelCode", xnmv).InnerText.ToLower().Equals(cLabelCode))
                        {
                            supply.Level = Convert.ToInt32(nd.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xnmv).InnerText);
                            supply.StatusRemain = supply.Level;
                            supply.PartNumber = Convert.ToString(nd.SelectSingleNode("dd:ProductNumber", xnmv).InnerText);
                            supply.SerialNumber = Convert.ToString(nd.SelectSingleNode("dd:SerialNumber", xnmv).InnerText);
                        }
                    }
                    catch
                    {
                        supply.Level = (int)SupplyUnit.Unknow;
                        supply.StatusRemain = (int)SupplyUnit.Unknow;
                    }
                }
            }
        }

        /// <summary>
        /// These overrides set each capability flag to true and read nothing from the device.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

    }
}
