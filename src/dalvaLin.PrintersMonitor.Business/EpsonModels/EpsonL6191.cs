using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Reader for the L6191: the base supply list plus a waste tray, and the engine counters kept
    /// as they are, with a TotalPages counter added.
    /// </summary>
    public class EpsonL6191 : EpsonStatistics
    {
        #region Constructors

        public EpsonL6191(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Capacities from the base reader are overwritten with -2, so they match the other
            // supplies.
            foreach (var item in bx.SuppliesList)
            {
                item.MaxCapacity = -2;
            }

            var waste = new Supply(SupplyType.WasteInk_Tray);
            waste.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", bx).ToString();
            waste.Level = waste.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", bx);
            waste.MaxCapacity = -2;
            // The part number is the last word of the description; with no space, LastIndexOf
            // gives -1 and the whole description is used.
            waste.PartNumber = waste.Description.Substring(waste.Description.LastIndexOf(' ') + 1);

            Statistic.AddSupply(bx, waste);
        }

        public override void LoadCountersList()
        {
            var engine = new EpsonDefaultEngine(bx);
            engine.LoadCountersList();
            // Unlike the L6160 and L6170, the engine's TotalPages counter is not removed, so two
            // TotalPages entries can exist.
            var standardCounter = new Counter(CounterType.TotalPages);
            standardCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", bx);
            standardCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", bx);
            standardCounter.Mono = standardCounter.Total - standardCounter.Color;
            Statistic.AddCounter(bx, standardCounter);
        }

        public override string GetSerialNumber()
        {
            var key = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", bx).ToString();
            return key;
        }

        #endregion Public Methods
    }
}
