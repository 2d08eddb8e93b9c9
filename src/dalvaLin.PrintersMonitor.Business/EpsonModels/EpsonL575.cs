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
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override string GetSerialNumber()
        {
            var key = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", bx).ToString();
            return key;
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            var supply = new Supply();
            // -2 is the capacity marker every reader here gives to ink levels read as a remaining
            // amount.
            supply.MaxCapacity = -2;
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.1", bx);
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", bx).ToString();
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", bx);
            supply.StatusRemain = supply.Level;
            // The colour is assigned by position, so printer supply index 1 must be black, 2 cyan,
            // 3 magenta and 4 yellow.
            supply.ColorantValue = "Black";
            Statistic.AddSupply(bx, supply);

            var supply1 = new Supply();
            supply1.MaxCapacity = -2;
            supply1.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.2", bx);
            supply1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", bx).ToString();
            supply1.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", bx);
            supply1.StatusRemain = supply1.Level;
            supply1.ColorantValue = "Cyan";
            Statistic.AddSupply(bx, supply1);

            var supply2 = new Supply();
            supply2.MaxCapacity = -2;
            supply2.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.3", bx);
            supply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", bx).ToString();
            supply2.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", bx);
            supply2.StatusRemain = supply2.Level;
            supply2.ColorantValue = "Magenta";
            Statistic.AddSupply(bx, supply2);

            var supply3 = new Supply();
            supply3.MaxCapacity = -2;
            supply3.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.4", bx);
            supply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", bx).ToString();
            supply3.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", bx);
            supply3.StatusRemain = supply3.Level;
            supply3.ColorantValue = "Yellow";
            Statistic.AddSupply(bx, supply3);
        }

        public override void LoadCountersList()
        {
            var engine = new EpsonDefaultEngine(bx);
            engine.LoadCountersList();

            // The loop leaves straight after the Remove; going on would make the enumerator throw,
            // since the list changed.
            foreach (var counter in bx.CountersList)
            {
                // Only the first TotalBlackAndColor counter is removed; any later duplicate stays.
                if (counter.Type == CounterType.TotalBlackAndColor)
                {
                    bx.CountersList.Remove(counter);
                    break;
                }
            }
        }

        #endregion Public Methods
    }
}
