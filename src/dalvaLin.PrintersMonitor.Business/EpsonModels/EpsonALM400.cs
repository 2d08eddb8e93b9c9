/*
 * Reads model-specific printer data over SNMP on top of the shared base statistics class. Firmware
 * and serial come from single queries, counters add one print counter to a default engine's set,
 * and supplies reuse the base list with some types remapped. Every method reads and writes the
 * PrinterDevice stored in _printerDevice, so the constructor must run before any override.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonALM400 : EpsonStatistics
    {
        public EpsonALM400(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override string GetFirmwareVersion()
        {
            var epsonModel = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice).ToString();

            var epsonLevel = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", _printerDevice).ToString();

            // Joins the two responses with a single space; an empty response still leaves that
            // space at the start or end of the result.
            return epsonModel + " " + epsonLevel;
        }

        public override string GetSerialNumber()
        {
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();

            serialNumber = ClearSerialNumber(serialNumber);

            return serialNumber;
        }

        public override void LoadCountersList()
        {
            var engine = new EpsonDefaultEngine(_printerDevice);
            engine.LoadCountersList();

            var colorCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.DevicePrints);

            // The one SNMP reading goes into both Total and Mono, so this DevicePrints counter
            // never carries a Color part.
            colorCounter.Total = colorCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", _printerDevice);

            Statistic.AddCounter(_printerDevice, colorCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Runs after the base load, so it only rewrites entries the base already added: Fuser
            // becomes FuserUnit with ColorantValue "NoApply", and Other becomes OtherSupply.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Fuser)
                {
                    supply.Type = SupplyType.FuserUnit;

                    supply.ColorantValue = "NoApply";
                }

                if (supply.Type == SupplyType.Other)
                {
                    supply.Type = SupplyType.OtherSupply;
                }
            }

        }
    }
}
