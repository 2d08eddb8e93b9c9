using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// Adds the A4-equivalent impressions (HP "A4 units") as one counter: the mono units of print,
    /// copy and fax and the colour units of print and copy, read from the same byte-array values
    /// that HPFutureSmartDefault reads per function. HPDefaultModel uses it when the device's
    /// usage page gave no A4-equivalent counter.
    /// </summary>
    public class HPNewA4Units : HPStatistics
    {
        private const string OidA4Units = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.";

        public HPNewA4Units(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 5 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Hp_A4_Equivalent);
            // Function 1 is print, 2 copy and 3 fax; fax has no colour units.
            for (int function = 1; function <= 3; function++)
            {
                counter.Mono += GetValueFromByteArray(OidA4Units + "1." + function + ".0");
            }
            for (int function = 1; function <= 2; function++)
            {
                counter.Color += GetValueFromByteArray(OidA4Units + "2." + function + ".0");
            }
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
