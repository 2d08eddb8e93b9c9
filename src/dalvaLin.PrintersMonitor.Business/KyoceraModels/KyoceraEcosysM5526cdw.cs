/*
 * Reads firmware and counters over SNMP for one colour multifunction model and stores them on the
 * shared PrinterDevice. LoadCountersList builds a BlackTotal from three counters the inherited
 * load produced and adds a copy counter. Supplies are left as the inherited load fills them.
 */
using System;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM5526cdw : KyoceraStatistics
    {
        public KyoceraEcosysM5526cdw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each part is prefixed with a label and joined by ¬, as in "System A¬Engine
                // B¬Panel C". Any failed read returns an empty string for all three.
                return "System " + GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.1") + "¬" +
                    "Engine " + GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.2") + "¬" +
                    "Panel " + GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.3");
            }
            catch
            {
                return "";
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            int totalPrintScan = 0;
            foreach (Counter countr in this.printerDevice.CountersList)
            {
                // Zeroing Mono and Color keeps only Total on this counter. It does not feed the
                // sum below, since its type is not one of the three summed.
                if (countr.Type.Equals(CounterType.DeviceChargedTotalPrints))
                {
                    countr.Mono = 0;
                    countr.Color = 0;
                }

                // Only the ScanPaper, ScanColortPaper and PrintCounter totals are summed, so 100,
                // 20 and 500 give a BlackTotal of 620; if none is present the total is 0.
                if (!countr.Type.Equals(CounterType.ScanPaper) && !countr.Type.Equals(CounterType.ScanColortPaper) && !countr.Type.Equals(CounterType.PrintCounter))
                {
                    continue;
                }
                totalPrintScan += countr.Total;
            }

            Counter total = new Counter(CounterType.BlackTotal) { Total = totalPrintScan };
            Statistic.AddCounter(this.printerDevice, total);

            // The CopyMono counter carries only a Total, read from the copy OID.
            Counter duplex = new Counter(CounterType.CopyMono) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice) };
            Statistic.AddCounter(this.printerDevice, duplex);
        }

        private string GetResponseSnmp(string oid)
        {
            return SnmpHelper.GetResponse(oid, this.printerDevice).ToString();
        }
    }
}
