/*
 * Reads an Epson L575 over SNMP and writes the results onto a shared PrinterDevice: fixed
 * capability flags, a serial number, four ink supplies and page counters. The constructor stores
 * the device in the inherited printerDevice field, which every other method reads or updates, so
 * it must run first. LoadSuppliesList reads each of the four printer-MIB supply rows and passes
 * the result to Statistic.AddSupply. LoadCountersList lets the default Epson engine fill the
 * counters and then removes one of them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Reader for the L575: four fixed ink slots, no duplex, and the engine's combined
    /// black-and-colour counter dropped.
    /// </summary>
    public class EpsonL575 : EpsonStatistics
    {
        #region Constructors

        public EpsonL575(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            // The log line reads the manufacturer, model and resolved address from the device, so
            // it has to come after the assignment above.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The serial number is read with a single GET from the vendor table and turned into text
        /// with ToString; it is returned without being stored on the device.
        /// </summary>
        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        /// <summary>
        /// These capability flags are fixed for this model rather than queried from the printer,
        /// and duplex is the only one set to false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            var supply = new Supply();
            // -2 is the capacity marker every reader here gives to ink levels read as a remaining
            // amount.
            supply.MaxCapacity = -2;
            // Type, description and level come from the same printer-MIB supply row, and the last
            // OID digit is the supply index, here 1.
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.1", printerDevice);
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            // StatusRemain copies Level, so both fields report the same remaining amount.
            supply.StatusRemain = supply.Level;
            // The colour is assigned by position, so printer supply index 1 must be black, 2 cyan,
            // 3 magenta and 4 yellow.
            supply.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, supply);

            // The next three blocks repeat the first for supply indexes 2, 3 and 4; only the OID
            // suffix and the colour change.
            var supply1 = new Supply();
            supply1.MaxCapacity = -2;
            supply1.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.2", printerDevice);
            supply1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            supply1.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
            supply1.StatusRemain = supply1.Level;
            supply1.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, supply1);

            var supply2 = new Supply();
            supply2.MaxCapacity = -2;
            supply2.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.3", printerDevice);
            supply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            supply2.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
            supply2.StatusRemain = supply2.Level;
            supply2.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, supply2);

            var supply3 = new Supply();
            supply3.MaxCapacity = -2;
            supply3.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.4", printerDevice);
            supply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            supply3.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
            supply3.StatusRemain = supply3.Level;
            supply3.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, supply3);
        }

        /// <summary>
        /// The engine is given the same device and fills the counters first, so the search below
        /// only finds counters that already exist.
        /// </summary>
        public override void LoadCountersList()
        {
            var engine = new EpsonDefaultEngine(printerDevice);
            engine.LoadCountersList();

            // The loop leaves straight after the Remove; going on would make the enumerator throw,
            // since the list changed.
            foreach (var counter in printerDevice.CountersList)
            {
                // Only the first TotalBlackAndColor counter is removed; any later duplicate stays.
                if (counter.Type == CounterType.TotalBlackAndColor)
                {
                    // If no counter has this type, the loop runs to the end and the list is left
                    // unchanged.
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }
        }

        #endregion Public Methods
    }
}
