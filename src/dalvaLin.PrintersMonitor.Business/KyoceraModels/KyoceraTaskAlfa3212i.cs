/*
 * Handles a monochrome model of the same family. Capability flags are fixed values with IsColor
 * false, and the supply and counter loaders first run the base loader and then adjust its results.
 * Every toner gets its part number from one OID, and the base MonoClickTotal entry is dropped.
 * Four counters read from vendor OIDs are added, three of them with Mono mirroring Total.
 */
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa3212i : KyoceraStatistics
    {
        public KyoceraTaskAlfa3212i(Monitor.Business.PrinterDevice printerDevice)
        {
            Device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }
        /// <summary>
        /// Constant flags: copier, fax, duplex and scan are reported true and colour false, without
        /// querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }
        public override void GetIsFax()
        {
            Device.IsFax = true;
        }
        public override void GetIsColor()
        {
            Device.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            Device.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in Device.SuppliesList)
            {
                if (item.Type.Equals(Monitor.Business.Supplies.SupplyType.Toner))
                {
                    // Every toner entry, whatever its colorant, receives the same index-1 response
                    // because no colorant test is made. Supplies of other types keep the base
                    // values.
                    item.PartNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Device).ToString();
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // A ToList copy is enumerated so that the Remove below does not alter the sequence
            // being walked. The two checks are separate ifs, but one item cannot match both types.
            foreach (Monitor.Business.Counters.Counter item in Device.CountersList.ToList())
            {
                if (item.Type.Equals(Monitor.Business.Counters.CounterType.MonoClickTotal))
                {
                    Device.CountersList.Remove(item);
                }
                if (item.Type.Equals(Monitor.Business.Counters.CounterType.MonoClickTotalA3A4))
                {
                    // MonoClickTotalA3A4 entries keep their Total and get the same value copied
                    // into Mono.
                    item.Mono = item.Total;
                }
            }


            // ColorClick is added with only Total set. MonoClick and MonoClickLong (indexes 1 and
            // 2 of one vendor column) and FaxPagesSent (a separate vendor OID) each copy their
            // Total into Mono.
            Monitor.Business.Counters.Counter numeroImpressoesColoridas = new(Monitor.Business.Counters.CounterType.ColorClick) { Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", Device) };
            Statistic.AddCounter(Device, numeroImpressoesColoridas);

            Monitor.Business.Counters.Counter paginasPB = new(Monitor.Business.Counters.CounterType.MonoClick) { Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", Device) };
            paginasPB.Mono = paginasPB.Total;
            Statistic.AddCounter(Device, paginasPB);

            Monitor.Business.Counters.Counter paginasEmLongPB = new(Monitor.Business.Counters.CounterType.MonoClickLong) { Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", Device) };
            paginasEmLongPB.Mono = paginasEmLongPB.Total;
            Statistic.AddCounter(Device, paginasEmLongPB);

            Monitor.Business.Counters.Counter numeroCopiasP_B = new(Monitor.Business.Counters.CounterType.FaxPagesSent) { Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", Device)  };
            numeroCopiasP_B.Mono = numeroCopiasP_B.Total;
            Statistic.AddCounter(Device, numeroCopiasP_B);
        }
    }
}
