/*
 * Builds Alaris scanner statistics over SNMP. The static factory first reads the system
 * description to set the device model, then returns an AlarisDefaultModel that relies on the
 * overrides here. The firmware and serial getters report query failures and return an empty
 * string. Model parsing failures are rethrown as ModelOutOfPatternException. The counter and
 * supply loaders read integer OIDs, turn time values into whole hours through one shared helper,
 * and register each result on the same PrinterDevice through AddCounter and AddSupply.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.AlarisModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class AlarisStatistics : Statistic
    {
        const string OID_FIRMWARE = "1.3.6.1.2.1.25.6.3.1.2.1";
        const string OID_CD_VERSION = "1.3.6.1.2.1.25.6.3.1.2.2";
        const string OID_SERIAL_NUMBER = "1.3.6.1.2.1.43.5.1.1.17.1";
        const string OID_MODEL = "1.3.6.1.2.1.1.1.0";

        #region [-Constructors-]
        /// <summary>
        /// Model is overwritten before the instance is built, so the returned object sees the
        /// parsed name. Any SNMP or parsing exception from LoadModelName reaches the caller.
        /// </summary>
        internal static AlarisStatistics GetAlarisInstance(PrinterDevice printerDevice, PrinterCustomFeatures customFeatures)
        {
            LoadModelName(printerDevice);
            return new AlarisDefaultModel(printerDevice);
        }
        #endregion [-Constructors-]

        #region [-Methods-]
        /// <summary>
        /// Process the firmware version of Alaris scanner.
        /// </summary>
        /// <returns>The string of firmware version.</returns>
        public override string GetFirmwareVersion()
        {
            try
            {
                // The two replies are joined with "¬" between them, giving "Firmware <a>¬CD
                // Version <b>". If either query throws, no partial text is returned.
                var firmwareVersion = string.Concat("Firmware ", SnmpHelper.GetResponse(OID_FIRMWARE, PrinterDevice).ToString(), "¬", "CD Version ", SnmpHelper.GetResponse(OID_CD_VERSION, PrinterDevice).ToString());
                return firmwareVersion;
            }
            catch (Exception ex)
            {
                ShowErrorMessage($"Couldn't get firmware for {PrinterDevice.Manufacturer} {PrinterDevice.Model}", $"Exception: {ex}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Process the serial number of Alaris scanner.
        /// </summary>
        /// <returns>The string of serial number.</returns>
        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(OID_SERIAL_NUMBER, PrinterDevice).ToString();
            }
            catch (Exception ex)
            {
                ShowErrorMessage($"Couldn't get serial number for {PrinterDevice.Manufacturer} {PrinterDevice.Model}", $"Exception: {ex}");
                return string.Empty;
            }
        }

        private static void LoadModelName(PrinterDevice printerDevice)
        {
            // The SNMP read sits outside the try, so a failed query surfaces as its own exception
            // rather than as ModelOutOfPatternException.
            var response = SnmpHelper.GetResponse(OID_MODEL, printerDevice).ToString();

            try
            {
                // Keeps the text from the first comma onward and then strips every comma, so
                // "Name, S2050" becomes " S2050" with its leading space kept. With no comma,
                // IndexOf gives -1, Substring throws, and the catch below wraps that exception.
                printerDevice.Model = response.Substring(response.IndexOf(',')).Replace(",", string.Empty);                
            }
            catch (Exception ex)
            {
                throw new ModelOutOfPatternException($"Couldn't resolve: {response} for {printerDevice.Manufacturer} - {printerDevice.IpAddressResolved}", ex);
            }
        }

        /// <summary>
        /// Processes and loads the equipment's counters list.
        /// </summary>
        public override void LoadCountersList()
        {
            // The same feeder total feeds both the all-pages counter and the black classification
            // counter.
            int totalPageCountFeeder = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.43.10.2.1.4.1", PrinterDevice);
            var component = new Counter(CounterType.SCAN_COUNTERS_TOTALALLPAGES) { Total = totalPageCountFeeder };
            AddCounter(PrinterDevice, component);

            var global = new Counter(CounterType.SCAN_COUNTERS_CLASSIFICATION_ALLPAGESBLACK) { Total = totalPageCountFeeder };
            AddCounter(PrinterDevice, global);

            // The uptime reading goes through the same hours conversion as the supplies.
            var time = new Counter(CounterType.SCAN_COUNTERS_CLASSIFICATION_GENERIC) { Total = ConvertMillisecondToHours(SnmpHelper.GetResponseInt32("1.3.6.1.2.1.1.3.0", PrinterDevice)) };
            AddCounter(PrinterDevice, time);
        }

        /// <summary>
        /// Processes and loads the equipment's supplies list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The three supplies follow one pattern: the raw reading is converted to hours, Level
            // mirrors StatusRemain, and ColorantValue and MaxCapacity get the same fixed values.
            var frontLampHour = new Supply(SupplyType.SCANNER);
            frontLampHour.Description = "Front lamp hours";
            var frontLampHourInMilli = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.25.6.1.0", PrinterDevice);
            frontLampHour.StatusRemain = ConvertMillisecondToHours(frontLampHourInMilli);
            frontLampHour.Level = frontLampHour.StatusRemain;
            frontLampHour.ColorantValue = "noApply";
            frontLampHour.MaxCapacity = -2;
            AddSupply(PrinterDevice, frontLampHour);

            var rearLampHour = new Supply(SupplyType.SCANNER);
            rearLampHour.Description = "Rear lamp hours";
            var rearLampHourInMilli = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.25.6.2.0", PrinterDevice);
            rearLampHour.StatusRemain = ConvertMillisecondToHours(rearLampHourInMilli);
            rearLampHour.Level = rearLampHour.StatusRemain;
            rearLampHour.ColorantValue = "noApply";
            rearLampHour.MaxCapacity = -2;
            AddSupply(PrinterDevice, rearLampHour);

            var transportHour = new Supply(SupplyType.SCANNER);
            transportHour.Description = "Transport hours";
            var transportHourInMilli = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.25.1.1.0", PrinterDevice);
            transportHour.StatusRemain = ConvertMillisecondToHours(transportHourInMilli);
            transportHour.Level = transportHour.StatusRemain;
            transportHour.ColorantValue = "noApply";
            transportHour.MaxCapacity = -2;
            AddSupply(PrinterDevice, transportHour);
        }

        /// <summary>
        /// Multiplies the input by 10 before treating it as milliseconds, then rounds the hours:
        /// 36,000,000 becomes 360,000,000 ms, which is 100 hours. Math.Round uses banker's rounding
        /// by default, so 2.5 hours gives 2. Any exception is reported and yields 0, so a zero
        /// result can also mean a failed conversion.
        /// </summary>
        private static int ConvertMillisecondToHours(decimal milliseconds)
        {
            try
            {
                milliseconds = decimal.Multiply(milliseconds, 10);
                double hours = TimeSpan.FromMilliseconds((double)milliseconds).TotalHours;
                AgentSDK.Log.Debug($"Milliseconds: {milliseconds}ms, to hours: {hours}h");
                return (int)Math.Round(hours);
            }
            catch (Exception ex)
            {
                ShowErrorMessage($"Couldn't convert {milliseconds}ms to hours.", $"Exception: {ex}");
                return 0;
            }
        }
        #endregion [-Methods-]
    }
}
