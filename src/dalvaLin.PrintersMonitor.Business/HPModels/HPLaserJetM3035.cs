/*
 * Describes a mono copier with fax, scan and duplex, and collects its counters almost entirely
 * over SNMP. Firmware comes from two SNMP values decoded by HexToString and joined with '¬'.
 * LoadCountersList adds the firmware page total, a black-page total summed from many SNMP counters
 * and a total obtained through GetValueFromByteArray. It then delegates to HPScan and
 * HPDuplexEngine before adding four scanner counters read directly. Supplies come unchanged from
 * the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;
using System.Diagnostics;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    //HP LaserJet M3035  ->  http://0.0.0.0/snmp.cfg?hpgwcfg_name=dev_mfp/fs_snmp.hxe&redirect=1
    public class HPLaserJetM3035 : HPStatistics
    {
        #region Constructor

        public HPLaserJetM3035(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        #endregion Constructor

        #region Public Methods

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string version = string.Empty;
            string version2 = string.Empty;

            // Each decoded value loses its first two characters. There is no try block, so a
            // failed read or a result shorter than two characters throws out of the method.
            version = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString());
            version = version.Remove(0, 2);

            version2 = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString());
            version2 = version2.Remove(0, 2);

            // The two versions are joined by '¬', so "A1" and "B2" give "A1¬B2".
            return $"{version}¬{version2}";
        }

        public override void LoadCountersList()
        {
            //************** LIFE COUNT **************

            Counter counter = new Counter(CounterType.TotalPagesFirmware);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // OIDs are built by appending an id and ".0" to a prefix, so id 10 becomes this prefix
            // followed by "10.0".
            string oidPrefix = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.";
            // All 18 ids under the first prefix and the 4 under the copy prefix are summed into
            // one black-page total, so adding or removing an id here changes that sum.
            List<int> impressionsOids = new List<int> { 1, 2, 3, 10, 15, 17, 25, 26, 45, 71, 72, 80, 81, 90, 91, 100, 101, 32767 };
            string oidPrefixCopy = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.";
            List<int> impressionsOidsCopy = new List<int> { 2, 3, 10, 26 };

            counter = new Counter(CounterType.BlackPages);
            foreach (int id in impressionsOids)
            {
                counter.Total += SnmpHelper.GetResponseInt32(oidPrefix + id + ".0", _printerDevice);
            }

            foreach (int id in impressionsOidsCopy)
            {
                counter.Total += SnmpHelper.GetResponseInt32(oidPrefixCopy + id + ".0", _printerDevice);
            }
            // Mono copies the summed total, matching GetIsColor reporting no colour.
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Total);
            // GetValueFromByteArray is inherited. Color is set to 0 explicitly, so the whole total
            // counts as mono.
            counter.Total = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.2.0");
            counter.Mono = counter.Total;
            counter.Color = 0;
            Statistic.AddCounter(_printerDevice, counter);

            //****************** ADF **************************
            HPScan hpScan = new HPScan(_printerDevice);
            hpScan.LoadCountersList();

            HPDuplexEngine hpPrint = new HPDuplexEngine(_printerDevice);
            hpPrint.LoadCountersList();

            counter = new Counter(CounterType.ADF_PAGES);
            // These four scanner counters set only Total and are added even when the reading is
            // zero.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", _printerDevice);//AdfImages
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.FLAT_DIGITALIZE);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", _printerDevice);//FlatbedImages
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.ADF_DIGITALIZE_2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.1.0", _printerDevice);//AdfA4EquivalentImageCount
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.FLAT_DIGITALIZE_2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.45.0", _printerDevice);//FlatbedA4EquivalentImageCount
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.ADF_DIGITALIZE);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", _printerDevice);//AdfA3EquivalentImageCount
            Statistic.AddCounter(_printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        #endregion Public Methods
    }
}
