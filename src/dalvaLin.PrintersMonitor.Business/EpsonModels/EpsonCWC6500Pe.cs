/*
 * Reports a colour printer with no copy, fax, duplex or scan support and reads its data over SNMP.
 * Supplies come entirely from EpsonDefaultEngineV2 instead of the base class. Counters start from
 * the base list: the first colour-page counter has its mono and colour parts zeroed, and a job
 * counter and a scan counter are added.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonCWC6500Pe : EpsonStatistics
    {
        public EpsonCWC6500Pe(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = false;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins the two strings with a space; any exception yields an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", _printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public override string GetSerialNumber()
        {
            // This read has no try/catch, unlike the firmware read, so a failed query reaches the
            // caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // A new engine is created for each call and not kept.
            new EpsonDefaultEngineV2(_printerDevice).LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                // Only the first ColorPages counter changes, and its Total stays as read.
                if (counter.Type == CounterType.ColorPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }

            var monoCounter = new Counter(CounterType.MachinePerformedJobs);
            // Added even when no ColorPages counter exists; its Total comes from its own job-count
            // query.
            monoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.15.1.2.1.1.1", _printerDevice);//jobCount
            Statistic.AddCounter(_printerDevice, monoCounter);

            var scanCounter = new Counter(CounterType.Scans);
            scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.5.1.4.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, scanCounter);
        }


    }
}
