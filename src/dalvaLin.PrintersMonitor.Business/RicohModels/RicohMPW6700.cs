/*
 * Describes a monochrome copier that scans but has no duplex or fax, using fixed flags. Firmware
 * is read as two SNMP values joined by '¬'. The supply list built by RicohStatistics is then
 * refined with direct SNMP readings for toner and drum. Counters come unchanged from
 * RicohStatistics.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPW6700 : RicohStatistics
    {
        public RicohMPW6700(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// An exception in either read yields an empty string rather than a partial version.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
                var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();

                return $"{fw1}¬{fw2}";
            }
            catch
            {
                return string.Empty;
            }
        }
        #region Supply

        /// <summary>
        /// The base call must come first, because the loop only updates supplies already present in
        /// printerDevice.SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Every Toner entry gets the description and level read at index 1, and every Drum
                // entry gets those read at index 2. The chained assignment gives Level and
                // StatusRemain the same value.
                if (s.Type == SupplyType.Toner)
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    s.StatusRemain = s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                }
                else if (s.Type == SupplyType.Drum)
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    s.StatusRemain = s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                    // Drum entries get the literal colorant value NoApply instead of a colour.
                    s.ColorantValue = "NoApply";
                }
            }
        }

        #endregion
    }
}
