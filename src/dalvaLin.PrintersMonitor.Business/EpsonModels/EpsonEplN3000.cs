/*
 * Reports a mono printer with duplex but no copy, fax, colour or scan support, and reads its
 * serial number, counters and two supplies over SNMP. The counter list gains a DevicePrints entry,
 * and every ColorPages counter has Mono set to 0. Instead of loading supplies through the base
 * class, the code builds two by hand from table rows 1 and 2.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonEplN3000 : EpsonStatistics
    {
        public EpsonEplN3000(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();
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
            _printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var deviceOid = new Counter(CounterType.DevicePrints);
            // Total and Mono come from two separate queries, so Mono is not derived from Total and
            // the two can differ.
            deviceOid.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", _printerDevice);
            deviceOid.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.5.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, deviceOid);

            // This loop has no break, so every ColorPages counter gets Mono 0, not just the first.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ColorPages)
                {
                    counter.Mono = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            var blackSupplyDescriptionOid = new Supply();

            blackSupplyDescriptionOid.MaxCapacity = -2;
            // Row 1 becomes the black supply. Its type is cast from the device integer,
            // MaxCapacity is fixed at -2, and StatusRemain copies the raw level instead of being
            // calculated.
            blackSupplyDescriptionOid.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.1", _printerDevice);
            blackSupplyDescriptionOid.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
            blackSupplyDescriptionOid.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
            blackSupplyDescriptionOid.StatusRemain = blackSupplyDescriptionOid.Level;
            blackSupplyDescriptionOid.ColorantValue = "Black";

            Statistic.AddSupply(_printerDevice, blackSupplyDescriptionOid);

            var unitPrintDescriptionOid = new Supply();

            unitPrintDescriptionOid.MaxCapacity = -2;
            // Row 2's type is set to UnitPrint instead of being read, and its colorant is
            // "NoApply".
            unitPrintDescriptionOid.Type = SupplyType.UnitPrint;
            unitPrintDescriptionOid.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString();
            unitPrintDescriptionOid.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
            unitPrintDescriptionOid.StatusRemain = unitPrintDescriptionOid.Level;
            unitPrintDescriptionOid.ColorantValue = "NoApply";

            Statistic.AddSupply(_printerDevice, unitPrintDescriptionOid);
        }
    }
}
