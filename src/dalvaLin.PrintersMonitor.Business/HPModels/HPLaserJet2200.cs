/*
 * Reads serial number, firmware, supplies and counters for a second printer model over SNMP only.
 * The serial and firmware getters return an empty string on any failure. Supplies come from the
 * base implementation, with toner entries then overwritten. Three counters are read from single
 * OIDs, and only the mono side is filled.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet2200 : HPStatistics
    {
        public HPLaserJet2200(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.4.3.1.25.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The first 30 characters of the firmware response are removed. A shorter response
                // makes Remove throw, which returns an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.4.3.1.12.1.2.6", printerDevice).ToString().Remove(0, 30);
            }
            catch
            {
                return string.Empty;
            }
        }


        public override void LoadSuppliesList()
        {
            // The base implementation fills SuppliesList first. After that, every toner cartridge
            // gets -2 for capacity, level and remaining, and its color is set to "Black".
            base.LoadSuppliesList();

            foreach (Supply current in base.printerDevice.SuppliesList)
            {
                if (current.Type == SupplyType.TonerCartridge)
                {
                    current.MaxCapacity = -2;
                    current.Level = current.StatusRemain = -2;
                    current.ColorantValue = "Black";
                }
            }
        }

        public override void LoadCountersList()
        {
            Counter counterPage = new Counter(CounterType.TotalPages);
            counterPage.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(base.printerDevice, counterPage);

            Counter counterEngine = new Counter(CounterType.Engine);
            counterEngine.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", printerDevice);
            // Engine and copier counters fill only the mono side, with Mono copied from Total.
            counterEngine.Mono = counterEngine.Total;
            Statistic.AddCounter(base.printerDevice, counterEngine);


            Counter counterCopier = new Counter(CounterType.Copier);
            counterCopier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", base.printerDevice);
            counterCopier.Mono = counterCopier.Total;

            Statistic.AddCounter(base.printerDevice, counterCopier);
        }


    }
}
