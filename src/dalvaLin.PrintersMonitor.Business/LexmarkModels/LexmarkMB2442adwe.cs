using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMB2442adwe : LexmarkStatistics
    {
        public LexmarkMB2442adwe(PrinterDevice printerDevice)
        {
            Bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Bx.Manufacturer}, {Bx.Model}, {Bx.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            Bx.IsColor = false;
        }
        public override void GetIsCopier()
        {
            Bx.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            Bx.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            Bx.IsFax = true;
        }
        public override void GetIsScan()
        {
            Bx.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // The sub-index 6 is skipped. Any single failed or null read makes the whole
                // version empty.
                return "Base " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", Bx).ToString() + "¬" +
                    "Font " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", Bx).ToString() + "¬" +
                    "Engine " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", Bx).ToString() + "¬" +
                    "GrennMicro " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", Bx).ToString() + "¬" +
                    "Kernel " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", Bx).ToString() + "¬" +
                    "Panel " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", Bx).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in Bx.SuppliesList)
            {
                if (item.Description.ToLower().Contains("maintenance"))
                {
                    item.Type = SupplyType.ContainerFully;
                    // Stops after the first maintenance match, so later matching entries keep
                    // their base type.
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Scan counters are loaded after the base counters.
            LexmarkScan lexmarkScan = new(Bx);
            lexmarkScan.LoadCountersList();

        }
    }
}
