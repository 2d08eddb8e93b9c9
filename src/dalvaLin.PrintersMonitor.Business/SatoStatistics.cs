/*
 * Chooses the statistics class for a Sato device from its model name and reads its page counter
 * over SNMP. GetSatotInstance loads and trims the model, then picks SatoWS208 or SatoDefaultModel.
 * LoadCountersList reads one value and records it under two counter types.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SatoModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SatoModels.Engines;
using static dalvaLin.Monitor.Business.Counters.CounterType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public class SatoStatistics : Statistic
    {
        internal static SatoStatistics GetSatotInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // Passed by ref so LoadModelName can set Model or replace the device. Trim and ToLower
            // below throw if Model is still null.
            LoadModelName(ref printerDevice);

            printerDevice.Model = printerDevice.Model.Trim();

            SatoStatistics satoStatistics = null;

            // The match ignores case and surrounding spaces, so " WS2 " selects SatoWS208. Any
            // other model, including an empty one, gets SatoDefaultModel.
            switch (printerDevice.Model.ToLower())
            {
                case "ws2":
                    satoStatistics = new SatoWS208(printerDevice);
                    break;
                default:
                    satoStatistics = new SatoDefaultModel(printerDevice);
                    break;
            }

            return satoStatistics;
        }

        public override void LoadCountersList()
        {
            var total = new Monitor.Business.Counters.Counter(Others);
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, base.printerDevice);
            total.Mono = total.Total;
            AddCounter(base.printerDevice, total);

            // The one SNMP reading feeds both counters. A reading of 1500 gives Others a Total and
            // Mono of 1500, and RasterNesizo a Total of 1500.
            var rasterNesizo = new Monitor.Business.Counters.Counter(RasterNesizo);
            rasterNesizo.Total = total.Total;
            AddCounter(base.printerDevice, rasterNesizo);
        }

    }
}
